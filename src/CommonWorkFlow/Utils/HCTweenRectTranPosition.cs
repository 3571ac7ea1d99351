using CommonWorkFlow;
using UnityEngine;

/// <summary>
/// 位置动画（RectTransform.anchoredPosition）
/// PlayForward moves from `from` to `to` in `duration` seconds, PlayReverse moves back; OnComplete runs
/// when a play reaches its end; removeTween stops it and drops OnComplete.
/// When from and to are the same (not set), the position is left as it is.
/// </summary>
public class HCTweenRectTranPosition : MonoBehaviour
{
    public Vector2 from;
    public Vector2 to;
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

    private void Update()
    {
        if (_mDirection == 0) return;
        _mFactor = duration > 0f ? Mathf.Clamp01(_mFactor + _mDirection * Time.deltaTime / duration) : (_mDirection > 0 ? 1f : 0f);
        if (from != to)
        {
            RectTransform rect = transform as RectTransform;
            if (rect != null) rect.anchoredPosition = Vector2.Lerp(from, to, _mFactor);
        }
        if ((_mDirection > 0 && _mFactor >= 1f) || (_mDirection < 0 && _mFactor <= 0f))
        {
            _mDirection = 0;
            if (OnComplete != null) OnComplete();
        }
    }
}
