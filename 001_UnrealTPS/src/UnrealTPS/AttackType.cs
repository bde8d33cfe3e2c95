/*
 * Seven attack kinds, numbered from RayCast at 0 through Kick at 6.
 */
namespace UnrealTPS
{
    public enum AttackType
    {
        RayCast,
        Physics,
        Throw,
        PaintBall,
        Explosion,
        Impulse,
        Kick
    }
}
