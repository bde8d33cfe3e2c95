// Stand-in for Unity: UnityEngine.CapsuleCollider (center, radius, height, direction 0/1/2 = X/Y/Z in local
// space; rays hit the capsule: a cylinder with two sphere caps).
namespace UnityEngine
{
    /// <summary>
    /// Fits to the mesh bounds: the longest axis (Y winning ties, then X) gives direction and
    /// height, and the larger other half-extent gives the radius. WorldSegment turns these into the
    /// world end points of the inner segment and a world radius, shrinking the half-height by the
    /// radius; bounds, ray tests and closest points all work from that segment. A ray hit is the
    /// nearest of the two cap spheres and the side cylinder, and a ray starting inside never hits.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        Vector3 m_Center;
        float m_Radius = 0.5f;
        float m_Height = 2f;
        int m_Direction = 1;

        /// <summary>Fitted to the mesh's bounds when added (as Unity does: along the longest axis), then as set.</summary>
        public Vector3 center { get { EnsureFitted(); return m_Center; } set { MarkFitted(); m_Center = value; } }
        public float radius { get { EnsureFitted(); return m_Radius; } set { MarkFitted(); m_Radius = value; } }
        public float height { get { EnsureFitted(); return m_Height; } set { MarkFitted(); m_Height = value; } }
        public int direction { get { EnsureFitted(); return m_Direction; } set { MarkFitted(); m_Direction = value; } }

        internal override void FitTo(Mesh mesh)
        {
            Bounds b = mesh.bounds;
            Vector3 s = b.size;
            int ax = s.y >= s.x && s.y >= s.z ? 1 : (s.x >= s.z ? 0 : 2);
            m_Center = b.center;
            m_Direction = ax;
            m_Height = s[ax];
            float r = 0f;
            for (int i = 0; i < 3; i++) if (i != ax) r = Mathf.Max(r, s[i] * 0.5f);
            m_Radius = r;
        }

        /// <summary>World end points of the inner segment and the world radius.</summary>
        internal void WorldSegment(out Vector3 a, out Vector3 b, out float r)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            int ax = Mathf.Clamp(direction, 0, 2);
            float axisScale = Mathf.Abs(s[ax]);
            float radScale = 0f;
            for (int i = 0; i < 3; i++) if (i != ax) radScale = Mathf.Max(radScale, Mathf.Abs(s[i]));
            r = Mathf.Abs(radius) * radScale;
            float half = Mathf.Max(0f, Mathf.Abs(height) * axisScale * 0.5f - r);
            Vector3 axis = Vector3.zero;
            axis[ax] = 1f;
            Vector3 worldAxis = (t.rotation * axis).normalized;
            Vector3 c = t.TransformPoint(center);
            a = c - worldAxis * half;
            b = c + worldAxis * half;
        }

        internal override Bounds WorldBounds()
        {
            WorldSegment(out Vector3 a, out Vector3 b, out float r);
            Bounds bb = new Bounds(a, Vector3.one * 2f * r);
            bb.Encapsulate(new Bounds(b, Vector3.one * 2f * r));
            return bb;
        }

        internal override bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            WorldSegment(out Vector3 a, out Vector3 b, out float r);
            if (DistanceToSegment(origin, a, b) <= r) return false;   // inside
            float best = float.PositiveInfinity;
            Vector3 bestN = Vector3.zero;
            if (RaySphere(origin, dir, a, r, out float ta) && ta < best) { best = ta; bestN = (origin + dir * ta - a).normalized; }
            if (RaySphere(origin, dir, b, r, out float tb) && tb < best) { best = tb; bestN = (origin + dir * tb - b).normalized; }
            // Cylinder part.
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 u = ab / len;
                Vector3 ao = origin - a;
                Vector3 dp = dir - u * Vector3.Dot(dir, u);
                Vector3 op = ao - u * Vector3.Dot(ao, u);
                float qa = Vector3.Dot(dp, dp), qb = 2f * Vector3.Dot(dp, op), qc = Vector3.Dot(op, op) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float t = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
                    if (t >= 0f && t < best)
                    {
                        Vector3 p = origin + dir * t;
                        float along = Vector3.Dot(p - a, u);
                        if (along >= 0f && along <= len)
                        {
                            best = t;
                            bestN = (p - (a + u * along)).normalized;
                        }
                    }
                }
            }
            if (float.IsPositiveInfinity(best) || best > maxDistance) return false;
            hit.m_Distance = best;
            hit.m_Point = origin + dir * best;
            hit.m_Normal = bestN;
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            WorldSegment(out Vector3 a, out Vector3 b, out float r);
            Vector3 q = ClosestOnSegment(position, a, b);
            Vector3 d = position - q;
            if (d.sqrMagnitude <= r * r) return position;
            return q + d.normalized * r;
        }

        internal static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l2 = ab.sqrMagnitude;
            if (l2 < 1e-12f) return a;
            float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
            return a + ab * t;
        }

        static float DistanceToSegment(Vector3 p, Vector3 a, Vector3 b) { return (p - ClosestOnSegment(p, a, b)).magnitude; }
    }
}
