using UnityEngine;

/// <summary>
/// 图集管理
/// Sprites by atlas folder and name: LoadAtlasSprite(pack, name) is Resources "pack/name".
/// </summary>
public class PPTextureManage
{
    private static PPTextureManage _instance;

    private PPTextureManage()
    {
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static PPTextureManage getInstance()
    {
        if (_instance == null) _instance = new PPTextureManage();
        return _instance;
    }

    /// <summary>
    /// 读取图集中的图片
    /// </summary>
    public Sprite LoadAtlasSprite(string pack, string name)
    {
        return Resources.Load<Sprite>(pack + "/" + name);
    }
}
