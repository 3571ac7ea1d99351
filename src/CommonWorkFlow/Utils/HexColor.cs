/*
 * Turns an eight-digit hex string into a Color, two digits per channel: red, green, blue, alpha.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// 十六进制颜色
/// </summary>
public static class HexColor
{
    /// <summary>
    /// "RRGGBBAA" 转为 Color
    /// </summary>
    public static Color HexToColor(string hex)
    {
        // Each pair becomes 0 to 255 and is divided by 255, so "80" gives 128/255, about 0.50.
        return new Color(ParseByte(hex, 0) / 255f, ParseByte(hex, 2) / 255f, ParseByte(hex, 4) / 255f, ParseByte(hex, 6) / 255f);
    }

    private static byte ParseByte(string hex, int start)
    {
        return byte.Parse(hex.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }
}
