using System.Globalization;
using UnityEngine;

public static class longExtensions
{
    /// <summary>
    /// The thresholds are powers of 1024, so 1536 gives "1.50Kb". Values of 1024 Gb and above give
    /// "---".
    /// </summary>
    public static string ToStringSizeMemory(this long num, CultureInfo cultureInfo)
    {
        if (num < (long)1024)
        {
            return num.ToString("N", cultureInfo) + "b";
        }
        else if (num >= (long)1024 && num < (long)1048576)
        {
            return ((float)num / (float)1024).ToString("N2", cultureInfo) + "Kb";
        }
        else if (num >= (long)1048576 && num < (long)1073741824)
        {
            return ((float)num / (float)1048576).ToString("N2", cultureInfo) + "Mb";
        }
        else if (num >= (long)1073741824 && num < (long)1099511627776)
        {
            return ((float)num / (float)1073741824).ToString("N2", cultureInfo) + "Gb";
        }
        return "---";
    }
}
