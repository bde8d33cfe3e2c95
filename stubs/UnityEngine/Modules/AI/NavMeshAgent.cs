// Stand-in for Unity: UnityEngine.AI.NavMeshAgent. There is no navigation mesh: every point is on it and
// a path is the straight line to the destination; the agent moves along it each frame at speed (turning at
// angularSpeed) and stops at stoppingDistance, keeping velocity, remainingDistance and hasPath up to date.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshAgent : Behaviour
    {
        bool m_HasPath;
        Vector3 m_Destination;
        bool m_DestinationSet;
        /// <summary>
        /// Unity sets this through isStopped, and ResetPath or Warp also change the path; this stub
        /// exposes none of them, so the flag is never set and an agent with a path keeps moving
        /// until it arrives.
        /// </summary>
        bool m_IsStopped;

        internal NavMeshAgent() { }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;

        public Vector3 velocity { get; set; }

        public bool isOnNavMesh => isActiveAndEnabled;
        /// <summary>
        /// Unity plans paths asynchronously, so pathPending can be true and pathStatus can be
        /// partial or invalid; here both are fixed, and the path exists as soon as SetDestination
        /// returns.
        /// </summary>
        public bool pathPending => false;
        public bool hasPath => m_HasPath;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;

        public Vector3 destination
        {
            get { return m_DestinationSet ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public NavMeshPath path
        {
            get
            {
                NavMeshPath p = new NavMeshPath();
                if (m_HasPath) p.m_Corners = new[] { transform.position, m_Destination };
                return p;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_DestinationSet = true;
            m_HasPath = Vector3.Distance(transform.position, target) > 0f;
            return true;
        }

        // Called by the engine stand-in once a frame while enabled.
        void Update()
        {
            if (!m_HasPath || m_IsStopped) { velocity = Vector3.zero; return; }
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            Transform t = transform;
            Vector3 pos = t.position;
            Vector3 to = m_Destination - pos;
            float dist = to.magnitude;
            float stopAt = Mathf.Max(0f, stoppingDistance);
            if (dist <= stopAt || dist < 1e-5f)
            {
                if (stopAt <= 0f && updatePosition) t.position = m_Destination;
                m_HasPath = false;
                velocity = Vector3.zero;
                return;
            }
            float step = speed * dt;
            Vector3 dir = to / dist;
            Vector3 next;
            if (step >= dist - stopAt)
            {
                next = stopAt <= 0f ? m_Destination : pos + dir * (dist - stopAt);
                m_HasPath = false;
            }
            else next = pos + dir * step;
            velocity = (next - pos) / dt;
            if (updatePosition) t.position = next;
            if (updateRotation)
            {
                Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                if (flat.sqrMagnitude > 1e-8f)
                    t.rotation = Quaternion.RotateTowards(t.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
            }
            if (!m_HasPath && !updatePosition) velocity = Vector3.zero;
        }
    }
}
