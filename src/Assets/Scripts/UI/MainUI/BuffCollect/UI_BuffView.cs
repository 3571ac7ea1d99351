/*
 * Shows a buff icon with a press-and-hold tooltip. Awake caches child Text and Image components by
 * path and hooks pointer down and up on the "Image" child through GameController. Pressing places
 * the "BuffInf" tip for the player's handedness, fills its text from GameDataUtils according to
 * this object's own name, and plays the open animation. Releasing plays the close animation.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UI_BuffView : MonoBehaviour
{
    [HideInInspector]
    public Transform _buffItem;           //此物体拷贝 

    [HideInInspector]
    public Text _buffItemMainText;  //倍率文本

    [HideInInspector]
    public Text _buffItemTimeText;  //倒计时文本

    [HideInInspector]
    public Text _BuffTexInfor;  //特别关注文本

    [HideInInspector]
    public Image _itemImage;   

    [HideInInspector]
    public Image _itemImagefill; 

    private EventTrigger _inForBtn;

    private string[] _infoParts;

    private Animation infotAnim;

    private RectTransform tipsTran;

    // Use this for initialization
    void Awake()
    {
        _buffItem = transform;

        _buffItemMainText = _buffItem.Find("MultipleText").GetComponent<Text>();
        _buffItemTimeText = _buffItem.Find("Time").GetComponent<Text>();
        _itemImage = _buffItem.Find("Item").GetComponent<Image>();
        _itemImagefill = _buffItem.Find("ImageFill").GetComponent<Image>();

        _inForBtn = transform.Find("Image").GetComponent<EventTrigger>();
        // Both hooks are registered once in Awake, so the tooltip follows the press and release of
        // the info image for the object's whole life.
        GameController._instance.AddEventTrigger(_inForBtn, EventTriggerType.PointerDown, BtnInforPointerDown);
        GameController._instance.AddEventTrigger(_inForBtn, EventTriggerType.PointerUp, BtnInforPointerUp);
        infotAnim = GetComponent<Animation>();

        _BuffTexInfor = transform.Find("BuffInf/Text").GetComponent<Text>();
        tipsTran = transform.Find("BuffInf").GetComponent<RectTransform>();
    }
    /// <summary>
    /// Chooses the tooltip text from the GameObject's name, so one script serves several buff
    /// slots. A name outside the four cases, or a RandomEvent buff whose StrID matches neither id,
    /// leaves the previous text in place.
    /// </summary>
    public void OnChangeBuffTex()
    {
        switch (this.transform.name)
        {
            case "RandomEvent":
                // Reads fixed slots of _AllBuffsList: slot 0 here, slot 1 for Buff and slot 3 for
                // RandomEventSP, so the list must be long enough for the slot that the name
                // selects.
                if (GameDataUtils._AllBuffsList[0].StrID.Equals("4Multi"))
                {
                    _BuffTexInfor.text = GameDataUtils.GetUnitLanguageStr("BuffInf_4Multi");
                }
                else if (GameDataUtils._AllBuffsList[0].StrID.Equals("8Multi"))
                {
                    _BuffTexInfor.text = GameDataUtils.GetUnitLanguageStr("BuffInf_8Multi");
                }
                break;
            case "Buff":
                // The localized template must contain a '$'. The text before and after it wraps
                // the value, so "Boost $ now" with Multi 3 gives "Boost 3 now". Without a '$' the
                // read of index 1 throws.
                _infoParts = GameDataUtils.GetUnitLanguageStr("BuffInf_Boost").Split('$');
                _BuffTexInfor.text = _infoParts[0] + GameDataUtils._AllBuffsList[1].Multi + _infoParts[1];
                break;
            case "RandomEventSP":
                if (GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
                {
                    _BuffTexInfor.text = GameDataUtils.GetUnitLanguageStr("BuffInf_Firepower");
                }
                else
                {
                    _BuffTexInfor.text = GameDataUtils.GetUnitLanguageStr("BuffInf_RareMetals");
                }
                break;
            case "Star":
                _infoParts = GameDataUtils.GetUnitLanguageStr("BuffInf_Star").Split('$');
                _BuffTexInfor.text = _infoParts[0] + GameDataUtils._totalStarCount + _infoParts[1];
                break;
        }
    }
    void BtnInforPointerDown(BaseEventData data)
    {
        // 获取玩家习惯左右手
        if (PlayerPrefs.GetString("handName").Equals("left"))
        {
            // -Vector2.left is (1,0), so for "left" the tip's bottom-right corner sits at (70,63)
            // and it opens leftward. Any other stored value, or none, pins the bottom-left corner
            // at (-70,63) so the tip opens rightward.
            tipsTran.pivot = -Vector2.left;
            tipsTran.anchoredPosition = new Vector2(70f, 63f);
        }
        else
        {
            tipsTran.pivot = Vector2.zero;
            tipsTran.anchoredPosition = new Vector2(-70f, 63f);
        }
        
        // The text is rebuilt on every press, so it shows the current buff data before the
        // animation reveals it.
        OnChangeBuffTex();
        infotAnim.Play("BuffInfOpen");
    }

    void BtnInforPointerUp(BaseEventData data)
    {
        infotAnim.Play("BuffInfClose");
    }
}
