// Stand-in for Unity: Unity.Rendering (Hybrid Renderer) shared components the scripts name
// (RenderMesh, FrozenRenderSceneTag); nothing is drawn.
using Unity.Entities;

namespace Unity.Rendering
{
    public struct RenderMesh : ISharedComponentData
    {
        public UnityEngine.Mesh mesh;
        public UnityEngine.Material material;
    }

    public struct FrozenRenderSceneTag : ISharedComponentData
    {
        public Hash128 SceneGUID;
    }
}
