/// <summary>
/// 工厂流水线状态
/// </summary>
public enum FactoryFlowState
{
    /// <summary>
    /// 正常流动
    /// </summary>
    NormalFlow,
    /// <summary>
    /// 压机前车辆堆积
    /// </summary>
    ExtrusionBlock,
    /// <summary>
    /// 粉碎机前碎块堆积
    /// </summary>
    CrushBlock
}
