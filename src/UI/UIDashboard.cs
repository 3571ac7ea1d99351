using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 仪表盘界面：看广告提升售价倍率(CashX2)，每看一次升一级并累加时间
/// </summary>
public class UIDashboard : BaseView
{
    private Button _closeBtn;
    private Button _adsBtn;
    private Text _titleText;
    private Text _multipleText;
    private Text _timeText;
    private Text _levelText;
    private Text _adsBtnText;
    private Text _nextText;
    private GameObject[] _levelMarks;

    public override void OnEnter()
    {
        base.OnEnter();
        LoopRefresh();
    }

    private void Awake()
    {
        _closeBtn = transform.Find("Panel/CloseButton").GetComponent<Button>();
        _adsBtn = transform.Find("Panel/Button_ADS").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _multipleText = transform.Find("Panel/MultipleText").GetComponent<Text>();
        _timeText = transform.Find("Panel/TimeText").GetComponent<Text>();
        _levelText = transform.Find("Panel/LevelText").GetComponent<Text>();
        _adsBtnText = transform.Find("Panel/Button_ADS/com/Text").GetComponent<Text>();
        _nextText = transform.Find("Panel/NextText").GetComponent<Text>();
        _levelMarks = new GameObject[GameDataUtils._dashboardData.Count];
        for (int i = 0; i < _levelMarks.Length; i++)
        {
            _levelMarks[i] = transform.Find("Panel/LevelList/Level" + i + "/On").gameObject;
        }

        _closeBtn.onClick.AddListener(OnCloseBtn);
        _adsBtn.onClick.AddListener(OnAdsBtn);
    }

    /// <summary>
    /// 刷新当前倍率、等级、剩余时间与下一级
    /// </summary>
    void Refresh()
    {
        BaseBuff cashBuff = GameDataUtils._AllBuffsList[2];
        //等级 = 当前倍率在仪表盘表中的档位(mlevel 最高为4, 第五档 x6 也停在4)
        int level = 0;
        if (cashBuff.duration > 0)
        {
            level = cashBuff.mlevel;
            for (int i = 0; i < GameDataUtils._dashboardData.Count; i++)
            {
                if ((int)GameDataUtils._dashboardData[i].Multiple == cashBuff.Multi) level = i + 1;
            }
        }
        _titleText.text = GameDataUtils.GetUnitLanguageStr("PRICE");
        _levelText.text = "LV " + level + "/" + _levelMarks.Length;
        for (int i = 0; i < _levelMarks.Length; i++)
        {
            _levelMarks[i].SetActive(i < level);
        }
        if (cashBuff.duration > 0)
        {
            _multipleText.text = GameDataUtils.GetUnitLanguageStr("PRICE") + " x" + cashBuff.Multi;
            _timeText.text = GameController._instance._mapRoot.timeTextBuffADS;
        }
        else
        {
            _multipleText.text = GameDataUtils.GetUnitLanguageStr("PRICE") + " x1";
            _timeText.text = string.Empty;
        }
        //下一次看广告获得的倍率与时间(与 MapRoot.AddDefineBuff("CashX2") 一致)
        int next = Mathf.Clamp(level, 0, GameDataUtils._dashboardData.Count - 1);
        DashboardData nextData = GameDataUtils._dashboardData[next];
        _nextText.text = "x" + nextData.Multiple + "  +" + (nextData.Duration / 60) + "min";
        _adsBtnText.text = GameDataUtils.GetUnitLanguageStr("FREE");
        _adsBtn.interactable = SDKSupervisorDemo._ins.HasVideoADS;
    }

    void LoopRefresh()
    {
        Refresh();
        GameController._instance.mLogicScheduler.Schedule(LoopRefresh, 1f, "UIDashboardLoopRefresh");
    }

    void OnAdsBtn()
    {
        SDKSupervisorDemo.GADesignEvent("IncomePower_Click");
        SDKSupervisorDemo._ins.ShowADS(2, 14, () =>
        {
            SDKSupervisorDemo.GADesignEvent("IncomePower_Ads", "2");
            GameController._instance._mapRoot.AddDefineBuff("CashX2");
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBootScrollItem", null);
            Refresh();
        });
    }

    void OnCloseBtn()
    {
        GameController._instance.mLogicScheduler.UnSchedule("UIDashboardLoopRefresh");
        PanelManager.instance.CloseCurrentPanel();
    }
}
