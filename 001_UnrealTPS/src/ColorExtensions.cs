/*
 * Color helpers: eased interpolation handed to Vector4PTW.Lerp, RGBA hex text through Unity's
 * ColorUtility, and a copy with added saturation built through ColorHSV.
 */
using SolvotoCore;
using UIWidgets;
using UnityEngine;

public static class ColorExtensions
{
    public static Color Lerp(this Color from, Color to, float porcentaje, EaseType TweenType)
    {
        return Vector4PTW.Lerp(from, to, porcentaje, TweenType);
    }
    public static string ToHexColor(this Color color)
    {
        // Gives eight hex digits, RRGGBBAA, with no leading '#', so opaque red becomes "FF0000FF".
        return ColorUtility.ToHtmlStringRGBA(color);
    }
    public static void FromHexColor(this ref Color color, string hexcolor)
    {
        ColorUtility.TryParseHtmlString(hexcolor, out color);
    }
    public static Color ReturnColorwithADDSaturacion(this Color C, float Saturacion)
    {
        ColorHSV a = new ColorHSV(C);
        a.S += (int)Saturacion;
        return a;
    }
}
