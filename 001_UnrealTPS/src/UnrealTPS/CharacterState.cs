/*
 * Ten character states, numbered from Idle at 0 through Sliding at 9.
 */
namespace UnrealTPS
{
    public enum CharacterState
    {
        Idle,
        Walk,
        Run,
        Sprint,
        Fire,
        Sight,
        Reload,
        Crouch,
        Jump,
        Sliding
    }
}
