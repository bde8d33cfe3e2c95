/*
 * Formats a byte count in binary steps of 1024, so 1536 gives 1.50Kb in the invariant culture.
 * Counts below 1024, negatives included, use the plain N format with a b suffix, and counts of
 * 1024⁴ or more return ---. Larger counts are converted to float before dividing.
 */
using System.Globalization;
using UnityEngine;

public static class longExtensions
{
    public static string ToStringSizeMemory(this long num, CultureInfo cultureInfo)
    {
        if (num < 1024L)
        {
            return num.ToString("N", cultureInfo) + "b";
        }
        else if (num >= 1024L && num < 1048576L)
        {
            return ((float)num / 1024f).ToString("N2", cultureInfo) + "Kb";
        }
        else if (num >= 1048576L && num < 1073741824L)
        {
            return ((float)num / 1048576f).ToString("N2", cultureInfo) + "Mb";
        }
        else if (num >= 1073741824L && num < 1099511627776L)
        {
            return ((float)num / 1073741824f).ToString("N2", cultureInfo) + "Gb";
        }
        return "---";
    }
}
