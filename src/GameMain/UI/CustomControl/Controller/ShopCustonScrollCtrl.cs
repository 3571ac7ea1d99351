/*
 * Fills the shop scroll list from GameDataUtils._ShopOptionData, attaching an icon to each of its
 * first nine entries in Start and then assigning the list to CellData. The "ShopCustonScrollCtrl"
 * event refreshes existing cells from the same list until OnDestroy unregisters it.
 */
using CommonWorkFlow;
using UnityEngine;

public class ShopCustonScrollCtrl : BaseController<OptionData>
{
    protected override void Awake()
    {
        base.Awake();
        cellObject = Resources.Load<GameObject>("Prefabs/UI/UIMainFactorySon/Shop/ShopItemCell");
    }

    protected override void Start()
    {
        base.Start();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShopCustonScrollCtrl", upScrollItemData);
        PPTextureManage ppTextureManage = PPTextureManage.getInstance();
        var shopPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        SetItemData(GameDataUtils._ShopOptionData[0], 0, ppTextureManage.LoadAtlasSprite(shopPath, "ICON_NOAds"));
        SetItemData(GameDataUtils._ShopOptionData[1], 1, ppTextureManage.LoadAtlasSprite(shopPath, "ICON_GemWarp_" + 1));
        SetItemData(GameDataUtils._ShopOptionData[2], 2, ppTextureManage.LoadAtlasSprite(shopPath, "ICON_GemWarp_new"));
        // Slots 3 to 8 take icon numbers offset by one: slot 3 gets "ICON_GemWarp_2" and slot 8
        // gets "ICON_GemWarp_7", while slot 1 already used "ICON_GemWarp_1".
        for (int i = 3; i < 9; i++)
        {
            SetItemData(GameDataUtils._ShopOptionData[i], i, ppTextureManage.LoadAtlasSprite(shopPath, "ICON_GemWarp_" + (i - 1)));
        }

        CellData = GameDataUtils._ShopOptionData;
    }

    /// <summary>
    /// Stores the entry back at index so the shared list keeps the sprite.
    /// </summary>
    private void SetItemData(OptionData data, int index , Sprite sprite)
    {
        data._msprite = sprite;
        GameDataUtils._ShopOptionData[index] = data;
    }
    
    public override void ReductionContentRectTransform()
    {
        base.ReductionContentRectTransform();
    }
    
    void upScrollItemData(string str, CEventObj cobj)
    {
        SetCellDataNotCreate(GameDataUtils._ShopOptionData);
    }

    void OnDestroy()
    {
        CommonFlowEventMonitor._ins.RemoveDBKeyEventListener("ShopCustonScrollCtrl", upScrollItemData);
    }
}
