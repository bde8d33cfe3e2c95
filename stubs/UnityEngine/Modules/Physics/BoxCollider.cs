// Stand-in for Unity: UnityEngine.BoxCollider (center/size in local space; rays hit the oriented box).
namespace UnityEngine
{
    /// <summary>
    /// Holds a local center and size, fitted from the mesh bounds unless set first; ray and
    /// closest-point queries are moved into local space and tested against the box there.
    /// </summary>
    public class BoxCollider : Collider
    {
        Vector3 m_Center;
        Vector3 m_Size = Vector3.one;

        /// <summary>Fitted to the mesh's bounds when added (as Unity does), then as set.</summary>
        public Vector3 center { get { EnsureFitted(); return m_Center; } set { MarkFitted(); m_Center = value; } }
        public Vector3 size { get { EnsureFitted(); return m_Size; } set { MarkFitted(); m_Size = value; } }

        internal override void FitTo(Mesh mesh)
        {
            Bounds b = mesh.bounds;
            m_Center = b.center;
            m_Size = b.size;
        }

        internal override Bounds WorldBounds() { return TransformBounds(transform, center, size); }

        internal override bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Transform t = transform;
            Vector3 lo = t.InverseTransformPoint(origin);
            Vector3 ld = t.InverseTransformVector(dir);
            Vector3 e = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
            if (!RayAabb(lo, ld, center - e, center + e, out float tHit, out Vector3 ln)) return false;
            if (tHit > maxDistance) return false;
            hit.m_Distance = tHit;
            hit.m_Point = origin + dir * tHit;
            hit.m_Normal = LocalNormalToWorld(t, ln);
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 lp = t.InverseTransformPoint(position);
            Vector3 e = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
            Vector3 c = center;
            Vector3 q = new Vector3(Mathf.Clamp(lp.x, c.x - e.x, c.x + e.x), Mathf.Clamp(lp.y, c.y - e.y, c.y + e.y), Mathf.Clamp(lp.z, c.z - e.z, c.z + e.z));
            return t.TransformPoint(q);
        }
    }
}
