/*
 * Feeds achievement data into the shared scroll list controller. Awake loads the cell prefab from
 * Resources; Start assigns the achievement list and subscribes to the UpdataAchievementsScrollItem
 * event, whose handler passes the current list to SetCellDataNotCreate.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;


public class AchivementsCustonScrollCtrl : BaseController<AchievementOptionData>
{
    protected override void Awake()
    {
        base.Awake();

        cellObject = Resources.Load<GameObject>("Prefabs/UI/UIMainFactorySon/Achievements/UIAchievementsItem");
    }

    protected override void Start()
    {
        base.Start();

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdataAchievementsScrollItem", upScrollItem);

        CellData = GameDataUtils._achievementsData;
    }

    private void SetItemData(OptionData data, int index, Sprite sprite)
    {
        
    }

    public override void ReductionContentRectTransform()
    {
        base.ReductionContentRectTransform();
    }

    private void upScrollItem(string str, CEventObj cobj)
    {
        SetCellDataNotCreate(GameDataUtils._achievementsData);
    }
    
    void OnDestroy()
    {
        // Removes the subscription made in Start, using the same key and handler.
        CommonFlowEventMonitor._ins.RemoveDBKeyEventListener("UpdataAchievementsScrollItem", upScrollItem);
    }
}
