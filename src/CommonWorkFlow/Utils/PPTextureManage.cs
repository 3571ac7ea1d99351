using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集管理
/// Sprites by atlas folder and name: LoadAtlasSprite(pack, name) is Resources "pack/name", kept once loaded.
/// </summary>
public class PPTextureManage
{
    private static PPTextureManage _instance;

    private readonly Dictionary<string, Sprite> _mSprites = new Dictionary<string, Sprite>();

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
        string path = pack + "/" + name;
        Sprite sprite;
        if (!_mSprites.TryGetValue(path, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(path);
            _mSprites[path] = sprite;
        }
        return sprite;
    }
}
