// Stand-in for Unity: UnityEngine.Avatar (a humanoid rig description; nothing to hold here).
namespace UnityEngine
{
    public class Avatar : Object
    {
        internal Avatar() { }
    }
}
