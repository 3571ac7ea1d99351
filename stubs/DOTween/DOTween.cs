// Stands in for DOTween (Demigiant's tween engine, namespace DG.Tweening) as the game calls it:
// DOTween.To(getter, setter, endValue, duration) for float and Vector2, linear, advanced in game time
// after every Update frame by UnityEngine.Host.OnFrame (Time.deltaTime). Nothing else of DOTween is used.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    /// <summary>
    /// 读取被补间的值
    /// </summary>
    public delegate T DOGetter<out T>();

    /// <summary>
    /// 写回被补间的值
    /// </summary>
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    /// <summary>
    /// 补间入口
    /// </summary>
    public static class DOTween
    {
        /// <summary>
        /// float 补间：从当前值线性到 endValue，用时 duration 秒
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new Tweener(duration,
                () =>
                {
                    float start = getter();
                    return t => setter(start + (endValue - start) * t);
                }));
        }

        /// <summary>
        /// Vector2 补间：从当前值线性到 endValue，用时 duration 秒
        /// </summary>
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return TweenManager.Add(new Tweener(duration,
                () =>
                {
                    Vector2 start = getter();
                    return t => setter(new Vector2(start.x + (endValue.x - start.x) * t, start.y + (endValue.y - start.y) * t));
                }));
        }
    }

    /// <summary>
    /// 补间基类
    /// </summary>
    public abstract class Tween
    {
    }

    /// <summary>
    /// 一个线性补间：首帧记下起始值，之后每帧按 Time.deltaTime 推进
    /// </summary>
    public class Tweener : Tween
    {
        private readonly float _mDuration;
        private readonly System.Func<System.Action<float>> _mStart;
        private System.Action<float> _mApply;
        private float _mElapsed;

        internal Tweener(float duration, System.Func<System.Action<float>> start)
        {
            _mDuration = duration;
            _mStart = start;
        }

        /// <summary>
        /// 推进一帧，返回是否已结束
        /// </summary>
        internal bool Step(float deltaTime)
        {
            if (_mApply == null)
            {
                _mApply = _mStart();
            }
            _mElapsed += deltaTime;
            float t = _mDuration <= 0f ? 1f : _mElapsed / _mDuration;
            if (t > 1f)
            {
                t = 1f;
            }
            _mApply(t);
            return t >= 1f;
        }
    }

    /// <summary>
    /// 在 Host.OnFrame 上推进所有补间
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tweener> _mTweens = new List<Tweener>();
        private static bool _mHooked;

        internal static Tweener Add(Tweener tweener)
        {
            if (!_mHooked)
            {
                _mHooked = true;
                Host.OnFrame += Update;
            }
            _mTweens.Add(tweener);
            return tweener;
        }

        private static void Update()
        {
            if (_mTweens.Count == 0)
            {
                return;
            }
            float dt = Time.deltaTime;
            Tweener[] running = _mTweens.ToArray();
            for (int i = 0; i < running.Length; i++)
            {
                bool done;
                try
                {
                    done = running[i].Step(dt);
                }
                catch (System.Exception e)
                {
                    // 与 DOTween 的安全模式一样：目标出错的补间被结束
                    Debug.LogWarning("DOTween: tween target failed, tween killed: " + e.Message);
                    done = true;
                }
                if (done)
                {
                    _mTweens.Remove(running[i]);
                }
            }
        }
    }
}
