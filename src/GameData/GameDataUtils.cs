using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SimpleJson;

/// <summary>
/// 游戏的全部数据 (DBManager 加载与保存) 与大数的规则.
/// Money and experience are BigIntegers in thousandths (200000 is $200); factors are x1000.
/// </summary>
public static class GameDataUtils
{
    #region 玩家数据 (UserData)
    /// <summary>当前语言列 (CN, EN, JP, DE, KR, FR, NED, AR, RU)</summary>
    public static string CurrentLanguage = "EN";
    public static LanguageInfor _languageInfor;

    public static BigInteger _currentMoney = 0;
    /// <summary>离线收益, Collect 按钮领取</summary>
    public static BigInteger _collectMoney = 0;
    public static BigInteger _currentExp = 0;
    /// <summary>
    /// This is the denominator of the experience bar.
    /// </summary>
    public static BigInteger _currentLevelMaxExp = 1;
    public static int _currentLevel = 1;
    /// <summary>经验条所用的单位 (getBigIntegerIndex(_currentLevelMaxExp))</summary>
    public static int unitlength = 0;
    /// <summary>钻石</summary>
    public static float _currentDiamond = 0;
    public static int _totalStarCount = 0;
    /// <summary>FastCash2H 的冷却秒数</summary>
    public static long FastCashCD = 0;
    /// <summary>看广告免费升级的冷却秒数</summary>
    public static long levelUpCD = 0;
    /// <summary>离开游戏的秒数 (回到游戏时由 GameController 设置)</summary>
    public static long offlineSeconds = 0;
    public static bool removeAds = false;
    /// <summary>新手礼包已购买</summary>
    public static bool SpecitalBuy = false;
    /// <summary>新手引导中 (新游戏由 DBManager.LoadUserData 设为 true; 引导后的存档没有这个键)</summary>
    public static bool IsinGuidance = false;
    /// <summary>
    /// Set when the player sends a suggestion or opens the store page. After that the rating panel
    /// is never opened again.
    /// </summary>
    public static bool isHasGuidedScore = false;
    /// <summary>
    /// Counts the close and "next time" dismissals of the rating panel that were not opened from
    /// settings.
    /// </summary>
    public static int isGuidedScoreClose = 0;
    /// <summary>
    /// True from OnShow until 0.5 s after the rating panel starts to close.
    /// </summary>
    public static bool isShowGuidedScore = false;
    /// <summary>加速到顶的次数 (未评分时), 用于弹出评分</summary>
    public static int CountTimeToColdDownTime = 0;
    /// <summary>随机SP增益已免费领取的次数</summary>
    public static int randomFreetime = 0;
    public static int giftID = 0;
    public static bool hasGoneGift = false;
    public static string giftDateTime = string.Empty;
    /// <summary>支付进行中</summary>
    public static bool isShowStop = false;
    /// <summary>第一次收到钱 (随机车开始出现)</summary>
    public static bool isMonryCome = false;
    public static AchievementBuriedPoint _achievementBuriedPoint = new AchievementBuriedPoint();
    #endregion

    #region 配置与列表
    public static List<string> bigNumberUnits = new List<string>();
    public static List<WorldBallData> _worldBallDatas = new List<WorldBallData>();
    public static List<WorldBallData> _worldPartsDatas = new List<WorldBallData>();
    public static JsonArray LevelArray;
    public static List<OptionData> _ballOptionData = new List<OptionData>();
    public static List<CurrentBallData> _currentBallDatas = new List<CurrentBallData>();
    public static List<OptionData> _PartsOptionData = new List<OptionData>();
    public static List<CurrentPartData> _currentPartDatas = new List<CurrentPartData>();
    /// <summary>隐藏零件: 传送带</summary>
    public static OptionData beltData;
    /// <summary>隐藏零件: 锯齿切分点 (_mPartData 是 y)</summary>
    public static OptionData teenthClipPosData;
    /// <summary>隐藏零件: 碎块的碰撞半径</summary>
    public static OptionData NormalBallColliderData;
    public static List<OptionData> _SettingsOptionData = new List<OptionData>();
    public static List<OptionData> _ShopOptionData = new List<OptionData>();
    public static List<OptionData> _BoostOptionData = new List<OptionData>();
    public static List<DashboardData> _dashboardData = new List<DashboardData>();
    /// <summary>每辆车解锁所需的等级</summary>
    public static List<int> levelModelists = new List<int>();
    public static TruckAwardData _truckAwardData = new TruckAwardData();
    public static accelerate _accelerate = new accelerate();
    public static RandomContent _randomContent = new RandomContent();
    public static RandomContentSp _randomContentSP = new RandomContentSp();
    public static List<RandomContentText> _randomContentText = new List<RandomContentText>();
    public static List<RandomContentText> _randomContentTextSP = new List<RandomContentText>();
    public static Dictionary<string, WorldAchievementsData> _worldAchievementsDatas = new Dictionary<string, WorldAchievementsData>();
    public static List<AchievementOptionData> _achievementsData = new List<AchievementOptionData>();
    public static List<CurrentAchievementData> _currentAchievementsDatas = new List<CurrentAchievementData>();
    public static Dictionary<string, StatisticsData> statisticsDatas = new Dictionary<string, StatisticsData>();
    public static GiftsData mineGiftData = new GiftsData();
    /// <summary>六个增益格</summary>
    public static BaseBuff[] _AllBuffsList = new BaseBuff[6];
    #endregion

