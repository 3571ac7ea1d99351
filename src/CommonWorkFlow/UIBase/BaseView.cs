using UnityEngine;

namespace CommonWorkFlow.UIBase
{
    /// <summary>
    /// 界面基类
    /// A panel opened by PanelManager. OnEnter shows it; OnExit starts its closing (a panel with a close
    /// animation plays it there); OnAnimationEnd, when the closing is over, hides it.
    /// </summary>
    public class BaseView : MonoBehaviour
    {
        /// <summary>
        /// 进入（打开或重新打开）
        /// </summary>
        public virtual void OnEnter()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 退出（关闭动画从这里开始）
        /// </summary>
        public virtual void OnExit()
        {
        }

        /// <summary>
        /// 关闭动画结束：隐藏
        /// </summary>
        public virtual void OnAnimationEnd()
        {
            gameObject.SetActive(false);
        }
    }
}
