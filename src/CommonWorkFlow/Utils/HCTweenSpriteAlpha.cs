using UnityEngine;

/// <summary>
/// 透明度动画（SpriteRenderer）: fades the SpriteRenderer on this object from `from` to `to`.
/// </summary>
public class HCTweenSpriteAlpha : HCTweenBase
{
    public float from = 0f;
    public float to = 1f;

    protected override void Apply(float factor)
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite != null)
        {
            Color color = sprite.color;
            color.a = Mathf.Lerp(from, to, factor);
            sprite.color = color;
        }
    }
}
