/*
 * Three bloom choices, Auto, On and Off, numbered 0 to 2.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum HDRBloomMode
    {
        Auto,
        On,
        Off
    }
}
