/*
 * Extension that reports whether a value, taken as object, is a null reference.
 */
using UnityEngine;

public static class StructPTW
{
    public static bool IsStructNull(this object Estructura)
    {
        return Estructura == null;
    }
}
