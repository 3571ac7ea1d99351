using UnityEngine;

/// <summary>
/// 面板列表的一项 (车、零件、商店、增速、设置): the scroll lists copy it, change it and store it back.
/// Money fields are BigIntegers in thousandths.
/// </summary>
public struct OptionData
{
    public int _indexID;
    /// <summary>配置表ID (零件名, 商店/增速/设置的ID)</summary>
    public string _mStrID;
    /// <summary>显示名 (或其语言键)</summary>
    public string _mlebel;
    /// <summary>第二行文字</summary>
    public string _mScnedLabel;
    /// <summary>按钮文字 (增速: 所需钻石)</summary>
    public string _mButtonText;
    /// <summary>零件数值的单位 ("%", "s" ...)</summary>
    public string _munitStr;
    /// <summary>零件显示的数值</summary>
    public float _mlebelData;
    /// <summary>零件实际作用的数值</summary>
    public float _mPartData;
    /// <summary>车的每块碎片售价</summary>
    public BigInteger _mlebelPrice;
    /// <summary>下一次升级的花费</summary>
    public BigInteger _mlebelBtntext;
    /// <summary>已升级的次数</summary>
    public int _mPromotionLevel;
    public bool isNeedGery;
    public bool isLock;
    public bool IsUpgrades;
    public bool isMAX;
    public Sprite _msprite;
    public Sprite _msprite_lv0;
    public Sprite _msprite_lv1;
    public Sprite _msprite_lv2;
}

/// <summary>
/// 一辆车当前的价格与图片 (ProductsBall 带着它)
/// </summary>
public struct CurrentBallData
{
    public int _indexID;
    /// <summary>下一次升级的花费 (千分之一)</summary>
    public BigInteger CostBase;
    /// <summary>每块碎片的售价 (千分之一)</summary>
    public BigInteger WorthBase;
    public Sprite _mspriteBig;
    public Sprite _msprite0;
    public Sprite _msprite1;
    public Sprite _msprite2;
    public Sprite _mspriteSmall;
}

/// <summary>
/// 一个零件当前的数值
/// </summary>
public struct CurrentPartData
{
    public int _indexID;
    public string _StrID;
    public BigInteger CostBase;
    public float _mlebelData;
    public float _mPartData;
}

/// <summary>
/// 车 (WorldBallData.json) 或零件 (WorldPartsData.json) 的配置; Cost/Worth and their factors are x1000.
/// </summary>
public class WorldBallData
{
    public float CostBase;
    public float CostFactor;
    public float WorthBase;
    public float WorthFactor;
    /// <summary>花费的单位 (x 1000^index0)</summary>
    public int index0;
    /// <summary>售价的单位 (x 1000^index1)</summary>
    public int index1;
    public string Name;
    /// <summary>零件数值的极限 (产量效率趋近它)</summary>
    public float DataMax;
    /// <summary>零件数值的起点</summary>
    public float DataMin;
    public int LvMax;
    /// <summary>每级零件数值的增量</summary>
    public float Inter;
    /// <summary>显示数值的起点</summary>
    public float TextData;
    /// <summary>每级显示数值的增量</summary>
    public float TextInter;
    public string UnitStr;
}
