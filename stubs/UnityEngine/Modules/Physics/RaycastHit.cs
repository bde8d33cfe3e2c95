// Stand-in for Unity: UnityEngine.RaycastHit (what a physics query found: point, normal, distance,
// collider, transform, rigidbody, triangle index and texture coordinate on mesh colliders).
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;
        internal int m_FaceIndexPlusOne;      // 0: no triangle (triangleIndex -1)
        internal Vector3 m_Barycentric;
        internal Vector2 m_UV;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }

        public Collider collider => m_Collider;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
        public int triangleIndex => m_FaceIndexPlusOne - 1;
    }
}
