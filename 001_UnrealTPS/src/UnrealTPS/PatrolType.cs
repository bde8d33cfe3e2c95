/*
 * Two patrol types, with Random at 0 and Sequential at 1.
 */
namespace UnrealTPS
{
    public enum PatrolType
    {
        Random,
        Sequential
    }
}
