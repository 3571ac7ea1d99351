/*
 * List cell for an upgradable part. It reuses UIOptionItem's press-and-hold loop, but it shows the
 * part's stat value with its unit, shows "MAX" on the button once the part is fully upgraded, and
 * takes its name from the Upgrades language table. UpgradesEvent goes to BuyOrUpgrateItemParts, so
 * the first press and each held repeat upgrade the part at indexID.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using UnityEngine.EventSystems;
public class UIPartsOptionItem : UIOptionItem
{


   
    protected override void Awake()
    {
        base.Awake();
    }

    public override void UpdateContent(OptionData item)
    {
        _CurrentItem = item;
        _LebelScend.text = item._mlebelData.ToString() + item._munitStr;
        // At max level the button text becomes "MAX", and a held press stops repeating because
        // OnHoldPoint checks isMAX.
        if (item.isMAX)
        {
            _LebelBtnText.text = "MAX";
        }
        else
        {
            _LebelBtnText.text = GameDataUtils.getUnitOnePointString( item._mlebelBtntext,1);
        }
        _lebel.text = GameDataUtils._languageInfor.Upgrades[item._mlebel];
        indexID = item._indexID;
        // Parts have no locked icon; the item's own sprite is always shown.
        _icon.sprite = item._msprite;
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
        if (item.isNeedGery)
        {
            _btn.interactable = false;
            ImageGrey.OnTextGrey(_LebelBtnText);
            ImageBtn.sprite = buttonNormal;
            ImageGrey.OnImageGrey(ImageBtn);
        }
        else
        {
            _btn.interactable = true;
            ImageGrey.SetMaterial(_LebelBtnText.material);
			ImageGrey.SetMaterial (ImageBtn.material);
            _LebelBtnText.material = null;
            ImageBtn.material = null;
        }
    }
    
    protected override  void ItemAddEventTrigger()
    {
        base.ItemAddEventTrigger();
    }
   
    public override void OnBtnClick()
    {
        base.OnBtnClick();
    }
    protected override void UpgradesEvent() {
        GameController._instance._mapRoot.BuyOrUpgrateItemParts(indexID);
    }
}
