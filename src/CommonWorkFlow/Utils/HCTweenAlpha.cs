using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 透明度动画（UI 图片或文字）: fades the Graphic on this object from `from` to `to`.
/// </summary>
public class HCTweenAlpha : HCTweenBase
{
    public float from = 0f;
    public float to = 1f;

    protected override void Apply(float factor)
    {
        Graphic graphic = GetComponent<Graphic>();
        if (graphic != null)
        {
            Color color = graphic.color;
            color.a = Mathf.Lerp(from, to, factor);
            graphic.color = color;
        }
    }
}
