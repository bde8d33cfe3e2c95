/*
 * Wraps a scrollbar in a hover panel: Init records the bar's full size and shrinks its thickness
 * to SizeScrollBarMinimizada. Pointer entry restores the full size and pointer exit shrinks it
 * again. Both stop the owning controller's glide through CancelScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ScrollViewSmooth_ScrollBarPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public RectTransform ScrollBar;
    public bool Vertical = true;
    public int SizeScrollBarMinimizada = 10;
    public Vector2 SizeMaximizado;
    public ScrollViewSmoothWhelMousePTWController Padre;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Must run before the panel is sized, since CrearPanelScrollBar reads SizeMaximizado right
    /// after; vertical bars shrink in width, horizontal ones in height, e.g. 20x300 with minimum 10
    /// becomes 10x300.
    /// </summary>
    internal void Init(ScrollViewSmoothWhelMousePTWController Padre, RectTransform Scrollbar, bool Vertical, int SizeScrollBarMinimizada)
    {
        this.SizeScrollBarMinimizada = SizeScrollBarMinimizada;
        this.Padre = Padre;
        this.Vertical = Vertical;
        ScrollBar = Scrollbar;
        SizeMaximizado = Scrollbar.sizeDelta;
        Scrollbar.sizeDelta = Vertical ? new Vector2(SizeScrollBarMinimizada, Scrollbar.sizeDelta.y) : new Vector2(Scrollbar.sizeDelta.x, SizeScrollBarMinimizada);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        ScrollBar.sizeDelta = SizeMaximizado;
        Padre.CancelScroll();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ScrollBar.sizeDelta = Vertical ? new Vector2(SizeScrollBarMinimizada, ScrollBar.sizeDelta.y) : new Vector2(ScrollBar.sizeDelta.x, SizeScrollBarMinimizada);
        Padre.CancelScroll();
    }
}
