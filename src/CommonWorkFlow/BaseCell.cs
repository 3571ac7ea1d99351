using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 滚动列表的单元格基类
    /// A cell of a BaseController&lt;T&gt; list: the controller makes it from its cellObject and fills it with UpdateContent.
    /// </summary>
    public abstract class BaseCell<T> : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        /// <summary>
        /// 用数据刷新单元格
        /// </summary>
        public abstract void UpdateContent(T data);
    }
}
