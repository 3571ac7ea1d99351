/*
 * Drives one achievement row: UpdateContent fills title, progress and reward text from an
 * AchievementOptionData and sets the two collect buttons' enabled and greyed state, while the
 * click handlers grant the diamond reward. OnEnable loads the localized button strings that
 * UpdateContent writes, so it must have run first. The normal button adds the reward once; the
 * second button shows a video ad and adds three times the reward only in the ad's completion
 * callback. Both buttons share one 0.5-second click lock, and each click sends an analytics event
 * tagged with the achievement number picked in UpdateContent.
 */
using System;
using CommonWorkFlow;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;


public class UIAchievementsOptionItem : BaseCell<AchievementOptionData>
{
    protected Text _mainTitle;
    protected Text _textAchieve;
    protected Text _rewardText;

    private Button _normalBtn;
    private Button _doubleBtn;

    private Animation _normalBtnAnim;
    private Animation _doubleBtnAnim;

    private Text _normalBtnText;
    private Text _doubleBtnText;

    private Image _normalBtnImgae;
    private Image _doubleBtnImage;
    private Image _doubleBtnImage2;
    private Image PanelDiamondImage;
    private Image _GrowImgae;
    /// <summary>
    /// Number 1 to 6 chosen from the achievement ID in UpdateContent and used to build analytics
    /// event names; an ID outside the switch keeps the previous value.
    /// </summary>
    private int achieveEventNo;

    private String _strGather; //收集
    private String _strLoading;//加载中

    /// <summary>
    /// The item last passed to UpdateContent; the click handlers read its reward and ID.
    /// </summary>
    protected AchievementOptionData _CurrentItem;
    
    /// <summary>
    /// Click lock shared by both buttons, cleared by a scheduled callback 0.5 seconds after a
    /// click.
    /// </summary>
    private bool isClick = false;

    private CEventObj cEvent = new CEventObj();

    protected override void Awake()
    {
        base.Awake();
        
        // Child paths are fixed, so a renamed child in the prefab makes Find return null and this
        // line throws.
        _mainTitle = transform.Find("Panel/Text_Title").GetComponent<Text>();
        _textAchieve = transform.Find("Panel/Text_Achieve").GetComponent<Text>();
        _rewardText = transform.Find("Panel/Reward/Text").GetComponent<Text>();
        _GrowImgae = transform.Find("Grow").GetComponent<Image>();
        _normalBtn = transform.Find("Button_Gather").GetComponent<Button>();
        _doubleBtn = transform.Find("Button_Double").GetComponent<Button>();

        _normalBtnImgae = transform.Find("Button_Gather").GetComponent<Image>();
        _doubleBtnImage = transform.Find("Button_Double").GetComponent<Image>();
        _doubleBtnImage2 = transform.Find("Button_Double/Image (1)").GetComponent<Image>();

        PanelDiamondImage = transform.Find("Panel/Reward/Image").GetComponent<Image>();
        
        _normalBtnAnim = _normalBtn.GetComponent<Animation>();
        _doubleBtnAnim = _doubleBtn.GetComponent<Animation>();

        _normalBtnText = transform.Find("Button_Gather/Text").GetComponent<Text>();
        _doubleBtnText = transform.Find("Button_Double/Text").GetComponent<Text>();
        
        _normalBtn.onClick.AddListener(onNormalClick);
        _doubleBtn.onClick.AddListener(onDoubleClick);

        
       
    }


    protected override void OnEnable()
    {
        base.OnEnable();
        _strGather = GameDataUtils.GetUnitLanguageStr("Gather");
        _strLoading = GameDataUtils.GetUnitLanguageStr("Loading...");
    }

