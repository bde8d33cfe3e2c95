// Stand-in for Unity: UnityEngine.MeshCollider (sharedMesh, convex, cookingOptions kept; rays hit the mesh's
// front-facing triangles, giving triangleIndex, barycentric coordinate and texture coordinate).
using System;

namespace UnityEngine
{
    [Flags]
    public enum MeshColliderCookingOptions
    {
        None = 0,
        [Obsolete] InflateConvexMesh = 1,
        CookForFasterSimulation = 2,
        EnableMeshCleaning = 4,
        WeldColocatedVertices = 8,
        UseFastMidphase = 16,
    }

    public class MeshCollider : Collider
    {
        Mesh m_Mesh;

        /// <summary>The object's MeshFilter mesh when added (as Unity does), then as set.</summary>
        public Mesh sharedMesh { get { EnsureFitted(); return m_Mesh; } set { MarkFitted(); m_Mesh = value; } }

        internal override void FitTo(Mesh mesh) { m_Mesh = mesh; }
        public bool convex { get; set; }
        public bool smoothSphereCollisions { get; set; }
        public MeshColliderCookingOptions cookingOptions { get; set; } =
            MeshColliderCookingOptions.CookForFasterSimulation | MeshColliderCookingOptions.EnableMeshCleaning |
            MeshColliderCookingOptions.WeldColocatedVertices | MeshColliderCookingOptions.UseFastMidphase;

        internal override Bounds WorldBounds()
        {
            Mesh m = sharedMesh;
            if (m == null) return new Bounds(transform.position, Vector3.zero);
            Bounds lb = m.bounds;
            return TransformBounds(transform, lb.center, lb.size);
        }

        /// <summary>
        /// The convex flag is ignored here: rays always test the mesh's own triangles, while Unity
        /// tests a convex MeshCollider's hull, so a ray can pass through a hollow or concave part
        /// here that Unity would report as a hit.
        /// </summary>
        internal override bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Mesh m = sharedMesh;
            if (m == null) return false;
            Bounds wb = WorldBounds();
            wb.Expand(1e-3f);
            if (!wb.Contains(origin) && !wb.IntersectRay(new Ray(origin, dir), out float bd)) return false;

            Transform t = transform;
            Vector3 lo = t.InverseTransformPoint(origin);
            Vector3 ld = t.InverseTransformVector(dir);
            Vector3 s = t.lossyScale;
            bool flipped = s.x * s.y * s.z < 0f;
            bool backfaces = Physics.queriesHitBackfaces;

            Vector3[] v = m.vertices;
            int[] tri = m.triangles;
            float best = maxDistance;
            int bestTri = -1;
            float bu = 0f, bv = 0f;
            Vector3 bestN = Vector3.zero;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                int i0 = tri[i], i1 = tri[i + 1], i2 = tri[i + 2];
                if ((uint)i0 >= (uint)v.Length || (uint)i1 >= (uint)v.Length || (uint)i2 >= (uint)v.Length) continue;
                Vector3 a = v[i0], b = v[i1], c = v[i2];
                Vector3 e1 = b - a, e2 = c - a;
                Vector3 n = Vector3.Cross(e1, e2);
                if (flipped) n = -n;
                if (!backfaces && Vector3.Dot(ld, n) >= 0f) continue;
                Vector3 p = Vector3.Cross(ld, e2);
                float det = Vector3.Dot(e1, p);
                if (Mathf.Abs(det) < 1e-12f) continue;
                float inv = 1f / det;
                Vector3 tv = lo - a;
                float u = Vector3.Dot(tv, p) * inv;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(tv, e1);
                float w = Vector3.Dot(ld, q) * inv;
                if (w < 0f || u + w > 1f) continue;
                float dist = Vector3.Dot(e2, q) * inv;
                if (dist < 0f || dist > best) continue;
                best = dist;
                bestTri = i / 3;
                bu = u; bv = w;
                bestN = Vector3.Dot(ld, n) > 0f ? -n : n;
            }
            if (bestTri < 0) return false;
            hit.m_Distance = best;
            hit.m_Point = origin + dir * best;
            hit.m_Normal = LocalNormalToWorld(t, bestN.normalized);
            hit.m_FaceIndexPlusOne = bestTri + 1;
            hit.m_Barycentric = new Vector3(1f - bu - bv, bu, bv);
            int j0 = tri[bestTri * 3], j1 = tri[bestTri * 3 + 1], j2 = tri[bestTri * 3 + 2];
            Vector2[] uv = m.uv;
            if (uv != null && uv.Length == v.Length)
                hit.m_UV = uv[j0] * hit.m_Barycentric.x + uv[j1] * hit.m_Barycentric.y + uv[j2] * hit.m_Barycentric.z;
            return true;
        }
    }
}
