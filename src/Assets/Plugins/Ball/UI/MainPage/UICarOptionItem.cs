/*
 * Shows one vehicle in a UI list and drives its buy/upgrade button, extending UIOptionItem.
 * UpdateContent turns an OptionData's promotion level into an icon sprite, up to three lit stars
 * and a progress bar that fills between consecutive _LevelPromis thresholds. Pointer-down still
 * runs the base hold-to-repeat logic but also starts CarTimeCounter, which plays flash animations
 * every 0.1 s while the button is held. UpgradesEvent adds an upgrade animation to the base
 * buy/upgrade call when the level lands exactly on a threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using UnityEngine.EventSystems;
public class UICarOptionItem : UIOptionItem
{
    private Sprite _greenBtnIcon;

    private Image _star0;
    private Image _star1;
    private Image _star2;
    private Image _levelfillImg;
    
    private Text _levelLvTex;
    private Transform _BarTran;
    /// <summary>
    /// Every Animation found under ItemAnimation; CarTimeCounter starts the first idle one on each
    /// tick, so more entries allow more flashes to overlap.
    /// </summary>
    private Animation[] flashAniamtion;
    protected override void Awake()
    {
        base.Awake();
        // Uses texStrPath, which base.Awake assigns, so this load must come after the base call.
        _greenBtnIcon = pPTextureManage.LoadAtlasSprite(this.texStrPath, "greenBtn");
        _star0 = transform.Find("Level/StartList/Start0").GetComponent<Image>();
        _star1 = transform.Find("Level/StartList/Start1").GetComponent<Image>();
        _star2 = transform.Find("Level/StartList/Start2").GetComponent<Image>();
        _levelfillImg = transform.Find("Bar/Fill").GetComponent<Image>();
        flashAniamtion=transform.Find("ItemAnimation").GetComponentsInChildren<Animation>();
        _BarTran=transform.Find("Bar");
        _levelLvTex = transform.Find("Level/Text").GetComponent <Text>();
    }

    public override void UpdateContent(OptionData item)
    {
        _CurrentItem = item;
        // The shown price is nine times _mlebelPrice, while the base class shows the price
        // unchanged.
        _LebelScend.text = GameDataUtils.getUnitOnePointString(item._mlebelPrice * 9,1);
        _LebelBtnText.text = GameDataUtils.getUnitOnePointString(item._mlebelBtntext, 1);
        _lebel.text = GameDataUtils._languageInfor.VehicleInfor [item._mlebel];
        indexID = item._indexID;
        int lv = item._mPromotionLevel;
        _levelLvTex.text = "LV" + lv;
        // All three stars are greyed and the bar is emptied first, so each refresh starts from the
        // same state; the tier branches below relight stars by setting their material back to
        // null, which makes Unity use the default material.
        ImageGrey.OnImageGrey(_star0);
        ImageGrey.OnImageGrey(_star1);
        ImageGrey.OnImageGrey(_star2);
        _levelfillImg.fillAmount = 0f;
        if (item.isLock)
        {
            _icon.sprite = ICON_Unlock;
            // Locked vehicles hide the progress bar; the unlocked branch turns it back on in case
            // an earlier locked item hid it.
            _BarTran.gameObject.SetActive(false);
        }
        else
        {
            if (!_BarTran.gameObject.activeSelf)
            {
                _BarTran.gameObject.SetActive(true);
            }
            // The tier depends on _LevelPromis being ascending. With thresholds 5, 10 and 15,
            // level 3 gives the base sprite, no stars and fill 3/5 = 0.6; level 7 gives
            // _msprite_lv0, one star and fill (7-5)/(10-5) = 0.4; level 15 or more gives all three
            // stars and a full bar.
            if (lv < GameDataUtils._LevelPromis[0])
            {
                _icon.sprite = item._msprite;
                _levelfillImg.fillAmount = (float)lv / GameDataUtils._LevelPromis[0];
            }
            else if (lv < GameDataUtils._LevelPromis[1])
            {
               
                _icon.sprite = item._msprite_lv0;
                
                _star0.material = null;
                _levelfillImg.fillAmount = (float)(lv - GameDataUtils._LevelPromis[0]) / (GameDataUtils._LevelPromis[1] - GameDataUtils._LevelPromis[0]);
            }
            else if (lv < GameDataUtils._LevelPromis[2])
            {
                _icon.sprite = item._msprite_lv1;
                _star0.material = null;
                _star1.material = null;
                _levelfillImg.fillAmount = (float)(lv - GameDataUtils._LevelPromis[1]) / (GameDataUtils._LevelPromis[2] - GameDataUtils._LevelPromis[1]);
            }
            else
            {
                _icon.sprite = item._msprite_lv2;
                _star0.material = null;
                _star1.material = null;
                _star2.material = null;
                _levelfillImg.fillAmount = 1f;
            }
        }
        // Resizes to the chosen sprite's native pixel size, because each tier may pick a different
        // sprite.
        _icon.SetNativeSize();
        if (item.IsUpgrades)
        {
            _btn.interactable = true;
            _TipsImage.sprite = lvup;
        }
        else if (item.isLock)
        {
            _btn.interactable = false;
            _TipsImage.sprite = iconLock;
        }
        else
        {
            _btn.interactable = true;
            _TipsImage.sprite = iconUnlock;
        }
        // Resets to the prefab's normal sprite on every update; a locked item replaces it again at
        // the end.
        ImageBtn.sprite = buttonNormal;
        // Runs after the tip-icon choice, so the interactable value set here is the one that
        // stands.
        if (item.isNeedGery)
        {
            _btn.interactable = false;
            ImageGrey.OnTextGrey(_LebelBtnText);
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
            _btn.interactable = true;
            _LebelBtnText.material = null;
            ImageBtn.material = null;
        }
        if (item.isLock)
        {
            // Locked cars always show the required level from levelModelists and the green button.
            // The base class shows the requirement only while _currentLevel is below it.
            _LebelBtnText.text = "LV." + GameDataUtils.levelModelists[item._indexID];
            ImageBtn.sprite = _greenBtnIcon; 
        }
    }
    /// <summary>
    /// Called from base.Awake, so it runs before this class's Awake body. It passes the button's
    /// EventTrigger to RemoveEventTrigger and then registers OnCarItemPointDown in place of the
    /// base pointer-down handler.
    /// </summary>
    protected override void ItemAddEventTrigger()
    {
        GameController._instance.RemoveEventTrigger(_btn.GetComponent<EventTrigger>());
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, OnCarItemPointDown);
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerUp, OnItemPointUp);
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerExit, OnItemPointExit);
    }
    /// <summary>
    /// The base handler runs first and clears isup on an interactable button, so the CarTimeCounter
    /// call that follows does not stop at once.
    /// </summary>
    protected void OnCarItemPointDown(BaseEventData data)
    {

        base.OnItemPointDown(data);
        CarTimeCounter();
    }


    protected override void OnItemPointUp(BaseEventData data)
    {
        base.OnItemPointUp(data);
    }

    protected override void OnItemPointExit(BaseEventData data)
    {
        base.OnItemPointExit(data);
    }
    /// <summary>
    /// Self-rescheduling loop under the key "CarTimeCounter". Every 0.1 s it starts at most one
    /// flash Animation, the first one not already playing. It ends when the pointer is released or
    /// leaves (isup) or when the button is not interactable. The base up and exit handlers do not
    /// unschedule this key, so the loop ends on its next tick.
    /// </summary>
    void CarTimeCounter()
    {
        if (isup)
        {
            GameController._instance.mLogicScheduler.UnSchedule("CarTimeCounter");
            return;
        }
        if (!_btn.interactable)
        {
            GameController._instance.mLogicScheduler.UnSchedule("CarTimeCounter");
            return;
        }
        
        for (int i = 0; i < flashAniamtion.Length; i++)
        {
            if (!flashAniamtion[i].isPlaying)
            {
                flashAniamtion[i].Play();
                break;
            }
        }
        GameController._instance.mLogicScheduler.Schedule(CarTimeCounter, 0.1f, "CarTimeCounter");
    }

    /// <summary>
    /// Plays the upgrade animation only when the level equals a threshold exactly, passing that
    /// tier's sprite and its index 0–2. Levels between thresholds get only the base buy/upgrade.
    /// </summary>
    protected override void UpgradesEvent()
    {
        base.UpgradesEvent();
        if (_CurrentItem._mPromotionLevel == GameDataUtils._LevelPromis[0])
        {
            GameController._instance._mapRoot.PlayUpgradeAnimation(_CurrentItem._msprite_lv0,0);
        }
        else if (_CurrentItem._mPromotionLevel == GameDataUtils._LevelPromis[1])
        {
            GameController._instance._mapRoot.PlayUpgradeAnimation(_CurrentItem._msprite_lv1,1);
        }
        else if (_CurrentItem._mPromotionLevel == GameDataUtils._LevelPromis[2])
        {
            GameController._instance._mapRoot.PlayUpgradeAnimation(_CurrentItem._msprite_lv2,2);
        }


    }
}
