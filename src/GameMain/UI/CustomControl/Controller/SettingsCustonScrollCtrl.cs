/*
 * Fills the settings scroll list with three entries from GameDataUtils._SettingsOptionData, each
 * given an atlas icon in Start before the list becomes CellData. The refresh event key is the
 * class name "SettingsCustonScrollCtrl", so dispatchers must use that exact string; OnDestroy
 * unregisters it.
 */
using CommonWorkFlow;
using UnityEngine;

public class SettingsCustonScrollCtrl : BaseController<OptionData>
{
    
    protected override void Awake()
    {
        base.Awake();
        cellObject = Resources.Load<GameObject>("Prefabs/UI/UIMainFactorySon/Settings/SettingsItemCell");
    }
    
    protected override void Start()
    {
        base.Start();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("SettingsCustonScrollCtrl", upScrollItemData);
        PPTextureManage ppTextureManage = PPTextureManage.getInstance();
        var settingPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        
        // Only indexes 0 to 2 are filled, so the shared list must hold at least three entries.
        SetItemData(GameDataUtils._SettingsOptionData[0],0, ppTextureManage.LoadAtlasSprite(settingPath, "ICON_NOAds"));
        SetItemData(GameDataUtils._SettingsOptionData[1],1, ppTextureManage.LoadAtlasSprite(settingPath, "ICON_Recovery"));
        SetItemData(GameDataUtils._SettingsOptionData[2],2, ppTextureManage.LoadAtlasSprite(settingPath, "ICON_Private"));
        
        CellData = GameDataUtils._SettingsOptionData;
    }

    private void SetItemData(OptionData data, int index , Sprite sprite)
    {
        data._msprite = sprite;
        GameDataUtils._SettingsOptionData[index] = data;
    }
    
    public override void ReductionContentRectTransform()
    {
        base.ReductionContentRectTransform();
    }
    
    /// <summary>
    /// Re-sends the shared list to cells already on screen, picking up changes made elsewhere.
    /// </summary>
    void upScrollItemData(string str, CEventObj cobj)
    {
        SetCellDataNotCreate(GameDataUtils._SettingsOptionData);
    }

    void OnDestroy()
    {
        CommonFlowEventMonitor._ins.RemoveDBKeyEventListener("SettingsCustonScrollCtrl", upScrollItemData);
    }
}
