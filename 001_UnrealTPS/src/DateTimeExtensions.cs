/*
 * Formats DateTime values with the invariant culture, with a given format or the default one, so
 * the text does not depend on the device locale.
 */
using System;
using System.Globalization;

public static class DateTimeExtensions
{
    public static IFormatProvider InvariantCulture = CultureInfo.InvariantCulture;
    public static string ToStringPTW(this DateTime num, string format)
    {
        return num.ToString(format, InvariantCulture);
    }
    public static string ToStringPTW(this DateTime num)
    {
        return num.ToString(InvariantCulture);
    }
}
