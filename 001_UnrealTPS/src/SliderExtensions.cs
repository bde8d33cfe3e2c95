/*
 * Returns the slider's current value as a float.
 */
using UnityEngine.UI;

public static class SliderExtensions
{
    public static float ValueDecimal(this Slider Slider, int decimales = 4)
    {
        return (float)Slider.value;
    }
}
