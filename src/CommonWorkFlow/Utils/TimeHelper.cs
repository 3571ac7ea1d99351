using System;

/// <summary>
/// 时间工具
/// </summary>
public static class TimeHelper
{
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// DateTime 转为 Unix 时间戳（秒）
    /// </summary>
    public static long ConvertDateTimeInt(DateTime time)
    {
        return (long)(time.ToUniversalTime() - UnixEpoch).TotalSeconds;
    }
}
