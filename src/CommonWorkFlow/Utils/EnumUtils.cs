/// <summary>
/// 图集（Resources 下的文件夹）
/// </summary>
public enum TexturePackPath
{
    /// <summary>界面图集</summary>
    UIMain,
    /// <summary>车辆图集</summary>
    WorldCarTexGroup,
}

/// <summary>
/// 枚举工具
/// </summary>
public static class EnumUtils
{
    /// <summary>
    /// 图集在 Resources 下的路径，如 "Textures/UIMain"
    /// </summary>
    public static string GetTexturePackPath(TexturePackPath pack)
    {
        return "Textures/" + pack.ToString();
    }
}
