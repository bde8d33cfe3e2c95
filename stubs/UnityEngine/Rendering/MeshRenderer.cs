// Stand-in for Unity: UnityEngine.MeshRenderer (draws nothing; its bounds come from the MeshFilter's mesh).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        internal override Bounds? LocalBounds()
        {
            GameObject go = gameObject;
            if (go == null) return null;
            MeshFilter f = go.GetComponent<MeshFilter>();
            if (f == null) return null;
            Mesh m = f.sharedMesh;
            if (m == null) return null;
            return m.bounds;
        }
    }
}
