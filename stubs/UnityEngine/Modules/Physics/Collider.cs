// Stand-in for Unity: UnityEngine.Collider (enabled, isTrigger, bounds, attachedRigidbody, materials,
// ClosestPoint, Raycast). Shapes answer rays for real in world space; nothing is simulated.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_Enabled = true;
        PhysicMaterial m_Material;

        bool m_Fitted;

        public Collider() { }

        // ---- fitting to the mesh when added, as Unity does ----

        /// <summary>Fits the shape to the object's mesh once there is one (from Awake, or at first use: a primitive
        /// gets its mesh after its collider), unless a shape value was set first.</summary>
        internal void EnsureFitted()
        {
            if (m_Fitted || m_GameObject == null) return;
            Mesh mesh = null;
            MeshFilter mf = m_GameObject.GetComponent<MeshFilter>();
            if (mf != null) mesh = mf.sharedMesh;
            if (mesh == null)
            {
                SkinnedMeshRenderer smr = m_GameObject.GetComponent<SkinnedMeshRenderer>();
                if (smr != null) mesh = smr.sharedMesh;
            }
            if (mesh == null) return;
            m_Fitted = true;
            FitTo(mesh);
        }

        /// <summary>A setter of the shape was used: the user's values stand.</summary>
        internal void MarkFitted() { m_Fitted = true; }

        internal virtual void FitTo(Mesh mesh) { }

        void Awake() { EnsureFitted(); }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger { get; set; }

        public PhysicMaterial sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        /// <summary>Unity hands out an instance of the shared material; here the one material is kept.</summary>
        public PhysicMaterial material
        {
            get
            {
                if (m_Material == null) m_Material = new PhysicMaterial();
                return m_Material;
            }
            set { m_Material = value; }
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>World-space axis-aligned box around the shape (empty when disabled, as in Unity).</summary>
        public Bounds bounds
        {
            get
            {
                if (!m_Enabled || gameObject == null || !gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
                return WorldBounds();
            }
        }

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.position, Vector3.zero);
        }

        /// <summary>Nearest hit of the ray on this shape within maxDistance (ray direction normalized).</summary>
        internal virtual bool RaycastShape(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            return false;
        }

        /// <summary>Whether the live, enabled collider can be hit by queries now.</summary>
        internal bool IsQueryable
        {
            get { return !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }

        /// <summary>The point of the shape nearest to position (position itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 position)
        {
            return bounds.ClosestPoint(position);
        }

        // ---- shared geometry ----

        internal static float MaxAbs(Vector3 v) { return Mathf.Max(Mathf.Abs(v.x), Mathf.Max(Mathf.Abs(v.y), Mathf.Abs(v.z))); }

        internal static Bounds TransformBounds(Transform t, Vector3 localCenter, Vector3 localSize)
        {
            Vector3 e = localSize * 0.5f;
            Vector3 c = t.TransformPoint(localCenter);
            Bounds b = new Bounds(c, Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = localCenter + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                b.Encapsulate(t.TransformPoint(corner));
            }
            return b;
        }

        /// <summary>Ray against a sphere; the entry distance (ignores rays starting inside, as Unity does).</summary>
        internal static bool RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            t = 0f;
            Vector3 m = o - c;
            float b = Vector3.Dot(m, d);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f) return false;           // origin inside
            if (b > 0f) return false;             // pointing away
            float disc = b * b - cc;
            if (disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            return t >= 0f;
        }

        /// <summary>Ray (local space, any length direction) against an axis-aligned box; entry parameter and face normal.</summary>
        internal static bool RayAabb(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter, out Vector3 normal)
        {
            tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float oa = o[axis], da = d[axis], mn = min[axis], mx = max[axis];
                if (Mathf.Abs(da) < 1e-12f)
                {
                    if (oa < mn || oa > mx) return false;
                    continue;
                }
                float t1 = (mn - oa) / da, t2 = (mx - oa) / da;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tEnter)
                {
                    tEnter = t1;
                    normal = Vector3.zero;
                    normal[axis] = sign;
                }
                if (t2 < tExit) tExit = t2;
                if (tEnter > tExit) return false;
            }
            if (tExit < 0f) return false;
            if (tEnter < 0f) return false;        // origin inside: no hit, as in Unity
            return true;
        }

        /// <summary>A local-space normal turned into world space (inverse-transpose of rotation and scale).</summary>
        internal static Vector3 LocalNormalToWorld(Transform t, Vector3 n)
        {
            Vector3 s = t.lossyScale;
            Vector3 k = new Vector3(Safe(n.x, s.x), Safe(n.y, s.y), Safe(n.z, s.z));
            return (t.rotation * k).normalized;
        }

        /// <summary>Half extents of the axis-aligned box around a box of these half extents turned by q (a zero q is identity).</summary>
        internal static Vector3 TransformBoundsExtents(Vector3 h, Quaternion q)
        {
            if (q.x == 0f && q.y == 0f && q.z == 0f && q.w == 0f) return h;
            Vector3 ax = q * new Vector3(h.x, 0f, 0f);
            Vector3 ay = q * new Vector3(0f, h.y, 0f);
            Vector3 az = q * new Vector3(0f, 0f, h.z);
            return new Vector3(
                Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
        }

        static float Safe(float n, float s) { return Mathf.Abs(s) < 1e-12f ? n : n / s; }
    }
}
