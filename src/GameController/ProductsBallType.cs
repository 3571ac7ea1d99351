/// <summary>
/// 产品(车)的类型: 整车, 车块, 碎片
/// </summary>
public enum ProductsBallType
{
    /// <summary>
    /// 整车
    /// </summary>
    Big = 0,
    /// <summary>
    /// 整车(MapRoot 中的旧名称)
    /// </summary>
    Bingger = Big,
    /// <summary>
    /// 车块
    /// </summary>
    Normal = 1,
    /// <summary>
    /// 碎片
    /// </summary>
    Smaller = 2
}
