/*
 * List cell for a settings entry: it shows the entry's text and an icon at 80% of native size, and
 * it handles a plain click instead of press-and-hold. A press only swaps the button sprite,
 * UpgradesEvent is empty, and OnBtnClick starts an in-app purchase for the "NOADS" entry.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using UnityEngine.EventSystems;

public class UISettingsOptionItem : UIOptionItem {

    protected override void Awake() {
        base.Awake();
    }

    public override void UpdateContent(OptionData item) {
		_CurrentItem = item;
        _LebelBtnText.text = item._mButtonText;
        _lebel.text = item._mlebel;
		_LebelScend.text = item._mScnedLabel;
        _icon.sprite = item._msprite;
        _icon.SetNativeSize();
		// Scales the native size by 0.8; for example, a 100×50 sprite becomes 80×40.
		_icon.rectTransform.sizeDelta = new Vector2(_icon.rectTransform.sizeDelta.x * 0.8f, _icon.rectTransform.sizeDelta.y * 0.8f);
        // Once ads are removed, the NOADS entry is disabled, greyed and shows "Gained".
        if (item._mStrID.Equals("NOADS") && GameDataUtils.removeAds) {
            _btn.interactable = false;
            _LebelBtnText.text = "Gained";
            ImageGrey.OnImageGrey(ImageBtn);
        } else {
            _btn.interactable = true;
            _LebelBtnText.text = item._mButtonText;
            ImageBtn.material = null;
        }
    }

    protected override void ItemAddEventTrigger() {
        base.ItemAddEventTrigger();
    }

    /// <summary>
    /// No animation, upgrade call or hold timer starts here, so holding the button repeats nothing.
    /// </summary>
    protected override void OnItemPointDown(BaseEventData data) {
        if (!_btn.interactable) {
            return;
        }

        ImageBtn.sprite = buttonClick;
    }

    protected override void OnItemPointUp(BaseEventData data) {
        base.OnItemPointUp(data);
    }

    /// <summary>
    /// Only restores the sprite; no loop was started on press, so there is nothing to unschedule.
    /// </summary>
    protected override void OnItemPointExit(BaseEventData data) {
        ImageBtn.sprite = buttonNormal;
    }

    public override void OnBtnClick() {
        base.OnBtnClick();
        if (_CurrentItem._mStrID.Equals("NOADS")) {
            GameController._instance.m_Purchaser.DoIapPurchase(7, 
                (state)=>{
                    // Only a result state of 1 grants the removal: it sets removeAds, calls
                    // RemoveADS and dispatches the "SettingsCustonScrollCtrl" event with no
                    // payload.
                    if (!state.Equals(1)) {
                        return;
                    }
                    GameDataUtils.removeAds = true;
                    SDKSupervisorDemo._ins.RemoveADS();
                    CommonFlowEventMonitor._ins.DispatchDBEvent("SettingsCustonScrollCtrl", null);
                }
            );
        }
    }

    static Action<int> dc;

    protected override void UpgradesEvent() {
        
    }
}
