using System.Globalization;
using UnityEngine;

/// <summary>
/// 十六进制颜色
/// </summary>
public static class HexColor
{
    /// <summary>
    /// "RRGGBB" 或 "RRGGBBAA"（可带 #）转为 Color
    /// </summary>
    public static Color HexToColor(string hex)
    {
        if (string.IsNullOrEmpty(hex)) return Color.white;
        if (hex.StartsWith("#")) hex = hex.Substring(1);
        byte r = ParseByte(hex, 0);
        byte g = ParseByte(hex, 2);
        byte b = ParseByte(hex, 4);
        byte a = hex.Length >= 8 ? ParseByte(hex, 6) : (byte)255;
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    private static byte ParseByte(string hex, int start)
    {
        byte value;
        if (hex.Length < start + 2) return 0;
        return byte.TryParse(hex.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value) ? value : (byte)0;
    }
}
