// Stand-in for Unity: UnityEngine.AI.NavMeshObstacle (settings kept; nothing carves a navigation mesh here).
namespace UnityEngine.AI
{
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public sealed class NavMeshObstacle : Behaviour
    {
        internal NavMeshObstacle() { }

        public float height { get; set; } = 1f;
        public float radius { get; set; } = 0.5f;
        public Vector3 velocity { get; set; }
        public bool carving { get; set; }
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Capsule;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
}
