using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 随机小车的奖励界面：看广告获得 4倍/8倍 收益buff 或 免费金钱
/// </summary>
public class UILuck : BaseView
{
    private Button _adsBtn;
    private Button _closeBtn;
    private Text _titleText;
    private Text _contentText;
    private Text _adsBtnText;
    private Text _closeBtnText;
    private Text _rewardText;

    private RandomContentText _content;

    private void Awake()
    {
        _adsBtn = transform.Find("Panel/Button_ADS").GetComponent<Button>();
        _closeBtn = transform.Find("Panel/Button_Close").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _contentText = transform.Find("Panel/Text").GetComponent<Text>();
        _rewardText = transform.Find("Panel/RewardText").GetComponent<Text>();
        _adsBtnText = transform.Find("Panel/Button_ADS/com/Text").GetComponent<Text>();
        _closeBtnText = transform.Find("Panel/Button_Close/Text").GetComponent<Text>();

        _adsBtn.onClick.AddListener(OnAdsBtn);
        _closeBtn.onClick.AddListener(OnCloseBtn);
    }

    /// <summary>
    /// 设置随机事件内容
    /// </summary>
    public void SetupLuck(RandomContentText content)
    {
        // _content is kept for both buttons, so SetupLuck must run before either button is
        // pressed.
        _content = content;
        _titleText.text = content.Lebel;
        _contentText.text = content.LebelText;
        _adsBtnText.text = content.Button1;
        _closeBtnText.text = content.Button2;
        switch (content.StrID)
        {
            case "4Multi":
                _rewardText.text = "X4";
                break;
            case "8Multi":
                _rewardText.text = "X8";
                break;
            case "FreeMoney":
                // This previews the amount given when the ad is watched.
                _rewardText.text = "$" + GameDataUtils.getUnitOnePointString(FreeMoney(true), 1);
                break;
            default:
                _rewardText.text = string.Empty;
                break;
        }
        // This re-enables the button that OnAdsBtn disabled, so the panel works again when reused.
        _adsBtn.interactable = true;
    }

    /// <summary>
    /// 免费金钱：每秒收益 x FreeMoneyTime(秒) x 倍数(看广告 FreeMoneyMulti1，不看 FreeMoneyMulti)
    /// </summary>
    BigInteger FreeMoney(bool byAds)
    {
        RandomContent rc = GameDataUtils._randomContent;
        // FreeMoneyMulti1 is used only when watching an ad and it is above 0. Otherwise
        // FreeMoneyMulti is used.
        float multi = byAds && rc.FreeMoneyMulti1 > 0 ? rc.FreeMoneyMulti1 : rc.FreeMoneyMulti;
        BigInteger money = GameController._instance.IncomePerSecond();
        // The factor is truncated to int, e.g. time 10 × multi 1.55 = 15.5 gives 15. With income
        // 100/s the reward is 1500.
        money *= (int)(rc.FreeMoneyTime * multi);
        return money;
    }

    void OnAdsBtn()
    {
        // Disabling the button stops a second ad until SetupLuck runs again.
        _adsBtn.interactable = false;
        // The ID is captured before the ad, so the callback rewards this event.
        string strID = _content.StrID;
        SDKSupervisorDemo.GADesignEvent("RandomEvent_" + strID + "_Click");
        SDKSupervisorDemo._ins.ShowADS(2, 7, () =>
        {
            SDKSupervisorDemo.GADesignEvent("RandomEvent_" + strID + "_Ads", "2");
            PanelManager.instance.CloseCurrentPanel();
            GameController._instance._mapRoot.RandomComeAgain();
            switch (strID)
            {
                case "4Multi":
                case "8Multi":
                    // The event ID itself is passed as the buff name.
                    GameController._instance._mapRoot.AddDefineBuff(strID);
                    break;
                case "FreeMoney":
                    GameController._instance.OpenUIGather(FreeMoney(true));
                    break;
            }
        });
    }

    /// <summary>
    /// 不看广告：关闭(免费金钱则领取不加倍的一份)
    /// </summary>
    void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
        GameController._instance._mapRoot.RandomComeAgain();
        // Only FreeMoney pays out without an ad, and it uses the unboosted multiplier. The literal
        // comes first, so a null StrID gives false instead of throwing.
        if ("FreeMoney".Equals(_content.StrID))
        {
            GameController._instance.OpenUIGather(FreeMoney(false));
        }
    }
}
