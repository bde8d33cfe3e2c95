// Stand-in for Arc Reactor: ArcReactor_Launcher2D, a lightning launcher, with its RayInfo (one ray's hit).
// Plain. Written from the scripts' calls.
using UnityEngine;

public class ArcReactor_Launcher2D : MonoBehaviour
{
    public class RayInfo
    {
    }
}
