using System;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 游戏入口: 加载数据, 创建地图, 打开主界面, 驱动定时器, 打开各个界面
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if more than one GameController exists, the last one awake wins.
    /// </summary>
    public static GameController _instance;

    /// <summary>
    /// 工厂地图
    /// </summary>
    public MapRoot _mapRoot;
    /// <summary>
    /// 游戏时间的定时器
    /// </summary>
    public LogicScheduler mLogicScheduler;
    /// <summary>
    /// 内购
    /// </summary>
    public Purchaser m_Purchaser;

    /// <summary>
    /// 离开游戏的时间(秒, Unix 时间)的存档键
    /// </summary>
    public const string QuitTimeKey = "QuitTime";
    /// <summary>
    /// 离线收益最多计算的秒数
    /// </summary>
    public const int MaxOfflineSeconds = 7200;

    private DBManager _dbManager;

    void Awake()
    {
        _instance = this;
        mLogicScheduler = new LogicScheduler();
        m_Purchaser = gameObject.AddComponent<Purchaser>();

        //加载配置和存档
        _dbManager = gameObject.AddComponent<DBManager>();
        // Data is loaded before the map is built, because the steps below read GameDataUtils.
        _dbManager.StartLoading();

        //创建地图
        GameObject t_map = Instantiate(Resources.Load<GameObject>("Prefabs/Map/MapRoot"));
        t_map.name = "MapRoot";
        // _mapRoot must be set before CaculateOfflineTime and UIMainFactory, since both read it.
        _mapRoot = t_map.GetComponent<MapRoot>();
        _mapRoot.initMapRoot();

        //离线时间: 缩短buff时间, 离线收益
        CaculateOfflineTime();

        //主界面(读取 _mapRoot)
        PanelManager.instance.OpenPanel<UIMainFactory>();

        // Starts a chain that reschedules itself every second and adds 1 to _TimeInApp each time.
        LoopTimeInApp();
    }

    void Update()
    {
        mLogicScheduler.Update(Time.deltaTime);
    }

    void OnApplicationQuit()
    {
        // No quit time is saved during guidance, so the next start computes no offline time from
        // this session.
        if (GameDataUtils.IsinGuidance) return;
        PlayerPrefs.SetString(QuitTimeKey, DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
    }

    #region 时间

    /// <summary>
    /// 游戏时长成就, 每秒累加
    /// </summary>
    private void LoopTimeInApp()
    {
        GameDataUtils._achievementBuriedPoint._TimeInApp += 1;
        mLogicScheduler.Schedule(LoopTimeInApp, 1, "LoopTimeInApp");
    }

    /// <summary>
    /// 回到游戏时计算离开的时间: 缩短buff时间, 离线收益放入待领取的钱
    /// </summary>
    private void CaculateOfflineTime()
    {
        GameDataUtils.offlineSeconds = 0;
        string t_quit = PlayerPrefs.GetString(QuitTimeKey);
        // A missing key, an unparsable value or an active guidance leaves offlineSeconds at 0 and
        // gives no income.
        if (string.IsNullOrEmpty(t_quit) || GameDataUtils.IsinGuidance) return;
        long t_quitTime;
        if (!long.TryParse(t_quit, out t_quitTime)) return;
        long t_away = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - t_quitTime;
        // If the device clock moved back, the away time is zero or less and nothing is credited.
        if (t_away <= 0) return;
        // Clamped so that a very old quit time still fits in an int.
        int t_seconds = t_away > int.MaxValue ? int.MaxValue : (int)t_away;

        GameDataUtils.offlineSeconds = t_seconds;
        // Buffs are shortened by the full away time, while income below is capped at
        // MaxOfflineSeconds.
        _mapRoot.ReduceAllBuffTime();

        // For example, 3 hours away is 10800 s, so buffs lose 10800 s but only 7200 s of income is
        // paid.
        int t_incomeSeconds = t_seconds > MaxOfflineSeconds ? MaxOfflineSeconds : t_seconds;
        BigInteger t_income = IncomePerSecond() * t_incomeSeconds;
        if (t_income > 0)
        {
            GameDataUtils._collectMoney += t_income;
            // Offline income is also added as experience, and with isOffline true levels are
            // applied at once.
            AddCurrentExpUnit(t_income, true);
        }
    }

    #endregion

    #region 收益与经验

    /// <summary>
    /// 已解锁车辆每秒的收益: 每辆车每隔 LoopCreateBallTime 秒产出 9 个价值 WorthBase 的碎片
    /// </summary>
    public BigInteger IncomePerSecond()
    {
        BigInteger t_total = 0;
        // Stops at the shorter list, so entries missing from either list add nothing.
        for (int i = 0; i < GameDataUtils._ballOptionData.Count && i < GameDataUtils._currentBallDatas.Count; i++)
        {
            if (!GameDataUtils._ballOptionData[i].isLock)
            {
                t_total += GameDataUtils._currentBallDatas[i].WorthBase;
            }
        }
        // A zero or negative interval is treated as 1 s to avoid dividing by zero.
        float t_loopTime = GameDataUtils.LoopCreateBallTime > 0 ? GameDataUtils.LoopCreateBallTime : 1f;
        // The result is 9 x worth / interval in thousandths. Sum 1000 with 3 s gives (int)(1000/3)
        // = 333, and 9000 x 333 / 1000 = 2997.
        return GameDataUtils.MultiplyBigInteger(t_total * 9, new BigInteger((int)(1000f / t_loopTime)));
    }

    /// <summary>
    /// 增加经验
    /// </summary>
    /// <param name="exp">经验(与钱同单位)</param>
    /// <param name="isOffline">离线时直接升级</param>
    public void AddCurrentExpUnit(BigInteger exp, bool isOffline)
    {
        GameDataUtils._currentExp += exp;
        if (isOffline)
        {
            _mapRoot.OnlevelUpStateOffline();
        }
        // Dispatched with no CEventObj, so listeners of this key get null.
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateOnlyCollectMoney");
    }

    #endregion

    #region 事件

    /// <summary>
    /// 给物体添加 EventTrigger 事件
    /// </summary>
    public void AddEventTrigger(Transform target, EventTriggerType eventType, Callback<BaseEventData> handler)
    {
        EventTrigger t_trigger = target.GetComponent<EventTrigger>();
        if (t_trigger == null)
        {
            t_trigger = target.gameObject.AddComponent<EventTrigger>();
        }
        AddEventTrigger(t_trigger, eventType, handler);
    }

    /// <summary>
    /// 给 EventTrigger 添加事件
    /// </summary>
    public void AddEventTrigger(EventTrigger trigger, EventTriggerType eventType, Callback<BaseEventData> handler)
    {
        // Every call appends a new entry and nothing removes duplicates. RemoveEventTrigger clears
        // every entry of the trigger, whoever added it.
        EventTrigger.Entry t_entry = new EventTrigger.Entry();
        t_entry.eventID = eventType;
        t_entry.callback.AddListener((data) => { handler(data); });
        trigger.triggers.Add(t_entry);
    }

    /// <summary>
    /// 移除 EventTrigger 的全部事件
    /// </summary>
    public void RemoveEventTrigger(EventTrigger trigger)
    {
        if (trigger == null) return;
        trigger.triggers.Clear();
    }

    #endregion

    #region 打开界面

    public void OpenUIGather(BigInteger money, bool isCollect = false)
    {
        PanelManager.instance.OpenPanel<UIGather>().SetupGather(money, isCollect);
    }

    public void OpenUILuck(RandomContentText content)
    {
        PanelManager.instance.OpenPanel<UILuck>().SetupLuck(content);
    }

    public void OpenUIRandomEventSP(RandomContentText text, Sprite sprite)
    {
        PanelManager.instance.OpenPanel<UIRandomEventSP>().SetupRandomEventSP(text, sprite);
    }

    public void OpenUIAchievements()
    {
        PanelManager.instance.OpenPanel<UIAchievements>();
    }

    public void OpenUITruckPanel()
    {
        PanelManager.instance.OpenPanel<UITruckPanel>();
    }

    public void OpenUIDashboard()
    {
        PanelManager.instance.OpenPanel<UIDashboard>();
    }

    public void OpenUISetting()
    {
        PanelManager.instance.OpenPanel<UISetting>();
    }

    public void OpenUILevelUpgrade(int indexItemID, BigInteger worth, BigInteger sellPrice, BigInteger costPrice)
    {
        PanelManager.instance.OpenPanel<UILevelUpgrade>().SetupLevelUpgrade(indexItemID, worth, sellPrice, costPrice);
    }

    public void OpenUIAdsSure(Callback cb)
    {
        PanelManager.instance.OpenPanel<UIAdsSure>().SetupSureView(cb);
    }

    public void OpenUIGameGift(GiftsItemsData giftsItemsData)
    {
        PanelManager.instance.OpenPanel<UIGameGift>().InitGameGiftInfo(giftsItemsData);
    }

    /// <summary>
    /// 评分界面, 只在玩家还没评分时打开
    /// </summary>
    public void OpenUIGuidedScore()
    {
        // Only isHasGuidedScore blocks opening; isGuidedScoreClose is not checked here.
        if (GameDataUtils.isHasGuidedScore) return;
        PanelManager.instance.OpenPanel<UIGuidedScore>().OnShow();
    }

    /// <summary>
    /// 新手引导的圆圈指向 image
    /// </summary>
    public CircleGuidanceController OpenGuidanceUICtrl(Image image)
    {
        CircleGuidanceController t_circle = PanelManager.instance.OpenPanel<CircleGuidanceController>();
        t_circle.SetTarget(image);
        return t_circle;
    }

    #endregion
}
