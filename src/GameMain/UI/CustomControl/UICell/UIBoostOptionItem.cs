/*
 * Renders and handles one boost option: UpdateContent chooses labels, icon size and the ad or gem
 * tip for an OptionData, Update keeps cooldown and buff timers current every frame, and OnBtnClick
 * applies the chosen boost. The ad boosts FastCash2H and CashX2 apply their effect only inside the
 * ad completion callback, while the gem boosts check the diamond balance, open the shop if it is
 * too low, and otherwise deduct the price at once. Cash grants derive from GameController income
 * per second, and changes dispatch "UpdataBootScrollItem" so the boost list redraws.
 */
using CommonWorkFlow;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class UIBoostOptionItem : UIOptionItem
{
    /// <summary>
    /// Tip sprites loaded once in Awake: the ad marker for ad-paid boosts and the gem marker for
    /// diamond-paid ones.
    /// </summary>
    private Sprite tipads;
    private Sprite tipGem;
    protected override void Awake()
    {
        base.Awake();
        tipads = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_ADS");
        tipGem = pPTextureManage.LoadAtlasSprite(texStrPath, "gem");
    }

    public override void UpdateContent(OptionData item)
    {
        _CurrentItem = item;
        _lebel.text = GameDataUtils.GetUnitLanguageStr(item._mlebel);
        _LebelBtnText.text = item._mButtonText;
        // Only the three gem multipliers have a localized second label; other entries show
        // _mScnedLabel as raw text.
        if (item._mStrID.Equals("CashX4") || item._mStrID.Equals("CashX8") || item._mStrID.Equals("CashX16"))
        {
            _LebelScend.text = GameDataUtils.GetUnitLanguageStr(item._mScnedLabel);
        }
        else
        {
            _LebelScend.text = item._mScnedLabel;
        }
        _icon.sprite = item._msprite;
        _icon.SetNativeSize();
        // The icon is shown at 80% of its native size, e.g. a 100x60 sprite ends up 80x48.
        _icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);
        if (item._mStrID.Equals("FastCash2H") || item._mStrID.Equals("CashX2"))
        {
            _TipsImage.rectTransform.anchoredPosition = Vector2.zero;
            _TipsImage.sprite = tipads;
            _TipsImage.gameObject.SetActive(true);
            ImageBtn.material = null;
            _btn.interactable = true;
            _LebelBtnText.text = string.Empty;
            // FastCash2H on cooldown: the button is disabled and greyed, the tip is hidden, and
            // the button shows the countdown text instead of being blank.
            if (GameDataUtils.FastCashCD > 0 && item._mStrID.Equals("FastCash2H"))
            {
                _btn.interactable = false;
                ImageGrey.OnImageGrey(ImageBtn);
                _TipsImage.gameObject.SetActive(false);
                _LebelBtnText.text = GameController._instance._mapRoot.timeText;
            }
            else if (SDKSupervisorDemo._ins.HasVideoADS)
            {
                ImageBtn.material = null;
                _btn.interactable = true;
            }
            else
            {
                ImageGrey.OnImageGrey(ImageBtn);
                _btn.interactable = false;
            }
        }
        else
        {
            // Gem-paid entries keep the button enabled regardless of balance; the tip is shifted
            // 55 units left, and affordability is checked only on click.
            _TipsImage.rectTransform.anchoredPosition = Vector2.left * 55;
            _TipsImage.sprite = tipGem;
            _TipsImage.gameObject.SetActive(true);
            ImageBtn.material = null;
            _btn.interactable = true;
        }
    }

    private void Update()
    {
        // Per-frame refresh of the countdown text, because UpdateContent writes it only once per
        // call.
        if (GameDataUtils.FastCashCD > 0 && _CurrentItem._mStrID.Equals("FastCash2H"))
        {
            _LebelBtnText.text = GameController._instance._mapRoot.timeText;
        }

        // Buff slot 2 drives the CashX2 label; while its duration is positive, the second label
        // shows the ad buff timer.
        if (GameDataUtils._AllBuffsList[2].duration > 0 && _CurrentItem._mStrID.Equals("CashX2"))
        {
            _LebelScend.text = GameController._instance._mapRoot.timeTextBuffADS;
        }
    }

    protected  override void ItemAddEventTrigger()
    {
       base.ItemAddEventTrigger();
    }


    protected override void OnItemPointDown(BaseEventData data)
    {
        // The pressed sprite is shown only on an enabled button, so greyed buttons do not flash;
        // leaving the button restores the normal sprite.
        if (! _btn.interactable) return;
        ImageBtn.sprite = buttonClick;
    }

    protected override void OnItemPointUp(BaseEventData data)
    {
        base.OnItemPointUp(data);
    }

    protected override void OnItemPointExit(BaseEventData data)
    {
        ImageBtn.sprite = buttonNormal;
    }

    public override void OnBtnClick()
    {
        base.OnBtnClick();
        // Income per second is read before the switch; each time-skip case multiplies it by its
        // length in seconds.
        BigInteger bigMoney =  GameController._instance.IncomePerSecond();

        switch (_CurrentItem._mStrID)
        {
            case "FastCash2H":
                SDKSupervisorDemo.GADesignEvent("FashCash2h_Click");
                SDKSupervisorDemo._ins.ShowADS(2,9,()=>{
                    // Two hours is 7200 seconds, so at 10 per second the gather is 72000. The same
                    // 7200 starts the cooldown that UpdateContent and Update check.
                    bigMoney *= 7200;
                    GameController._instance.OpenUIGather(bigMoney);
                    GameDataUtils.FastCashCD = 7200; 
                    GameController._instance._mapRoot.LoopFastCashCD();
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBootScrollItem");
                    //埋点内容
                    SDKSupervisorDemo.GADesignEvent("FashCash2h_Ads", new string[]{"2"});
                    //埋点结束
                });
                break;
            case "FastCash24H":
                SDKSupervisorDemo.GADesignEvent("FastCash_24h_Click");
                // The balance check uses a fixed threshold, but the amount deducted is parsed from
                // _mButtonText; int.Parse throws if that text is not a whole number.
                if (GameDataUtils._currentDiamond - 50 < 0)
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
                    return;
                }
                SDKSupervisorDemo.GADesignEvent("FastCash_24h_Success");
                GameDataUtils._currentDiamond -=  int.Parse(_CurrentItem._mButtonText);
                // 24 * 3600 = 86400 seconds; the 3-day and 7-day cases use 259200 and 604800.
                bigMoney *= 24 * 3600;
                GameController._instance.OpenUIGather(bigMoney);
                break;
            case "FastCash3D":
                SDKSupervisorDemo.GADesignEvent("FastCash_3day_Click");
                if (GameDataUtils._currentDiamond - 125 < 0)
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
                    return;
                }
                SDKSupervisorDemo.GADesignEvent("FastCash_3day_Success");
                GameDataUtils._currentDiamond -=  int.Parse(_CurrentItem._mButtonText);
                bigMoney *= 3 * 24 * 3600;
                GameController._instance.OpenUIGather(bigMoney);
                break;
            case "FastCash7D":
                SDKSupervisorDemo.GADesignEvent("FastCash_7day_Click");
                if (GameDataUtils._currentDiamond - 200 < 0)
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
                    return;
                }
                SDKSupervisorDemo.GADesignEvent("FastCash_7day_Success");
                GameDataUtils._currentDiamond -= int.Parse(_CurrentItem._mButtonText);
                bigMoney *=  7 * 24 * 3600;
                GameController._instance.OpenUIGather(bigMoney);
                break;
            case "CashX2":
                SDKSupervisorDemo.GADesignEvent("x2Cash_Click");
                //这里触发广告
                SDKSupervisorDemo._ins.ShowADS(2,10,()=>{
                    GameController._instance._mapRoot.AddDefineBuff( "CashX2");
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBootScrollItem");
                    //埋点内容
                    SDKSupervisorDemo.GADesignEvent("x2Cash_Ads", new string[]{"2"});
                    //埋点结束
                });
               
                break;
            case "CashX4":
                SDKSupervisorDemo.GADesignEvent("x4Cash_Click");
                if (GameDataUtils._currentDiamond - 450 < 0)
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
                    return;
                }
                SDKSupervisorDemo.GADesignEvent("x4Cash_Success");
                GameDataUtils._currentDiamond -=  int.Parse(_CurrentItem._mButtonText);
                GameController._instance._mapRoot.AddDefineBuff( "CashX4");
                break;
            case "CashX8":
                SDKSupervisorDemo.GADesignEvent("x8Cash_Click");
                if (GameDataUtils._currentDiamond - 825 < 0)
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
                    return;
                }
                SDKSupervisorDemo.GADesignEvent("x8Cash_Success");
                GameDataUtils._currentDiamond -= int.Parse(_CurrentItem._mButtonText);
                GameController._instance._mapRoot.AddDefineBuff( "CashX8");
                break;
            case "CashX16":
                SDKSupervisorDemo.GADesignEvent("x16Cash_Click");
                if (GameDataUtils._currentDiamond - 1450 < 0)
                {
                    CommonFlowEventMonitor._ins.DispatchDBEvent("OpenShopPlane", null);
                    return;
                }

                SDKSupervisorDemo.GADesignEvent("x16Cash_Success");
                GameDataUtils._currentDiamond -=  int.Parse(_CurrentItem._mButtonText);
                GameController._instance._mapRoot.AddDefineBuff( "CashX16");
                break;
        } 
        // Reached by every case except a failed balance check, which returns early; for the ad
        // cases it runs before the ad callback.
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
    }

    /// <summary>
    /// Overridden with an empty body so the base implementation is not run for boost cells.
    /// </summary>
    protected override void UpgradesEvent(){}
    
    private static Dictionary<string,int> cz;
    
    private static Callback da;
}
