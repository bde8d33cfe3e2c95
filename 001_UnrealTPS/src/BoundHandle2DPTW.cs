/*
 * Implements a draggable handle for resizing a 2D bounding box in the editor canvas. Unity's event
 * system calls OnPointerDown, OnBeginDrag, OnDrag and OnEndDrag in that order. OnBeginDrag raises
 * BeforeDragSize so a listener can veto the gesture through CancelDrag. OnDrag turns pointer
 * movement into a delta in the handle's local axes, limits it to one axis according to
 * BoundHandleDesplazamiento, and raises Dragging. OnEndDrag puts the handle back under its saved
 * parent and raises AfterDragSize. Init must run before any pointer event, because it supplies the
 * zoom controller and canvas and caches MyRect, which the drag methods use.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoundHandle2DPTW : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    [HideInInspector]
    public RectTransform MyRect;
    public GameObject Candado;
    private CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW;
    private Canvas Canvas;
    public Transform Mover;

    /// <summary>
    /// Listeners set Cancel to true to veto the drag. The argument is the CancelDrag field itself,
    /// so a veto also makes OnDrag and OnEndDrag do nothing for the rest of that gesture.
    /// </summary>
    public delegate void BeforeDragDelegado(BoundHandle2DPTW Handle, ref bool Cancel);
    public event BeforeDragDelegado BeforeDragSize;

    public delegate void AfterDragDelegado(BoundHandle2DPTW Handle);
    public event AfterDragDelegado AfterDragSize;

    public event Drag Dragging;

    /// <summary>
    /// Delta is in the handle's local axes and is already limited to the allowed axis.
    /// originalLocalPointerPosition is the pointer position inside the root 2D canvas rect, taken
    /// at this drag event.
    /// </summary>
    public delegate void Drag(BoundHandle2DPTW Handle, Vector2 Delta, PointerEventData evendata, Vector2 originalLocalPointerPosition);




    /// <summary>
    /// OnPointerDown writes this relative to the handle's own rect, and each OnDrag then overwrites
    /// it relative to the root canvas rect. Dragging listeners therefore always receive the
    /// canvas-space value.
    /// </summary>
    Vector2 originalLocalPointerPosition;

    public BoundHandleType Tipo;
    public BoundHandleDesplazamiento BoundHandleDesplazamiento;

    public Transform PadreOriginal;
    Rect2DAsset RectAsset;

    /// <summary>
    /// This is reset to false at the start of each drag. While it is true, drag and end-of-drag
    /// work is skipped.
    /// </summary>
    public bool CancelDrag;
    /// <summary>
    /// Caches the controller, the canvas and this handle's RectTransform. OnDrag reads the
    /// controller's zoom and camera, and OnBeginDrag and OnEndDrag use MyRect.
    /// </summary>
    public void Init(CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW, Canvas Canvas, Rect2DAsset RectAsset)
    {
        this.CanvasTransfomrsControllerPTW = CanvasTransfomrsControllerPTW;
        this.Canvas = Canvas;
        MyRect = GetComponent<RectTransform>();
        this.RectAsset = RectAsset;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!CancelDrag)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(SIX2D.Canvas2D.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out originalLocalPointerPosition);
            Corrector = 1 - CanvasTransfomrsControllerPTW.Zoom / 100;
            if (Corrector < 0.7f)
                Corrector = 0.7f;



            float Zoomt = (1 - CanvasTransfomrsControllerPTW.Zoom / 100) * Corrector;


            Vector2 Delta = eventData.delta / (Canvas.scaleFactor * Zoomt);
            // The delta that is actually sent scales with the edit camera's field of view. At 40
            // degrees the factor is 0.08 and at 60 degrees it is 0.12. Any value above 80 is fixed
            // at 0.5 instead of the formula's result.
            Corrector = CanvasTransfomrsControllerPTW.CamaraEditar2D.fieldOfView * 0.08f / 40;
            if (CanvasTransfomrsControllerPTW.CamaraEditar2D.fieldOfView > 80)
            {
                Corrector = 0.5f;
            }

            // Converts the scaled screen delta into the handle's local axes, which removes the
            // handle's rotation and scale before the axis limit below is applied.
            Delta = MyRect.InverseTransformVector(eventData.delta * Corrector);

            // X and Y zero the other component, so the handle moves along a single local axis.
            // Free and any other value pass the delta through unchanged.
            switch (BoundHandleDesplazamiento)
            {
                case BoundHandleDesplazamiento.Free:
                    {
                        Delta = Delta;
                        break;
                    }

                case BoundHandleDesplazamiento.X:
                    {
                        Delta = new Vector2(Delta.x, 0);
                        break;
                    }
                case BoundHandleDesplazamiento.Y:
                    {
                        Delta = new Vector2(0, Delta.y);
                        break;
                    }
                default:
                    Delta = Delta;
                    break;
            }

            Dragging?.Invoke(this, Delta, eventData, originalLocalPointerPosition);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        CancelDrag = false;
        // Listeners may set CancelDrag here. The parent is recorded only when the drag goes ahead.
        BeforeDragSize?.Invoke(this, ref CancelDrag);
        if (!CancelDrag)
        {
            // Saved so that OnEndDrag can reattach the handle to the same parent.
            PadreOriginal = MyRect.transform.parent;
        }

    }
    /// <summary>
    /// Desparenta de todos y avisa de AfterDrag, deberia ser el ultimo en llamarse
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!CancelDrag)
        {
            MyRect.transform.parent = PadreOriginal;
            AfterDragSize?.Invoke(this);
        }
    }

    public void OnPointerDown(PointerEventData data)
    {

        // Stores the press point in the handle's own rect. The first OnDrag replaces it with a
        // point in the canvas rect.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(MyRect, data.position, data.pressEventCamera, out originalLocalPointerPosition);
    }

    /// <summary>
    /// OnDrag uses this as scratch space, so any value set in the Inspector is overwritten on the
    /// first drag.
    /// </summary>
    public float Corrector = 1f;
    public float Corrector1 = 0.01f;

    /// <summary>
    /// Splits a zoom scale between the handle and its Mover child: per corner, one axis is scaled
    /// on the handle and the other on Mover, and z always goes to Mover. Nothing happens when there
    /// is no Mover. For ButtonRigth the second pair of assignments replaces the first, which leaves
    /// the same split as TopLeft.
    /// </summary>
    internal void ZoomChange(Vector3 localScale)
    {
        if (Mover != null)
        {
            switch (Tipo)
            {
                case BoundHandleType.TopLeft:
                    {
                        transform.localScale = new Vector3(localScale.x, 1, 1);
                        Mover.localScale = new Vector3(1, localScale.y, localScale.z);

                        break;
                    }
                case BoundHandleType.TopRigth:
                    {
                        transform.localScale = new Vector3(1, localScale.y, 1);
                        Mover.localScale = new Vector3(localScale.x, 1, localScale.z);

                        break;
                    }
                case BoundHandleType.ButtonRigth:
                    {
                        transform.localScale = new Vector3(1, localScale.y, 1);
                        Mover.localScale = new Vector3(localScale.x, 1, localScale.z);

                        transform.localScale = new Vector3(localScale.x, 1, 1);
                        Mover.localScale = new Vector3(1, localScale.y, localScale.z);

                        break;
                    }
                case BoundHandleType.ButtonLeft:
                    {
                        transform.localScale = new Vector3(1, localScale.y, 1);
                        Mover.localScale = new Vector3(localScale.x, 1, localScale.z);

                        break;
                    }
                default:
                    break;
            }
        }
    }
}
