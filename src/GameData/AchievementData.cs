/// <summary>
/// 成就列表的一项 (显示用)
/// </summary>
public struct AchievementOptionData
{
    public string _StrID;
    public int _reworldNum;
    public string _targetNum;
    public string _unitStr;
    public bool isMAX;
    public bool canGather;
}

/// <summary>
/// 成就的进度 (存档)
/// </summary>
public struct CurrentAchievementData
{
    public string _StrID;
    public int _mLevel;
    public int _reworldNum;
    public BigInteger _targetNum;
}

/// <summary>
/// 成就各级的目标与奖励 (AchievementTarget.json)
/// </summary>
public class WorldAchievementsData
{
    public int[] ReworldNum;
    public string[] TargetNum;
}

/// <summary>
/// 成就的计数 (埋点): 压碎的车数, 点碎的车数, 收集次数, 收集的钱 (千分之一), 游戏秒数, 加速秒数
/// </summary>
public class AchievementBuriedPoint
{
    public BigInteger _CurshedNum = 0;
    public BigInteger _TapAndBreak = 0;
    public BigInteger _GatherIncome = 0;
    public BigInteger _LifeTimeCash = 0;
    public BigInteger _TimeInApp = 0;
    public BigInteger _BoostTime = 0;
}
