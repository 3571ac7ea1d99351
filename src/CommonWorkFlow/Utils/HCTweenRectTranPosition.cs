using UnityEngine;

/// <summary>
/// 位置动画（RectTransform.anchoredPosition）: moves from `from` to `to`.
/// When from and to are the same (not set), the position is left as it is.
/// </summary>
public class HCTweenRectTranPosition : HCTweenBase
{
    public Vector2 from;
    public Vector2 to;

    protected override void Apply(float factor)
    {
        if (from != to)
        {
            RectTransform rect = transform as RectTransform;
            if (rect != null) rect.anchoredPosition = Vector2.Lerp(from, to, factor);
        }
    }
}
