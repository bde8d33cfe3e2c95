/*
 * Runs the tree view's Awake and Start by hand on the first Show only, then activates this object
 * every time.
 */
using UnityEngine;

public class CanvasEditorController : MonoBehaviour
{
    public VTreeView_LayersAssetMeshNew2D TreeView;

    bool Inicializado = false;
    public void Show()
    {
        if (!Inicializado)
        {
            TreeView.Awake();
            TreeView.Start();
            Inicializado = true;
        }
        gameObject.SetActive(true);
    }
}
