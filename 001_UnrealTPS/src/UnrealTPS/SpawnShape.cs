/*
 * Two spawn shapes, with Rectangle at 0 and Circle at 1.
 */
namespace UnrealTPS
{
    public enum SpawnShape
    {
        Rectangle,
        Circle
    }
}
