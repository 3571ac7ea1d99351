using System.Collections.Generic;

/// <summary>
/// 随机车 (RandomEvent.json): 时间 (秒) 与权重
/// </summary>
public class RandomContent
{
    public float StartTime;
    public float InterValTime;
    public float FadeTime;
    public float GemCount;
    public float MultiTime_4;
    public float MultiTime_8;
    public float FreeMoneyTime;
    public float FreeMoneyMulti;
    public float FreeMoneyMulti1;
    public Dictionary<string, float> AllWeight = new Dictionary<string, float>();
}

/// <summary>
/// 随机SP增益 (RandomEventSp.json)
/// </summary>
public class RandomContentSp
{
    public float StartTime;
    public float InterValTime;
    public float StartTimeMult;
    public float SpOutPutTime;
    public float LubricantTime;
    public float FirepowerTime;
    public float RareMetalsTime;
    public float SpOutPutData;
    public Dictionary<string, float> AllWeight = new Dictionary<string, float>();
}

/// <summary>
/// 随机事件的文字
/// </summary>
public class RandomContentText
{
    public string StrID;
    public string Lebel;
    public string LebelText;
    public string Button1;
    public string Button2;
}

/// <summary>
/// 当前语言的文字表 (Language.json), ID -> 文字
/// </summary>
public class LanguageInfor
{
    public Dictionary<string, string> VehicleInfor = new Dictionary<string, string>();
    public Dictionary<string, string> Upgrades = new Dictionary<string, string>();
    public Dictionary<string, string> Boosts = new Dictionary<string, string>();
    public Dictionary<string, string> Shop = new Dictionary<string, string>();
    public Dictionary<string, string> Settings = new Dictionary<string, string>();
    public Dictionary<string, string> Achievements = new Dictionary<string, string>();
    public Dictionary<string, string> UnitStr = new Dictionary<string, string>();
}
