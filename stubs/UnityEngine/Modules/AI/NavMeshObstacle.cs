// Stand-in for Unity: UnityEngine.AI.NavMeshObstacle (settings kept; nothing carves a navigation mesh here).
namespace UnityEngine.AI
{
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }
}
