/*
 * Two tweak modes, with Basic at 0 and Complex at 1.
 */
namespace UnityStandardAssets.ImageEffects
{
    public enum TweakMode34
    {
        Basic,
        Complex
    }
}
