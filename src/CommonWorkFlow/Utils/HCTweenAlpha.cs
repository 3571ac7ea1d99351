using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 透明度动画（UI 图片或文字）
/// PlayForward fades the Graphic on this object from `from` to `to` in `duration` seconds, PlayReverse
/// fades back; OnComplete runs when a play reaches its end; removeTween stops it and drops OnComplete.
/// </summary>
public class HCTweenAlpha : MonoBehaviour
{
    public float from = 0f;
    public float to = 1f;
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
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color color = graphic.color;
            color.a = Mathf.Lerp(from, to, _mFactor);
            graphic.color = color;
        }
        if ((_mDirection > 0 && _mFactor >= 1f) || (_mDirection < 0 && _mFactor <= 0f))
        {
            _mDirection = 0;
            if (OnComplete != null) OnComplete();
        }
    }
}
