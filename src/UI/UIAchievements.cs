using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 成就界面：成就列表，看广告一键双倍领取
/// </summary>
public class UIAchievements : BaseView
{
    private Button _closeBtn;
    private Button _collectAllBtn;
    private Text _titleText;
    private Text _collectAllText;
    private Text _collectAllGemText;
    private bool _isClick;

    public override void OnEnter()
    {
        base.OnEnter();
        // This runs before the list dispatch and RefreshCollectAll, so both read the checked
        // state.
        GameController._instance._mapRoot.CheckAchievementState();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem", null);
        RefreshCollectAll();
        // LoopRefresh refreshes again at once and then every second under a named key. OnCloseBtn
        // cancels it by that key.
        LoopRefresh();
    }

    private void Awake()
    {
        _closeBtn = transform.Find("Panel/CloseButton").GetComponent<Button>();
        _collectAllBtn = transform.Find("Panel/Button_CollectAll").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _collectAllText = transform.Find("Panel/Button_CollectAll/Text").GetComponent<Text>();
        _collectAllGemText = transform.Find("Panel/Button_CollectAll/GemText").GetComponent<Text>();

        _closeBtn.onClick.AddListener(OnCloseBtn);
        _collectAllBtn.onClick.AddListener(OnCollectAllBtn);
    }

    /// <summary>
    /// 刷新一键领取按钮(可领取的钻石x2)
    /// </summary>
    void RefreshCollectAll()
    {
        int gems = GameController._instance._mapRoot._totalAchievementGems;
        _titleText.text = GameDataUtils.GetUnitLanguageStr("Achievements");
        _collectAllText.text = GameDataUtils.GetUnitLanguageStr("Gather") + " X2";
        // The button shows double the gems, e.g. 15 gems gives "X30".
        _collectAllGemText.text = "X" + gems * 2;
        // The button is enabled only when there are gems and a video is ready. Setting the
        // material to null undoes the grey applied in the else branch.
        if (gems > 0 && SDKSupervisorDemo._ins.HasVideoADS)
        {
            _collectAllBtn.interactable = true;
            _collectAllBtn.image.material = null;
        }
        else
        {
            _collectAllBtn.interactable = false;
            ImageGrey.OnImageGrey(_collectAllBtn.image);
        }
    }

    void LoopRefresh()
    {
        RefreshCollectAll();
        GameController._instance.mLogicScheduler.Schedule(LoopRefresh, 1f, "UIAchievementsLoopRefresh");
    }

    void OnCollectAllBtn()
    {
        // _isClick blocks repeated taps. It resets after 0.5 s whatever the ad result.
        if (_isClick || GameController._instance._mapRoot._totalAchievementGems <= 0)
        {
            return;
        }
        _isClick = true;
        SDKSupervisorDemo.GADesignEvent("Achieve_AllClick");
        SDKSupervisorDemo._ins.ShowADS(2, 11, () =>
        {
            SDKSupervisorDemo.GADesignEvent("Achieve_AllClick_Ads", "2");
            GameController._instance._mapRoot.SendGemWhenADSSuccess();
            // Refreshing here updates the button after the gems are sent.
            RefreshCollectAll();
        });
        GameController._instance.mLogicScheduler.Schedule(() => { _isClick = false; }, 0.5f);
    }

    void OnCloseBtn()
    {
        GameController._instance.mLogicScheduler.UnSchedule("UIAchievementsLoopRefresh");
        PanelManager.instance.CloseCurrentPanel();
    }
}
