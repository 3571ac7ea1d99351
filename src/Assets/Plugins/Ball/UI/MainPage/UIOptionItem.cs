/*
 * Base list cell for a purchasable or upgradable option: it binds an OptionData to labels, an icon
 * and a buy button, and turns holding that button into repeated buy/upgrade calls. Awake looks up
 * child components by fixed paths, loads sprites and registers the click and pointer handlers. A
 * press fires UpgradesEvent once, TimeCounter then waits about half a second, and OnHoldPoint
 * repeats UpgradesEvent every 0.1 s. Releasing or leaving the button sets isup and unschedules
 * both loops. Subclasses override UpdateContent, UpgradesEvent and the pointer handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using UnityEngine.EventSystems;
public class UIOptionItem : BaseCell<OptionData>
{
    protected Vector3 _scalevalue = new Vector3(1.2f, 1f, 1f);
    protected Text _lebel;
    protected Text _LebelScend;
    protected Text _LebelBtnText;
    protected Image _icon;
    protected Image _TipsImage;
    protected Image ImageBtn;

    /// <summary>
    /// Returns the Image the Button uses as its target graphic, which is a different Image from
    /// ImageBtn.
    /// </summary>
    public Image ButtonImage
    {
        get { return _btn.image; }
    }

    protected Button _btn;
    protected PPTextureManage pPTextureManage;
    protected Sprite lvup;
    protected Sprite iconLock;
    protected Sprite iconUnlock;
    /// <summary>
    /// Captured from ImageBtn in Awake, so it is whatever sprite the prefab shows; release, exit
    /// and refresh restore it.
    /// </summary>
    protected Sprite buttonNormal;
    protected Sprite buttonClick;
    protected Sprite ICON_Unlock;
    protected int indexID;

    protected string texStrPath;
    private Animation btnAnim;
    protected OptionData _CurrentItem;

    /// <summary>
    /// Hold time in seconds that TimeCounter adds up in 0.1 steps; press, release, exit and the end
    /// of the hold delay reset it.
    /// </summary>
    protected float Count;
    /// <summary>
    /// Set to true on release or exit. Both scheduled loops check it, so a tick that is already
    /// queued does nothing after release.
    /// </summary>
    protected bool isup;

    protected override void Awake()
    {
        base.Awake();
        _lebel = transform.Find("Lebel").GetComponent<Text>();
        _LebelScend = transform.Find("LebelScend").GetComponent<Text>();
        _LebelBtnText = transform.Find("Button_Buy/Text").GetComponent<Text>();
        _icon = transform.Find("ICON").GetComponent<Image>();
        _TipsImage = transform.Find("Button_Buy/Image").GetComponent<Image>();
        _btn = transform.Find("Button_Buy").GetComponent<Button>();
        ImageBtn = _btn.transform.Find("ImageBtn").GetComponent<Image>();
        pPTextureManage = PPTextureManage.getInstance();
        texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        lvup = pPTextureManage.LoadAtlasSprite(texStrPath, "LvUp");
        iconLock = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_Lock");
        iconUnlock = pPTextureManage.LoadAtlasSprite(texStrPath, "ICON_Unlock");
        buttonNormal = ImageBtn.sprite;
        buttonClick = pPTextureManage.LoadAtlasSprite(texStrPath, "Button_yellow");
        // The locked icon comes from the WorldCarTexGroup atlas, not from the UIMain atlas used
        // for the other sprites.
        ICON_Unlock = pPTextureManage.LoadAtlasSprite(EnumUtils.GetTexturePackPath(TexturePackPath.WorldCarTexGroup), "ICON_Unlock");
        btnAnim = _btn.GetComponent<Animation>();
        _btn.onClick.AddListener(OnBtnClick);
        // Virtual call from Awake, so any override runs before the subclass's own Awake body.
        ItemAddEventTrigger();
    }
    protected virtual void ItemAddEventTrigger()
    {
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerDown, OnItemPointDown);
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerUp, OnItemPointUp);
        GameController._instance.AddEventTrigger(_btn.transform, EventTriggerType.PointerExit, OnItemPointExit);
    }

    /// <summary>
    /// A press on a non-interactable button does nothing. Otherwise the first buy/upgrade happens
    /// at once, and TimeCounter starts the hold delay.
    /// </summary>
    protected virtual void OnItemPointDown(BaseEventData data)
    {
        if (!_btn.interactable)
        {
            return;
        }
        btnAnim.Play();

        ImageBtn.sprite = buttonClick;
        
        isup = false;
        UpgradesEvent();
        Count = 0;
        TimeCounter();
    }
    

    protected virtual void OnItemPointUp(BaseEventData data)
    {
        isup = true;
        Count = 0;
        ImageBtn.sprite = buttonNormal;
        GameController._instance.mLogicScheduler.UnSchedule("TimeCounter");
        GameController._instance.mLogicScheduler.UnSchedule("OnHoldPoint");
    }

    protected virtual void OnItemPointExit(BaseEventData data)
    {
        isup = true;
        Count = 0;
        ImageBtn.sprite = buttonNormal;
        GameController._instance.mLogicScheduler.UnSchedule("TimeCounter");
        GameController._instance.mLogicScheduler.UnSchedule("OnHoldPoint");
    }
    /// <summary>
    /// Each call adds 0.1 to Count. The press makes the first call, then the method reschedules
    /// itself every 0.1 s under "TimeCounter" until Count reaches 0.5; at that point OnHoldPoint
    /// starts repeating and this loop stops.
    /// </summary>
    protected void TimeCounter()
    {
        if (isup)
        {
            return;
        }
        Count += 0.1f;
        if (Count >= 0.5f)
        {
            OnHoldPoint();
            Count = 0;
            GameController._instance.mLogicScheduler.UnSchedule("TimeCounter");
        }
        else
        {
            GameController._instance.mLogicScheduler.Schedule(TimeCounter, 0.1f, "TimeCounter");
        }
    }
    /// <summary>
    /// Repeats UpgradesEvent every 0.1 s under the key "OnHoldPoint" while the button is held.
    /// Before each call it stops on release or exit, or when the current item reports isMAX.
    /// </summary>
    void OnHoldPoint()
    {
        if (isup)
        {
            return;
        }
        if (_CurrentItem.isMAX)
        {
            return;
        }
        UpgradesEvent();
        GameController._instance.mLogicScheduler.Schedule(OnHoldPoint, 0.1f, "OnHoldPoint");
    }

    /// <summary>
    /// The default buy/upgrade targets a ball by indexID, which UpdateContent copies from the item.
    /// </summary>
    protected virtual void UpgradesEvent()
    {
        GameController._instance._mapRoot.BuyOrUpgrateItemBall(indexID);
    }
    public override void UpdateContent(OptionData item)
    {
        _CurrentItem = item;
        _LebelScend.text = GameDataUtils.getUnitOnePointString(item._mlebelPrice,1);
        _LebelBtnText.text = GameDataUtils.getUnitOnePointString(item._mlebelBtntext,1);
        _lebel.text = GameDataUtils._languageInfor.VehicleInfor[item._mlebel];
        indexID = item._indexID;
        // Locked items show the generic locked icon instead of the item's own sprite.
        if (item.isLock)
        {
            _icon.sprite = ICON_Unlock;
        }
        else
        {
            _icon.sprite = item._msprite;
        }
        _icon.SetNativeSize();
        // Tip icon order: lvup when upgradable, else the lock icon, which also disables the
        // button, else the unlocked icon.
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
        // This block sets interactable last, so isNeedGery alone decides it: grey disables the
        // button, and otherwise the button is enabled and the grey materials are cleared.
        if (item.isNeedGery) {
            _btn.interactable = false;
            ImageGrey.OnTextGrey(_LebelBtnText);
            ImageBtn.sprite = buttonNormal;
            ImageGrey.OnImageGrey(ImageBtn);
        } else {
            _btn.interactable = true;
            _LebelBtnText.material = null;
            ImageBtn.material = null;
        }
        if (item.isLock)
        {
            // A locked item keeps its price text unless the player's current level is below the
            // requirement; for example, _currentLevel 3 and a requirement of 5 give "LV.5".
            if (GameDataUtils._currentLevel < GameDataUtils.levelModelists[item._indexID])
            {
                _LebelBtnText.text = "LV." + GameDataUtils.levelModelists[item._indexID];
            }
            
        }
    }
    /// <summary>
    /// Empty hook wired to the button's onClick in Awake; subclasses override it for click-only
    /// actions.
    /// </summary>
    public virtual void OnBtnClick()
    {
    }
}
