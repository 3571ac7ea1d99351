using System;
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// 事件监听表
    /// The event table: listeners by key, each called with (key, obj).
    /// CommonFlowEventMonitor._ins is the same table under its other name (for CEventObj), so an event
    /// sent with either name reaches every listener added with AddDBKeyEventListener.
    /// </summary>
    public static class CEventMonitor<T>
    {
        /// <summary>
        /// One table per T. Every user of CEventObj shares the same static table through
        /// CommonFlowEventMonitor.
        /// </summary>
        private static readonly Dictionary<string, List<Action<string, T>>> _mListeners = new Dictionary<string, List<Action<string, T>>>();

        /// <summary>
        /// 添加监听
        /// Adds a listener for the key (once: the same handler is not added twice).
        /// </summary>
        internal static void AddEventListener(string key, Action<string, T> handler)
        {
            // A null or empty key, or a null handler, is ignored without error.
            if (string.IsNullOrEmpty(key) || handler == null) return;
            List<Action<string, T>> list;
            if (!_mListeners.TryGetValue(key, out list))
            {
                list = new List<Action<string, T>>();
                _mListeners[key] = list;
            }
            // Uses delegate equality. The same method on the same object is skipped, but a newly
            // created lambda counts as a new handler.
            if (!list.Contains(handler)) list.Add(handler);
        }

        /// <summary>
        /// 移除监听
        /// </summary>
        internal static void RemoveEventListener(string key, Action<string, T> handler)
        {
            List<Action<string, T>> list;
            // Removing a handler that was never added does nothing. An emptied list stays in the
            // table.
            if (key != null && _mListeners.TryGetValue(key, out list)) list.Remove(handler);
        }

        /// <summary>
        /// 派发事件
        /// Calls the key's listeners in the order they were added. The list is copied first: a listener may add
        /// or remove listeners, which counts from the next dispatch.
        /// </summary>
        public static void DisPatchEvent(string key, T obj = default(T))
        {
            if (string.IsNullOrEmpty(key)) return;
            List<Action<string, T>> list;
            // An unknown key or a key with no listeners returns without calling anything.
            if (!_mListeners.TryGetValue(key, out list) || list.Count == 0) return;
            Action<string, T>[] snapshot = list.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                snapshot[i](key, obj);
            }
        }
    }

    /// <summary>
    /// 全局事件中心
    /// The game's event hub: the table of CEventMonitor&lt;CEventObj&gt; under the name the files use.
    /// </summary>
    public class CommonFlowEventMonitor
    {
        private static CommonFlowEventMonitor _instance;

        /// <summary>
        /// 单例
        /// </summary>
        public static CommonFlowEventMonitor _ins
        {
            get
            {
                // Created on first use. The instance holds no state; all listeners live in
                // CEventMonitor<CEventObj>.
                if (_instance == null) _instance = new CommonFlowEventMonitor();
                return _instance;
            }
        }

        /// <summary>
        /// 添加监听：handler(key, obj)
        /// </summary>
        public void AddDBKeyEventListener(string key, Action<string, CEventObj> handler)
        {
            CEventMonitor<CEventObj>.AddEventListener(key, handler);
        }

        /// <summary>
        /// 移除监听（界面销毁时）
        /// </summary>
        public void RemoveDBKeyEventListener(string key, Action<string, CEventObj> handler)
        {
            CEventMonitor<CEventObj>.RemoveEventListener(key, handler);
        }

        /// <summary>
        /// 派发事件（obj 可为空）
        /// </summary>
        public void DispatchDBEvent(string key, CEventObj obj = null)
        {
            CEventMonitor<CEventObj>.DisPatchEvent(key, obj);
        }
    }
}
