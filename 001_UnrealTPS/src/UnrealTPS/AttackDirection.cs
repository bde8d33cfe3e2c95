/*
 * Two attack direction choices, with Default at 0 and Custom at 1.
 */
namespace UnrealTPS
{
    public enum AttackDirection
    {
        Default,
        Custom
    }
}
