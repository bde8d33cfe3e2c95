/*
 * Shows or hides the MeshRenderer of a UV paint overlay, choosing at Start from the global
 * ShowPaintUVs flag; the renderer is fetched from the same GameObject on first use.
 */
using UnityEngine;

public class PaintUVMesh_Controller : MonoBehaviour
{
    public MeshRenderer MeshRenderer;

    // Start is called before the first frame update
    void Start()
    {
        if (pb_ObjectExtensions.ShowPaintUVs)
        {
            this.Show();
        }
        else
        {
            this.Hide();
        }
    }

    public void Show()
    {
        if(MeshRenderer== null)
            MeshRenderer = GetComponent<MeshRenderer>();

        MeshRenderer.enabled = true;
    }

    public void Hide()
    {
        if (MeshRenderer == null)
            MeshRenderer = GetComponent<MeshRenderer>();

        MeshRenderer.enabled = false;
    }

    internal void destroy()
    {
        // Removes the whole overlay GameObject, not only this component.
        Destroy(this.gameObject);
    }
}
