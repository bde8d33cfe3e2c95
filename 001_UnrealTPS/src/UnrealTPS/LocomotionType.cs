/*
 * Two locomotion types, with Strafe at 0 and Free at 1.
 */
namespace UnrealTPS
{
    public enum LocomotionType
    {
        Strafe,
        Free
    }
}
