/*
 * Drags a UI panel with the pointer and keeps it inside a bounding rectangle. Pointer-down records
 * the panel's local position and the pointer's position in PanelLimitesDrag's local space. Each
 * drag event converts the pointer into that same space, moves the panel by its offset from the
 * recorded point, then clamps it with ClampToWindow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class DragBarPhotoShop : MonoBehaviour,

IDragHandler,
IEndDragHandler,
IBeginDragHandler,
IPointerDownHandler
{
    public RectTransform panel;

    public Image FondoBlur;

    public Vector3 LocalPositionAntesResizeGUI_Porcentaje;
    public bool HacervisibleDespuesdeResize;

    public RectTransform DragBarLimit;
    public RectTransform PanelLimitesDrag;

    public Camera Camara;

    public bool LimitaraPanelLimitesDrag = true;

    private Vector2 originalLocalPointerPosition;
    private Vector3 originalPanelLocalPosition;
    private RectTransform panelRectTransform;



    public void OnEndDrag(PointerEventData data)
    {
    }

    public void OnBeginDrag(PointerEventData data)
    {

    }

    /// <summary>
    /// Awake runs before any pointer event, so the panel reference and the DragBarLimit fallback
    /// are ready when OnPointerDown reads them.
    /// </summary>
    void Awake()
    {
        panelRectTransform = panel;

        if (DragBarLimit ==null)
        {
            DragBarLimit = panelRectTransform;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        originalPanelLocalPosition = panelRectTransform.localPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(PanelLimitesDrag, data.position, Camara, out originalLocalPointerPosition);
    }

    public void OnEnable()
    {

    }
    /// <summary>
    /// The offset is measured from the pointer-down point rather than summed per event, so the
    /// panel does not drift. Example: down at (10, 20), now at (40, 5), panel starting at (0, 0)
    /// moves to (30, -15).
    /// </summary>
    public void OnDrag(PointerEventData data)
    {
        if (panelRectTransform == null || PanelLimitesDrag== null)
        {
            return;
        }

        Vector2 localPointerPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(PanelLimitesDrag, data.position,Camara, out localPointerPosition))
        {
            Vector3 offsetToOriginal = localPointerPosition - originalLocalPointerPosition;
            panelRectTransform.localPosition = originalPanelLocalPosition + offsetToOriginal;
        }

        ClampToWindow();
    }

  




    /// <summary>
    /// The limits keep the panel's rect inside PanelLimitesDrag's rect, except that the bottom
    /// limit uses DragBarLimit's lower edge. Example: limit min (-500, -300), panel min x -100, bar
    /// min y -20 gives a minimum position of (-400, -280).
    /// </summary>
    public void ClampToWindow()
    {
        if (!LimitaraPanelLimitesDrag)
            return;
        Vector3 pos = panelRectTransform.localPosition;

        Vector3 minPosition = PanelLimitesDrag.rect.min-new Vector2(panelRectTransform.rect.min.x,DragBarLimit.rect.min.y);
        Vector3 maxPosition = PanelLimitesDrag.rect.max-new Vector2(panelRectTransform.rect.max.x,panelRectTransform.rect.max.y);

        pos.x = Mathf.Clamp(panelRectTransform.localPosition.x, minPosition.x, maxPosition.x);
        pos.y = Mathf.Clamp(panelRectTransform.localPosition.y, minPosition.y, maxPosition.y);

        panelRectTransform.localPosition = pos;
    }



}
