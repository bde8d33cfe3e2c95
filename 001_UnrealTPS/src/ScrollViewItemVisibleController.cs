/*
 * Per-item companion for the smooth scroll controller. The controller finds it on Content's direct
 * children and calls init. It then calls UpdateVisible with the viewport's world X and Y ranges
 * and the scroll axis.
 */
using UnityEngine;
using UnityEngine.UI;
using Battlehub.UIControlsPTW;



public class ScrollViewItemVisibleController : MonoBehaviour
{
    public Battlehub.UIControlsPTW.TreeViewItem ItemContainer;
    public GameObject Contenedor;
    public Toggle Toggle;
    public Vector3[] v;
    public Vector2 ViewPortWorldCorners_Ys, ViewPortWorldCorners_Xs;
    ScrollViewSmoothWhelMousePTWController Padre;
    RectTransform Rect;

    internal void init(ScrollViewSmoothWhelMousePTWController ScrollViewSmoothWhelMousePTWController)
    {
        Padre = ScrollViewSmoothWhelMousePTWController;
        v = new Vector3[4];
        Rect = GetComponent<RectTransform>();
    }
    internal void UpdateVisible(Vector2 Xs, Vector2 Ys,bool Vertical)
    {
         

    }

}
