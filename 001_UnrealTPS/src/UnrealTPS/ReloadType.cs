/*
 * Two reload types, with Default at 0 and Sequential at 1.
 */
namespace UnrealTPS
{
    public enum ReloadType
    {
        Default,
        Sequential
    }
}