    #region 常量与机器数值
    /// <summary>车升到这三个等级时得到一颗星</summary>
    public static int[] _LevelPromis = new int[] { 10, 25, 50 };
    /// <summary>商店评分页</summary>
    public static string _EvaluateUrl = "market://details?id=com.freegame.idlecarcrusher";
    /// <summary>出车间隔 (秒), 由零件 OutputEfficiency 设置</summary>
    public static float LoopCreateBallTime = 3f;
    /// <summary>车的重力倍数, 由零件 Gravity 设置</summary>
    public static float GravityFoce = 1f;
    /// <summary>碎块的碰撞半径</summary>
    public static float normalBallRadius = 0.3f;
    #endregion

    #region 规则
    /// <summary>
    /// 当前语言的界面文字 ("unti" 表); 没有时返回键本身
    /// </summary>
    public static string GetUnitLanguageStr(string key)
    {
        string value;
        if (key != null && _languageInfor != null && _languageInfor.UnitStr != null
            && _languageInfor.UnitStr.TryGetValue(key, out value) && value != null)
        {
            return value;
        }
        // Falls back to the key itself, so a missing entry shows the key text as is (for example
        // "NEXT TIME").
        return key;
    }

    /// <summary>
    /// 十进制字符串 -> BigInteger
    /// </summary>
    public static BigInteger GetBigIntegerInString(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            // Null or empty gives 0.
            return new BigInteger("0", 10);
        }
        return new BigInteger(value, 10);
    }

    /// <summary>
    /// value x 1000^index
    /// </summary>
    public static BigInteger getBigInteger(int value, int index)
    {
        // getBigInteger(5, 2) is "5" followed by six zeros, which is 5,000,000. A negative index
        // throws ArgumentOutOfRangeException.
        return new BigInteger(value.ToString(CultureInfo.InvariantCulture) + new string('0', index * 3), 10);
    }

    /// <summary>
    /// 单位下标: 最大的 i 使 1000^i &lt;= |value| (小于1000时为0)
    /// </summary>
    public static int getBigIntegerIndex(BigInteger value)
    {
        int length = value.ToString().Length;
        // Uses the digit count: 999 gives 0, 1000 and 999999 give 1, and 1000000 gives 2.
        return length <= 3 ? 0 : (length - 1) / 3;
    }

    /// <summary>
    /// value / 1000^index (截断), 经验条用
    /// </summary>
    public static long getIntByUnit(BigInteger value, int index)
    {
        string digits = value.ToString();
        // 1234567 at index 2 keeps 1 digit, which is 1. If no digits are kept the result is 0.
        int keep = digits.Length - index * 3;
        if (keep <= 0)
        {
            return 0;
        }
        // The kept digits must fit in a long, or long.Parse throws OverflowException.
        return long.Parse(digits.Substring(0, keep), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 显示钱数: value/1000 截断到 decimals 位小数 (去掉末尾的0) 加单位, 如 200000 -> "200", 1500000 -> "1.5K"
    /// </summary>
    public static string getUnitOnePointString(BigInteger value, int decimals = 1)
    {
        string digits = value.ToString();
        if (digits.Length < 4)
        {
            // Values below 1000 are padded so there is always one integer digit. 5 becomes "0005",
            // which shows as "0".
            digits = digits.PadLeft(4, '0');
        }
        // The last three digits are thousandths. For 1500000: intDigits 4, unit 1, head "1", tail
        // "500000", giving "1.5" plus bigNumberUnits[1].
        int intDigits = digits.Length - 3;
        int unit = (intDigits - 1) / 3;
        int headLength = intDigits - unit * 3;
        string head = digits.Substring(0, headLength);
        string tail = digits.Substring(headLength);
        // Truncates rather than rounds: 1999999 shows as "1.9", and 200000 has an all-zero
        // fraction, so it shows as "200".
        string fraction = (tail.Length > decimals ? tail.Substring(0, decimals) : tail).TrimEnd('0');

        StringBuilder sb = new StringBuilder();
        sb.Append(head);
        if (fraction.Length > 0)
        {
            sb.Append('.').Append(fraction);
        }
        // bigNumberUnits must hold at least unit + 1 entries, or this throws
        // ArgumentOutOfRangeException.
        sb.Append(bigNumberUnits[unit]);
        return sb.ToString();
    }

    /// <summary>
    /// a x b / 1000 (b 是 x1000 的倍数), 截断
    /// </summary>
    public static BigInteger MultiplyBigInteger(BigInteger a, BigInteger b)
    {
        // Truncated. a = 9000 with b = 333 gives 2997.
        return a * b / 1000;
    }

    #endregion
}
