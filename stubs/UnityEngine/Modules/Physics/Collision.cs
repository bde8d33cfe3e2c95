// Stand-in for Unity: UnityEngine.Collision and ContactPoint (what OnCollision* messages carry; nothing
// raises them here since nothing is simulated, but scripts build and read them).
namespace UnityEngine
{
    public struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;

        public Vector3 point => m_Point;
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal Vector3 m_RelativeVelocity;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];

        public Collision() { }

        public Collider collider => m_Collider;
        public GameObject gameObject => m_Collider == null ? null : m_Collider.gameObject;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
        public Vector3 relativeVelocity => m_RelativeVelocity;
        public ContactPoint[] contacts => m_Contacts;
    }
}
