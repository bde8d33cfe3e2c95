// Stand-in for Arc Reactor: ArcReactor_Launcher, a lightning launcher, with its RayInfo (one ray's hit).
// Plain. Written from the scripts' calls.
using UnityEngine;

public class ArcReactor_Launcher : MonoBehaviour
{
    public class RayInfo
    {
    }
}
