// Stand-in for Polybrush (namespace Polybrush): z_RndVec3, a Vector3 that compares equal to another
// when they round to the same 1e-4 grid (a key for grouping coincident vertices). Written from the scripts' calls.
using System;
using UnityEngine;

namespace Polybrush
{
    public struct z_RndVec3 : IEquatable<z_RndVec3>
    {
        private const float Resolution = 10000f;
        public float x, y, z;

        public z_RndVec3(Vector3 v)
        {
            x = v.x; y = v.y; z = v.z;
        }

        private long Rx { get { return (long)Math.Round(x * Resolution); } }
        private long Ry { get { return (long)Math.Round(y * Resolution); } }
        private long Rz { get { return (long)Math.Round(z * Resolution); } }

        public bool Equals(z_RndVec3 o) { return Rx == o.Rx && Ry == o.Ry && Rz == o.Rz; }
        public override bool Equals(object obj) { return obj is z_RndVec3 v && Equals(v); }
        public override int GetHashCode() { return (int)(Rx * 73856093 ^ Ry * 19349663 ^ Rz * 83492791); }

        public static explicit operator z_RndVec3(Vector3 v) { return new z_RndVec3(v); }
    }
}
