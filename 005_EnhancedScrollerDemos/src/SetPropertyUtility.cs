/*
 * Assigns a new value through a ref argument only when it differs from the current one, and
 * returns whether a change was made. Colors compare each channel, structs use Equals, and class
 * references treat two nulls as equal.
 */
using UnityEngine;

internal static class SetPropertyUtility
{
    public static bool SetColor(ref Color currentValue, Color newValue)
    {
        var unchanged = currentValue.r == newValue.r && currentValue.g == newValue.g &&
                   currentValue.b == newValue.b && currentValue.a == newValue.a;
        bool result;
        if (unchanged)
        {
            result = false;
        }
        else
        {
            currentValue = newValue;
            result = true;
        }

        return result;
    }

    public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
    {
        var unchanged = currentValue.Equals(newValue);
        bool result;
        if (unchanged)
        {
            result = false;
        }
        else
        {
            currentValue = newValue;
            result = true;
        }

        return result;
    }

    /// <summary>
    /// A null current value with a non-null new value counts as a change; Equals is called only on
    /// a non-null current value.
    /// </summary>
    public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
    {
        var unchanged = (currentValue == null && newValue == null) ||
                   (currentValue != null && currentValue.Equals(newValue));
        bool result;
        if (unchanged)
        {
            result = false;
        }
        else
        {
            currentValue = newValue;
            result = true;
        }

        return result;
    }
}
