// Stand-in for Unity: UnityEngine.AI.NavMesh, NavMeshPath and NavMeshHit. There is no
// navigation mesh: every point is on it (SamplePosition gives the point itself), a path is the straight
// line between its ends, and nothing blocks a NavMesh raycast.
using System;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public NavMeshPath() { }

        public Vector3[] corners => (Vector3[])m_Corners.Clone();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

    }

    public static class NavMesh
    {
    }
}
