using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 设置界面：设置列表(去广告/恢复购买/隐私)、左右手切换、语言选择、评分
/// </summary>
public class UISetting : BaseView
{
    /// <summary>
    /// 语言按钮名(与 DBManager.ChooseLanguageFirst 得到的语言代码一致)
    /// </summary>
    private static readonly string[] _languageCodes = { "EN", "CN", "JP", "DE", "KR", "FR", "NED", "AR", "RU" };
    private static readonly SystemLanguage[] _languages = {
        SystemLanguage.English, SystemLanguage.Chinese, SystemLanguage.Japanese, SystemLanguage.German,
        SystemLanguage.Korean, SystemLanguage.French, SystemLanguage.Dutch, SystemLanguage.Arabic, SystemLanguage.Russian };

    private Button _closeBtn;
    private Button _handBtn;
    private Button _rateBtn;
    private Text _titleText;
    private Text _handText;
    private Text _handBtnText;
    private Text _languageText;
    private Text _rateBtnText;

    public override void OnEnter()
    {
        base.OnEnter();
        Refresh();
        CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl", null);
    }

    private void Awake()
    {
        _closeBtn = transform.Find("Panel/CloseButton").GetComponent<Button>();
        _handBtn = transform.Find("Panel/Hand/Button_Hand").GetComponent<Button>();
        _rateBtn = transform.Find("Panel/Button_Rate").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _handText = transform.Find("Panel/Hand/Text").GetComponent<Text>();
        _handBtnText = transform.Find("Panel/Hand/Button_Hand/Text").GetComponent<Text>();
        _languageText = transform.Find("Panel/Language/Text").GetComponent<Text>();
        _rateBtnText = transform.Find("Panel/Button_Rate/Text").GetComponent<Text>();

        for (int i = 0; i < _languageCodes.Length; i++)
        {
            SystemLanguage lang = _languages[i];
            transform.Find("Panel/Language/" + _languageCodes[i]).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnLanguageBtn(lang);
            });
        }

        _closeBtn.onClick.AddListener(OnCloseBtn);
        _handBtn.onClick.AddListener(OnHandBtn);
        _rateBtn.onClick.AddListener(OnRateBtn);
    }

    void Refresh()
    {
        _titleText.text = GameDataUtils.GetUnitLanguageStr("Settings");
        string hand = PlayerPrefs.GetString("handName");
        if (hand == null || hand.Equals(string.Empty))
        {
            hand = "right";
        }
        _handText.text = GameDataUtils.GetUnitLanguageStr("Hand");
        _handBtnText.text = GameDataUtils.GetUnitLanguageStr(hand.Equals("left") ? "Left" : "Right");
        _languageText.text = GameDataUtils.CurrentLanguage;
        _rateBtnText.text = GameDataUtils.GetUnitLanguageStr("EVALUATE");
    }

    /// <summary>
    /// 左右手切换(UIMainFactory 翻转布局并保存 handName)
    /// </summary>
    void OnHandBtn()
    {
        CommonFlowEventMonitor._ins.DispatchDBEvent("ChangeHandOperation", null);
        Refresh();
    }

    void OnLanguageBtn(SystemLanguage lang)
    {
        DBManager dbManager = GameController._instance.GetComponent<DBManager>();
        dbManager.ChooseLanguageFirst(lang);
        dbManager.LoadlanguageInfor();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UIMainLanguageSetting", null);
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataAchievementsScrollItem", null);
        Refresh();
    }

    void OnRateBtn()
    {
        PanelManager.instance.OpenPanel<UIGuidedScore>().OnShow(true);
    }

    void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
