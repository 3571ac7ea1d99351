/*
 * Drives a star-rating prompt. Awake looks up its child objects by hierarchy path and wires the
 * buttons, Start binds the five star triggers, and OnShow resets everything to the untouched state
 * each time the panel is shown. Picking stars calls showStars, which reveals either the Star4More
 * or the Star4less branch. From there, every exit path ends in RestSetOnly, which closes the panel
 * and clears GameDataUtils.isShowGuidedScore later through the scheduler. The _isOnSetting flag
 * given to OnShow suppresses the analytics events and the dismissal count.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using DG.Tweening;

public class UIGuidedScore : BaseView
{
    private Button _btnClose;
    private Button _btn4lessNext;
    private Button _btn4lessSuggest;
    private Button _btn4moreNext;
    private Button _btn4moreGoogle;
    private Button _btnSend;

    private Animation _btnCloseAnim;
    private Animation _btn4lessNextAnim;
    private Animation _btn4lessSuggestAnim;
    private Animation _btn4moreNextAnim;
    private Animation _btn4moreGoogleAnim;
    private Animation _btnSendAnim;

    private Transform _star4less;
    private Transform _star4More;
    private Transform _panelSend;
    /// <summary>
    /// Holds the clickable starB trigger for each of the five star slots; index i matches
    /// starsImages[i] and the literal index bound in Start.
    /// </summary>
    List<EventTrigger> _trigglers = new List<EventTrigger> ();
    /// <summary>
    /// Holds the filled starF image for each slot; showStars shows a prefix of this list to draw
    /// the rating.
    /// </summary>
    List<Image> starsImages = new List<Image>();

    RectTransform fingerGuide;
    RectTransform sendtext;

    private Text _lebel;
    private Text _star4lessTex;
    private Text _star4moreTex;
    private Text _star4lessTexNext;
    private Text _star4lessTexSuggest;
    private Text _star4MoreTexNext;
    private Text _sendLebal;
    private Text _sendBtntex;
    private Text _sendSuggestTex;
    private Text _scoresPanelTex;
    public UIGuidedScore ()
    {

    }

    /// <summary>
    /// The open animation is played by name from the Animation component fetched in Awake.
    /// </summary>
    public override void OnEnter ()
    {
        base.OnEnter ();
        animtions.Play ("UIGuidedScoreOpen");
    }

    public override void OnExit ()
    {
        animtions.Play ("UIGuidedScoreClose");

    }
    public override void OnAnimationEnd ()
    {
        base.OnAnimationEnd ();
    }
    /// <summary>
    /// Set by OnShow and read by every click handler; when it is true, no analytics events are sent
    /// and isGuidedScoreClose is not incremented.
    /// </summary>
    bool _isOnSetting = false;
    GameObject button1BG;
    GameObject button2BG;
    GameObject sendButtonBG;
    Animation animtions;
    /// <summary>
    /// Every path here must exist in the prefab. Transform.Find returns null for a missing child,
    /// and the chained GetComponent call then throws, which leaves the remaining fields unassigned.
    /// </summary>
    void Awake ()
    {
        animtions = GetComponent<Animation> ();
        _star4less = transform.Find("Panel_Scores/Star4lest");
        _star4More = transform.Find("Panel_Scores/Star4More");
        _panelSend = transform.Find("Panel_Send");
        fingerGuide = transform.Find("shouzhi").GetComponent<RectTransform>();
        sendtext = transform.Find("Panel_Scores/Text").GetComponent<RectTransform>();
        // Builds both star lists in slot order 0 to 4, so the trigger and image at each index
        // belong to the same star.
        for (int index = 0; index < 5; index++)
        {
            _trigglers.Add(transform.Find("Panel_Scores/StarsList/stars ("+index+")/starB").GetComponent<EventTrigger>());

            starsImages.Add(transform.Find("Panel_Scores/StarsList/stars (" + index + ")/starF").GetComponent<Image>());
        }
        _btnClose = transform.Find("Button_Close").GetComponent<Button>();
        _btn4lessNext = _star4less.transform.Find("Button_nexttime").GetComponent<Button>();
        _btn4lessSuggest = _star4less.transform.Find("Button_Suggest").GetComponent<Button>();
        _btn4moreNext = _star4More.transform.Find("Button_nexttime").GetComponent<Button>();
        _btn4moreGoogle = _star4More.transform.Find("Button_Suggest").GetComponent<Button>();
        _btnSend = _panelSend.transform.Find("Button_Send").GetComponent<Button>();

        _btnCloseAnim = _btnClose.GetComponent<Animation>();
        _btn4lessNextAnim = _btn4lessNext.GetComponent<Animation>();
        _btn4lessSuggestAnim = _btn4lessSuggest.GetComponent<Animation>();
        _btn4moreNextAnim = _btn4moreNext.GetComponent<Animation>();
        _btn4moreGoogleAnim = _btn4moreGoogle.GetComponent<Animation>();
        _btnSendAnim = _btnSend.GetComponent<Animation>();
        button1BG = transform.Find("Panel_Scores/ButtonBG/Image (1)").gameObject;
        button2BG = transform.Find("Panel_Scores/ButtonBG/Image (2)").gameObject;
        sendButtonBG= transform.Find("Panel_Send/ButtonBG").gameObject;
        _btnClose.onClick.AddListener(closePanel);
        _btn4moreGoogle.onClick.AddListener(moreGoogle);
        _btn4lessSuggest.onClick.AddListener(lessSuggest);
        // Both "next time" buttons share one handler, which tells them apart by which star panel
        // is active.
        _btn4moreNext.onClick.AddListener(closeNextPanel);
        _btn4lessNext.onClick.AddListener(closeNextPanel);
        _btnSend.onClick.AddListener(OnSend);

        _lebel = transform.Find("Title").GetComponent<Text>();
        _star4lessTex= transform.Find("Panel_Scores/Star4lest/TextTips/Text").GetComponent<Text>();
        _star4moreTex= transform.Find("Panel_Scores/Star4More/TextTips/Text").GetComponent<Text>();
        _star4lessTexNext= transform.Find("Panel_Scores/Star4lest/Button_nexttime/com/Text").GetComponent<Text>();
        _star4lessTexSuggest= transform.Find("Panel_Scores/Star4lest/Button_Suggest/com/Text").GetComponent<Text>();
        _star4MoreTexNext= transform.Find("Panel_Scores/Star4More/Button_nexttime/com/Text").GetComponent<Text>();
        _sendLebal= transform.Find("Panel_Send/Text").GetComponent<Text>();
        _sendBtntex= transform.Find("Panel_Send/Button_Send/com/Text").GetComponent<Text>();
        _sendSuggestTex= transform.Find("Panel_Send/ImageBg/InputField/Placeholder").GetComponent<Text>();
        _scoresPanelTex= transform.Find("Panel_Scores/Text").GetComponent<Text>();
    }

    /// <summary>
    /// Must run after Awake, because it writes to the looked-up Text fields. Each call undoes
    /// whatever the previous session left behind.
    /// </summary>
    public void OnShow (bool isOnSetting = false)
    {
        _lebel.text = GameDataUtils.GetUnitLanguageStr("EVALUATE");
        _star4lessTex.text = GameDataUtils.GetUnitLanguageStr("UIGuidedScore_1");
        _star4moreTex.text = GameDataUtils.GetUnitLanguageStr("UIGuidedScore_1");
        _star4lessTexNext.text = GameDataUtils.GetUnitLanguageStr("NEXT TIME");
        _star4lessTexSuggest.text = GameDataUtils.GetUnitLanguageStr("SUGGESTION");
        _star4MoreTexNext.text = GameDataUtils.GetUnitLanguageStr("NEXT TIME");
        _sendLebal.text = GameDataUtils.GetUnitLanguageStr("UIGuidedScore_0");
        _sendBtntex.text = GameDataUtils.GetUnitLanguageStr("Send");
        _sendSuggestTex.text = GameDataUtils.GetUnitLanguageStr("UIGuidedScore_2");
        _scoresPanelTex.text = GameDataUtils.GetUnitLanguageStr("UIGuidedScore_0");
        _isOnSetting = isOnSetting;
        if (!_isOnSetting)
            SDKSupervisorDemo.GADesignEvent("Judge_Appear");

        // Marks the prompt as showing; RestSetOnly is the only code shown here that clears the
        // flag again.
        GameDataUtils.isShowGuidedScore = true;
        for (int i = 0; i < starsImages.Count; i++)
        {
            starsImages[i].gameObject.SetActive(false);
        }
        // Re-enables raycasts on the star triggers, because a five-star pick in showStars turns
        // them off.
        for (int i = 0; i < _trigglers.Count; i++)
        {
            _trigglers[i].GetComponent<Image>().raycastTarget = true;
        }
        button1BG.SetActive(false);
        button2BG.SetActive(false);
        sendButtonBG.SetActive(false);
        _star4less.gameObject.SetActive(false);
        _star4More.gameObject.SetActive(false);
        _panelSend.gameObject.SetActive(false);
        sendtext.gameObject.SetActive(true);
        // This is the finger guide's position before any star is picked; showStars moves it
        // elsewhere.
        fingerGuide.anchoredPosition = new Vector2(298.3f, 10.7f);
        fingerGuide.gameObject.SetActive(true);
    }

    void OnSend ()
    {
        _btnSendAnim.Play();

        // The send path sets isHasGuidedScore but, unlike the other handlers, sends no analytics
        // event.
        GameDataUtils.isHasGuidedScore = true;

        RestSetOnly();
    }
    /// <summary>
    /// Reached only from the Star4less branch. It swaps the rating view for the send panel and does
    /// not close the prompt; closing happens later in OnSend or closePanel.
    /// </summary>
    void lessSuggest ()
    {
        _btn4lessSuggestAnim.Play();
        button1BG.SetActive(false);
        button2BG.SetActive(false);
        sendButtonBG.SetActive(true);
        _star4less.gameObject.SetActive(false);
        _star4More.gameObject.SetActive(false);
        _panelSend.gameObject.SetActive(true);
        fingerGuide.gameObject.SetActive(false);
    }
    /// <summary>
    /// The five-star path opens GameDataUtils._EvaluateUrl, records that a rating was given, and
    /// reports choice "2".
    /// </summary>
    void moreGoogle ()
    {
        _btn4moreGoogleAnim.Play();

        Application.OpenURL(GameDataUtils._EvaluateUrl);

        GameDataUtils.isHasGuidedScore = true;

        if (!_isOnSetting)
            SDKSupervisorDemo.GADesignEvent("Judge_Click", "2");

        RestSetOnly();
    }
    /// <summary>
    /// Dismissal sends "Judge_Click" "0" and counts toward isGuidedScoreClose, but only when the
    /// panel was not opened with isOnSetting.
    /// </summary>
    void closePanel ()
    {
        _btnCloseAnim.Play();
        if (!_isOnSetting)
        {
            GameDataUtils.isGuidedScoreClose++;
            SDKSupervisorDemo.GADesignEvent("Judge_Click", "0");
        }
        RestSetOnly();
    }
    /// <summary>
    /// Plays the animation of whichever "next time" button was pressed. Because Star4less and
    /// Star4More are never active together, activeSelf on Star4less identifies the button. This
    /// path reports "1".
    /// </summary>
    void closeNextPanel ()
    {
        (_star4less.gameObject.activeSelf ? _btn4lessNextAnim : _btn4moreNextAnim).Play();
        if (!_isOnSetting)
        {
            GameDataUtils.isGuidedScoreClose++;
            SDKSupervisorDemo.GADesignEvent("Judge_Click", "1");
        }
        RestSetOnly();
    }

    /// <summary>
    /// Closes the panel with its animation, then clears isShowGuidedScore through mLogicScheduler
    /// with 0.5f instead of at once.
    /// </summary>
    void RestSetOnly()
    {
        Action clearShowingFlag = () =>
        {
            GameDataUtils.isShowGuidedScore = false;
        };

        PanelManager.instance.CloseCurrentPanelWithAnim();
        GameController._instance.mLogicScheduler.Schedule(clearShowingFlag, 0.5f, string.Empty);
    }
    /// <summary>
    /// Runs after Awake has filled _trigglers, so indices 0 to 4 exist. Each lambda captures a
    /// literal index, which avoids sharing one loop variable among the five lambdas.
    /// </summary>
    void Start ()
    {
        GameController._instance.AddEventTrigger(_trigglers[0], EventTriggerType.PointerUp, (data) =>
        {
            showStars(0);
        });
        GameController._instance.AddEventTrigger(_trigglers[1], EventTriggerType.PointerUp, (data) =>
        {
            showStars(1);
        });
        GameController._instance.AddEventTrigger(_trigglers[2], EventTriggerType.PointerUp, (data) =>
        {
            showStars(2);
        });
        GameController._instance.AddEventTrigger(_trigglers[3], EventTriggerType.PointerUp, (data) =>
        {
            showStars(3);
        });
        GameController._instance.AddEventTrigger(_trigglers[4], EventTriggerType.PointerUp, (data) =>
        {
            showStars(4);
        });
    }

    /// <summary>
    /// The index is zero-based, so the rating equals index + 1. For example, showStars(2) activates
    /// starsImages 0, 1 and 2 and hides 3 and 4, which shows three stars.
    /// </summary>
    private void showStars(int index)
    {
        for (int i = 0; i < starsImages.Count; i++)
        {
            if (i <= index)
                starsImages[i].gameObject.SetActive(true);
            else
                starsImages[i].gameObject.SetActive(false);
        }
        sendtext.gameObject.SetActive(false);
        fingerGuide.anchoredPosition = new Vector2(196, -282);
        // Only the fifth star (index 4) leads to Star4More. It also disables raycasts on all
        // triggers, so the rating can no longer change until OnShow runs again. Lower ratings
        // leave the stars clickable and show Star4less.
        if (index.Equals(4))
        {
            for (int i = 0; i < _trigglers.Count; i++)
            {
                _trigglers[i].GetComponent<Image>().raycastTarget = false;
            }
            _star4More.gameObject.SetActive(true);
            _star4less.gameObject.SetActive(false);
        }
        else
        {
            _star4More.gameObject.SetActive(false);
            _star4less.gameObject.SetActive(true);
        }

        // Both button backgrounds appear after any pick, whichever branch was chosen.
        button1BG.SetActive(true);
        button2BG.SetActive(true);
    }
    private static Action ed;
}
