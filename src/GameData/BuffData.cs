using System.Collections.Generic;

/// <summary>
/// 一个增益: GameDataUtils._AllBuffsList 的六格
/// 0 随机车 (4Multi/8Multi), 1 永久增速 (CashX/BoostX), 2 仪表盘 (CashX2), 3 随机SP, 4 星星, 5 卡车
/// </summary>
public struct BaseBuff
{
    public string StrID;
    public int Multi;
    /// <summary>剩余秒数</summary>
    public float duration;
    public bool isPermanent;
    public int mlevel;
}

/// <summary>
/// 仪表盘 (CashX2) 的一级
/// </summary>
public class DashboardData
{
    public float Multiple;
    /// <summary>秒</summary>
    public int Duration;
}

/// <summary>
/// 加速按钮的配置
/// </summary>
public class accelerate
{
    public int _MaxClick;
    public float _PressLimitMultiple;
    public float _CrushLimitMultiple;
    public float _ReduceTime;
    public float _MaxKeepTime;
}

/// <summary>
/// 卡车的四种奖励 (0 金币, 1 钻石, 2 车等级, 3 增速)
/// </summary>
public class TruckAwardData
{
    public List<TruckAwardBaseData> truckItems = new List<TruckAwardBaseData>();
}

public class TruckAwardBaseData
{
    public int count;
    public int duration;
}

/// <summary>
/// 每日礼盒
/// </summary>
public class GiftsData
{
    /// <summary>出现礼盒所需的等级</summary>
    public int unlock;
    public List<GiftsItemsData> items = new List<GiftsItemsData>();
}

public class GiftsItemsData
{
    public int GemNumb;
    /// <summary>几天的收益</summary>
    public int FastCash;
    /// <summary>BoostX 的倍数</summary>
    public int Boost;
    public string ShowPrices;
    public string Prices;
}

/// <summary>
/// 埋点配置
/// </summary>
public class StatisticsData
{
    public string KeyName;
    public string KeyValue;
    public string keyType;
}
