/*
 * Three layout choices, Full, Vertical and Horizontal, numbered 0 to 2.
 */
namespace Voxeland5.Interface
{
    public enum Layout
    {
        Full,
        Vertical,
        Horizontal
    }
}
