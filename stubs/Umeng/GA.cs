// Stands in for the Umeng analytics SDK (Umeng.GA) as the game calls it: each call prints one line.
using System;
using System.Globalization;

namespace Umeng
{
    /// <summary>
    /// 友盟统计：每次调用打印一行
    /// </summary>
    public static class GA
    {
        /// <summary>
        /// 充值统计
        /// </summary>
        public static void Pay(float cash, int source, float coin)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "GA: Pay {0} {1} {2}", cash, source, coin));
        }

        /// <summary>
        /// 开始关卡
        /// </summary>
        public static void StartLevel(string level)
        {
            Console.WriteLine("GA: StartLevel " + level);
        }

        /// <summary>
        /// 完成关卡
        /// </summary>
        public static void FinishLevel(string level)
        {
            Console.WriteLine("GA: FinishLevel " + level);
        }

        /// <summary>
        /// 玩家等级
        /// </summary>
        public static void SetUserLevel(int level)
        {
            Console.WriteLine("GA: SetUserLevel " + level);
        }
    }
}
