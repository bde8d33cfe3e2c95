// Stand-in for Polybrush (namespace Polybrush): z_Math.Normal, the unit normal of a triangle, for real.
// Written from the scripts' calls.
using UnityEngine;

namespace Polybrush
{
    public static class z_Math
    {
        public static Vector3 Normal(Vector3 p0, Vector3 p1, Vector3 p2)
        {
            return Vector3.Cross(p1 - p0, p2 - p0).normalized;
        }
    }
}
