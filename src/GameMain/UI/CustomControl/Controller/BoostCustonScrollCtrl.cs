/*
 * Fills the boost scroll list with its seven option entries and keeps it in step with the shared
 * boost data. Awake loads the cell prefab, and Start, which Unity runs after Awake, attaches an
 * atlas icon to each entry of GameDataUtils._BoostOptionData before handing that list to CellData.
 * The "UpdataBootScrollItem" event is registered in Start and removed in OnDestroy; while
 * registered, it re-pushes the same list to the existing cells whenever other code changes boost
 * state.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

public class BoostCustonScrollCtrl : BaseController<OptionData>
{
    
    protected override void Awake()
    {
        base.Awake();
        cellObject = Resources.Load<GameObject>("Prefabs/UI/UIMainFactorySon/Boost/BoostItemCell");
    }

    protected override void Start()
    {
        base.Start();
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataBootScrollItem", upScrollItemData);
        PPTextureManage ppTextureManage = PPTextureManage.getInstance();
        var boostPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        // Indexes 0 to 6 are fixed, so the shared list must hold at least seven entries or this
        // throws.
        SetItemData(GameDataUtils._BoostOptionData[0], 0, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_TimeWarp_1"));
        SetItemData(GameDataUtils._BoostOptionData[1], 1, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_TimeWarp_2"));
        SetItemData(GameDataUtils._BoostOptionData[2], 2, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_TimeWarp_3"));
        SetItemData(GameDataUtils._BoostOptionData[3], 3, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_TimeWarp_4"));
        SetItemData(GameDataUtils._BoostOptionData[4], 4, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_Multi_2"));
        SetItemData(GameDataUtils._BoostOptionData[5], 5, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_Multi_3"));
        SetItemData(GameDataUtils._BoostOptionData[6], 6, ppTextureManage.LoadAtlasSprite(boostPath, "ICON_Multi_4"));
    
        CellData = GameDataUtils._BoostOptionData;
    }

    /// <summary>
    /// Assigns the sprite and writes the entry back into the shared list slot so later refreshes
    /// see the icon.
    /// </summary>
    private void SetItemData(OptionData data, int index ,Sprite sprite)
    {
        data._msprite = sprite;
        GameDataUtils._BoostOptionData[index] = data;
    }

    public override void ReductionContentRectTransform()
    {
        base.ReductionContentRectTransform();
    }

    void upScrollItemData(string str, CEventObj cobj)
    {
        SetCellDataNotCreate(GameDataUtils._BoostOptionData);
        
    }

    void OnDestroy()
    {
        CommonFlowEventMonitor._ins.RemoveDBKeyEventListener("UpdataBootScrollItem", upScrollItemData);
    }
}
