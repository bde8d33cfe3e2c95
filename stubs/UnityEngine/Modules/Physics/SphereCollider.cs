// Stand-in for Unity: UnityEngine.SphereCollider (center/radius in local space, radius scaled by the largest
// axis of the lossy scale, as Unity does; rays hit the sphere).
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        Vector3 m_Center;
        float m_Radius = 0.5f;

        /// <summary>Fitted to the mesh's bounds when added (as Unity does), then as set.</summary>
        public Vector3 center { get { EnsureFitted(); return m_Center; } set { MarkFitted(); m_Center = value; } }
        public float radius { get { EnsureFitted(); return m_Radius; } set { MarkFitted(); m_Radius = value; } }

        internal override void FitTo(Mesh mesh)
        {
            Bounds b = mesh.bounds;
            m_Center = b.center;
            m_Radius = MaxAbs(b.extents);
        }

        internal Vector3 WorldCenter => transform.TransformPoint(center);
        internal float WorldRadius => Mathf.Abs(radius) * MaxAbs(transform.lossyScale);

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius;
            return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f);
        }

        internal override bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            Vector3 c = WorldCenter;
            if (!RaySphere(origin, dir, c, WorldRadius, out float t) || t > maxDistance) return false;
            hit.m_Distance = t;
            hit.m_Point = origin + dir * t;
            hit.m_Normal = (hit.m_Point - c).normalized;
            return true;
        }

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter;
            Vector3 d = position - c;
            float r = WorldRadius;
            if (d.sqrMagnitude <= r * r) return position;
            return c + d.normalized * r;
        }
    }
}
