/*
 * Renders one shop row and runs its purchase. UpdateContent copies the label, sub-label and icon
 * from an OptionData, then enables or greys the button from one-time purchase flags and, for the
 * free-gem row, from ad availability. OnBtnClick switches on the option's string id and logs a
 * click event. It then either starts an in-app purchase with a product index and a result
 * callback, or shows a rewarded ad. A success grants diamonds, refreshes the diamond text through
 * CommonFlowEventMonitor events and plays a coin-fly animation from the icon.
 */
using System;
using System.Collections.Generic;
using CommonWorkFlow;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIShopOptionItem : UIOptionItem
{
    static Dictionary<string, int> DIctionaryDIAMONDCOUNTTIP;
    static Action<int> mCallBackFullScreenCancel;

    /// <summary>
    /// A single event payload is reused by every ShowDiamondAnimation call on this row, so
    /// listeners receive the same object each time with its fields overwritten.
    /// </summary>
    CEventObj cEvent = new CEventObj();
    public UIShopOptionItem()
    {
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void UpdateContent(OptionData item)
    {
        // Stored so that OnBtnClick knows which id to act on, which means UpdateContent must run
        // before any click.
        _CurrentItem = item;
        _lebel.text = item._mlebel;
        _LebelScend.text = item._mScnedLabel;
        _icon.sprite = item._msprite;
        _icon.SetNativeSize(); //自适应大小
        // The icon is first set to its sprite's native size and then shrunk to 80%, so a 100x60
        // sprite ends up 80x48.
        _icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);

        if (item._mStrID.Equals("NOADS"))
        {
            _lebel.text = GameDataUtils.GetUnitLanguageStr("NO ADS");
        }
        else if (item._mStrID.Equals("Once100G"))
        {
            _LebelScend.text = GameDataUtils.GetUnitLanguageStr("Starter");
        }

        // The starter pack, once SpecitalBuy is set, and no-ads, once removeAds is set, are shown
        // greyed with "Gained" and cannot be clicked.
        if (item._mStrID.Equals("Once100G") && GameDataUtils.SpecitalBuy)
        {
            _btn.interactable = false;
            _LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Gained");
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else if (item._mStrID.Equals("NOADS") && GameDataUtils.removeAds)
        {
            _btn.interactable = false;
            _LebelBtnText.text = GameDataUtils.GetUnitLanguageStr("Gained");
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
            // An enabled row gets its button label from the item and its button image reset to the
            // default material.
            _btn.interactable = true;
            _LebelBtnText.text = item._mButtonText;
            ImageBtn.material = null;
        }

        // This block runs after the one above, so for FreeGem it overrides the button state. The
        // button is enabled only while SDKSupervisorDemo reports a video ad, and the tips image
        // replaces the button text.
        if (item._mStrID.Equals("FreeGem"))
        {
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {
                _btn.interactable = true;
                ImageBtn.material = null;
            }
            else
            {
                _btn.interactable = false;
                ImageGrey.OnImageGrey(ImageBtn);
            }
            _TipsImage.gameObject.SetActive(true);
            _LebelBtnText.gameObject.SetActive(false);
        }
        else
        {
            _TipsImage.gameObject.SetActive(false);
            _LebelBtnText.gameObject.SetActive(true);
        }
    }

    protected override void ItemAddEventTrigger()
    {
        base.ItemAddEventTrigger();
    }

    protected override void OnItemPointDown(BaseEventData data)
    {
        // A disabled button keeps its normal sprite on press. Pointer exit restores the normal
        // sprite whatever the state.
        if (!_btn.interactable)
            return;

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
        // Set before any purchase or ad starts. Each purchase callback clears it when its result
        // arrives, on success and on failure alike.
        GameDataUtils.isShowStop = true;
        System.Action<int> PurchaseCallBack = null;
        switch (_CurrentItem._mStrID)
        {
            case "NOADS":
                SDKSupervisorDemo.GADesignEvent("Noads_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    // The purchaser's state 1 is treated as success. Any other state is logged as
                    // a failure and grants nothing.
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Noads_PaySuccess");
                        GameDataUtils.removeAds = true;
                        SDKSupervisorDemo._ins.RemoveADS();
                        // After ads are removed, the settings list event is dispatched with no
                        // payload.
                        CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl", null);
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Noads_PayFail");
                    }
                };
                // The integer selects the product in the purchaser: 0 for the starter pack, 1 to 6
                // for the diamond packs in the order of the cases below, and 7 for no-ads.
                GameController._instance.m_Purchaser.DoIapPurchase(7, PurchaseCallBack);
                break;
            case "FreeGem":
                SDKSupervisorDemo.GADesignEvent("Shop_FreeGem_Click");
                // The callback given to ShowADS grants 10 diamonds, refreshes the diamond text,
                // logs the reward event and plays the coin animation.
                SDKSupervisorDemo._ins.ShowADS(2, 8, () =>
                {
                    GameDataUtils._currentDiamond += 10;
                    CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                    SDKSupervisorDemo.GADesignEvent("Shop_FreeGem_Ads", "2");
                    ShowDiamondAnimation();
                });
                break;

            case "Once100G":
                SDKSupervisorDemo.GADesignEvent("Starter_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Starter_PaySuccess");
                        GameDataUtils._currentDiamond += 100;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        // The starter pack also grants 7200 seconds of current per-second income
                        // through the gather UI. At 50 per second that is 360000.
                        BigInteger gatherSum = GameController._instance.IncomePerSecond() * 7200;
                        GameController._instance.OpenUIGather(gatherSum);
                        // Setting SpecitalBuy makes the next UpdateContent show this row greyed as
                        // "Gained".
                        GameDataUtils.SpecitalBuy = true;
                        ShowDiamondAnimation();
                        CommonFlowEventMonitor._ins.DispatchDBEvent("ShopCustonScrollCtrl", null);
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Starter_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(0, PurchaseCallBack);
                break;
            case "100G":
                SDKSupervisorDemo.GADesignEvent("Diamond100_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond100_PaySuccess");
                        GameDataUtils._currentDiamond += 100;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        ShowDiamondAnimation();
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond100_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(1, PurchaseCallBack);
                break;
            case "265G":
                SDKSupervisorDemo.GADesignEvent("Diamond265_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond265_PaySuccess");
                        GameDataUtils._currentDiamond += 264;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        ShowDiamondAnimation();
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond265_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(2, PurchaseCallBack);
                break;
            case "550G":
                SDKSupervisorDemo.GADesignEvent("Diamond550_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond550_PaySuccess");
                        GameDataUtils._currentDiamond += 550;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        ShowDiamondAnimation();
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond550_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(3, PurchaseCallBack);
                break;
            case "1150G":
                SDKSupervisorDemo.GADesignEvent("Diamond1150_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond1150_PaySuccess");
                        GameDataUtils._currentDiamond += 1150;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        ShowDiamondAnimation();
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond1150_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(4, PurchaseCallBack);
                break;
            case "3125G":
                SDKSupervisorDemo.GADesignEvent("Diamond3125_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond3125_PaySuccess");
                        GameDataUtils._currentDiamond += 3125;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        ShowDiamondAnimation();
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond3125_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(5, PurchaseCallBack);
                break;
            case "7500G":
                SDKSupervisorDemo.GADesignEvent("Diamond7500_Click");
                PurchaseCallBack = state =>
                {
                    GameDataUtils.isShowStop = false;
                    if (state.Equals(1))
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond7500_PaySuccess");
                        GameDataUtils._currentDiamond += 7500;
                        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
                        ShowDiamondAnimation();
                    }
                    else
                    {
                        SDKSupervisorDemo.GADesignEvent("Diamond7500_PayFail");
                    }
                };
                GameController._instance.m_Purchaser.DoIapPurchase(6, PurchaseCallBack);
                break;
        }
    }

    protected override void UpgradesEvent()
    {
    }

    void ShowDiamondAnimation()
    {
        // The coin animation starts at the icon's world position. GatherTypeAnim 1 is passed to
        // the ShowCoinAnimation listeners as it stands.
        cEvent.StartPos = _icon.transform.position;
        cEvent.GatherTypeAnim = 1;
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowCoinAnimation", cEvent);
    }
}
