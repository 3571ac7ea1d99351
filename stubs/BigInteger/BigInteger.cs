// Stands in for the game's own arbitrary-precision BigInteger class (global namespace, as the game calls it):
// new BigInteger("200000", 10), from int and long, + - * / %, ++ --, comparisons, Equals, ToString.
// The arithmetic is handed to System.Numerics.BigInteger. A value type: default(BigInteger) is 0.
using System;
using System.Globalization;

/// <summary>
/// 大整数（金钱、经验以千分之一为单位）
/// </summary>
public struct BigInteger : IComparable, IComparable<BigInteger>, IEquatable<BigInteger>
{
    private readonly System.Numerics.BigInteger _mValue;

    private BigInteger(System.Numerics.BigInteger value)
    {
        _mValue = value;
    }

    public BigInteger(int value)
    {
        _mValue = value;
    }

    public BigInteger(long value)
    {
        _mValue = value;
    }

    /// <summary>
    /// 按进制（2..36）解析文本，可带正负号
    /// </summary>
    public BigInteger(string value, int radix)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }
        if (radix < 2 || radix > 36)
        {
            throw new ArgumentException("radix must be within 2..36", nameof(radix));
        }
        string s = value.Trim();
        bool negative = false;
        if (s.StartsWith("-"))
        {
            negative = true;
            s = s.Substring(1);
        }
        else if (s.StartsWith("+"))
        {
            s = s.Substring(1);
        }
        if (s.Length == 0)
        {
            throw new FormatException("no digits: \"" + value + "\"");
        }
        System.Numerics.BigInteger result = System.Numerics.BigInteger.Zero;
        if (radix == 10)
        {
            result = System.Numerics.BigInteger.Parse(s, NumberStyles.None, CultureInfo.InvariantCulture);
        }
        else
        {
            for (int i = 0; i < s.Length; i++)
            {
                int digit = DigitOf(s[i]);
                if (digit < 0 || digit >= radix)
                {
                    throw new FormatException("invalid digit '" + s[i] + "' for radix " + radix + ": \"" + value + "\"");
                }
                result = result * radix + digit;
            }
        }
        _mValue = negative ? -result : result;
    }

    private static int DigitOf(char c)
    {
        if (c >= '0' && c <= '9') return c - '0';
        if (c >= 'a' && c <= 'z') return c - 'a' + 10;
        if (c >= 'A' && c <= 'Z') return c - 'A' + 10;
        return -1;
    }

    public static implicit operator BigInteger(int value)
    {
        return new BigInteger(value);
    }

    public static implicit operator BigInteger(long value)
    {
        return new BigInteger(value);
    }

    public static explicit operator long(BigInteger value)
    {
        return (long)value._mValue;
    }

    public static explicit operator int(BigInteger value)
    {
        return (int)value._mValue;
    }

    public static explicit operator double(BigInteger value)
    {
        return (double)value._mValue;
    }

    public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._mValue + b._mValue); }
    public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._mValue - b._mValue); }
    public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._mValue * b._mValue); }
    /// <summary>整数除法，向零取整</summary>
    public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a._mValue / b._mValue); }
    public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a._mValue % b._mValue); }
    public static BigInteger operator -(BigInteger a) { return new BigInteger(-a._mValue); }
    public static BigInteger operator ++(BigInteger a) { return new BigInteger(a._mValue + 1); }
    public static BigInteger operator --(BigInteger a) { return new BigInteger(a._mValue - 1); }

    public static bool operator ==(BigInteger a, BigInteger b) { return a._mValue == b._mValue; }
    public static bool operator !=(BigInteger a, BigInteger b) { return a._mValue != b._mValue; }
    public static bool operator <(BigInteger a, BigInteger b) { return a._mValue < b._mValue; }
    public static bool operator >(BigInteger a, BigInteger b) { return a._mValue > b._mValue; }
    public static bool operator <=(BigInteger a, BigInteger b) { return a._mValue <= b._mValue; }
    public static bool operator >=(BigInteger a, BigInteger b) { return a._mValue >= b._mValue; }

    public int CompareTo(BigInteger other)
    {
        return _mValue.CompareTo(other._mValue);
    }

    public int CompareTo(object obj)
    {
        if (obj == null)
        {
            return 1;
        }
        return CompareTo(ToBigInteger(obj));
    }

    public bool Equals(BigInteger other)
    {
        return _mValue == other._mValue;
    }

    /// <summary>
    /// 与 BigInteger、int、long 比较数值
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is BigInteger || obj is int || obj is long)
        {
            return Equals(ToBigInteger(obj));
        }
        return false;
    }

    private static BigInteger ToBigInteger(object obj)
    {
        if (obj is BigInteger b) return b;
        if (obj is int i) return i;
        if (obj is long l) return l;
        throw new ArgumentException("not an integer: " + obj);
    }

    public override int GetHashCode()
    {
        return _mValue.GetHashCode();
    }

    /// <summary>
    /// 十进制文本
    /// </summary>
    public override string ToString()
    {
        return _mValue.ToString(CultureInfo.InvariantCulture);
    }
}
