using CommonWorkFlow;
using UnityEngine;

/// <summary>
/// HCTween 动画的播放部分: PlayForward plays from `from` to `to` in `duration` seconds, PlayReverse plays
/// back; OnComplete runs when a play reaches its end; removeTween stops it and drops OnComplete.
/// </summary>
public abstract class HCTweenBase : MonoBehaviour
{
    public float duration = 0.3f;

    /// <summary>
    /// 播放结束回调
    /// </summary>
    public Callback OnComplete;

    private float _mFactor;
    private int _mDirection;

    /// <summary>
    /// 正向播放（from -> to）
    /// </summary>
    public void PlayForward()
    {
        _mDirection = 1;
    }

    /// <summary>
    /// 反向播放（to -> from）
    /// </summary>
    public void PlayReverse()
    {
        _mDirection = -1;
    }

    /// <summary>
    /// 移除动画：停止并清空回调
    /// </summary>
    public void removeTween()
    {
        _mDirection = 0;
        OnComplete = null;
    }

    /// <summary>
    /// 按进度 (0 = from, 1 = to) 设置动画的值
    /// </summary>
    protected abstract void Apply(float factor);

    private void Update()
    {
        if (_mDirection == 0) return;
        _mFactor = duration > 0f ? Mathf.Clamp01(_mFactor + _mDirection * Time.deltaTime / duration) : (_mDirection > 0 ? 1f : 0f);
        Apply(_mFactor);
        if ((_mDirection > 0 && _mFactor >= 1f) || (_mDirection < 0 && _mFactor <= 0f))
        {
            _mDirection = 0;
            if (OnComplete != null) OnComplete();
        }
    }
}
