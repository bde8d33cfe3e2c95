/*
 * Copies a Color32's byte channels, 0 to 255, into a Vector4 without rescaling them to 0 to 1.
 */
using UnityEngine;

public static class Color32Extensions
{
    public static Vector4 ToVector4(this Color32 color)
    {
        return new Vector4(color.r, color.g, color.b, color.a);
    }
}
