// Stand-in for ProBuilder 2 (namespace ProBuilder2.MeshOperations): pbTriangleOps.GetWindingOrder,
// the sense in which a face's perimeter runs, seen along the axis nearest its normal (from +x, +y
// or +z). Written from the callers.
using ProBuilder2.Common;
using UnityEngine;

namespace ProBuilder2.MeshOperations
{
    public static class pbTriangleOps
    {
        public static WindingOrder GetWindingOrder(pb_Object pb, pb_Face face)
        {
            if (face == null) return WindingOrder.Unknown;
            Vector3[] loop = pb_MeshBuilder.LoopPositions(pb, face);
            if (loop.Length < 3) return WindingOrder.Unknown;
            Vector3 n = pb_Math.Normal(pb, face);
            float ax = Mathf.Abs(n.x), ay = Mathf.Abs(n.y), az = Mathf.Abs(n.z);
            float area = 0f;
            for (int i = 0; i < loop.Length; i++)
            {
                Vector3 a = loop[i], b = loop[(i + 1) % loop.Length];
                Vector2 p, q;
                if (ax >= ay && ax >= az) { p = new Vector2(a.z, a.y); q = new Vector2(b.z, b.y); }
                else if (ay >= az) { p = new Vector2(a.x, a.z); q = new Vector2(b.x, b.z); }
                else { p = new Vector2(a.x, a.y); q = new Vector2(b.x, b.y); }
                area += p.x * q.y - q.x * p.y;
            }
            if (Mathf.Abs(area) < 1e-9f) return WindingOrder.Unknown;
            return area > 0f ? WindingOrder.CounterClockwise : WindingOrder.Clockwise;
        }
    }
}
