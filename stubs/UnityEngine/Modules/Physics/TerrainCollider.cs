// Stand-in for Unity: UnityEngine.TerrainCollider (rays do not hit it here).
namespace UnityEngine
{
    public class TerrainCollider : Collider
    {
    }
}
