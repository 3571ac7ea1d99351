using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 事件参数
    /// What an event carries to its listeners (CommonFlowEventMonitor / CEventMonitor&lt;CEventObj&gt;).
    /// </summary>
    public class CEventObj
    {
        /// <summary>
        /// 是否显示（感叹号、成就提示）
        /// Show or hide (the exclamation marks, the achievement tips).
        /// </summary>
        public bool iShow;

        /// <summary>
        /// 收集的金钱（千分之一单位）
        /// The money gathered, in thousandths.
        /// </summary>
        public BigInteger _Money;

        /// <summary>
        /// 收集动画的类型：0 金币，1 钻石
        /// The gather animation: 0 coins, 1 gems.
        /// </summary>
        public int GatherTypeAnim;

        /// <summary>
        /// 收集动画的起点
        /// Where the gather animation starts.
        /// </summary>
        public Vector3 StartPos;

        /// <summary>
        /// 升级动画的车图
        /// The car shown by the upgrade animation.
        /// </summary>
        public Sprite carAnimationSprite;

        /// <summary>
        /// 升级动画的星级序号
        /// The star index the upgrade animation plays up to.
        /// </summary>
        public int starAniamtionIndex;
    }
}
