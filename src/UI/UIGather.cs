using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 领取金币界面：显示一笔钱，点击 Gather 加入当前金钱
/// </summary>
public class UIGather : BaseView
{
    private Button _gatherBtn;
    private Text _titleText;
    private Text _moneyText;
    private Text _gatherBtnText;

    private BigInteger _money = 0;
    private bool _isCollect;
    private CEventObj cEvent = new CEventObj();

    private void Awake()
    {
        _gatherBtn = transform.Find("Panel_Gather/Button_Gather").GetComponent<Button>();
        _titleText = transform.Find("Panel_Gather/Title").GetComponent<Text>();
        _moneyText = transform.Find("Panel_Gather/Text_Money").GetComponent<Text>();
        _gatherBtnText = transform.Find("Panel_Gather/Button_Gather/com/Text").GetComponent<Text>();

        _gatherBtn.onClick.AddListener(OnGatherBtn);
    }

    /// <summary>
    /// 设置要领取的金钱
    /// </summary>
    /// <param name="money">金钱(千分单位)</param>
    /// <param name="isCollect">是否为收集栏中的离线金钱</param>
    public void SetupGather(BigInteger money, bool isCollect)
    {
        _money = money;
        _isCollect = isCollect;
        _titleText.text = GameDataUtils.GetUnitLanguageStr("Gather");
        _moneyText.text = "$" + GameDataUtils.getUnitOnePointString(money, 2);
        _gatherBtnText.text = GameDataUtils.GetUnitLanguageStr("Gather");
        _gatherBtn.interactable = true;
    }

    void OnGatherBtn()
    {
        _gatherBtn.interactable = false;
        GameDataUtils._currentMoney += _money;
        cEvent._Money = _money;
        PanelManager.instance.CloseCurrentPanel();
        if (_isCollect)
        {
            //UIMainFactory 清空收集栏并刷新金钱
            CommonFlowEventMonitor._ins.DispatchDBEvent("GatherMoney", cEvent);
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", null);
        }
        else
        {
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", cEvent);
        }
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateOnlyCollectMoney", null);
        ShowCoinAnimation();
    }

    private void ShowCoinAnimation()
    {
        CEventObj coinEvent = new CEventObj();
        coinEvent.StartPos = Vector2.zero;
        coinEvent.GatherTypeAnim = 0;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", coinEvent);
    }
}
