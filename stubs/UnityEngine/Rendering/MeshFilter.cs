// Stand-in for Unity: UnityEngine.MeshFilter. sharedMesh is the asset itself; mesh gives this filter's own copy,
// made the first time it is read ("name Instance"), or a new empty mesh when there is none.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        Mesh m_Owned; // the mesh that is this filter's own (made by .mesh or assigned to .mesh)

        // scene-made: its mesh is a blank placeholder (the scene's art is not here)
        internal override void SceneDefaults()
        {
            if (m_Mesh == null) m_Mesh = new Mesh { name = gameObject.name };
        }

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_Owned = m_Mesh;
                }
                else if (!ReferenceEquals(m_Mesh, m_Owned))
                {
                    Mesh copy = Object.Instantiate(m_Mesh);
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    m_Owned = copy;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Owned = value;
            }
        }
    }
}
