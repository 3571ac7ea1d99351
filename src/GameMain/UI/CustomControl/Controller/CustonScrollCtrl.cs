/*
 * Builds the vehicle scroll list from GameDataUtils._ballOptionData, giving each entry a generated
 * label and four car sprites before assigning the list to CellData. An "UpdataBallScrollItem"
 * event refreshes existing cells from the same list, and GetGuidanceImage exposes the first
 * current cell's button image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CommonWorkFlow;
using UnityEngine.UI;

public class CustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        cellObject = Resources.Load<GameObject>("Prefabs/UI/UIMainFactorySon/Vehicle/ItemCell");
    }


    protected override void Start()
    {
        base.Start();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataBallScrollItem", upBallScrollItem);
        for (int i = 0; i <GameDataUtils._ballOptionData.Count; i++)
        {
            OptionData data = GameDataUtils._ballOptionData[i];
            // Labels are one-based: index 0 becomes "Car1", and its three level sprites are looked
            // up as "Car1_1", "Car1_2" and "Car1_3".
            var _strID =  "Car" + (i+1);
            data._mlebel = _strID;
            data._msprite = PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup), _strID);
            data._msprite_lv0 =PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup), _strID + "_1");
            data._msprite_lv1 =PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup), _strID + "_2");
            data._msprite_lv2 =PPTextureManage.getInstance().LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup), _strID + "_3");
            // Written back so the shared list, not just the local variable, carries the label and
            // sprites.
            GameDataUtils._ballOptionData[i] = data;
        }

        CellData = GameDataUtils._ballOptionData;
    }

    public override void ReductionContentRectTransform()
    {
        base.ReductionContentRectTransform();
    }

    
    void upBallScrollItem(string str, CEventObj cobj)
    {
        SetCellDataNotCreate(GameDataUtils._ballOptionData);
    }

    public Image GetGuidanceImage()
    {
        // Throws if no cells exist yet or the first cell is not a UIOptionItem, so call only after
        // the list has built its cells.
        UIOptionItem item = CurrentCells.First.Value as UIOptionItem;
        return item.ButtonImage;
    }

    void OnDestroy()
    {
        CommonFlowEventMonitor._ins.RemoveDBKeyEventListener("UpdataBallScrollItem", upBallScrollItem);
    }
}
