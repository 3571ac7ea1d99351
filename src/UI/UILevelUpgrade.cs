using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;

/// <summary>
/// 免费十级升级界面：看广告(type 0)或花10钻石(type 1)让车辆连升十级
/// </summary>
public class UILevelUpgrade : BaseView
{
    private const int GemPrice = 10;

    private Button _closeBtn;
    private Button _adsBtn;
    private Button _gemBtn;
    private Text _titleText;
    private Text _worthText;
    private Text _sellPriceText;
    private Text _adsBtnText;
    private Text _gemBtnText;
    private Image _carImage;

    private int _indexItemID;
    private BigInteger _sellPrice = 0;
    private BigInteger _costPrice = 0;

    private void Awake()
    {
        _closeBtn = transform.Find("Panel/CloseButton").GetComponent<Button>();
        _adsBtn = transform.Find("Panel/Button_ADS").GetComponent<Button>();
        _gemBtn = transform.Find("Panel/Button_Gem").GetComponent<Button>();
        _titleText = transform.Find("Panel/Title").GetComponent<Text>();
        _worthText = transform.Find("Panel/WorthText").GetComponent<Text>();
        _sellPriceText = transform.Find("Panel/SellPriceText").GetComponent<Text>();
        _adsBtnText = transform.Find("Panel/Button_ADS/com/Text").GetComponent<Text>();
        _gemBtnText = transform.Find("Panel/Button_Gem/com/Text").GetComponent<Text>();
        _carImage = transform.Find("Panel/CarImage").GetComponent<Image>();

        _closeBtn.onClick.AddListener(OnCloseBtn);
        _adsBtn.onClick.AddListener(OnAdsBtn);
        _gemBtn.onClick.AddListener(OnGemBtn);
    }

    /// <summary>
    /// 设置升级的车辆与升级前后的价格
    /// </summary>
    public void SetupLevelUpgrade(int indexItemID, BigInteger worth, BigInteger sellPrice, BigInteger costPrice)
    {
        _indexItemID = indexItemID;
        _sellPrice = sellPrice;
        _costPrice = costPrice;

        OptionData item = GameDataUtils._ballOptionData[indexItemID];
        _titleText.text = GameDataUtils._languageInfor.VehicleInfor["Car" + (indexItemID + 1)] + " LV+10";
        _carImage.sprite = item._msprite;
        _worthText.text = "$" + GameDataUtils.getUnitOnePointString(worth, 1);
        _sellPriceText.text = "$" + GameDataUtils.getUnitOnePointString(sellPrice, 1);
        _adsBtnText.text = GameDataUtils.GetUnitLanguageStr("FREE");
        _gemBtnText.text = GemPrice.ToString();
        _adsBtn.interactable = SDKSupervisorDemo._ins.HasVideoADS;
    }

    void OnAdsBtn()
    {
        SDKSupervisorDemo.GADesignEvent("FreeUpgrade10_Click");
        SDKSupervisorDemo._ins.ShowADS(2, 15, () =>
        {
            SDKSupervisorDemo.GADesignEvent("FreeUpgrade10_Ads", "2");
            PanelManager.instance.CloseCurrentPanel();
            GameController._instance._mapRoot.FreetoUpgradeBall10Time(_indexItemID, _sellPrice, _costPrice, 0);
        });
    }

    void OnGemBtn()
    {
        if (GameDataUtils._currentDiamond < GemPrice)
        {
            PanelManager.instance.CloseCurrentPanel();
            CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
            return;
        }
        PanelManager.instance.CloseCurrentPanel();
        GameController._instance._mapRoot.FreetoUpgradeBall10Time(_indexItemID, _sellPrice, _costPrice, 1);
    }

    void OnCloseBtn()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
