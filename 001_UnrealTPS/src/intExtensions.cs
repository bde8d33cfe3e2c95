/*
 * Formats ints either with a given culture's group separators and no decimals, or with the
 * invariant culture. For example, 1234567 with N0 in the invariant culture gives 1,234,567.
 */
using System.Globalization;

using UnityEngine;

public static class intExtensions
{
    public static string ToStringSeparacion(this int num, CultureInfo cultureInfo)
    {
        return num.ToString("N0", cultureInfo);
    }
    public static string ToStringPTW(this int num, string format)
    {
        return num.ToString(format, CultureInfo.InvariantCulture);
    }
    public static string ToStringPTW(this int num)
    {
        return num.ToString(CultureInfo.InvariantCulture);
    }
}
