/*
 * Lists active paths as PathActivoItemController rows cloned from a template, and reuses rows.
 * Hide disposes all rows and marks the list not visible, and CursorGeneralPanel reads visible to
 * size itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelPathsActivos : MonoBehaviour
{
    public List<PathActivoItemController> Items = new List<PathActivoItemController>();
    public PathActivoItemController PathActivoItem;
    public CursorGeneralPanel CursorGeneralController;
    public bool visible;
    internal void Add(PathGameObject path)
    {
        path = path.PathAssetFollow;
        // Paths are first mapped to PathAssetFollow. A row already showing this path, or a
        // disposed one whose Path was set to null, is reused before a new row is cloned.
        PathActivoItemController pathActivoItem = Items.Find(e => e.Path == null || e.Path == path);
        if (pathActivoItem == null)
        {
            pathActivoItem = Instantiate(PathActivoItem.gameObject, PathActivoItem.gameObject.transform.parent).GetComponent<PathActivoItemController>();
            pathActivoItem.Init(path);
            Items.Add(pathActivoItem);
        }
        else
        {
            pathActivoItem.Init(path);
        }
        CursorGeneralController.UpdateSize();
        visible = true;

    }

    internal void Hide()
    {
        visible = false;
        for (int i = Items.Count, j = 0; j < i; j++)
        {
            Items[j].Dispose();
        }
    }

    internal void Refresh()
    {
        for (int i = Items.Count, j = 0; j < i; j++)
        {
            Items[j].UpdateTimesCaptions();
        }
    }
}
