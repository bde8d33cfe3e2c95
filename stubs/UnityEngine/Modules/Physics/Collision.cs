// Stand-in for Unity: UnityEngine.Collision and ContactPoint (what OnCollision* messages carry; the engine stand-in
// raises none since nothing is simulated; scripts build and read them, and UnrealTPS.PhysicsBullet raises its own hits).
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

        // Stand-in only (Unity has no such constructor): a contact as the physics engine reports it, for the kit stand-ins
        // that fly their bullets themselves (UnrealTPS.PhysicsBullet sweeps its path and sends OnCollisionEnter).
        public Collision(Collider collider, Vector3 point, Vector3 normal, Vector3 relativeVelocity)
        {
            m_Collider = collider;
            m_RelativeVelocity = relativeVelocity;
            m_Contacts = new[] { new ContactPoint { m_Point = point, m_Normal = normal } };
        }

        public Collider collider => m_Collider;
        public GameObject gameObject => m_Collider == null ? null : m_Collider.gameObject;
        public Transform transform => m_Collider == null ? null : m_Collider.transform;
        public Vector3 relativeVelocity => m_RelativeVelocity;
        public ContactPoint[] contacts => m_Contacts;
    }
}
