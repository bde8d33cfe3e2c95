/*
 * Two shoot types, with Default at 0 and Fractional at 1.
 */
namespace UnrealTPS
{
    public enum ShootType
    {
        Default,
        Fractional
    }
}
