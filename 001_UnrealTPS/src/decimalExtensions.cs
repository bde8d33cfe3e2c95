/*
 * Rounds a decimal through float to the given number of decimals and pads it with zeros, so 1.5m
 * with 2 gives 1.50 using the current culture's separator.
 */
using UnityEngine;

public static class decimalExtensions
{
    public static string ToString(this decimal num, int decimales)
    {
        string decimales2 = new string('0', decimales);
        decimales2 = "0." + decimales2;
        float factor = Mathf.Pow(10f, decimales);
        string t = ((Mathf.Round((float)num * factor)) / factor).ToString(decimales2);
        return t;
    }
}
