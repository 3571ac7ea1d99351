/*
 * Shows a confirmation panel before an ad is watched. Awake finds the buttons and labels by child
 * path and wires their clicks. SetupSureView fills both labels with localized text and stores the
 * callback. The gather button closes the current panel and then runs that callback. The close
 * button only closes the panel.
 */
using UnityEngine;
using CommonWorkFlow.UIBase;
using CommonWorkFlow;
using UnityEngine.UI;

public class UIAdsSure : BaseView
{
        Button Gather;
        Button Close;
        Callback _cb;
        Text _tex;
        Text _btnTex;

        private void Awake()
        {
                Gather = transform.Find("Panel_Gather/Button_Gather").GetComponent<Button>();
                Close = transform.Find("Panel_Gather/CloseButton/Image").GetComponent<Button>();
                Close.onClick.AddListener(ClosePanel);
                Gather.onClick.AddListener(SureWatchAds);
                _tex = transform.Find("Panel_Gather/Text").GetComponent<Text>();
                _btnTex = transform.Find("Panel_Gather/Button_Gather/com/Text").GetComponent<Text>();
        }

        public void SetupSureView(Callback cb)
        {
                _tex.text = GameDataUtils.GetUnitLanguageStr("WatchAds_For_Rewards");
                _btnTex.text = GameDataUtils.GetUnitLanguageStr("Gather");
                _cb = cb;
        }

        void SureWatchAds()
        {
                // The panel is closed before the callback runs, so any panel the callback opens is
                // not the one closed here.
                ClosePanel();
                if (_cb != null)
                        _cb();
        }

        void ClosePanel()
        {
                PanelManager.instance.CloseCurrentPanel();
        }
}
