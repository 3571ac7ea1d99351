/*
 * Populates the upgrades parts scroll list. Start attaches a fixed atlas icon to each of the seven
 * entries in GameDataUtils._PartsOptionData, copies each entry's ID into its label, and then
 * assigns the list to CellData; cells are built from the prefab loaded in Awake. Dispatching
 * "UpdataPatrsScrollItem" pushes the shared list to the existing cells again, and OnDestroy
 * removes that listener using the same key and delegate.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.EventSystems;

public class PatrsCustonScrollCtrl : BaseController<OptionData>
{

    protected override void Awake()
    {
        base.Awake();
        cellObject = Resources.Load<GameObject>("Prefabs/UI/UIMainFactorySon/Upgrades/PartItemCel");
    }

    protected override void Start()
    {
        base.Start();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataPatrsScrollItem", upPatrsScrollItem);
        PPTextureManage ppTextureManage = PPTextureManage.getInstance();
        // Several slots share an icon: slots 1 and 2 use "ICON_Press" and slots 3 to 5 use
        // "ICON_Crush"; positions 0 to 6 must exist in the list.
        SetItemData(GameDataUtils._PartsOptionData[0], 0, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Recycle"));
        SetItemData(GameDataUtils._PartsOptionData[1], 1, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Press"));
        SetItemData(GameDataUtils._PartsOptionData[2], 2, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Press"));
        SetItemData(GameDataUtils._PartsOptionData[3], 3, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Crush"));
        SetItemData(GameDataUtils._PartsOptionData[4], 4, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Crush"));
        SetItemData(GameDataUtils._PartsOptionData[5], 5, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Crush"));
        SetItemData(GameDataUtils._PartsOptionData[6], 6, ppTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.UIMain), "ICON_Gravity"));
        CellData = GameDataUtils._PartsOptionData;
    }

    /// <summary>
    /// Besides setting the sprite, this overwrites the label with the entry's _mStrID, then stores
    /// the result back into the shared list at index.
    /// </summary>
    private void SetItemData(OptionData data, int index , Sprite sprite)
    {
        data._msprite = sprite;
        data._mlebel = data._mStrID;
        GameDataUtils._PartsOptionData[index] = data;
    }

    public override void ReductionContentRectTransform()
    {
        base.ReductionContentRectTransform();
    }
    void upPatrsScrollItem(string str, CEventObj cobj)
    {
        SetCellDataNotCreate(GameDataUtils._PartsOptionData);
        
    }

    void OnDestroy()
    {
        CommonFlowEventMonitor._ins.RemoveDBKeyEventListener("UpdataPatrsScrollItem", upPatrsScrollItem);
    }
}
