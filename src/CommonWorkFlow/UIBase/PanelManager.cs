using System.Collections.Generic;
using UnityEngine;

namespace CommonWorkFlow.UIBase
{
    /// <summary>
    /// 界面管理
    /// Opens each panel once from Resources "Prefabs/UI/&lt;ClassName&gt;" under the root "Canvas", named
    /// exactly &lt;ClassName&gt;, and keeps it. The open panels form a stack: opening a panel that is already
    /// open shows it again and brings it to the top, without stacking it twice. The bottom panel (the main
    /// screen, UIMainFactory, opened first) is never closed by closing the panels above it.
    /// </summary>
    public class PanelManager
    {
        private const string PanelPath = "Prefabs/UI/";
        private const string AnimationEndKey = "PanelAnimationEnd_";

        /// <summary>
        /// 关闭动画的时长（秒）：之后调用 OnAnimationEnd
        /// </summary>
        public const float CloseAnimationTime = 0.3f;

        private static PanelManager _instance;

        /// <summary>
        /// 单例
        /// </summary>
        public static PanelManager instance
        {
            get
            {
                if (_instance == null) _instance = new PanelManager();
                return _instance;
            }
        }

        private readonly Dictionary<string, BaseView> _mPanels = new Dictionary<string, BaseView>();
        private readonly List<BaseView> _mPanelStack = new List<BaseView>();
        private Transform _mCanvas;

        private PanelManager()
        {
        }

        /// <summary>
        /// 所有界面的根节点 "Canvas"
        /// </summary>
        private Transform Canvas
        {
            get
            {
                if (_mCanvas == null)
                {
                    GameObject canvas = GameObject.Find("Canvas");
                    if (canvas == null) canvas = new GameObject("Canvas");
                    _mCanvas = canvas.transform;
                }
                return _mCanvas;
            }
        }

        /// <summary>
        /// 打开界面：第一次从预制体创建，之后复用；放到栈顶、最前面，并调用 OnEnter
        /// </summary>
        public T OpenPanel<T>() where T : BaseView
        {
            string panelName = typeof(T).Name;
            BaseView view;
            if (!_mPanels.TryGetValue(panelName, out view) || view == null)
            {
                _mPanelStack.RemoveAll(p => p == null);
                view = CreatePanel<T>(panelName);
                if (view == null) return null;
                _mPanels[panelName] = view;
            }

            // a close still pending for this panel must not hide it now
            UnScheduleAnimationEnd(view);

            _mPanelStack.Remove(view);
            _mPanelStack.Add(view);
            view.gameObject.SetActive(true);
            view.transform.SetAsLastSibling();
            view.OnEnter();
            return (T)view;
        }

        /// <summary>
        /// 关闭栈顶界面（不等动画）：OnExit，然后 OnAnimationEnd 隐藏它
        /// </summary>
        public void CloseCurrentPanel()
        {
            BaseView view = PopCurrentPanel();
            if (view == null) return;
            view.OnExit();
            view.OnAnimationEnd();
        }

        /// <summary>
        /// 关闭栈顶界面（带动画）：OnExit 播放关闭动画，动画结束时（CloseAnimationTime 秒后）OnAnimationEnd 隐藏它
        /// </summary>
        public void CloseCurrentPanelWithAnim()
        {
            BaseView view = PopCurrentPanel();
            if (view == null) return;
            view.OnExit();

            LogicScheduler scheduler = GameController._instance != null ? GameController._instance.mLogicScheduler : null;
            if (scheduler == null)
            {
                view.OnAnimationEnd();
                return;
            }
            scheduler.Schedule(() =>
            {
                if (view != null) view.OnAnimationEnd();
            }, CloseAnimationTime, AnimationEndKey + view.name);
        }

        private BaseView CreatePanel<T>(string panelName) where T : BaseView
        {
            GameObject prefab = Resources.Load<GameObject>(PanelPath + panelName);
            if (prefab == null)
            {
                Debug.LogError("PanelManager: no panel prefab at " + PanelPath + panelName);
                return null;
            }
            GameObject go = Object.Instantiate(prefab, Canvas);
            go.name = panelName;
            T view = go.GetComponent<T>();
            if (view == null) Debug.LogError("PanelManager: " + panelName + " has no " + panelName + " component");
            return view;
        }

        /// <summary>
        /// 取出栈顶界面；栈底的主界面不出栈。已被隐藏（或销毁）的界面不再算打开的。
        /// </summary>
        private BaseView PopCurrentPanel()
        {
            _mPanelStack.RemoveAll(p => p == null || !p.gameObject.activeSelf);
            if (_mPanelStack.Count <= 1) return null;
            BaseView view = _mPanelStack[_mPanelStack.Count - 1];
            _mPanelStack.RemoveAt(_mPanelStack.Count - 1);
            return view;
        }

        private void UnScheduleAnimationEnd(BaseView view)
        {
            if (GameController._instance == null || GameController._instance.mLogicScheduler == null) return;
            GameController._instance.mLogicScheduler.UnSchedule(AnimationEndKey + view.name);
        }
    }
}
