/*
 * Converts doubles between degrees and radians, narrowing the results to float, formats them with
 * the invariant culture, and flags values that are not finite. For example, 180.0 in degrees gives
 * about 3.1415927 radians.
 */
using UnityEngine;

using System;

using System.Globalization;

public static class DoubleExtensions
{
    public const double ToRadiansMultiplicador = (System.Math.PI / 180.0);
    public const double RadtoDeg = 180.0 / System.Math.PI;

    public static float ToRadians(this double num)
    {
        return (float)(num * ToRadiansMultiplicador);
    }
    public static float ToDegrees(this double rad)
    {
        return (float)(rad * RadtoDeg);
    }
    public static string ToStringPTW(this double num, string format)
    {
        return num.ToString(format, CultureInfo.InvariantCulture);
    }

    public static string ToStringPTW(this double num)
    {
        return num.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// True for NaN or either infinity, such as the results of 0.0/0.0 or 1.0/0.0.
    /// </summary>
    public static bool isError(this double num){
        return (double.IsNaN(num) || double.IsInfinity(num));
    }
}
