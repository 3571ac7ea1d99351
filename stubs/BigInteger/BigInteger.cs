// Stands in for the game's own arbitrary-precision BigInteger class (global namespace, as the game calls it):
// new BigInteger("200000", 10), from int and long, + - * /, ++, comparisons, Equals, ToString.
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
    /// 解析十进制文本（调用方都传 radix 10），可带正负号
    /// </summary>
    public BigInteger(string value, int radix)
    {
        _mValue = System.Numerics.BigInteger.Parse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }

    public static implicit operator BigInteger(int value)
    {
        return new BigInteger(value);
    }

    public static implicit operator BigInteger(long value)
    {
        return new BigInteger(value);
    }

    public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a._mValue + b._mValue); }
    public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a._mValue - b._mValue); }
    public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a._mValue * b._mValue); }
    /// <summary>整数除法，向零取整</summary>
    public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a._mValue / b._mValue); }
    public static BigInteger operator ++(BigInteger a) { return new BigInteger(a._mValue + 1); }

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
