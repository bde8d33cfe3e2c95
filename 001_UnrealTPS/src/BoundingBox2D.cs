/*
 * Draws and drives the editing gizmo for one Rect2DAsset on the 2D canvas. It mirrors the asset's
 * rect, shows anchor lock icons, and turns drags on its corner handles, body, pivot marker and
 * rotation control into changes on the asset. Init links the gizmo to the asset and the zoom
 * controller, copies the geometry through Refresh, and subscribes to each handle and line. Show
 * and Hide toggle the Gizmos child, whose visibility is also the selection state. Body and angle
 * drags go to Canvas2DController's multi-selection methods, while handle drags resize MyRect here
 * and push the result to the asset. Each gesture starts with a call that can veto it through
 * CancelDrag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoundingBox2D : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Lock icons for the anchor points. RefreshAnchors indexes them from 0 to 8, so at least nine
    /// entries are needed.
    /// </summary>
    public GameObject[] Candados;
    /// <summary>
    /// Holds the parent asset's lock icons. It is null when the asset has no parent or the parent
    /// has no bounding box, and InitCandadosPadre sets it.
    /// </summary>
    public GameObject[] CandadosPadre;
    /// <summary>
    /// Running size and position baseline for BoundingBox2D_Dragging_SIX3D. Awake captures it, and
    /// each step of that method advances it.
    /// </summary>
    private Vector2 originalSizeDelta;
    private Vector2 originalanchoredPosition;
    internal Vector2 anchoredPosition
    {
        get
        {
            return MyRect.anchoredPosition;
        }
    }


    internal Vector2 sizeDelta
    {
        get
        {
            return MyRect.sizeDelta;
        }
    }
    /// <summary>
    /// Handles and Lines are paired by index. InitHandles and ZoomChange loop over Handles.Count
    /// and read Lines with the same counter, so Lines must hold at least as many entries as
    /// Handles.
    /// </summary>
    public List<BoundHandle2DPTW> Handles = new List<BoundHandle2DPTW>();
    public List<Transform> MoverHandles = new List<Transform>();
    public List<BoundHandle2DPTW> Lines = new List<BoundHandle2DPTW>();
    public delegate void MeDelegate(BoundingBox2D me);
    public event MeDelegate ShowEvent;
    public event MeDelegate HideEvent;
    public delegate void ChangeDelegate(Rect2DAsset Rect2DAsset);
    public event ChangeDelegate ChangePivot;
    public event ChangeDelegate ChangeSize;
    public event ChangeDelegate ChangePos;
    public event ChangeDelegate ChangeRotation;

    public GameObject Gizmos;

    public Rect2DAsset RectAsset;
    [HideInInspector]
    public RectTransform MyRect;
    public RectTransform MyRectGizmos;
    public RectTransform Pivot;


    private Canvas Canvas;
    private Canvas2DController Canvas2DController;
    private CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW;

    public UnityEngine.UI.Image Imagen;


    public bool HandlesInicializados;

    public bool CancelDrag;

    public Vector2 newpivot = new Vector2(0, 1);

    public int ID;
    /// <summary>
    /// BeforeComprobarAlingObjetos saves this anchor and AfterComprobarAlingObjetos restores it, so
    /// the two calls must come in pairs.
    /// </summary>
    private Vector2 Anchor;
    /// <summary>
    /// The position before the last UpdateDragDelta. UndoUpdateDelta uses it to revert that single
    /// step on either axis.
    /// </summary>
    private Vector2 MyrecAnchorePosition0;
    public float Corrector = 1f;
    /// <summary>
    /// The asset's parent, saved before Refresh or OnBeginDragPivot detaches the asset and used to
    /// reattach it afterwards.
    /// </summary>
    public Transform PadreRectAsset;
    private bool Inicializado;


    /// <summary>
    /// Guarded by Inicializado because Init also calls this directly. The setup therefore runs
    /// once, whether Unity or Init gets there first. It hides the gizmo and records the starting
    /// size and position for BoundingBox2D_Dragging_SIX3D.
    /// </summary>
    private void Awake()
    {
        if (!Inicializado)
        {
            MyRect = GetComponent<RectTransform>();
            Inicializado = true;
            Gizmos.SetActive(false);

            MyRectGizmos = Gizmos.GetComponent<RectTransform>();
            ID = gameObject.GetInstanceID();

            originalSizeDelta = MyRect.sizeDelta;
            originalanchoredPosition = MyRect.anchoredPosition;
        }
    }


    /// <summary>
    /// True only when Gizmos and all of its parents are active.
    /// </summary>
    public bool Seleccionado { get { return (Gizmos.activeInHierarchy); } }
    /// <summary>
    /// Show runs before the controller and Canvas2DController fields are stored, so it relies on
    /// the controller passed in. Refresh needs Canvas2DController, so it comes after those fields
    /// are set. Handles are wired last, and only on the first call, because HandlesInicializados
    /// blocks later calls.
    /// </summary>
    public void Init(Rect2DAsset Rect, CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW, bool Activar)
    {
        Awake();
        RectAsset = Rect;
        if (Activar)
        {
            Show(CanvasTransfomrsControllerPTW);//Los muestra
            gameObject.SetActive(true);
        }

        InitCandadosPadre();

        gameObject.name = Rect.name + "_2DBB";
        this.CanvasTransfomrsControllerPTW = CanvasTransfomrsControllerPTW;
        Canvas = CanvasTransfomrsControllerPTW.Canvas2D.Canvas2D;
        Canvas2DController = Canvas.GetComponentInChildren<Canvas2DController>();

        Refresh();
        Refresh();




        InitHandles(true);
    }
    public void InitCandadosPadre()
    {
        // Cleared first so that, after a reparent to a parent without a box, the field ends up
        // null rather than keeping the old parent's locks.
        CandadosPadre = null;
        if (RectAsset.Padre != null)
        {
            BoundingBox2D BB = RectAsset.Padre.BoundingBox;
            if (BB != null)
            {
                CandadosPadre = RectAsset.Padre.BoundingBox.Candados;
            }
        }
    }

    public void UpdateCandadosPadre()
    {
        if (CandadosPadre != null)
        {
            List<Vector2> candadosdesbloqueados = new List<Vector2>();
            int l = CandadosPadre.Length;
            for (int i = 0; i < l; i++)
            {
                Vector2 pos = CandadosPadre[i].transform.position;
            }
        }
    }

    /// <summary>
    /// Scales the handles, lines and mover handles by (25 + zoom) / 25. A zoom of 0 keeps scale 1,
    /// 25 doubles it, and -12.5 halves it. Each line receives the same vector through its own
    /// ZoomChange, which splits it between the line and its mover.
    /// </summary>
    internal void ZoomChange(float zoom)
    {
        Vector3 v3 = new Vector3(1, 1, 1) * (25 + zoom) / 25;
        int l = Handles.Count;
        for (int i = 0; i < l; i++)
        {
            Handles[i].transform.localScale = v3;
            Lines[i].ZoomChange(v3);
        }

        l = MoverHandles.Count;
        for (int i = 0; i < l; i++)
        {
            MoverHandles[i].localScale = v3;
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// Returns the asset rect's four corners in the edit camera's screen pixels, following any
    /// rotation. The order is the one GetLocalCorners uses: bottom-left, top-left, top-right,
    /// bottom-right.
    /// </summary>
    public Vector3[] EsquinasConRotacion()
    {
        Vector3[] corners = new Vector3[4];
        RectAsset.MyRect.GetLocalCorners(corners);
        int l = corners.Length;
        for (int i = 0; i < l; i++)
        {
            corners[i] = RectTransformUtility.WorldToScreenPoint(Canvas2DController.CamaraEditar2D, RectAsset.MyRect.localToWorldMatrix.MultiplyPoint3x4(corners[i]));
        }
        return corners;
    }
    /// <summary>
    /// Copies the asset's rect and rotation onto the gizmo, places the pivot marker, stores the
    /// pivot in the asset data and updates the lock icons. The asset is detached with
    /// ResetParentINT during the copy and reattached with SetParentINT afterwards, so callers get
    /// it back under the same parent.
    /// </summary>
    public void Refresh()
    {
        PadreRectAsset = RectAsset.transform.parent;
        RectAsset.ResetParentINT();


        Vector3[] corners = new Vector3[4];
        RectAsset.MyRect.GetLocalCorners(corners);
        int l = corners.Length;
        // Without an edit camera, the rect and rotation copy is skipped, but the pivot marker,
        // pivot data and anchors are still updated.
        if (Canvas2DController.CamaraEditar2D != null)
        {
            float maxY = float.MinValue,
                minY = float.MaxValue,
                maxX = float.MinValue,
                minX = float.MaxValue;

            for (int i = 0; i < l; i++)
            {
                corners[i] = RectTransformUtility.WorldToScreenPoint(Canvas2DController.CamaraEditar2D, RectAsset.MyRect.localToWorldMatrix.MultiplyPoint3x4(corners[i]));


                maxY = corners[i].y > maxY ? corners[i].y : maxY;
                minY = corners[i].y < minY ? corners[i].y : minY;

                maxX = corners[i].x > maxX ? corners[i].x : maxX;
                minX = corners[i].x < minX ? corners[i].x : minX;
            }
            MyRect.CopyFrom(RectAsset.MyRect);
            MyRect.localEulerAngles = RectAsset.transform.localEulerAngles;
        }
        // The marker is placed from the gizmo's pivot after the copy, so it matches the asset's
        // pivot.
        Pivot.anchoredPosition = MyRect.Pivot2Position();


        RectAsset.SetParentINT(PadreRectAsset);
        RectAsset.Rect2DAssetData.Pivot = MyRect.pivot;
        RefreshAnchors();
    }

    /// <summary>
    /// Only the first call does anything, because HandlesInicializados is set immediately.
    /// Inicializar then decides whether the three events of each handle and its paired line are
    /// subscribed or removed.
    /// </summary>
    public void InitHandles(bool Inicializar)
    {
        if (!HandlesInicializados)
        {
            HandlesInicializados = true;
            int l = Handles.Count;
            for (int i = 0; i < l; i++)
            {
                Handles[i].Init(CanvasTransfomrsControllerPTW, Canvas, RectAsset);
                if (Inicializar)
                {
                    Handles[i].Dragging += BoundingBox2D_Dragging;
                    Handles[i].BeforeDragSize += BoundingBox2D_BeforeDragSize;
                    Handles[i].AfterDragSize += BoundingBox2D_AfterDragSize;
                }
                else
                {
                    Handles[i].Dragging -= BoundingBox2D_Dragging;
                    Handles[i].BeforeDragSize -= BoundingBox2D_BeforeDragSize;
                    Handles[i].AfterDragSize -= BoundingBox2D_AfterDragSize;

                }

                Lines[i].Init(CanvasTransfomrsControllerPTW, Canvas, RectAsset);
                if (Inicializar)
                {
                    Lines[i].Dragging += BoundingBox2D_Dragging;
                    Lines[i].BeforeDragSize += BoundingBox2D_BeforeDragSize;
                    Lines[i].AfterDragSize += BoundingBox2D_AfterDragSize;
                }
                else
                {
                    Lines[i].Dragging -= BoundingBox2D_Dragging;
                    Lines[i].BeforeDragSize -= BoundingBox2D_BeforeDragSize;
                    Lines[i].AfterDragSize -= BoundingBox2D_AfterDragSize;

                }
            }
        }
    }
    internal void SetEdit2D(bool valor)
    {
    }

    /// <summary>
    /// Reentrancy guard: if a HideEvent listener calls Hide again, that call returns at once.
    /// </summary>
    bool Ocultando;
    internal void Hide()
    {
        if (!Ocultando)
        {
            Ocultando = true;

            // Any exception from hiding or from HideEvent listeners is caught and dropped, so
            // Ocultando is always cleared afterwards.
            try
            {
                HideInt();

                HideEvent?.Invoke(this);
            }
            catch (System.Exception)
            {
            }
            Ocultando = false;
        }
    }

    /// <summary>
    /// Hides the gizmo and deselects the asset. For a text asset with a linked text, it calls
    /// PanelLinkadoSeleccionadoPadre with false on the linked text. It then asks Canvas2DController
    /// to hide the option forms for this asset type.
    /// </summary>
    private void HideInt()
    {
        Gizmos.SetActive(false);
        Imagen.raycastTarget = false;
        RectAsset.Desseleccionado();
        switch (RectAsset.Rect2DAssetData.TipoRect2DAsset)
        {
            case TipoRect2DAsset.Text:
                // The cast relies on Text-typed assets being Asset2DText; any other object throws
                // InvalidCastException.
                Asset2DText Asset2Text = (Asset2DText)RectAsset;
                int indice = 0;
                if (Asset2Text.LinkedAsset2DText != null)
                {
                    Asset2Text.LinkedAsset2DText.PanelLinkadoSeleccionadoPadre(false, ref indice);
                }
                break;
            case TipoRect2DAsset.Image:
                break;
            case TipoRect2DAsset.boton:
                break;
            case TipoRect2DAsset.DropDown:
                break;
            default:
                Debug.LogError("Default Hide!!!" + RectAsset.Rect2DAssetData.TipoRect2DAsset);
                break;
        }
        if (Canvas2DController != null)
        {
            Canvas2DController.FormulariosOpcionesOcultar(RectAsset.Rect2DAssetData.TipoRect2DAsset);
        }
    }
    /// <summary>
    /// Hides and deactivates the box without raising HideEvent. Exceptions are caught and dropped.
    /// </summary>
    internal void Dispose()
    {
        try
        {
            HideInt();
            this.gameObject.SetActive(false);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Each known asset type raises ShowEvent. A text asset with a linked text also calls
    /// PanelLinkadoSeleccionadoPadre with true on it. Unknown types only log an error. Anchors and
    /// zoom scaling are then refreshed using the controller argument.
    /// </summary>
    internal void Show(CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW)
    {
        Gizmos.SetActive(true);
        Imagen.raycastTarget = false;

        switch (RectAsset.Rect2DAssetData.TipoRect2DAsset)
        {
            case TipoRect2DAsset.Image:
                ShowEvent?.Invoke(this);
                break;
            case TipoRect2DAsset.Text:
                ShowEvent?.Invoke(this);

                Asset2DText Asset2Text = (Asset2DText)RectAsset;
                int indice = 0;
                if (Asset2Text.LinkedAsset2DText != null)
                {
                    Asset2Text.LinkedAsset2DText.PanelLinkadoSeleccionadoPadre(true, ref indice);
                }
                break;
            case TipoRect2DAsset.boton:
                ShowEvent?.Invoke(this);
                break;
            case TipoRect2DAsset.DropDown:
                ShowEvent?.Invoke(this);
                break;
            default:
                Debug.LogError("Tipo no definido!!!");
                break;

        }


        RefreshAnchors();
        ZoomChange(CanvasTransfomrsControllerPTW.Zoom);
    }
    /// <summary>
    /// Turns every lock off, then turns on the ones for the current AnchorType. For example,
    /// Anchor_3 lights locks 0 and 2, Anchor_13 lights 1 and 7, and Anchor_15 lights 0, 2, 6 and 8.
    /// Any other value leaves all locks off.
    /// </summary>
    public void RefreshAnchors()
    {
        int l = Candados.Length;
        for (int i = 0; i < l; i++)
        {
            Candados[i].SetActive(false);
        }
        // The pivot marker is shown whatever the anchor type is.
        Pivot.gameObject.SetActive(true);
        switch (RectAsset.Rect2DAssetData.AnchorType)
        {
            case AnchorType.Anchor_0:
                {
                    Candados[0].SetActive(true);
                    break;
                }
            case AnchorType.Anchor_1:
                {
                    Candados[1].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_2:
                {
                    Candados[2].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_3:
                {
                    Candados[0].SetActive(true);
                    Candados[2].SetActive(true);
                    break;
                }
            case AnchorType.Anchor_4:
                {
                    Candados[3].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_5:
                {
                    Candados[4].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_6:
                {
                    Candados[5].SetActive(true);

                    break;
                }

            case AnchorType.Anchor_7:
                {
                    Candados[3].SetActive(true);
                    Candados[5].SetActive(true);
                    break;
                }
            case AnchorType.Anchor_8:
                {
                    Candados[6].SetActive(true);


                    break;
                }
            case AnchorType.Anchor_9:
                {
                    Candados[7].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_10:
                {
                    Candados[8].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_11:
                {
                    Candados[6].SetActive(true);
                    Candados[8].SetActive(true);
                    break;
                }
            case AnchorType.Anchor_12:
                {
                    Candados[0].SetActive(true);
                    Candados[6].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_13:
                {
                    Candados[1].SetActive(true);
                    Candados[7].SetActive(true);

                    break;
                }
            case AnchorType.Anchor_14:
                {
                    Candados[2].SetActive(true);
                    Candados[8].SetActive(true);
                    break;
                }
            case AnchorType.Anchor_15:
                {
                    Candados[0].SetActive(true);
                    Candados[2].SetActive(true);
                    Candados[6].SetActive(true);
                    Candados[8].SetActive(true);
                    break;
                }

            //Fin de anclas con 16 posibilidades


            default:
                break;
        }
    }

    private void OnRenderObject()
    {
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// A finished handle drag lets the asset run its own end-of-resize step.
    /// </summary>
    void BoundingBox2D_AfterDragSize(BoundHandle2DPTW Handle)
    {
        RectAsset.AfterDragSize();
    }

    /// <summary>
    /// Lets the asset veto a resize. Cancel is the handle's CancelDrag, so a veto stops that
    /// handle's drag.
    /// </summary>
    void BoundingBox2D_BeforeDragSize(BoundHandle2DPTW Handle, ref bool Cancel)
    {
        RectAsset.BeginSize(ref Cancel);
    }
    /// <summary>
    /// Resizes the gizmo from the pointer's offset from a given press point, measured in MyRect's
    /// local space, using originalSizeDelta and originalanchoredPosition as the running baseline.
    /// For TopRigth, an offset of (10, 5) adds 10 to the width and 5 to the height and raises
    /// anchoredPosition.y by 5. Only the gizmo's RectTransform changes here.
    /// </summary>
    public void BoundingBox2D_Dragging_SIX3D(BoundHandle2DPTW Handle, Vector2 Delta, PointerEventData data, Vector2 originalLocalPointerPosition)
    {
        RectTransform rectTransform = MyRect;
        if (rectTransform == null) return;


        Vector2 localPointerPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out localPointerPosition);
        Vector3 offsetToOriginal = localPointerPosition - originalLocalPointerPosition;

        switch (Handle.Tipo)
        {
            case BoundHandleType.TopLeft:
                {
                    rectTransform.anchoredPosition = originalanchoredPosition + new Vector2(offsetToOriginal.x, offsetToOriginal.y);
                    rectTransform.sizeDelta = new Vector2(originalSizeDelta.x - offsetToOriginal.x, originalSizeDelta.y + offsetToOriginal.y);
                    originalanchoredPosition = rectTransform.anchoredPosition;
                    originalSizeDelta = rectTransform.sizeDelta;
                    break;
                }
            case BoundHandleType.TopRigth:
                {
                    rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, originalanchoredPosition.y + offsetToOriginal.y);
                    rectTransform.sizeDelta = new Vector2(originalSizeDelta.x + offsetToOriginal.x, originalSizeDelta.y + offsetToOriginal.y);
                    originalSizeDelta = rectTransform.sizeDelta;
                    originalanchoredPosition = rectTransform.anchoredPosition;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out originalLocalPointerPosition);
                    break;
                }
            case BoundHandleType.ButtonLeft:
                {
                    rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + offsetToOriginal.x, rectTransform.anchoredPosition.y);
                    rectTransform.sizeDelta = new Vector2(originalSizeDelta.x - offsetToOriginal.x, originalSizeDelta.y - offsetToOriginal.y);
                    originalanchoredPosition = rectTransform.anchoredPosition;
                    originalSizeDelta = rectTransform.sizeDelta;
                    originalanchoredPosition = rectTransform.anchoredPosition;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out originalLocalPointerPosition);
                    break;
                }
            case BoundHandleType.ButtonRigth:
                {
                    rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y);
                    rectTransform.sizeDelta = new Vector2(originalSizeDelta.x + offsetToOriginal.x, originalSizeDelta.y - offsetToOriginal.y);
                    originalanchoredPosition = rectTransform.anchoredPosition;
                    originalSizeDelta = rectTransform.sizeDelta;
                    originalanchoredPosition = rectTransform.anchoredPosition;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, data.position, data.pressEventCamera, out originalLocalPointerPosition);
                    break;
                }
        }
    }

    /// <summary>
    /// Resizes from the dragged corner. The pivot is first set to the opposite corner, and Unity
    /// grows sizeDelta around the pivot. For TopLeft the pivot becomes (1, 0), and a delta of (-10,
    /// 5) adds 10 to the width and 5 to the height. The original pivot is then restored, the asset
    /// copies the new geometry, and Refresh re-syncs the gizmo, so ChangeSize fires on every drag
    /// step.
    /// </summary>
    private void BoundingBox2D_Dragging(BoundHandle2DPTW Handle, Vector2 Delta, PointerEventData data, Vector2 originalLocalPointerPosition)
    {
        Vector2 pivot = MyRect.pivot;
        switch (Handle.Tipo)
        {
            case BoundHandleType.TopLeft:
                MyRect.SetPivot(new Vector2(1, 0));
                MyRect.sizeDelta = new Vector2(MyRect.sizeDelta.x + -Delta.x, MyRect.sizeDelta.y + Delta.y);
                break;
            case BoundHandleType.TopRigth:
                MyRect.SetPivot(new Vector2(0, 0));
                MyRect.sizeDelta += Delta;
                break;
            case BoundHandleType.ButtonRigth:
                MyRect.SetPivot(new Vector2(0, 1));
                MyRect.sizeDelta += new Vector2(Delta.x, -Delta.y);
                break;
            case BoundHandleType.ButtonLeft:
                MyRect.SetPivot(new Vector2(1, 1));
                MyRect.sizeDelta -= Delta;
                break;
            default:
                break;

        }
        MyRect.SetPivot(pivot);
        RectAsset.UpdateFromBoundingBox();
        Refresh();
        ChangeSize?.Invoke(RectAsset);
    }

    /// <summary>
    /// The asset may veto the move. Otherwise the multi-selection drag starts with this box.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        CancelDrag = false;
        RectAsset.BeforeDrag(ref CancelDrag);
        if (!CancelDrag)
        {
            Canvas2DController.MultiOnOnBeginDrag(this);
        }

    }
    /// <summary>
    /// ChangePos is raised only for a drag that was not vetoed.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!CancelDrag)
        {
            Canvas2DController.MultiAfterDrag();
            ChangePos?.Invoke(RectAsset);
        }
    }

    /// <summary>
    /// The screen delta is divided by the canvas scale factor times a zoom term, then passed to
    /// Canvas2DController so the selected boxes move together. At Zoom 0 with scale factor 2, a
    /// 10-pixel move becomes 5 canvas units.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (!CancelDrag)
        {

            // Corrector is the same zoom term clamped to at least 0.7, and the divisor is the
            // product of the two.
            Corrector = 1 - CanvasTransfomrsControllerPTW.Zoom / 100;
            if (Corrector < 0.7f)
                Corrector = 0.7f;

            float zoomt = (1 - CanvasTransfomrsControllerPTW.Zoom / 100) * Corrector;

            Vector2 Delta = eventData.delta / (Canvas.scaleFactor * zoomt);
            Canvas2DController.MultiOnDrag(Delta);
        }
    }

    /// <summary>
    /// Moves only the pivot marker. OnEndDragPivot turns the marker's final position into the
    /// asset's pivot.
    /// </summary>
    public void OnDragPivot(PointerEventData eventData)
    {
        if (!CancelDrag)
        {
            Corrector = 1 - CanvasTransfomrsControllerPTW.Zoom / 100;
            if (Corrector < 0.7f)
                Corrector = 0.7f;

            float zoomt = (1 - CanvasTransfomrsControllerPTW.Zoom / 100) * Corrector;

            Vector2 Delta = eventData.delta / (Canvas.scaleFactor * zoomt);
            Pivot.anchoredPosition += Delta;
        }
    }
    /// <summary>
    /// Angle drags use the same veto and multi-selection start as body drags.
    /// </summary>
    public void OnBeginDragAngle(PointerEventData eventData)
    {
        CancelDrag = false;

        RectAsset.BeforeDrag(ref CancelDrag);
        if (!CancelDrag)
        {

            Canvas2DController.MultiOnOnBeginDrag(this);

        }



    }


    /// <summary>
    /// For the drag, the asset is detached from its parent and the pivot marker is moved under a
    /// shared static parent. OnEndDragPivot reverses both.
    /// </summary>
    public void OnBeginDragPivot(PointerEventData eventData)
    {

        CancelDrag = false;

        RectAsset.BeforeDrag(ref CancelDrag);
        if (!CancelDrag)
        {

            PadreRectAsset = RectAsset.transform.parent;
            RectAsset.ResetParentINT();
            Pivot.SetParent(Canvas2DController.BoundingBoxsParentsStatic.transform);
        }
    }

    /// <summary>
    /// ChangeRotation is raised only for a rotation that was not vetoed.
    /// </summary>
    public void OnEndDragAngle(PointerEventData eventData)
    {


        if (!CancelDrag)
        {

            Canvas2DController.MultiAfterDragAngle();

            ChangeRotation?.Invoke(RectAsset);
        }
    }



    public void OnEndDragPivot(PointerEventData eventData)
    {

        if (!CancelDrag)
        {
            // The marker is put back under the gizmo before its anchored position is converted
            // into a pivot value.
            Pivot.SetParent(Gizmos.transform);

            // The gizmo's anchors are read and reset, used to turn the marker position into a
            // normalised pivot, and then restored. That pivot is applied to the asset, which is
            // reattached to its saved parent and re-synced.
            AnchorType anchorType = MyRect.GetAnchorsMIMENIXMaxyMin();
            RectTransformExtensions.ResetAnchor(MyRect);
            Vector2 mypivot = MyRect.Position2Pivot(Pivot.anchoredPosition);

            RectTransformExtensions.SetAnchor(MyRect, anchorType);
            RectTransformExtensions.SetPivot(RectAsset.MyRect, mypivot);
            RectAsset.ChangePivotInt();

            RectAsset.SetParentINT(PadreRectAsset);
            Refresh();
            Refresh();
            ChangePivot?.Invoke(RectAsset);
        }
    }
    /// <summary>
    /// Scales the delta the same way as OnDrag and sends it to the multi-selection rotation.
    /// </summary>
    public void OnDragAngle(PointerEventData eventData)
    {
        if (!CancelDrag)
        {



            Corrector = 1 - CanvasTransfomrsControllerPTW.Zoom / 100;
            if (Corrector < 0.7f)
                Corrector = 0.7f;

            float zoomt = (1 - CanvasTransfomrsControllerPTW.Zoom / 100) * Corrector;

            Vector2 Delta = eventData.delta / (Canvas.scaleFactor * zoomt);
            Canvas2DController.MultiOnDragAngle(Delta);
        }
    }
    /// <summary>
    /// Applies only while this box is selected, so unselected boxes ignore the delta.
    /// </summary>
    public void UpdateDragAngleDelta(Vector2 Delta)
    {
        if (Gizmos.activeInHierarchy)
        {
            RectAsset.UpdateDragAngleDelta(Delta);
            Refresh();
        }
    }

    public void SetAngle(Vector3 Delta)
    {
        if (Gizmos.activeInHierarchy)
        {
            RectAsset.SetAngle(Delta);
            Refresh();
        }
    }

    /// <summary>
    /// Records the previous position first so that UndoUpdateDelta can revert this step per axis.
    /// Only the gizmo and the asset are updated here, with no Refresh.
    /// </summary>
    public void UpdateDragDelta(Vector2 Delta)
    {
        if (Gizmos.activeInHierarchy)
        {
            MyrecAnchorePosition0 = MyRect.anchoredPosition;
            MyRect.anchoredPosition += Delta;
            RectAsset.UpdateFromBoundingBox();
        }
    }

    /// <summary>
    /// Restores one or both axes of the gizmo's position to their values before the last
    /// UpdateDragDelta. The asset itself is not updated here.
    /// </summary>
    public void UndoUpdateDelta(bool undoX, bool undoY)
    {
        if (undoX)
        {
            MyRect.anchoredPosition = new Vector2(MyrecAnchorePosition0.x, MyRect.anchoredPosition.y);
        }
        if (undoY)
        {
            MyRect.anchoredPosition = new Vector2(MyRect.anchoredPosition.x, MyrecAnchorePosition0.y);
        }

    }

    /// <summary>
    /// Temporarily sets the gizmo's anchors to (0, 1), the top-left, after saving anchorMax so
    /// AfterComprobarAlingObjetos can restore it.
    /// </summary>
    internal void BeforeComprobarAlingObjetos()
    {
        Anchor = MyRect.anchorMax;
        MyRect.SetAnchorsPTW(new Vector2(0, 1));
        RectAsset.BeforeComprobarAlingObjetos();
    }

    internal void AfterComprobarAlingObjetos()
    {
        MyRect.SetAnchorsPTW(Anchor);
        RectAsset.AfterComprobarAlingObjetos();
    }
}