    public override void UpdateContent(AchievementOptionData item)
    {
        _CurrentItem = item;
        _mainTitle.text = GameDataUtils._languageInfor.Achievements[item._StrID];
        BigInteger _target = 0;
        BigInteger _buriedPoint = 0;
        
        // The target is parsed as a base-10 string; for an ID not handled by the switch below,
        // progress stays 0.
        _target = new BigInteger(item._targetNum, 10);
        switch (item._StrID)
        {
            case "Curshed":
                achieveEventNo = 1;
                _buriedPoint = GameDataUtils._achievementBuriedPoint._CurshedNum;
                break;
            case "TapAndBreak":
                achieveEventNo = 2;
                _buriedPoint = GameDataUtils._achievementBuriedPoint._TapAndBreak;
                break;
            case "GatherIncome":
                achieveEventNo = 3;
                _buriedPoint = GameDataUtils._achievementBuriedPoint._GatherIncome;
                break;
            case "LifeTimeCash":
                achieveEventNo = 4;
                _buriedPoint = GameDataUtils._achievementBuriedPoint._LifeTimeCash;
                break;
            case "TimeInApp":
                achieveEventNo = 5;
                _buriedPoint = GameDataUtils._achievementBuriedPoint._TimeInApp;
                break;
            case "BoostTime":
                achieveEventNo = 6;
                _buriedPoint = GameDataUtils._achievementBuriedPoint._BoostTime;
                break;
        }

        // The target is always multiplied by 1000, e.g. "5" becomes 5000; the progress value is
        // too, except for LifeTimeCash, whose progress is used as stored and shown with "$" signs.
        _target *= 1000;

        if (!item._StrID.Equals("LifeTimeCash"))
        {
            _buriedPoint *= 1000;
        }
        if (item._StrID.Equals("LifeTimeCash"))
        {
            _textAchieve.text = "$" + GameDataUtils.getUnitOnePointString(_buriedPoint, 1) + "/$" +
                                GameDataUtils.getUnitOnePointString(_target,1);
        }
        else
        {
            _textAchieve.text =
                GameDataUtils.getUnitOnePointString(_buriedPoint) + "/" +
                GameDataUtils.getUnitOnePointString(_target);
        }
            
        _textAchieve.text += " " + item._unitStr;
            
        // At the maximum the progress text is replaced by "MAX" and canGather is cleared on the
        // passed item itself, which sends it into the disabled branch below.
        if (item.isMAX)
        {
            _textAchieve.text =  "MAX";
            item.canGather = false;
        }
        else
        {
            // Placeholder text for the second button; the canGather branch overwrites it when an
            // ad is ready.
            _doubleBtnText.text = _strLoading;
        }
            

        _rewardText.text = item._reworldNum.ToString();

        _normalBtnText.text =_strGather;
  
        // When collectable, the normal button is always enabled; the second one stays enabled only
        // if a video ad is available, otherwise it is disabled and greyed.
        if (item.canGather)
        {
            _normalBtnImgae.material = null;
            _normalBtnImgae.color = Color.white;
            _doubleBtnImage.material = null;
            _normalBtn.interactable = true;
            _doubleBtn.interactable = true;
            _GrowImgae.gameObject.SetActive(true);
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {
                _doubleBtn.interactable = true;
                _doubleBtnImage.material = null;
                _doubleBtnText.text = _strGather + " X3";
                _doubleBtnText.material = null;
                _doubleBtnImage2.material = null;
                
            }
            else
            {
                _doubleBtn.interactable = false;
                ImageGrey.OnImageGrey(_doubleBtnImage2);
                ImageGrey.OnTextGrey(_doubleBtnText);
                ImageGrey.OnImageGrey(_doubleBtnImage);
            }
            
              
        }
        else
        {
            // Not collectable: both buttons are disabled and greyed, the glow is hidden, and the
            // gather image is dimmed to 0.9 alpha.
            _GrowImgae.gameObject.SetActive(false);
            _normalBtn.interactable = false;
            _doubleBtn.interactable = false;
            ImageGrey.OnImageGrey(_doubleBtnImage2);
            ImageGrey.OnTextGrey(_doubleBtnText);
            ImageGrey.OnImageGrey(_normalBtnImgae);
            _normalBtnImgae.color = new Color(1,1,1,0.9f);
           
            
            ImageGrey.OnImageGrey(_doubleBtnImage);
            
        }
        
    }

    private void onNormalClick()
    {
        // Ignores taps while the lock is set, so a double tap within 0.5 seconds grants only one
        // reward.
        if (isClick)
        {
            return;
        }

        isClick = true;
        //埋点
        SDKSupervisorDemo.GADesignEvent("Achieve" + achieveEventNo + "_x1Click");
        _normalBtnAnim.Play();
        GameController._instance.mLogicScheduler.Schedule(() => { isClick = false; }, 0.5f);
        
        OnclickUnit(1);
    }

    private void onDoubleClick()
    {
        if (isClick)
        {
            return;
        }

        isClick = true;
         //埋点
        SDKSupervisorDemo.GADesignEvent("Achieve" + achieveEventNo + "_x2Click");
        _doubleBtnAnim.Play();
        GameController._instance.mLogicScheduler.Schedule(() => { isClick = false; }, 0.5f);
        
        OnclickUnit(2);
    }
    //1为点击常规， 2为点击双倍
    private void OnclickUnit(int clickType)
    {
        // MAX items grant nothing even if a click gets through.
        if (_CurrentItem.isMAX)
            return;
        
        int rewardDiamonds = 0;
        rewardDiamonds = _CurrentItem._reworldNum;
    
        // Example: with _reworldNum 20, the normal button adds 20 diamonds and the ad button adds
        // 60 once the ad completes; if the callback never runs, nothing is added.
        if (clickType == 2)
        {
            //这里触发广告
            SDKSupervisorDemo._ins.ShowADS(2,11,()=>{
                
                rewardDiamonds = rewardDiamonds * 3;
                GameController._instance._mapRoot.AddDiamond(rewardDiamonds, _CurrentItem._StrID);
                //埋点内容
                SDKSupervisorDemo.GADesignEvent("Achieve" + achieveEventNo + "_x2Click_Ads", new string[]{"2"});
                //埋点结束
            });
        }
        else
            GameController._instance._mapRoot.AddDiamond(rewardDiamonds, _CurrentItem._StrID);
    }
    
}
