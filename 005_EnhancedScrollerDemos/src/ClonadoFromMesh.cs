/*
 * Mirrors another object's mesh. On Awake the component finds its own MeshFilter and MeshRenderer
 * among its children, including inactive ones, and registers with CintaMain_MeshEditor when one is
 * set. UpdateMeshFromOrigen then copies the source's mesh and materials.
 */
using UnityEngine;

public class ClonadoFromMesh : MonoBehaviour
{
    public MeshFilter MeshOrigen;
    public MeshFilter MiMeshfilter;
    public MeshRenderer MeshRendererOrigen;
    public MeshRenderer MimeshRenderer;
    public CintaMain_MeshEditor CanvasExtrudeOrigen;

    void Awake()
    {
        MiMeshfilter = GetComponentInChildren<MeshFilter>(true);
        MimeshRenderer = GetComponentInChildren<MeshRenderer>(true);
        if (CanvasExtrudeOrigen)
        {
            CanvasExtrudeOrigen.AddClonadoMesh(this);
        }
    }

    public void UpdateMeshFromOrigen()
    {
        // Assigning sharedMesh makes both filters use the same Mesh object.
        MiMeshfilter.sharedMesh = MeshOrigen.sharedMesh;
        MimeshRenderer.materials = MeshRendererOrigen.materials;
    }

    public void init (CintaMain_MeshEditor CanvasExtrudeOrigen, MeshFilter MeshOrigen, MeshRenderer MeshRendererOrigen)
    {
        this.CanvasExtrudeOrigen = CanvasExtrudeOrigen;
        this.MeshOrigen = MeshOrigen;
        this.MeshRendererOrigen = MeshRendererOrigen;
    }
}
