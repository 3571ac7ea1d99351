using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 运输卡车界面：看广告装车(最多四次，每次多装一种奖励)，运输8小时，到达后领取
/// 0:金币   1：钻石  2：货车等级  3：爆炸加成
/// </summary>
public class UITruckPanel : BaseView
{
    /// <summary>
    /// A level from 0 to 4 is the number of loaded award slots. The prefab needs AwardItem0 to
    /// AwardItem3.
    /// </summary>
    private const int MaxTruckLevel = 4;

    private Button _closeBtn;
    private Button _loadBtn;
    private Button _gatherBtn;
    private Text _titleText;
    private Text _timeText;
    private Text _levelText;
    private Text _loadBtnText;
    private Text _gatherBtnText;
    private TruckAwardItem[] _awardItems = new TruckAwardItem[MaxTruckLevel];
    private CEventObj cEvent = new CEventObj();

    private MapRoot _mapRoot;

    public override void OnEnter()
    {
        base.OnEnter();
        LoopRefresh();
    }

    private void Awake()
    {
        _mapRoot = GameController._instance._mapRoot;
        _closeBtn = transform.Find("Panel/CloseButton").GetComponent<Button>();
        _loadBtn = transform.Find("Panel/Button_Load").GetComponent<Button>();
        _gatherBtn = transform.Find("Panel/Button_Gather").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _timeText = transform.Find("Panel/TimeText").GetComponent<Text>();
        _levelText = transform.Find("Panel/LevelText").GetComponent<Text>();
        _loadBtnText = transform.Find("Panel/Button_Load/com/Text").GetComponent<Text>();
        _gatherBtnText = transform.Find("Panel/Button_Gather/com/Text").GetComponent<Text>();
        for (int i = 0; i < _awardItems.Length; i++)
        {
            _awardItems[i] = transform.Find("Panel/AwardList/AwardItem" + i).GetComponent<TruckAwardItem>();
        }

        _closeBtn.onClick.AddListener(OnCloseBtn);
        _loadBtn.onClick.AddListener(OnLoadBtn);
        _gatherBtn.onClick.AddListener(OnGatherBtn);
    }

    /// <summary>
    /// 刷新卡车状态：空车 / 运输中 / 已到达
    /// </summary>
    void Refresh()
    {
        // Slot 5 of _AllBuffsList holds the truck. Its mlevel is the count of loaded slots.
        int truckLevel = GameDataUtils._AllBuffsList[5].mlevel;
        _titleText.text = GameDataUtils.GetUnitLanguageStr("TRUCK");
        _levelText.text = truckLevel + "/" + MaxTruckLevel;
        _loadBtnText.text = GameDataUtils.GetUnitLanguageStr("FREE");
        _gatherBtnText.text = GameDataUtils.GetUnitLanguageStr("Gather");
        for (int i = 0; i < _awardItems.Length; i++)
        {
            _awardItems[i].InitAwardItemInfo(i);
            // Slots at or above the level are masked, e.g. level 2 leaves slots 0-1 open and masks
            // 2-3.
            _awardItems[i].ChangeMaskActive(i >= truckLevel);
        }

        // On arrival only the gather button shows, whatever the level.
        if (_mapRoot.isGainTruck)
        {
            _timeText.text = GameDataUtils.GetUnitLanguageStr("ARRIVE");
            _loadBtn.gameObject.SetActive(false);
            _gatherBtn.gameObject.SetActive(true);
        }
        else
        {
            // Level 0 means an empty truck, so no time is shown.
            if (truckLevel <= 0)
            {
                _timeText.text = string.Empty;
            }
            else
            {
                _timeText.text = _mapRoot.truckDuration;
            }
            _gatherBtn.gameObject.SetActive(false);
            // The load button is hidden once all four slots are loaded.
            _loadBtn.gameObject.SetActive(truckLevel < MaxTruckLevel);
        }
    }

    void LoopRefresh()
    {
        Refresh();
        GameController._instance.mLogicScheduler.Schedule(LoopRefresh, 1f, "UITruckPanelLoopRefresh");
    }

    void OnLoadBtn()
    {
        // This repeats the visibility rules, because the buttons are only refreshed once per
        // second.
        if (_mapRoot.isGainTruck || GameDataUtils._AllBuffsList[5].mlevel >= MaxTruckLevel)
        {
            return;
        }
        SDKSupervisorDemo.GADesignEvent("Truck_Load_Click");
        SDKSupervisorDemo._ins.ShowADS(2, 13, () =>
        {
            SDKSupervisorDemo.GADesignEvent("Truck_Load_Ads", "2");
            _mapRoot.BeginTransportTruckAward();
            Refresh();
        });
    }

    /// <summary>
    /// 领取已装车的奖励，然后卡车清空
    /// </summary>
    void OnGatherBtn()
    {
        if (!_mapRoot.isGainTruck)
        {
            return;
        }
        int truckLevel = GameDataUtils._AllBuffsList[5].mlevel;
        var items = GameDataUtils._truckAwardData.truckItems;
        // Slot i pays out only if it is loaded and has data. Each slot index picks its reward
        // kind.
        for (int i = 0; i < truckLevel && i < items.Count; i++)
        {
            int count = items[i].count;
            switch (i)
            {
                case 0://金币：count 小时的收益
                    BigInteger money = GameController._instance.IncomePerSecond();
                    // count is in hours of income, e.g. 50/s with count 2 gives 50 × 7200 =
                    // 360000.
                    money *= 3600 * count;
                    GameDataUtils._currentMoney += money;
                    cEvent._Money = money;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateOnlyCollectMoney", null);
                    break;
                case 1://钻石
                    GameDataUtils._currentDiamond += count;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                    break;
                case 2://全部车辆升级
                    _mapRoot.UpgradeCarRangeLevel(count);
                    break;
                case 3://收益加成
                    // The suffix is held between 2 and 4, e.g. count 1 gives "BoostX2" and 6 gives
                    // "BoostX4".
                    _mapRoot.AddDefineBuff("BoostX" + Mathf.Clamp(count, 2, 4));
                    break;
            }
        }
        // truckLevel was read before the reset below, so the event reports the loaded level.
        SDKSupervisorDemo.GADesignEvent("Truck_Gather", truckLevel.ToString());

        // A fresh BaseBuff replaces the truck entry to empty it. Arrival and duration are cleared
        // before "TheInfoOfTruck" is sent.
        GameDataUtils._AllBuffsList[5] = new BaseBuff();
        _mapRoot.isGainTruck = false;
        _mapRoot.truckDuration = string.Empty;
        CEventMonitor<CEventObj>.DisPatchEvent("TheInfoOfTruck");

        CEventObj coinEvent = new CEventObj();
        coinEvent.StartPos = Vector2.zero;
        coinEvent.GatherTypeAnim = 1;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", coinEvent);
        // Refreshing now shows the empty truck without waiting for the next loop tick.
        Refresh();
    }

    void OnCloseBtn()
    {
        GameController._instance.mLogicScheduler.UnSchedule("UITruckPanelLoopRefresh");
        PanelManager.instance.CloseCurrentPanel();
    }
}
