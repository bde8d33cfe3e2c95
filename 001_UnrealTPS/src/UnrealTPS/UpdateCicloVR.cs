/*
 * Five update and render phases, numbered from Update at 0 through PostRender at 4.
 */
namespace UnrealTPS
{
    public enum UpdateCicloVR
    {
        Update,
        LateUpdate,
        FixedUpdate,
        PreRender,
        PostRender
    }
}
