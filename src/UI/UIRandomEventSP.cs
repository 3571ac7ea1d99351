using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 随机SP buff界面(火力上升/稀有金属/润滑剂/增速)：领取后立即生效
/// </summary>
public class UIRandomEventSP : BaseView
{
    private Button _getBtn;
    private Button _closeBtn;
    private Text _titleText;
    private Text _contentText;
    private Text _getBtnText;
    private Image _buffImage;

    private RandomContentText _text;

    private void Awake()
    {
        _getBtn = transform.Find("Panel/Button_Get").GetComponent<Button>();
        _closeBtn = transform.Find("Panel/CloseButton").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _contentText = transform.Find("Panel/Text").GetComponent<Text>();
        _getBtnText = transform.Find("Panel/Button_Get/com/Text").GetComponent<Text>();
        _buffImage = transform.Find("Panel/BuffImage").GetComponent<Image>();

        _getBtn.onClick.AddListener(OnGetBtn);
        _closeBtn.onClick.AddListener(OnCloseBtn);
    }

    /// <summary>
    /// 设置SP buff内容
    /// </summary>
    public void SetupRandomEventSP(RandomContentText text, Sprite sprite)
    {
        _text = text;
        _titleText.text = text.Lebel;
        _contentText.text = text.LebelText;
        _getBtnText.text = text.Button1;
        _buffImage.sprite = sprite;
        _getBtn.interactable = true;
    }

    void OnGetBtn()
    {
        _getBtn.interactable = false;
        PanelManager.instance.CloseCurrentPanel();
        SDKSupervisorDemo.GADesignEvent("RandomBuff_" + _text.StrID + "_Get");
        GameController._instance._mapRoot.AddDefineBuff(_text.StrID);
        GameController._instance._mapRoot.DispatchBuff();
    }

    void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
