/*
 * Drives the main game HUD. Awake finds every widget by its child path, registers the click
 * handlers and loads the truck sprites, then applies the saved language and left/right hand
 * layout. Start subscribes handlers to named CommonFlowEventMonitor events and starts
 * self-rescheduling loops on the shared LogicScheduler. Update polls GameDataUtils._AllBuffsList
 * every frame for the buff badges, the dashboard needle and the truck countdown, while the 0.25 s
 * LoopShowCollectStr loop refreshes money, the experience bar and button states. The Shop, Boost,
 * Upgrades and Vehicle tabs share one sliding property panel, and each tab list's mask
 * raycastTarget flag records which list is shown. isLevelMode decides whether money and diamond
 * updates go to the UILevelUp texts or the TopPanle texts, and since every handler reads fields
 * set in Awake, Awake has to run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;
using UnityEngine.EventSystems;

public class UIMainFactory : BaseView
{
    /// <summary>
    /// Slides the whole tab panel in and out: PlayForward opens it and PlayReverse closes it. The
    /// close handler sets its OnComplete callback so the shown list is reordered only after the
    /// slide-out ends.
    /// </summary>
    HCTweenRectTranPosition propertyPanel;
    //变换按钮的面板
    Transform _rectShop;
    Transform _rectBoost;
    Transform _rectUpgrades;
    Transform _rectVehicle;
    //界面面板
    Transform _Shop;
    Transform _Boost;
    Transform _Upgrades;
    Transform _Vehicle;
    //阻挡面板
    Image _rectShopMask;
    /// <summary>
    /// The four mask images double as state. A raycastTarget of false marks the one tab list
    /// currently shown; true marks a hidden list, whose mask also blocks clicks. MovingRectCheck,
    /// RectPlayOpen and UpdateOperationLayout read and write this flag, checking Shop, Boost,
    /// Upgrades and Vehicle in that order.
    /// </summary>
    Image _rectBoostMask;
    Image _rectUpgradesMask;
    Image _rectVehicleMask;
    //整个面板的关闭显示
    HCTweenAlpha propertyCloseButton;
    /// <summary>
    /// Fade tweens for the close button and its two glow images. They play forward and in reverse
    /// together with propertyPanel, so the close control shows only while the panel is open.
    /// </summary>
    HCTweenAlpha propertyCloseButtonBG;
    HCTweenAlpha propertyCloseButtonBG2;
    Image propertyCloseImage;
    //滑动数据
    CustonScrollCtrl        vehicleScrollCtrl;
    /// <summary>
    /// The tab lists are found under each tab's Panel_Settings node in Awake. Each one holds the
    /// Mask image that marks whether that list is currently shown.
    /// </summary>
    PatrsCustonScrollCtrl   patrsCustonScrollCtrl;
    SettingsCustonScrollCtrl settingsCustonScrollCtrl;
    BoostCustonScrollCtrl   boostCustonScrollCtrl;
    ShopCustonScrollCtrl    shopCustonScrollCtrl;

    /// <summary>
    /// Texts in the UITop/TopPanle bar, which the money and diamond handlers write when isLevelMode
    /// is false. When it is true they write _currentMoney2 and _currentDiamond2 under
    /// UITop/UILevelUp instead.
    /// </summary>
    Text _currentMoney;
    Text _collectMoney;
    Text _currentDiamond;
    /// <summary>
    /// Shows a "+$" amount for one second after a gather. ShowGatherTips sets it, and a scheduled
    /// callback empties it again.
    /// </summary>
    Text _collectTopTips;
    Button _collectBtn;
    //LevelUp Ui
    Text _currentMoney2;
    /// <summary>
    /// Shows "LEVEL " plus GameDataUtils._currentLevel. It is written in Awake and again after each
    /// normal or ad level-up.
    /// </summary>
    Text _collectLevel;
    Text _currentDiamond2;
    Button _LevelUpBtn;
    /// <summary>
    /// Takes the place of _LevelUpBtn while an ad level-up is offered. The handlers below switch
    /// the two as a pair, activating one and hiding the other.
    /// </summary>
    Button _adsLevelUpBtn;
    Text _adsLevelUpText;
    Image _adsLevelUpImage1;
    Image _adsLevelUpImage2;
    /// <summary>
    /// Experience bar. Its fillAmount starts at 0 in Awake and is tweened toward expFill every 0.25
    /// s. Both the level-up button state and the 60 s experience-rate check read it.
    /// </summary>
    Image _FillImage;

    Animation _collectBtnAnim;
    Animation _AddSpeedBtnAnim;
    Animation _LevelUpBtnAnim;
    Animation _adsLevelUpBtnAnim;


    Button _AddSpeedBtn;
    Button _buttonLevelMode;
    float _maxRectRightOut = 1110.0f;
    Color alarmColor = HexColor.HexToColor("F33D3DFF");
    /// <summary>
    /// changeTextColor gives the selected tab title chooseColor after resetting all four titles to
    /// nromal; the close handler also resets them to nromal.
    /// </summary>
    Color chooseColor = HexColor.HexToColor("AFD252FF");
    Color nromal = HexColor.HexToColor("878787FF");
    /// <summary>
    /// Shared scheduler taken from GameController. Delayed and repeating callbacks in this class go
    /// through it, and the string keys passed to Schedule are what UnSchedule uses to cancel them.
    /// </summary>
    LogicScheduler _mScheduler;
    Image upTipPart;
    Image upTipsBall;
    /// <summary>
    /// Buff badges collected from MultipleList in hierarchy order. Slot 0 shows buff entry 0, slot
    /// 1 entry 1, slot 2 entry 3 and slot 3 entry 4, so MultipleList must hold at least four badges
    /// in that order.
    /// </summary>
    UI_BuffView[] uI_BuffViews;

    Image uiAchievementNormal;
    Image uiAchievementHas;
    Animation uiAchievementAnim;
    Animation uiDashboardAnim;
    Animation uiGameGiftAnim;
    Animation uiTruckAnim;

    Image UpgradesExclamation;
    Image VehicleExclamation;
    Image AlarmTips;
    DropCameraScroll DropCtrl;

    /// <summary>
    /// Every active Animation on the speed button and its children, with the button's own Animation
    /// first. CheckAnimaPlayingAble starts the first idle one, so rapid clicks can overlap several
    /// effects.
    /// </summary>
    Animation[] btnClickAnim;

    //当前窗口带来的buff和增幅
    //随机事件buff
    RectTransform tranTop;
    RectTransform randomEventSPtrans;
    Image randomEventSPFill;
    Image randomEventSPBuffImage;

    //动画参数
    Vector2 endDiamondPos;
    Vector2 endCoinPos;

    /// <summary>
    /// Particle controls under the gem icon and the money text of the level-up panel.
    /// ShowCoinAnimation hands one set or the other to the coin flight as its arrival effects.
    /// </summary>
    SingleParticleSysCtrl[] diamondCollectEffects;
    SingleParticleSysCtrl[] coinCollectEffects;

    public GatherAnimationController _coinAnimation;

    //动态针
    private Transform needleTransform;
    private Animation needleAnim;
    //里程碑
    private float[] needleAngleArrays = { 90, 42.5f, 0, -42.5f, -90 };

    private Animation upgradePanelAnim;

    //buff字符相关
    Text mutipleDashText;
    Text timeDashText;
    GameObject dashWindow1;
    GameObject dashWindow2;

    /// <summary>
    /// Gift button rectangle. GameGiftState shows or hides it, and UpdateOperation moves its anchor
    /// to the side chosen by the hand setting.
    /// </summary>
    RectTransform GameGift;
    GameObject giftStatus0;
    GameObject giftStatus1;
    Image giftFillAmountImage;

    Text _quckText;
    Text _topGathertex;
    Text _dashboradTex;
    Text _dashboradTex2;
    Text _shopTex;
    Text _boostTex;
    Text _upgradesTex;
    Text _vehicleTex;

    /// <summary>
    /// UpdateOperation re-anchors both rectangles and mirrors the quick-click one when the hand
    /// side changes.
    /// </summary>
    RectTransform quickClickRect;
    RectTransform multipleListRect;

    Text quickClickText;
    Text levelUpText;
    Text starCount;

    /// <summary>
    /// Star upgrade popup. It is a Button so that a click anywhere on it closes it.
    /// </summary>
    Button upgradePanel;
    Image carImage;
    /// <summary>
    /// Three star slots; ShowUpgradeAnimation turns on a prefix of them and plays the last one it
    /// turns on.
    /// </summary>
    Animation[]  _starAnimation;
    Animator _carAnimation;
    SpriteRenderer _carSprite;
    Image StarUpImage;
    Text starCountText;
    Text descriptsText;

	/// <summary>
	/// Glow over the experience bar, shown only while the bar's fill has reached 1 and the level-up
	/// button is enabled.
	/// </summary>
	Transform _LevelSliderTranAnim;

    /// <summary>
    /// Chooses which text set the money and diamond handlers update. True means the UILevelUp panel
    /// is in use, which is the state OnLevelMode sets.
    /// </summary>
    private bool isLevelMode = true;
    //卡车
    Text truckText;
    Image truckImage;
    Image truckFillImage;
    Image truckOriginImage;
    /// <summary>
    /// Five truck sprites, GreenCar_1 to GreenCar_5, loaded in Awake. TheInfoOfTruck uses index
    /// mlevel - 1 for truck levels 1 to 5, and the last sprite once the truck has arrived.
    /// </summary>
    Sprite[] truckSpirte;
    protected PPTextureManage pPTextureManage;
    protected string texStrPath;

    /// <summary>
    /// Map root taken from GameController in Awake. Most gameplay actions, and the timer strings
    /// shown here (buffDuration, timeTextBuffSP, timeTextBuffADS, truckDuration), come from it.
    /// </summary>
    MapRoot _mapRoot;
    //ADSButton
    float fillImageTimeRate = 0.25f;

    //当前buff消耗时间
    float buffTotalTime;
    /// <summary>
    /// True while the property panel is slid in. It stops a second tab click or OpenShopPlane from
    /// replaying the open tweens, and the close handler clears it.
    /// </summary>
    bool AlreadyOpenRectPanel;
    /// <summary>
    /// Experience bar fill, sampled at the start and at the end of the 60 s window in
    /// JudgeADSLevelUpExp.
    /// </summary>
    float previousExp;
    float currentExp;
    /// <summary>
    /// Set when the gather UI opens and cleared by the GatherMoney event, so repeated taps on the
    /// collect button open it only once.
    /// </summary>
    bool isOpenUIGather;
    /// <summary>
    /// Set once a gather guidance circle has been opened, so the 0.25 s LoopShowCollectStr loop
    /// opens it only one time.
    /// </summary>
    bool inshowguidance;
    /// <summary>
    /// Current experience divided by the level's maximum, refreshed by LoopShowCollectStr. A value
    /// above 0.95 counts as nearly full in the ad level-up logic.
    /// </summary>
    float expFill;
    /// <summary>
    /// Experience values converted to long by GameDataUtils.getIntByUnit before the division that
    /// gives expFill.
    /// </summary>
    long tempCurrentExp;
    long tempCurrentMaxExp;
    #region 重写父类方法
    /// <summary>
    /// Runs when the view is entered: it places the top bar for the screen size and sets the coin
    /// and diamond flight targets.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        tranTop = transform.Find("UITop").GetComponent<RectTransform>();

        // Only exact width and height pairs get a tuned downward offset. For example, a 1125 by
        // 2436 screen puts the top bar at y = -356. Any size not listed, including a listed size
        // turned sideways, falls through to -156.
        if (Screen.width == 720 && Screen.height == 1520)
        {
            tranTop.anchoredPosition = Vector2.up * -320;
        }
        else if (Screen.width == 1080 && Screen.height == 2160)
        {
            tranTop.anchoredPosition = Vector2.up * -268;
        }//1080 2248
        else if (Screen.width == 1080 && Screen.height == 2248)
        {
            tranTop.anchoredPosition = Vector2.up * -310;
        }
        else if (Screen.width == 1080 && Screen.height == 2316)
        {
            tranTop.anchoredPosition = Vector2.up * -340;
        }//1080 2280
        else if (Screen.width == 1080 && Screen.height == 2280)
        {
            tranTop.anchoredPosition = Vector2.up * -320;
        }
        else if (Screen.width == 1125 && Screen.height == 2436)
        {
            tranTop.anchoredPosition = Vector2.up * -356;
        }//1440 2880
        else if (Screen.width == 1440 && Screen.height == 2880)
        {
            tranTop.anchoredPosition = Vector2.up * -268;
        }
        else
        {
            tranTop.anchoredPosition = Vector2.up * -156;
        }
        //潜在bug，图片的的位置变化可能会导致金币飞行终点的变化

        endDiamondPos = new Vector2(-2.5f, 6.33f);
        // Flight end points that ShowCoinAnimation hands to _coinAnimation: coins use endCoinPos
        // and diamonds use endDiamondPos.
        endCoinPos = new Vector2(-0.6f, 5.82f);
    }
    #endregion

    private void Awake()
    {
        // Taken first because DropCtrl is handed to the map root below, and nearly every handler
        // in this class calls into it.
        _mapRoot = GameController._instance._mapRoot;

        // Every lookup below uses a fixed child path. If a node is renamed or moved in the
        // hierarchy, Find returns null and the following GetComponent throws, which stops the rest
        // of Awake.
        _quckText = transform.Find ("QuckClickBtn/ClickBtn/Text").GetComponent<Text> ();
        _topGathertex = transform.Find("UITop/TopPanle/Button_Collect/Text_Collet").GetComponent<Text>();
        _dashboradTex = transform.Find ("Dashboard/Window1/Text").GetComponent<Text> ();
        _shopTex = transform.Find("UIRL/CommodityPanelGroup/PropertyPanel/Shop/Button_Settings/Text_Title").GetComponent<Text>();
        _boostTex = transform.Find("UIRL/CommodityPanelGroup/PropertyPanel/Boost/Button_Settings/Text_Title").GetComponent<Text>();
        _upgradesTex = transform.Find("UIRL/CommodityPanelGroup/PropertyPanel/Upgrades/Button_Settings/Text_Title").GetComponent<Text>();
        _vehicleTex = transform.Find("UIRL/CommodityPanelGroup/PropertyPanel/Vehicle/Button_Settings/Text_Title").GetComponent<Text>();

        needleTransform = transform.Find("Dashboard/BG/NeedleParent");
        needleAnim = needleTransform.Find("Needle").GetComponent<Animation>();
        dashWindow1 = transform.Find ("Dashboard/Window1").gameObject;
        dashWindow2 = transform.Find("Dashboard/Window2").gameObject;

        mutipleDashText = dashWindow2.transform.Find("Text").GetComponent<Text>();
        timeDashText = dashWindow2.transform.Find("status0/Text").GetComponent<Text>();
        GameGift = transform.Find ("GameGift").GetComponent<RectTransform> ();
        giftStatus0 = GameGift.transform.Find ("Window/status0").gameObject;
        giftStatus1 = GameGift.transform.Find ("Window/status1").gameObject;
        giftFillAmountImage = giftStatus1.transform.Find ("Image").GetComponent<Image> ();

        //随机事件图标
        randomEventSPtrans = transform.Find("RandomEventSP").GetComponent<RectTransform>();
        randomEventSPFill = randomEventSPtrans.Find("ImageFor").GetComponent<Image>();
        randomEventSPBuffImage = randomEventSPtrans.Find("itemImage").GetComponent<Image>();
        // Collected with GetComponentsInChildren under the level-up panel's gem icon and money
        // text, so each array may hold several controls.
        diamondCollectEffects = transform.Find("UITop/UILevelUp/GemCount/Panel_Count/ICON_Gem").GetComponentsInChildren<SingleParticleSysCtrl>();
        coinCollectEffects = transform.Find("UITop/UILevelUp/Text_CurrentMoney").GetComponentsInChildren<SingleParticleSysCtrl>();

        _coinAnimation = transform.Find("CoinAnimation").GetComponent<GatherAnimationController>();
        DropCtrl = transform.Find("DropImage").GetComponent<DropCameraScroll>();

        // Gives the map root the same camera scroll control that the Vehicle guidance step later
        // moves with LerpPos.
        _mapRoot.DropCtrl = DropCtrl;

        uiAchievementAnim = transform.Find("Achievements").GetComponent<Animation>();
        uiDashboardAnim = transform.Find("Dashboard").GetComponent<Animation>();
        uiAchievementNormal = transform.Find ("Achievements/Window/status0").GetComponent<Image>();
        uiAchievementHas = transform.Find("Achievements/Window/status1").GetComponent<Image>();
        AlarmTips = transform.Find("UITop/TopPanle/ICON_Alarm/Image").GetComponent<Image>();
        _buttonLevelMode = transform.Find("UITop/ButtonLevelMode").GetComponent<Button>();
        quickClickRect = transform.Find("QuckClickBtn").GetComponent<RectTransform>();
        multipleListRect = transform.Find("MultipleList").GetComponent<RectTransform>();

        quickClickText = quickClickRect.transform.Find("ClickBtn/Text").GetComponent<Text>();
        levelUpText = transform.Find("UITop/UILevelUp/LevelUpbtn/Text_Collet").GetComponent<Text>();
        starCount = transform.Find("UITop/UILevelUp/StarCount/Panel_Count/Text_Count").GetComponent<Text>();

        //rect滑动界面
        propertyPanel = transform.Find("UIRL/CommodityPanelGroup/PropertyPanel").GetComponent<HCTweenRectTranPosition>();
        propertyCloseButton = propertyPanel.transform.Find("CloseButton").GetComponent<HCTweenAlpha>();
        propertyCloseButtonBG = propertyPanel.transform.Find("GreenGlow/Image").GetComponent<HCTweenAlpha>();
        propertyCloseButtonBG2 = propertyPanel.transform.Find("GreenGlow/ImageBG").GetComponent<HCTweenAlpha>();
        propertyCloseImage = propertyPanel.transform.Find("CloseButton").GetComponent<Image>();

        _Shop = propertyPanel.transform.Find("Shop");
        _Boost = propertyPanel.transform.Find("Boost");
        _Upgrades = propertyPanel.transform.Find("Upgrades");
        _Vehicle = propertyPanel.transform.Find("Vehicle");

        _rectShop = propertyPanel.transform.Find("Shop/Button_Settings");
        _rectBoost = propertyPanel.transform.Find("Boost/Button_Settings");
        _rectUpgrades = propertyPanel.transform.Find("Upgrades/Button_Settings");
        _rectVehicle = propertyPanel.transform.Find("Vehicle/Button_Settings");

        uI_BuffViews = transform.Find("MultipleList").GetComponentsInChildren<UI_BuffView>();

        _currentMoney = transform.Find("UITop/TopPanle/Text_CurrentMoney").GetComponent<Text>();
        _collectMoney = transform.Find("UITop/TopPanle/Button_Collect/Text_Money").GetComponent<Text>();
        _collectBtn = transform.Find("UITop/TopPanle/Button_Collect").GetComponent<Button>();
        _currentDiamond = transform.Find ("UITop/TopPanle/GemCount/Panel_Count/Text_Count").GetComponent<Text>();
        _collectTopTips = transform.Find("UITop/TopPanle/CollectTipsText").GetComponent<Text>();

        _collectBtnAnim = _collectBtn.GetComponent<Animation>();

        _currentMoney2 = transform.Find("UITop/UILevelUp/Text_CurrentMoney").GetComponent<Text>();
        _collectLevel = transform.Find("UITop/UILevelUp/Text_CurrentLevel").GetComponent<Text>();
        _LevelUpBtn = transform.Find("UITop/UILevelUp/LevelUpbtn").GetComponent<Button>();
        _adsLevelUpBtn = transform.Find("UITop/UILevelUp/ADSLevelUpBtn").GetComponent<Button>();
        _currentDiamond2 = transform.Find("UITop/UILevelUp/GemCount/Panel_Count/Text_Count").GetComponent<Text>();
        _FillImage = transform.Find("UITop/UILevelUp/Slider/Forward").GetComponent<Image>();
        // Starting empty makes the first 0.25 s tween grow the bar from zero to the current
        // experience ratio.
        _FillImage.fillAmount = 0;
        
        _LevelSliderTranAnim = transform.Find("UITop/UILevelUp/Slider/Forwardglow");

        _LevelUpBtnAnim = _LevelUpBtn.GetComponent<Animation>();
        _adsLevelUpBtnAnim = _adsLevelUpBtn.GetComponent<Animation>();
        _adsLevelUpText = _adsLevelUpBtn.transform.Find("Text_Collet").GetComponent<Text>();
        _adsLevelUpImage1 = _adsLevelUpBtn.transform.Find("ADSImage").GetComponent<Image>();
        _adsLevelUpImage1 = _adsLevelUpBtn.transform.Find("UpImage").GetComponent<Image>();

        vehicleScrollCtrl   = propertyPanel.transform.Find("Vehicle/Panel_Settings").GetComponent<CustonScrollCtrl>();
        patrsCustonScrollCtrl = propertyPanel.transform.Find("Upgrades/Panel_Settings").GetComponent<PatrsCustonScrollCtrl>();
        shopCustonScrollCtrl = propertyPanel.transform.Find("Shop/Panel_Settings").GetComponent<ShopCustonScrollCtrl>();
        boostCustonScrollCtrl   = propertyPanel.transform.Find("Boost/Panel_Settings").GetComponent<BoostCustonScrollCtrl>();

        // Each mask sits under its tab's scroll control, so the raycastTarget flags are tied to
        // the same lists that MovingRectCheck reorders.
        _rectShopMask = shopCustonScrollCtrl.transform.Find("Mask").GetComponent<Image>();
        _rectBoostMask = boostCustonScrollCtrl.transform.Find("Mask").GetComponent<Image>();
        _rectUpgradesMask = patrsCustonScrollCtrl.transform.Find("Mask").GetComponent<Image>();
        _rectVehicleMask = vehicleScrollCtrl.transform.Find("Mask").GetComponent<Image>();

        UpgradesExclamation = propertyPanel.transform.Find("Upgrades/Button_Settings/ICON_Exclamation").GetComponent<Image>();
        VehicleExclamation = propertyPanel.transform.Find("Vehicle/Button_Settings/ICON_Exclamation").GetComponent<Image>();

        _AddSpeedBtn  = transform.Find("QuckClickBtn/ClickBtn").GetComponent<Button>();
        upgradePanel = transform.Find("UpgradePanel").GetComponent<Button>();
        upgradePanelAnim = upgradePanel.GetComponent<Animation>();

        // ShowUpgradeAnimation turns on slots 0 to starAniamtionIndex, so that index has to stay
        // between 0 and 2.
        _starAnimation = new Animation[3];
        _starAnimation[0] = upgradePanel.transform.Find("StarList/greyStar/xing").GetComponent<Animation>();
        _starAnimation[1] = upgradePanel.transform.Find("StarList/greyStar (1)/xing").GetComponent<Animation>();
        _starAnimation[2] = upgradePanel.transform.Find("StarList/greyStar (2)/xing").GetComponent<Animation>();

        _carAnimation = upgradePanel.transform.Find("convert_cat").GetComponent<Animator>();
        _carSprite = _carAnimation.transform.Find("Car").GetComponent<SpriteRenderer>();
        starCountText = upgradePanel.transform.Find("StarCountText").GetComponent<Text>();
        descriptsText = upgradePanel.transform.Find("DescriptionText").GetComponent<Text>();
        carImage  = upgradePanel.transform.Find("CarImage").GetComponent<Image>();
        StarUpImage = upgradePanel.transform.Find("Image").GetComponent<Image>();

        truckText = transform.Find("TruckButton/Window/Text").GetComponent<Text>();
        truckImage = transform.Find("TruckButton/Window/status0").GetComponent<Image>();
        truckFillImage = transform.Find("TruckButton/Window/statusBG").GetComponent<Image>();
        truckOriginImage = transform.Find("TruckButton/Window/statusOriginBG").GetComponent<Image>();

        _AddSpeedBtnAnim = _AddSpeedBtn.GetComponent<Animation>();
        btnClickAnim = _AddSpeedBtn.GetComponentsInChildren<Animation>();

        // Loads from the UIMain atlas: i = 0 requests GreenCar_1 and i = 4 requests GreenCar_5.
        truckSpirte = new Sprite[5];
        pPTextureManage = PPTextureManage.getInstance();
        texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        for (int i = 0; i < truckSpirte.Length; i++) {
            truckSpirte[i] = pPTextureManage.LoadAtlasSprite(texStrPath, "GreenCar_" + (i + 1));
        }

        _AddSpeedBtn.onClick.AddListener(AddSpeedBtnClick);
        /*      初始化事件按钮             */
        initAllEventTrigger();

        // These nodes are not Buttons, so GameController.AddEventTrigger attaches a pointer-click
        // handler to each. Both Button_Setting nodes, the one in TopPanle and the one in
        // UILevelUp, open the same settings UI.
        GameController._instance.AddEventTrigger(transform.Find("Achievements"), EventTriggerType.PointerClick, OnAchievementBtn);
        GameController._instance.AddEventTrigger(transform.Find("TruckButton"), EventTriggerType.PointerClick, OnTruckBtn);
        GameController._instance.AddEventTrigger(transform.Find("Dashboard"), EventTriggerType.PointerClick, OnDashboardBtn);
        GameController._instance.AddEventTrigger(transform.Find("GameGift"), EventTriggerType.PointerClick, OnGameGiftBtn);
        GameController._instance.AddEventTrigger(propertyPanel.transform.Find("CloseButton"), EventTriggerType.PointerClick, OnPropertyPanelCloseBtn);
        GameController._instance.AddEventTrigger(randomEventSPtrans, EventTriggerType.PointerClick, OnAppearSpBUffBtn);

        GameController._instance.AddEventTrigger(transform.Find("UITop/TopPanle/Button_Setting"), EventTriggerType.PointerClick, OnSettingBtn);
        GameController._instance.AddEventTrigger(transform.Find("UITop/UILevelUp/Button_Setting"), EventTriggerType.PointerClick, OnSettingBtn);

        _collectBtn.onClick.AddListener(OnCollectBtn);
        _LevelUpBtn.onClick.AddListener(OnlevelUpBtn);

        _adsLevelUpBtn.onClick.AddListener(OnADSLevelUpBtn);

        // A click anywhere on the upgrade popup closes it. ShowUpgradeAnimation turns interactable
        // off for the first 1.1 s, so the popup cannot be closed mid-animation.
        upgradePanel.onClick.AddListener(()=> {
            upgradePanel.gameObject.SetActive(false);
        });

        _mScheduler = GameController._instance.mLogicScheduler;

        // Initial level and star texts. Later changes come from the level-up handlers and the
        // UpdateTopStarCount event.
        _collectLevel.text = "LEVEL " + GameDataUtils._currentLevel;
        starCount.text = GameDataUtils._totalStarCount.ToString();

        // Called directly with empty arguments because it is also registered as the
        // UIMainLanguageSetting event handler in Start.
        LanguageSetting(string.Empty, null);

        // Runs last, after every rectangle it moves has been found, and applies the saved hand
        // side without toggling it.
        InitOperation();
    }

    /// <summary>
    /// Rewrites every localized label and redraws the truck label through TheInfoOfTruck. It then
    /// dispatches the same four refresh event names the tab buttons send, so the scroll lists
    /// refresh too. It runs from Awake and on the UIMainLanguageSetting event.
    /// </summary>
    void LanguageSetting(string str, CEventObj cobj) {
        _quckText.text = GameDataUtils.GetUnitLanguageStr("Boost");
        _topGathertex.text = GameDataUtils.GetUnitLanguageStr("Gather");
        _dashboradTex.text = GameDataUtils.GetUnitLanguageStr("PRICE");
        _shopTex.text = GameDataUtils.GetUnitLanguageStr("Shop");
        _boostTex.text = GameDataUtils.GetUnitLanguageStr("Boost");
        _upgradesTex.text = GameDataUtils.GetUnitLanguageStr("Upgrades");
        _vehicleTex.text = GameDataUtils.GetUnitLanguageStr("Vehicle");
        levelUpText.text = GameDataUtils.GetUnitLanguageStr("LEVEL UP");
        TheInfoOfTruck(string.Empty, null);
        CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl", null);
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem", null);
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataPatrsScrollItem", null);
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataBallScrollItem", null);
    }

    /// <summary>
    /// 关卡模式
    /// </summary>
    private void OnLevelMode()
    {
        // Ignored while guidance is running. Otherwise it hides TopPanle, shows UILevelUp and sets
        // isLevelMode, so money and diamond updates target the level-up texts.
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        isLevelMode = true;
        transform.Find("UITop/TopPanle").gameObject.SetActive(false);
        transform.Find("UITop/UILevelUp").gameObject.SetActive(true);
    }

    /// <summary>
    /// Handlers are registered by event name. Each receives the name and an optional CEventObj, and
    /// several of them read cobj without a null check, so those events have to be dispatched with
    /// an object.
    /// </summary>
    void Start()
	{
        //添加金币移动回调事件
		CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateTextMoney", UpdateTextMoney);
        //添加文字移动相关的回调事件
		CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpGentext", UpGentext);
        //添加领取金币回调事件
		CommonFlowEventMonitor._ins.AddDBKeyEventListener("GatherMoney", GatherMoney);
        //添加上升等级回调事件
		CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateOnlyCollectMoney", UpdateOnlyCollectMoney);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowUpgradesExclamation", ShowUpgradesExclamation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowVehicleExclamation", ShowVehicleExclamation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowAchievementTips", ShowAchievementTips);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GuidanceOpenVehicle", GuidanceOpenVehicle);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenShopPlane", OpenShopPlane);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("AppearSpBUff", AppearSpBUff);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowCoinAnimation", ShowCoinAnimation);

		CommonFlowEventMonitor._ins.AddDBKeyEventListener("UIMainLanguageSetting", LanguageSetting);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GameGiftState", GameGiftState);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ChangeHandOperation", ChangeHandOperation);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowUpgradeAnimation", ShowUpgradeAnimation);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateTopStarCount", UpdateTopStarCount);
        //显示卡车信息
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("TheInfoOfTruck",TheInfoOfTruck);
        //刷新ADS按钮的购买状态
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowADSLevelUpBtn", ShowADSLevelUpBtn);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("JudgeADSLevelUpExp", JudgeADSLevelUpExp);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateADSButtonState", UpdateADSButtonState);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowOrHideADSLevelUpButton", ShowOrHideADSLevelUpButton);


        //监测广告，并且刷新界面
        loopUpBuyState();
        // Initial money and diamond texts. From here on, the loops and events keep them current.
        _currentMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney,1);
		_collectMoney.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney,2);
        _currentDiamond.text = GameDataUtils._currentDiamond.ToString();
        // loopUpBuyState, LoopShowCollectStr and LoopCheckShopAndBoostADS each schedule themselves
        // again at their end. A single call therefore starts a loop that repeats every 1 s, 0.25 s
        // and 2 s respectively.
        LoopShowCollectStr();
        LoopCheckShopAndBoostADS();

        // Event handlers called directly with empty arguments to set the initial gift and truck
        // state.
        GameGiftState (string.Empty, null);

		TheInfoOfTruck(string.Empty, null);

		// Fills the diamond text through the same UpGentext handler that other code triggers by
		// event.
		CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);

        // If the random-event buff (entry 3) still has time at startup, its badge icon is set at
        // once. SpOutPut, Lubricant, Firepower and RareMetals map to Buff01 to Buff04, the same
        // mapping RandomEventbuff uses.
        if (GameDataUtils._AllBuffsList[3].duration > 0) {
            
            switch (GameDataUtils._AllBuffsList[3].StrID)
            {
                case "SpOutPut":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(1);
                    break;
                case "Lubricant":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(2);
                    break;
                case "Firepower":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(3);
                    break;
                case "RareMetals":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(4);
                    break;
            }
        }
    }

    /// <summary>
    /// Per-frame refresh of badge slot 0 from buff entry 0. The badge shows while the entry has
    /// duration and an ID, with "X" plus Multi (Multi 3 gives "X3") and the map root's time string.
    /// Each SetActive sits behind an activeSelf check, so a steady state changes nothing.
    /// </summary>
    private void RandomBallbuff()
    {
        if (GameDataUtils._AllBuffsList[0].duration > 0 && GameDataUtils._AllBuffsList[0].StrID != null)
        {
			if (!uI_BuffViews[0]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[0]._buffItem.gameObject.SetActive (true);
            }
            uI_BuffViews[0]._buffItemMainText.text = "X" + GameDataUtils._AllBuffsList[0].Multi;
            uI_BuffViews[0]._buffItemTimeText.text = _mapRoot.buffDuration;
        }
		else
		{
			if (uI_BuffViews[0]._buffItem.gameObject.activeSelf)
			{
				uI_BuffViews[0]._buffItem.gameObject.SetActive (false);
			}
		}
    }

    private void RandomEventbuff()
    {
        //判断time(是否过时)，如有，先将消失的时间保存
        if (GameDataUtils._AllBuffsList[3].duration > 0 && GameDataUtils._AllBuffsList[3].StrID != null)
        {
			// The icon and total time are chosen only on the frame the badge switches on. An
			// unknown StrID matches no case and leaves both unchanged.
			if (!uI_BuffViews[2]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[2]._buffItem.gameObject.SetActive (true);
                switch (GameDataUtils._AllBuffsList[3].StrID)
                {
                    case "SpOutPut":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(1);
                        buffTotalTime = GameDataUtils._randomContentSP.SpOutPutTime;
                       
                        break;
                    case "Lubricant":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(2);
                        buffTotalTime = GameDataUtils._randomContentSP.LubricantTime;
                        break;
                    case "Firepower":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(3);
                        buffTotalTime = GameDataUtils._randomContentSP.FirepowerTime;
                        break;
                    case "RareMetals":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(4);
                        buffTotalTime = GameDataUtils._randomContentSP.RareMetalsTime;
                        break;
                }
            }
            // This slot shows an icon with a fill instead of the multiplier text that the other
            // badges use.
            uI_BuffViews[2]._itemImage.gameObject.SetActive(true);
			uI_BuffViews[2]._buffItemMainText.gameObject.SetActive(false);
            // An empty time string leaves the text and fill untouched. Otherwise the string must
            // parse as a number, and the fill is remaining over total time: "30" with a 60 s buff
            // gives 0.5.
            if (!_mapRoot.timeTextBuffSP.Equals(string.Empty))
            {
                uI_BuffViews[2]._buffItemTimeText.text = _mapRoot.timeTextBuffSP;
                uI_BuffViews[2]._itemImagefill.fillAmount = float.Parse(_mapRoot.timeTextBuffSP) / buffTotalTime;
            }
        }
        else
        {
			if (uI_BuffViews[2]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[2]._buffItem.gameObject.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Badge slot 1 shows the permanent buff (entry 1). It is gated on Multi rather than duration,
    /// and its time text reads Infinite.
    /// </summary>
    private void PermanentBuff()
    {
        if (GameDataUtils._AllBuffsList[1].Multi > 0 && GameDataUtils._AllBuffsList[1].StrID != null)
        {
			if (!uI_BuffViews[1]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[1]._buffItem.gameObject.SetActive (true);
            }
            uI_BuffViews[1]._buffItemMainText.text = "X" + GameDataUtils._AllBuffsList[1].Multi;
            uI_BuffViews[1]._buffItemTimeText.text = "Infinite";
        }
        else
        {
			if (uI_BuffViews[1]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[1]._buffItem.gameObject.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Badge slot 3 shows the star buff (entry 4) as Multi times two percent, so Multi 5 shows
    /// "10%". The upgrade popup text uses the same two-percent-per-star rule.
    /// </summary>
    private void StarPermanentBuff()
    {
        if (GameDataUtils._AllBuffsList[4].Multi > 0 && GameDataUtils._AllBuffsList[4].StrID != null)
        {
			if (!uI_BuffViews[3]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[3]._buffItem.gameObject.SetActive (true);
            }
            uI_BuffViews[3]._buffItemTimeText.text = GameDataUtils._AllBuffsList[4].Multi*2 + "%" ;
        }
        else
        {
			if (uI_BuffViews[3]._buffItem.gameObject.activeSelf)
            {
				uI_BuffViews[3]._buffItem.gameObject.SetActive (false);
            }
        }
    }


    /// <summary>
    /// Polls the buff list every frame instead of waiting for events, so the badges, dashboard and
    /// truck timer follow GameDataUtils directly.
    /// </summary>
    void Update()
    {
		RandomBallbuff ();
		RandomEventbuff ();
		PermanentBuff ();
        StarPermanentBuff();
		// Entry 2 drives the dashboard. While it has time, Window2 shows the PRICE multiplier and
		// the timer, and the Needle clip plays. Otherwise Window1 returns and the ui_Needle clip
		// plays.
		if (GameDataUtils._AllBuffsList[2].duration > 0)
        {
            if (!dashWindow2.activeSelf)
            {
                dashWindow2.SetActive(true);
                dashWindow1.SetActive(false);
            }

            // The needle angle comes from entry 2's mlevel through needleAngleArrays: mlevel 1
            // gives 42.5 degrees and mlevel 4 gives -90. The array holds five angles, so mlevel
            // must stay between 0 and 4; the else branch below uses the same lookup.
            needleTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, needleAngleArrays[GameDataUtils._AllBuffsList[2].mlevel]));
            mutipleDashText.text = GameDataUtils.GetUnitLanguageStr ("PRICE") + "x" + GameDataUtils._AllBuffsList [2].Multi;
            timeDashText.text = _mapRoot.timeTextBuffADS;
            needleAnim.Play("Needle");
        }
        else
        {
            if (!dashWindow1.activeSelf)
            {
                dashWindow1.SetActive(true);
                dashWindow2.SetActive(false);
            }
            needleAnim.Play("ui_Needle");
            needleTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, needleAngleArrays[GameDataUtils._AllBuffsList[2].mlevel]));
        }

        // Truck timer: the fill is 1 - duration / 28800, so a duration of 7200 gives 0.75. Once
        // duration reaches 0 this block stops, and the text and bar keep their last values until
        // TheInfoOfTruck redraws them.
        if (GameDataUtils._AllBuffsList[5].duration > 0)
        {
            truckText.text = "<color=#06F338>" + _mapRoot.truckDuration + "</color>";
            truckFillImage.fillAmount = 1 - GameDataUtils._AllBuffsList[5].duration / 28800f;
        }
    }
    //成就
    void ShowAchievementTips(string str, CEventObj cobj)
    {
        // cobj must not be null. iShow true swaps the normal achievement icon for the status1
        // icon, and each branch changes objects only when the wanted icon is not already active.
        if (cobj.iShow) {
            if (!uiAchievementHas.gameObject.activeSelf)
            {
                uiAchievementHas.gameObject.SetActive(true);
                uiAchievementNormal.gameObject.SetActive(false);
            }
        }
        else{
            if (!uiAchievementNormal.gameObject.activeSelf)
            {
                uiAchievementHas.gameObject.SetActive(false);
                uiAchievementNormal.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Shows or hides the mark on the Upgrades tab from cobj.iShow; cobj must not be null.
    /// </summary>
    void ShowUpgradesExclamation(string str, CEventObj cobj) {
        if (cobj.iShow)
        {
            if (!UpgradesExclamation.gameObject.activeSelf)
            {
                UpgradesExclamation.gameObject.SetActive(true);
            }
        }else{
            if (UpgradesExclamation.gameObject.activeSelf)
            {
                UpgradesExclamation.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same toggle as ShowUpgradesExclamation, for the Vehicle tab mark; cobj must not be null.
    /// </summary>
    void ShowVehicleExclamation(string str, CEventObj cobj) {
        if (cobj.iShow)
        {
            if (!VehicleExclamation.gameObject.activeSelf)
            {
                VehicleExclamation.gameObject.SetActive(true);
            }
        }else{
            if (VehicleExclamation.gameObject.activeSelf)
            {
                VehicleExclamation.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Blocked during guidance. Otherwise it plays the icon animation, then calls
    /// OpenUIAchievements followed by OpenUITruckPanel.
    /// </summary>
    void OnAchievementBtn(BaseEventData data){
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        uiAchievementAnim.Play();
        GameController._instance.OpenUIAchievements();
        GameController._instance.OpenUITruckPanel();
    }

    /// <summary>
    /// Blocked during guidance; otherwise it opens the truck panel.
    /// </summary>
    void OnTruckBtn(BaseEventData data) {
        if (GameDataUtils.IsinGuidance) {
            return;
        }
        GameController._instance.OpenUITruckPanel();
    }

    /// <summary>
    /// Blocked during guidance. Otherwise it logs the click through GADesignEvent, then opens the
    /// dashboard UI.
    /// </summary>
    void OnDashboardBtn(BaseEventData data){
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        uiDashboardAnim.Play();
        SDKSupervisorDemo.GADesignEvent("IncomePower_iconClick");
        GameController._instance.OpenUIDashboard();
    }

    /// <summary>
    /// Logs the click and opens the gift UI for entry giftID of mineGiftData.items, so giftID must
    /// be a valid index into that list.
    /// </summary>
    void OnGameGiftBtn(BaseEventData data) {
		SDKSupervisorDemo.GADesignEvent ("Gift_IconClick");
        GameController._instance.OpenUIGameGift(GameDataUtils.mineGiftData.items[GameDataUtils.giftID]);
    }

    /// <summary>
    /// Slides the panel and the close-button fades back out; OnComplete reorders the shown list and
    /// removes the tween only after the slide ends. Clearing AlreadyOpenRectPanel makes the next
    /// tab click replay the open tweens. Turning raycastTarget off stops the hidden close button
    /// from catching clicks, and all titles return to nromal. GuidanceOpenVehicle calls this with
    /// null data.
    /// </summary>
    void OnPropertyPanelCloseBtn(BaseEventData data){
        propertyPanel.PlayReverse();

        propertyPanel.OnComplete = delegate{
			UpdateOperationLayout();
			//此为销毁动画文件
			propertyPanel.removeTween();
        };
        propertyCloseButton.PlayReverse();
        propertyCloseButtonBG.PlayReverse();
        propertyCloseButtonBG2.PlayReverse();
        propertyCloseImage.raycastTarget = false;
        AlreadyOpenRectPanel = false;

        _shopTex.color = nromal;
        _boostTex.color = nromal;
        _upgradesTex.color = nromal;
        _vehicleTex.color = nromal;

    }

	/// <summary>
	/// Moves the list whose mask is clear, checking Shop, Boost, Upgrades and Vehicle in order, to
	/// sibling index 1. With Boost shown, boostCustonScrollCtrl goes to index 1. If no mask is
	/// clear, nothing moves.
	/// </summary>
	void UpdateOperationLayout() {
		//动画播放完毕之后更改界面的sortorder
		if(!_rectShopMask.raycastTarget)
		{
			shopCustonScrollCtrl.transform.SetSiblingIndex (1);
		}else if(!_rectBoostMask.raycastTarget){
			boostCustonScrollCtrl.transform.SetSiblingIndex(1);
		}else if(!_rectUpgradesMask.raycastTarget){
			patrsCustonScrollCtrl.transform.SetSiblingIndex(1);
		}else if(!_rectVehicleMask.raycastTarget){
			vehicleScrollCtrl.transform.SetSiblingIndex(1);
		}
	}

    /// <summary>
    /// Wires the four tab buttons. Each calls MovingRectCheck with its list, tab number and mask,
    /// then dispatches its list's refresh event. Shop, Boost and Upgrades return during guidance,
    /// but Vehicle does not, which lets the Vehicle guidance step open its tab.
    /// </summary>
    void initAllEventTrigger(){
		// Tab numbers are shared with MovingRectCheck and changeTextColor: 1 is Shop, 2 Boost, 3
		// Upgrades and 4 Vehicle.
		initEventByTranName(_rectShop, delegate(BaseEventData data) { //Shop按钮
            if (GameDataUtils.IsinGuidance)
            {
                return;
            }
            MovingRectCheck(shopCustonScrollCtrl, 1, this._rectShopMask);
			CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl", null);
        });
		initEventByTranName(_rectBoost, delegate(BaseEventData data) {
            if (GameDataUtils.IsinGuidance)
            {
                return;
            }
            MovingRectCheck(boostCustonScrollCtrl, 2, this._rectBoostMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem", null);
        });
		initEventByTranName(_rectUpgrades, delegate (BaseEventData data) {
            if (GameDataUtils.IsinGuidance)
            {
                return;
            }
            MovingRectCheck(patrsCustonScrollCtrl, 3, this._rectUpgradesMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataPatrsScrollItem", null);
        });
		initEventByTranName(_rectVehicle, delegate (BaseEventData data) {
            MovingRectCheck(vehicleScrollCtrl, 4, this._rectVehicleMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBallScrollItem", null);
        });
    }
    //点击了打开商店的按钮
    void OpenShopPlane(string str, CEventObj cobj) {
        // Opens the panel if it is closed, then shows the Shop tab. Because the flag is already
        // set by then, MovingRectCheck skips its own open block.
        if (!AlreadyOpenRectPanel)
        {
            AlreadyOpenRectPanel = true;
            propertyPanel.PlayForward();

            propertyCloseButton.PlayForward();
            propertyCloseButtonBG.PlayForward();
            propertyCloseButtonBG2.PlayForward();
            propertyCloseImage.raycastTarget = true;
        }
        MovingRectCheck(shopCustonScrollCtrl, 1, this._rectShopMask);
    }
    //如果Mask遮一下则更改显示的Sortorder为0，其余为其Parent节点下一级排序最后
    private void RectPlayOpen(BaseController<OptionData> scrollCtrl, Image mask)
    {
        //显示
        scrollCtrl.ReductionContentRectTransform();
        // Resets the list's content and sets its mask to block clicks, which also marks this list
        // as hidden for the next check.
        mask.raycastTarget= true;
    }

    /// <summary>
    /// Shows one tab: it opens the panel if needed, hides the shown list, raises the chosen tab
    /// group to the last sibling and highlights its title. It then resets the chosen list, puts it
    /// at sibling 0 and clears its mask. With Shop shown and Boost clicked, Shop's mask becomes
    /// true, _Boost moves last and Boost's mask becomes false. Clicking the shown tab again hides
    /// and reshows it, which resets its content.
    /// </summary>
    private void MovingRectCheck(BaseController<OptionData> scrollCtrl, int indexRect, Image mask)
    {
        //遮挡物移动
        if (!AlreadyOpenRectPanel)
        {
            AlreadyOpenRectPanel = true;//使用OpenPlane的方式打开
            propertyPanel.PlayForward();

            //打开关闭按钮
            propertyCloseButton.PlayForward();
            propertyCloseButtonBG.PlayForward();
            propertyCloseButtonBG2.PlayForward();
            propertyCloseImage.raycastTarget = true;
        }

        if (!_rectShopMask.raycastTarget)
        {
            RectPlayOpen(shopCustonScrollCtrl, _rectShopMask);
        }  else if (!_rectBoostMask.raycastTarget){
            RectPlayOpen(boostCustonScrollCtrl, _rectBoostMask);
        }else if (!_rectUpgradesMask.raycastTarget){
            RectPlayOpen(patrsCustonScrollCtrl, _rectUpgradesMask);
        }else if (!_rectVehicleMask.raycastTarget){
            RectPlayOpen(vehicleScrollCtrl, _rectVehicleMask);
        }

        // In a UI hierarchy the last sibling draws after the others, so the clicked tab group ends
        // up on top of the other three.
        int _siblingIndex = propertyPanel.transform.childCount-1;
        switch (indexRect) {
            case 1:
                _Shop.SetSiblingIndex(_siblingIndex);
                break;
            case 2:
                _Boost.SetSiblingIndex(_siblingIndex);
                break;
            case 3:
                _Upgrades.SetSiblingIndex(_siblingIndex);
                break;
            case 4:
                _Vehicle.SetSiblingIndex(_siblingIndex);
                break; 
        }

			changeTextColor (indexRect);

        //先把rect变换到顶部（0）
        scrollCtrl.ReductionContentRectTransform();
        //顺序排在上面
        scrollCtrl.transform.SetSiblingIndex(0);
        // Clearing raycastTarget marks this list as shown and lets clicks pass through its mask.
        // UpdateOperationLayout and the next MovingRectCheck find the shown list by this flag.
        mask.raycastTarget= false;
    }

	/// <summary>
	/// Resets all four titles to nromal, then colors the chosen one. An index outside 1 to 4 leaves
	/// every title normal.
	/// </summary>
	void changeTextColor(int index){
		this._shopTex.color = nromal;
		this._boostTex.color = nromal;
		this._upgradesTex.color = nromal;
		this._vehicleTex.color = nromal;
		switch (index) {
		case 1:
			this._shopTex.color = chooseColor;
			break;
		case 2:
			this._boostTex.color = chooseColor;
			break;
		case 3:
			this._upgradesTex.color = chooseColor;
			break;
		case 4:
			this._vehicleTex.color = chooseColor;
			break;
		}
	}



	private void initEventByTranName(Transform panelTransform, string panelName)
	{
		GameController._instance.AddEventTrigger(panelTransform, EventTriggerType.PointerClick, delegate (BaseEventData data) {
		});
	}

	private void initEventByTranName(Transform panelTransform, Callback<BaseEventData> Eject, Callback<BaseEventData> retract )
	{
		GameController._instance.AddEventTrigger(panelTransform, EventTriggerType.PointerClick, Eject);
	}

	/// <summary>
	/// Registers Eject as the pointer-click handler on the given transform; the tab buttons use
	/// this overload.
	/// </summary>
	private void initEventByTranName(Transform panelTransform, Callback<BaseEventData> Eject)
	{
		GameController._instance.AddEventTrigger(panelTransform, EventTriggerType.PointerClick,  Eject);
	}

	/// <summary>
	/// In level mode it writes current money to the level-up panel; otherwise it writes collect
	/// money to the gather button. It runs on the UpdateOnlyCollectMoney event and every 0.25 s
	/// from LoopShowCollectStr.
	/// </summary>
	public void UpdateOnlyCollectMoney(string str, CEventObj cobj){
        if (isLevelMode)
        {
            _currentMoney2.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 2);
        }
        else
        {
            _collectMoney.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
    }
    /// <summary>
    /// Refreshes the money texts of the active mode. When cobj is given, its _Money is also shown
    /// for one second as a "+$" tip.
    /// </summary>
    public void UpdateTextMoney(string str, CEventObj cobj)
    {
        if (isLevelMode)
        {
            _currentMoney2.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 2);
        }
        else
        {
            _currentMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1);
            _collectMoney.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
        if (cobj != null) {
            ShowGatherTips(cobj._Money);
        }
    }


    /// <summary>
    /// Every 2 s, shows the banner when one is available. When a video ad is available, it also
    /// asks the Shop and Boost lists to refresh.
    /// </summary>
    void LoopCheckShopAndBoostADS()
    {
        if (SDKSupervisorDemo._ins.HasBanner) {
            SDKSupervisorDemo._ins.ShowADS(0,1);
        }
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            //刷新商店相关的ADS
            CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl", null);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem", null);
        }
        GameController._instance.mLogicScheduler.Schedule(LoopCheckShopAndBoostADS, 2, "LoopCheckShopAndBoostADS");
    }

    /// <summary>
    /// Sets the "+$" tip and clears it after 1 s under the _collectTopTips key.
    /// </summary>
    public void ShowGatherTips(BigInteger Money) {
        _collectTopTips.text = "+$" + GameDataUtils.getUnitOnePointString(Money, 1);
        _mScheduler.Schedule(() =>
        {
            _collectTopTips.text = string.Empty;
        }, 1f, "_collectTopTips");

    }

    /// <summary>
    /// Normal level-up: the map root performs it with false as its argument, and the level text and
    /// gather counter update. After fillImageTimeRate, once the bar tween has had time to run, the
    /// ad level-up check runs again.
    /// </summary>
    void OnlevelUpBtn() {
        _LevelUpBtnAnim.Play();
        _mapRoot.OnlevelUpState(false);
        _collectLevel.text = "LEVEL " + GameDataUtils._currentLevel;
        GameDataUtils._achievementBuriedPoint._GatherIncome++;
        _mScheduler.Schedule(() =>
        {
            JudgeADSLevelUpExp(string.Empty, null);
        }, fillImageTimeRate);
    }

    /// <summary>
    /// Ad level-up, after the confirmation dialog and a finished ad. The map root levels up with
    /// true, the pending LoopJugdeHasADS check is cancelled, and the normal button replaces the ad
    /// button. levelUpCD is set to 7200 before the cooldown loop starts; while it is above 0,
    /// JudgeADSLevelUpExp returns at once.
    /// </summary>
    void OnADSLevelUpBtn() {
		SDKSupervisorDemo.GADesignEvent ("PlayerFreeLvUp_Click");
        _adsLevelUpBtnAnim.Play();
        GameController._instance.OpenUIAdsSure(() =>
        {
            SDKSupervisorDemo._ins.ShowADS(2, 30, () =>
            {
				SDKSupervisorDemo.GADesignEvent ("PlayerFreeLvUp_Ads", "2");
                _mapRoot.enoughExp = false;
                _mScheduler.UnSchedule("LoopJugdeHasADS");
                _mapRoot.OnlevelUpState(true);
                _collectLevel.text = "LEVEL " + GameDataUtils._currentLevel;
                GameDataUtils._achievementBuriedPoint._GatherIncome++;
				_LevelUpBtn.gameObject.SetActive(true);
				_adsLevelUpBtn.gameObject.SetActive(false);
				GameDataUtils.levelUpCD = 7200;
                _mapRoot.LoopLevelUpCD();
            });
        });
    }

	/// <summary>
	/// Swaps in the ad level-up button with the FREE label. It returns if that button is already
	/// shown, so the appear event is logged once per appearance.
	/// </summary>
	void ShowADSLevelUpBtn(string str, CEventObj obj) {
		if (_adsLevelUpBtn.gameObject.activeSelf)
            return;
		_LevelUpBtn.gameObject.SetActive(false);
        _adsLevelUpBtn.gameObject.SetActive(true);
		_adsLevelUpText.text = GameDataUtils.GetUnitLanguageStr ("FREE");
		SDKSupervisorDemo.GADesignEvent ("PlayerFreeLvUp_Appear");
    }

    /// <summary>
    /// Restores the normal level-up button unless it is already showing.
    /// </summary>
    void ShowOrHideADSLevelUpButton(string str, CEventObj obj)
    {
        
        if (_LevelUpBtn.gameObject.activeSelf)
            return;
        _LevelUpBtn.gameObject.SetActive(true);
        _adsLevelUpBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// With experience over 95 percent, the free level-up offer is withdrawn and the normal button
    /// returns.
    /// </summary>
    void UpdateADSButtonState(string str, CEventObj obj) {
        if (expFill > 0.95f) {
            _mapRoot.enoughExp = false;
            _LevelUpBtn.gameObject.SetActive(true);
            _adsLevelUpBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Decides whether the map root should offer an ad level-up. It is skipped during guidance and
    /// while levelUpCD is above 0. A nearly full bar sets enoughExp false at once. Otherwise the
    /// fill is sampled now and 60 s later, and enoughExp is true only if the bar stays at or below
    /// 0.95 and grew by less than 0.15: 0.30 to 0.40 gives true, 0.30 to 0.50 gives false.
    /// </summary>
    void JudgeADSLevelUpExp(string str, CEventObj obj)
    {
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        if (GameDataUtils.levelUpCD > 0) {
            return;
        }
        // Cancelling the EXP key first means a repeated call restarts the 60 s window instead of
        // stacking a second one.
        GameController._instance.mLogicScheduler.UnSchedule("EXP");
        if (expFill > 0.95f)
        {
            _mapRoot.enoughExp = false;
            _mapRoot.LoopJugdeHasADS();
        }
        else
        {
            previousExp = _FillImage.fillAmount;
            GameController._instance.mLogicScheduler.Schedule(delegate {
                currentExp = _FillImage.fillAmount;
                if (expFill > 0.95f)
                {
                    _mapRoot.enoughExp = false;
                }
                else if (currentExp - previousExp >= 0.15f)
                {
                    _mapRoot.enoughExp = false;
                }
                else
                {
                    _mapRoot.enoughExp = true;
                }
                 // Whichever branch ran, the map root re-evaluates the ad offer with the new
                 // enoughExp value.
                 _mapRoot.LoopJugdeHasADS();
            }, 60f, "EXP");
        }
    }

    /// <summary>
    /// Ignored when nothing is collectable or the gather UI is already open. Otherwise it opens the
    /// gather UI with the current collect amount and counts a gather for achievements.
    /// </summary>
    void OnCollectBtn() {
        if (GameDataUtils._collectMoney <= 0)
        {
            return;
        }
        if (isOpenUIGather)
        {
            return;
        }
        isOpenUIGather = true;
        _collectBtnAnim.Play();
        GameController._instance.OpenUIGather(GameDataUtils._collectMoney, true);
        GameDataUtils._achievementBuriedPoint._GatherIncome ++;
    }

    /// <summary>
    /// Reopens the collect button and shows the optional tip. It adds the collected amount to
    /// lifetime cash before zeroing it; in the other order the lifetime total would gain zero.
    /// </summary>
    void GatherMoney(string str, CEventObj cobj){
        isOpenUIGather = false;
        if (cobj != null)
        {
            ShowGatherTips(cobj._Money);
        }
        GameDataUtils._achievementBuriedPoint._LifeTimeCash += GameDataUtils._collectMoney;
        GameDataUtils._collectMoney = 0;
        if (isLevelMode)
        {
            _currentMoney2.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 2);
        }
        else
        {
            _currentMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1);
            _collectMoney.text = "$" + GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
    }


    /// <summary>
    /// Once a second, asks the map root to check production and parts unlocks.
    /// </summary>
    private void loopUpBuyState()
    {
        _mapRoot.UnLockProduction();
        _mapRoot.UnLockParts();
        _mScheduler.Schedule(loopUpBuyState, 1f);
    }

    //立即刷新界面
    void UpGentext(string str, CEventObj cobj){
        // Writes the diamond count to the text of the active mode.
        if (isLevelMode)
        {
            _currentDiamond2.text = GameDataUtils._currentDiamond.ToString();
        }
        else
        {
            _currentDiamond.text = GameDataUtils._currentDiamond.ToString();
        }
    }

    /// <summary>
    /// Multiplies current money by one million through MultiplyBigInteger.
    /// </summary>
    public void AddGlodBtn()
    {
        GameDataUtils._currentMoney = GameDataUtils.MultiplyBigInteger(GameDataUtils._currentMoney, new BigInteger(1000000));
    }


    /// <summary>
    /// Main 0.25 s refresh: the collect text, the guidance circle, button states and the experience
    /// bar.
    /// </summary>
    void LoopShowCollectStr() {
        UpdateOnlyCollectMoney(string.Empty, null);

        if (isLevelMode)
        {
            // During the third guidance point the circle is placed on the level-up button.
            // inshowguidance stops the 0.25 s loop from opening it again.
            if (_mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance && !inshowguidance)
            {
                GameController._instance.OpenGuidanceUICtrl(this._LevelUpBtn.image).onTargetClicked = () =>
                {
                    SDKSupervisorDemo.GADesignEvent("Guide_Gather1");
                };
                inshowguidance = true;
            }
        }
        else {
            // With nothing to collect, the gather button is greyed and disabled. Clearing its
            // material removes the grey again once money is waiting.
            if (GameDataUtils._collectMoney <= 0)
            {
                ImageGrey.OnImageGrey(_collectBtn.image);
                _collectBtn.interactable = false;
            }
            else
            {
                _collectBtn.image.material = null;
                _collectBtn.interactable = true;
                if (_mapRoot.guidancethreePoint && GameDataUtils.IsinGuidance && !inshowguidance)
                {
                    GameController._instance.OpenGuidanceUICtrl(this._collectBtn.image).onTargetClicked =() =>
                    {
                         SDKSupervisorDemo.GADesignEvent("Guide_Gather1");
                    };
                    inshowguidance = true;
                }
            }
        }


		// expFill is current over maximum experience after both are converted with getIntByUnit:
		// 450 of 1000 gives 0.45. The bar is then tweened to that value over fillImageTimeRate.
		if (isLevelMode) {
            tempCurrentExp = GameDataUtils.getIntByUnit(GameDataUtils._currentExp, GameDataUtils.unitlength);
            tempCurrentMaxExp = GameDataUtils.getIntByUnit(GameDataUtils._currentLevelMaxExp, GameDataUtils.unitlength);
			expFill =(float) tempCurrentExp / tempCurrentMaxExp;
            DOTween.To(() => _FillImage.fillAmount, (float x) => _FillImage.fillAmount = x, expFill, fillImageTimeRate);

            // The button is enabled and the glow shown only when the bar itself reads 1 or more.
            // Below that, the button is disabled and greyed.
            if (_FillImage.fillAmount >= 1)
            {
                _LevelUpBtn.image.material = null;
                _LevelUpBtn.interactable = true;
                if (!_LevelSliderTranAnim.gameObject.activeSelf)
                {
                    _LevelSliderTranAnim.gameObject.SetActive(true);
                }
            }
            else {
                if (_LevelSliderTranAnim.gameObject.activeSelf)
                {
                    _LevelSliderTranAnim.gameObject.SetActive(false);
                }
                _LevelUpBtn.interactable = false;
                ImageGrey.OnImageGrey(_LevelUpBtn.image);
            }
            
        }
        _mScheduler.Schedule(LoopShowCollectStr, fillImageTimeRate);
    }

    //點擊加速按鈕
    void AddSpeedBtnClick(){
        // Blocked during guidance. Otherwise it plays the press animation, starts one idle click
        // effect and passes the click on to the map root.
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        _AddSpeedBtnAnim.Play();
        CheckAnimaPlayingAble();
        _mapRoot.AddSpeedBtnClick();
    }

    /// <summary>
    /// Two-step guidance: first a circle on the Vehicle tab button, then, 0.5 s after that click, a
    /// circle on the image the vehicle list supplies. Clicking that one scrolls the drop camera to
    /// 12290, closes the current panel and the property panel, and ends the guidance on the map
    /// root.
    /// </summary>
    public void GuidanceOpenVehicle(string str, CEventObj cobj) {
        CircleGuidanceController circle = GameController._instance.OpenGuidanceUICtrl(propertyPanel.transform.Find("Vehicle/Button_Settings").GetComponent<Image>());
        circle.onTargetClicked = () =>
        {
                SDKSupervisorDemo.GADesignEvent("Guide_Vehicle");
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    GameController._instance.OpenGuidanceUICtrl(vehicleScrollCtrl.GetGuidanceImage()).onTargetClicked = () =>
                    {
                        SDKSupervisorDemo.GADesignEvent("Guide_Unlock");
                        DropCtrl.LerpPos(12290);
                        PanelManager.instance.CloseCurrentPanel();
                        OnPropertyPanelCloseBtn(null);
                        _mapRoot.UIMainGuidanceEnd();
                    };
                }, 0.5f);
        };
    }

    /// <summary>
    /// Starts the first click animation that is not playing, then stops. When every one is playing,
    /// the click shows no extra effect.
    /// </summary>
    void CheckAnimaPlayingAble() {
        for (int i = 0; i < btnClickAnim.Length; i++)
        {
            if (!btnClickAnim[i].isPlaying)
            {
                btnClickAnim[i].Play();
                return;
            }
        }
    }

    /// <summary>
    /// Shows the random-event icon, picks its buff and restarts the countdown. The pending tick is
    /// cancelled first, so only one countdown chain runs.
    /// </summary>
    void AppearSpBUff(string str, CEventObj cobj) {

        randomEventSPtrans.gameObject.SetActive(true);
        randomEventSPText = RandomSpBUff();
        _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
        LoopAppearSpBUffCoolDown();
    }

    /// <summary>
    /// Elapsed count of the icon's countdown, advanced by LoopAppearSpBUffCoolDown and reset to 0
    /// whenever the icon hides; SerializeField exposes it in the Inspector.
    /// </summary>
    [SerializeField]
    private float countRandomEventSPFill = 0;
    private RandomContentText randomEventSPText;//随机事件文本
    /// <summary>
    /// 随机事件SP的定时修改fill量的方法
    /// </summary>
    void LoopAppearSpBUffCoolDown()
    {
        // Each tick adds 0.01 and reschedules after 0.01 s. The fill is 1 - count / InterValTime,
        // so with an interval of 10 and a count of 2.5 the icon shows 0.75. The icon hides when
        // the count reaches the interval or when no video ad is available.
        if (countRandomEventSPFill >= GameDataUtils._randomContentSP.InterValTime)
        {
            randomEventSPtrans.gameObject.SetActive(false);
            countRandomEventSPFill = 0;
            return;
        }
        if (!SDKSupervisorDemo._ins.HasVideoADS) {
            randomEventSPtrans.gameObject.SetActive(false);
            _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
            countRandomEventSPFill = 0;
            return;
        }
        randomEventSPFill.fillAmount = 1 - countRandomEventSPFill / GameDataUtils._randomContentSP.InterValTime;
        countRandomEventSPFill += 0.01f;
        _mScheduler.Schedule(LoopAppearSpBUffCoolDown, 0.01f, "LoopAppearSpBUffCoolDown");
    }

    void OnSettingBtn(BaseEventData data)
    {
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        GameController._instance.OpenUISetting();
    }

    /// <summary>
    /// Hides the icon and stops its countdown, then logs events named with randomIndex + 3. The
    /// first two uses, while randomFreetime is 0 or 1, open the buff UI directly and increment the
    /// counter. From the third use on, the buff UI opens only after a confirmed, finished ad.
    /// </summary>
    void OnAppearSpBUffBtn(BaseEventData data) {
		countRandomEventSPFill = 0;
        randomEventSPtrans.gameObject.SetActive(false);
        _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");

		SDKSupervisorDemo.GADesignEvent ("RandomBuff" + (randomIndex + 3) + "_Click");
		if (GameDataUtils.randomFreetime >= 2) {
			
			SDKSupervisorDemo.GADesignEvent ("RandomBuff" + (randomIndex + 3) + "_notNewPlayer_Click");
			GameController._instance.OpenUIAdsSure (() => {
                SDKSupervisorDemo._ins.ShowADS(2, 12, () => {
                    GameController._instance.OpenUIRandomEventSP(randomEventSPText, _buffSprite);
					SDKSupervisorDemo.GADesignEvent ("RandomBuff" + (randomIndex + 3) + "_Ads", "2");
				});
			});
		}else{
			
            GameController._instance.OpenUIRandomEventSP(randomEventSPText, _buffSprite);

            GameDataUtils.randomFreetime++;
		}
    }

	/// <summary>
	/// Position of the last pick within allWeightStr, used in the event names logged when the icon
	/// is clicked.
	/// </summary>
	int randomIndex =0;
    /// <summary>
    /// 随机事件 <<随机获得英雄石-rareMetal- 火力上升-Firepower- 润滑剂-Lubricant - 增速-SpOutPut>> 之中的一个
    /// </summary>
    private List<string> allWeightStr = new List<string>();
    /// <summary>
    /// Weighted random choice among the configured buffs. A roll between 0 and the total weight is
    /// walked through the cumulative weights: with weights 2 and 3, a roll of 3.5 passes 2 and
    /// lands on the second entry. The chosen entry's text is returned, and the icon gets sprite
    /// Buff0 plus (index + 3).
    /// </summary>
    RandomContentText RandomSpBUff()
    {
        allWeightStr.Clear();
        RandomContentText rct;
        float allweight = 0, randomweight, tempcheck = 0, currentindex;
        if (GameDataUtils._randomContentSP.AllWeight.Count > 0)
        { //暂时不用持久数据，数据固定写进配置
            foreach (KeyValuePair<string, float> kvp in GameDataUtils._randomContentSP.AllWeight)
            {
                // When CaculateUnluck() is below 4, RareMetals is left out of the pool. The call
                // is made once per entry, so the filter is decided again for every key.
                if (SDKSupervisorDemo._ins.CaculateUnluck() < 4)
                {
                    if (!kvp.Key.Equals("RareMetals"))
                    {
                        allWeightStr.Add(kvp.Key);
                        allweight += kvp.Value;
                    }
                }
                else {
                    allWeightStr.Add(kvp.Key);
                    allweight += kvp.Value;
                }
            }
        }

        randomweight = UnityEngine.Random.Range(0f, allweight);
        for (int index = 0; index < allWeightStr.Count; index++)
        {
            tempcheck += GameDataUtils._randomContentSP.AllWeight[allWeightStr[index]];
            if (randomweight <= tempcheck)
            {
                currentindex = index + 12;//12往后
				randomIndex = index;
                rct = GetRandomtex(allWeightStr[index]);
					// Event names and the sprite use the position in the filtered list, so leaving
					// RareMetals out shifts the numbers of any entries after it.
					SDKSupervisorDemo.GADesignEvent ("RandomBuff" + (index + 3) + "_Appear");
				if (GameDataUtils.randomFreetime >= 2) {
					SDKSupervisorDemo.GADesignEvent ("RandomBuff" + (index + 3) + "_NotNewPlayer_Appear");
				}
                randomEventSPBuffImage.sprite = LoadTexturePackageImage(index+3);
                return rct;
            }
        }
        // Reached when the pool is empty, with allweight 0 and no entries to walk; the icon then
        // keeps its old sprite.
        return default(RandomContentText);
    }

    /// <summary>
    /// Returns the first text entry whose StrID equals str, or the default value when none matches.
    /// </summary>
    RandomContentText GetRandomtex(string str) {
        for (int i = 0; i < GameDataUtils._randomContentTextSP.Count; i++)
        {
            if (str.Equals(GameDataUtils._randomContentTextSP[i].StrID))
            {
                return GameDataUtils._randomContentTextSP[i];
            }
        }
        return default(RandomContentText);
    }

    //加载Backage目录中的贴图
    PPTextureManage pPTexture;
    /// <summary>
    /// Last sprite loaded by LoadTexturePackageImage, whichever caller loaded it; OnAppearSpBUffBtn
    /// passes it to the random-event UI.
    /// </summary>
    Sprite _buffSprite;
    /// <summary>
    /// Loads "Buff0" plus the index from the UIMain atlas and remembers it in _buffSprite; index 3
    /// requests Buff03.
    /// </summary>
    Sprite LoadTexturePackageImage(int BuffIndex)
    {
        if (pPTexture == null)
        {
            pPTexture = PPTextureManage.getInstance();
        }
        string texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        _buffSprite = pPTexture.LoadAtlasSprite(texStrPath, "Buff0" + BuffIndex);
        return _buffSprite;
    }
	/// <summary>
	/// Ignores null. Gather type 0 flies to the coin target with the money-text effects; any other
	/// type flies to the diamond target with the gem effects.
	/// </summary>
	void ShowCoinAnimation(string str, CEventObj cobj){
        if (cobj == null)
        {
            return;
        }
        if (cobj.GatherTypeAnim == 0)
        {
            _coinAnimation.PlayCoinAnimation(endCoinPos, coinCollectEffects, cobj.GatherTypeAnim);
        }
        else {
            _coinAnimation.PlayCoinAnimation(endDiamondPos, diamondCollectEffects, cobj.GatherTypeAnim);
        }
	}

    /// <summary>
    /// Hides the gift button when CaculateUnluck() is below 3 and shows it otherwise. hasGoneGift
    /// shows status0; otherwise status1 shows, with its fill taken from the map root's
    /// gameGiftTimeValue.
    /// </summary>
    void GameGiftState(string str, CEventObj cobj) {
		if (SDKSupervisorDemo._ins.CaculateUnluck() < 3)
		{
			if (GameGift.gameObject.activeSelf)
			{
				GameGift.gameObject.SetActive(false);
			}
		}
		else{
			if (GameGift.gameObject.activeSelf == false)
			{
				GameGift.gameObject.SetActive(true);
			}
		}

		if (GameDataUtils.hasGoneGift)
        {
            giftStatus0.SetActive(true);
            giftStatus1.SetActive(false);
        }
        else
        {
            giftStatus0.SetActive(false);
            giftStatus1.SetActive(true);
            giftFillAmountImage.fillAmount = _mapRoot.gameGiftTimeValue;
        }
    }
    /// <summary>
    /// Side last read from the PlayerPrefs key handName.
    /// </summary>
    String handName = "right";
    /// <summary>
    /// Flips the hand side; a missing or empty stored value counts as right. Stored right applies
    /// the direction 1 layout and saves left; stored left applies direction -1 and saves right.
    /// After a call, the saved value names the layout now shown, matching InitOperation. Any other
    /// stored string does nothing.
    /// </summary>
    void ChangeHandOperation(string str, CEventObj cobj) {
        Vector2 scale = new Vector2(-1, 1);
        Vector2 anchorRect = new Vector2(1, 0);
        if (PlayerPrefs.GetString("handName") == null || PlayerPrefs.GetString("handName").Equals(string.Empty))
        {
            handName = "right";
            PlayerPrefs.SetString("handName", "right");
        }
        else {
            handName = PlayerPrefs.GetString("handName");
        }

        if (handName.Equals("right"))
        {
            UpdateOperation(scale, Vector2.zero, anchorRect, 1);
            PlayerPrefs.SetString("handName", "left");
            _mapRoot.GarbgeDir = 1;
            _mapRoot.BallsCollector.OnDirChange(1);
        }
        else if (handName.Equals("left")) {
            UpdateOperation(Vector2.one, anchorRect, Vector2.zero, -1);
            PlayerPrefs.SetString("handName", "right");
            _mapRoot.GarbgeDir = -1;
            _mapRoot.BallsCollector.OnDirChange(-1);
        }
    }

    /// <summary>
    /// Mirrors the HUD for a hand side. Direction 1 flips the quick-click rect with scale (-1, 1)
    /// and gives its child text the same scale, which cancels the flip for the text. Quick click
    /// and gift anchor bottom-left with the gift at x = 113, and the buff list anchors bottom-right
    /// at x = -79.38. Direction -1 swaps these anchors and negates the x values.
    /// </summary>
    void UpdateOperation(Vector2 quickClickScale, Vector2 anchorRect, Vector2 anchorPos, int direction) {
        quickClickText.transform.localScale = quickClickScale;
        quickClickRect.localScale = quickClickScale;
        quickClickRect.anchorMax = anchorRect;
        quickClickRect.anchorMin = anchorRect;
        GameGift.anchorMax= anchorRect;
        GameGift.anchorMin = anchorRect;
        GameGift.anchoredPosition = new Vector2(direction * 113, GameGift.anchoredPosition.y);
        multipleListRect.anchorMax = anchorPos;
        multipleListRect.anchorMin = anchorPos;
        multipleListRect.anchoredPosition = new Vector2(direction * -79.37811f, multipleListRect.anchoredPosition.y);
        Vector2 boostPos = _rectBoost.transform.localPosition;
        Vector2 shopPos = _rectShop.transform.localPosition;
        Vector2 upgradesPos = _rectUpgrades.transform.localPosition;
        Vector2 vehiclePos = _rectVehicle.transform.localPosition;
        // Tab buttons keep their y but take fixed x positions. The direction 1 set is the -1 set
        // shifted right by 183.6 (202 against 18.4), and the close button moves to the opposite
        // side.
        if (direction == 1)
        {
            _rectBoost.transform.localPosition = new Vector2(202, boostPos.y);
            _rectShop.transform.localPosition = new Vector2(422, shopPos.y);
            _rectUpgrades.transform.localPosition = new Vector2(-18, upgradesPos.y);
            _rectVehicle.transform.localPosition = new Vector2(-238, vehiclePos.y);
            propertyCloseButton.transform.localPosition = new Vector2(-430, 186);
        }
        else {
            _rectBoost.transform.localPosition = new Vector2(18.4f, boostPos.y);
            _rectShop.transform.localPosition = new Vector2(238.4f, shopPos.y);
            _rectUpgrades.transform.localPosition = new Vector2(-201.6f, upgradesPos.y);
            _rectVehicle.transform.localPosition = new Vector2(-421.6f, vehiclePos.y);
            propertyCloseButton.transform.localPosition = new Vector2(440, 186);
        }
    }

    /// <summary>
    /// Applies the saved side at startup without changing it: left gives direction 1, while right
    /// or a missing value gives -1. The map root's GarbgeDir and the balls collector get the same
    /// direction.
    /// </summary>
    void InitOperation() {
        Vector2 scale = new Vector2(-1, 1);
        Vector2 anchorRect = new Vector2(1, 0);
        if (PlayerPrefs.GetString("handName") == null || PlayerPrefs.GetString("handName").Equals(string.Empty))
        {
            handName = "right";
            PlayerPrefs.SetString("handName", "right");
        }
        else
        {
            handName = PlayerPrefs.GetString("handName");
        }

        if (handName.Equals("left"))
        {
            _mapRoot.GarbgeDir = 1;
            UpdateOperation(scale, Vector2.zero, anchorRect, 1);
            _mapRoot.BallsCollector.OnDirChange(1);
        }
        else if (handName.Equals("right")) {
            _mapRoot.GarbgeDir = -1;
            UpdateOperation(Vector2.one, anchorRect, Vector2.zero, -1);
            _mapRoot.BallsCollector.OnDirChange(-1);
        }
    }

    /// <summary>
    /// cobj must not be null, and starAniamtionIndex must be 0 to 2. Stars 0 to that index are
    /// shown, and only the one at that index plays. The text compares the old and new bonus at two
    /// percent per star, so 4 stars read +6% =&gt; +8%. After 1.1 s, cobj's sprite replaces the car
    /// animation at native size, the texts appear and the popup can be clicked closed.
    /// </summary>
    void ShowUpgradeAnimation(string str, CEventObj cobj) {
        upgradePanel.interactable = false;
        upgradePanel.gameObject.SetActive(true);
        carImage.gameObject.SetActive(false);
        _carAnimation.gameObject.SetActive(true);
        foreach (var item in _starAnimation)
        {
            item.gameObject.SetActive(false);
        }
        for (int i = 0; i <= cobj.starAniamtionIndex; i++)
        {
            _starAnimation[i].gameObject.SetActive(true);
        }
        _starAnimation[cobj.starAniamtionIndex].Play();
        _carAnimation.Play("convert_cat");
        starCountText.gameObject.SetActive(false);
        descriptsText.gameObject.SetActive(false);
        StarUpImage.gameObject.SetActive(false);
       
        starCount.text = GameDataUtils._totalStarCount.ToString();
        starCountText.text = "X" + GameDataUtils._totalStarCount.ToString();
        descriptsText.text = GameDataUtils.GetUnitLanguageStr("All car profit") + "\n+" + ((GameDataUtils._totalStarCount - 1 )* 2).ToString() + "%<color=#FBE330>  =>  </color><color=#05FB27>+" + (GameDataUtils._totalStarCount * 2 ).ToString() + "%</color>";
        GameController._instance.mLogicScheduler.Schedule(() => {
            upgradePanel.interactable = true;
            carImage.gameObject.SetActive(true);
            carImage.sprite = cobj.carAnimationSprite;
            _carAnimation.gameObject.SetActive(false);
            carImage.SetNativeSize();
            carImage.GetComponent<Animation>().Play();
            starCountText.gameObject.SetActive(true);
            descriptsText.gameObject.SetActive(true);
            StarUpImage.gameObject.SetActive(true);
        }, 1.1f);
    }

    /// <summary>
    /// Refreshes the star count in the top bar from GameDataUtils._totalStarCount.
    /// </summary>
    void UpdateTopStarCount(string str, CEventObj cobj){
        starCount.text = GameDataUtils._totalStarCount.ToString();
    }

    /// <summary>
    /// Three truck states. When isGainTruck is set, it shows the last sprite, the ARRIVE label and
    /// a fill of 1 - duration / 28800. At level 0 or below, it shows the plain origin image, the
    /// TRUCK label and an empty bar. Otherwise it shows sprite mlevel - 1, so mlevel must be
    /// between 1 and 5, and leaves the text and fill to Update's timer block.
    /// </summary>
    void TheInfoOfTruck(string str,CEventObj cobj) {
        if (_mapRoot.isGainTruck)
        {
            truckFillImage.gameObject.SetActive(true);
            truckImage.gameObject.SetActive(true);
            truckOriginImage.gameObject.SetActive(false);
            truckImage.sprite = truckSpirte[4];
            truckText.text = "<color=#06F338>" + GameDataUtils.GetUnitLanguageStr("ARRIVE") + "</color>";
            truckFillImage.fillAmount = 1 - GameDataUtils._AllBuffsList[5].duration / 28800.00f;
        }
        else
        {
            if (GameDataUtils._AllBuffsList[5].mlevel <= 0)
            {
                truckFillImage.gameObject.SetActive(false);
                truckImage.gameObject.SetActive(false);
                truckOriginImage.gameObject.SetActive(true);
                truckText.text = "<color=#FEB102>" + GameDataUtils.GetUnitLanguageStr("TRUCK") + "</color>";
                truckFillImage.fillAmount = 0;
            }
            else
            {
                truckFillImage.gameObject.SetActive(true);
                truckImage.gameObject.SetActive(true);
                truckOriginImage.gameObject.SetActive(false);
                truckImage.sprite = truckSpirte[GameDataUtils._AllBuffsList[5].mlevel - 1];
            }
        }
    }
}
