// Stand-in for SuperRaycast: RaycastHitRenderer, a ray's hit on a renderer's mesh (hit, point, the
// renderer's GameObject). Written from the scripts' calls.
using UnityEngine;

public struct RaycastHitRenderer
{
    public bool hit;
    public Vector3 point;
    public GameObject gameObject;
    internal float distance;
}
