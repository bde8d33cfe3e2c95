// Stand-in for Unity: UnityEngine.SkinnedMeshRenderer (no skinning is done; keeps its mesh, bones and root bone).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] m_Bones = new Transform[0];

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }

        public Transform[] bones
        {
            get { return (Transform[])m_Bones.Clone(); }
            set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }

        internal override Bounds? LocalBounds() => sharedMesh != null ? sharedMesh.bounds : null;
    }
}
