using CommonWorkFlow;
using UnityEngine;

/// <summary>
/// 领取金币/钻石时的飞行动画
/// </summary>
public class GatherAnimationController : MonoBehaviour
{
    /// <summary>
    /// 飞行时长
    /// </summary>
    public float _flyTime = 0.8f;

    /// <summary>
    /// 播放飞行动画, 到达终点后播放终点的特效
    /// </summary>
    /// <param name="endPos">终点</param>
    /// <param name="endEffects">终点特效</param>
    /// <param name="gatherType">0 金币, 1 钻石</param>
    public void PlayCoinAnimation(Vector2 endPos, SingleParticleSysCtrl[] endEffects, int gatherType)
    {
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (endEffects == null) return;
            for (int i = 0; i < endEffects.Length; i++)
            {
                if (endEffects[i] != null)
                {
                    endEffects[i].PlayAllEffect();
                }
            }
        }, _flyTime, "PlayCoinAnimation" + gatherType);
    }
}
