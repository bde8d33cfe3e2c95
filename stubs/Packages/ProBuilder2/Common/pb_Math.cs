// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Math, face normals and the
// normal/tangent/bitangent frame of a face. Written from the callers.
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
    public static class pb_Math
    {
        /// <summary>The unit normal of a polygon (Newell's method; a triangle gives its plane normal).</summary>
        public static Vector3 Normal(Vector3[] points)
        {
            if (points == null || points.Length < 3) return Vector3.zero;
            Vector3 n = Vector3.zero;
            for (int i = 0; i < points.Length; i++)
            {
                Vector3 a = points[i], b = points[(i + 1) % points.Length];
                n.x += (a.y - b.y) * (a.z + b.z);
                n.y += (a.z - b.z) * (a.x + b.x);
                n.z += (a.x - b.x) * (a.y + b.y);
            }
            // Same orientation as Cross(b - a, c - a) of a triangle, as Unity's front faces.
            return n.normalized;
        }

        /// <summary>The face's normal: the area-weighted sum of its triangles' normals.</summary>
        public static Vector3 Normal(pb_Object pb, pb_Face face)
        {
            Vector3[] v = pb.vertices;
            int[] tris = face.indices;
            Vector3 sum = Vector3.zero;
            for (int t = 0; t + 2 < tris.Length; t += 3)
                sum += Vector3.Cross(v[tris[t + 1]] - v[tris[t]], v[tris[t + 2]] - v[tris[t]]);
            return sum.normalized;
        }

        /// <summary>The face's normal and a tangent/bitangent along its UV directions (or its first edge when the UVs are flat).</summary>
        public static void NormalTangentBitangent(pb_Object pb, pb_Face face, out Vector3 normal, out Vector3 tangent, out Vector3 bitangent)
        {
            normal = Normal(pb, face);
            tangent = Vector3.zero;
            Vector3[] v = pb.vertices;
            Vector2[] uv = pb.uv;
            int[] tri = face.GetTriangle(0);
            if (tri != null && uv != null && uv.Length == v.Length)
            {
                Vector3 e1 = v[tri[1]] - v[tri[0]], e2 = v[tri[2]] - v[tri[0]];
                Vector2 d1 = uv[tri[1]] - uv[tri[0]], d2 = uv[tri[2]] - uv[tri[0]];
                float r = d1.x * d2.y - d2.x * d1.y;
                if (Mathf.Abs(r) > 1e-8f) tangent = ((e1 * d2.y - e2 * d1.y) / r);
            }
            if (tangent.sqrMagnitude < 1e-12f && tri != null) tangent = v[tri[1]] - v[tri[0]];
            // Gram-Schmidt against the normal.
            tangent = (tangent - normal * Vector3.Dot(normal, tangent)).normalized;
            bitangent = Vector3.Cross(normal, tangent);
        }
    }
}
