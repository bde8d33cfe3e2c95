// Stand-in for Voxeland 5's plugin extensions (namespace Voxeland5): Vector3.Angle(), the heading of a vector on the
// ground plane in degrees, as a yaw (0 along +z, 90 along +x). Written from the scripts' calls.
using UnityEngine;

namespace Voxeland5
{
    public static class Extensions
    {
        public static float Angle(this Vector3 v)
        {
            return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg;
        }
    }
}
