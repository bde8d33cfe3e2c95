using UnityEngine;

namespace UnrealTPS.AI
{
    /// <summary>
    /// View cast Info
    /// </summary>
    public struct ViewCastInfo
    {
        /// <summary>
        /// If the ray hit something
        /// </summary>
        public bool hit;

        /// <summary>
        /// Point where the ray hit
        /// </summary>
        public Vector3 point;

        /// <summary>
        /// Distance to the point collided
        /// </summary>
        public float dst;

        /// <summary>
        /// Angle of the vector around the y-Axis
        /// </summary>
        public float angle;

        /// <summary>
        /// A struct constructor must assign every field. Values are stored as given, with no checks
        /// between them.
        /// </summary>
        public ViewCastInfo(bool _hit, Vector3 _point, float _dst, float _angle)
        {
            hit = _hit;
            point = _point;
            dst = _dst;
            angle = _angle;
        }
    }
}
