using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 置灰
/// Greys an image or a text by giving it the shared grey material (the callers set material = null to
/// give the colour back).
/// </summary>
public static class ImageGrey
{
    private const string GreyShaderName = "UI/Grey";
    private const string GreyProperty = "_GreyAmount";

    private static Material _greyMaterial;

    /// <summary>
    /// 共用的灰色材质
    /// </summary>
    private static Material GreyMaterial
    {
        get
        {
            if (_greyMaterial == null)
            {
                _greyMaterial = new Material(Shader.Find(GreyShaderName));
                _greyMaterial.name = "UIGrey";
                _greyMaterial.SetFloat(GreyProperty, 1f);
            }
            return _greyMaterial;
        }
    }

    /// <summary>
    /// 图片置灰
    /// </summary>
    public static void OnImageGrey(Image image)
    {
        if (image == null) return;
        image.material = GreyMaterial;
    }

    /// <summary>
    /// 文字置灰
    /// </summary>
    public static void OnTextGrey(Text text)
    {
        if (text == null) return;
        text.material = GreyMaterial;
    }

    /// <summary>
    /// 材质恢复彩色（共用的灰色材质保持不变）
    /// </summary>
    public static void SetMaterial(Material material)
    {
        if (material == null || material == _greyMaterial) return;
        material.SetFloat(GreyProperty, 0f);
    }
}
