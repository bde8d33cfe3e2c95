/*
 * Acts as the scene-side editable rectangle on a 2D canvas, pairing a RectTransform with a
 * Rect2DAssetData model that it keeps in step. It mirrors a parent/child tree in two places: Unity
 * transforms and the Hijos lists, both on this class and on the data model. Selection enters
 * through Seleccionar or OnPointerDownPTW, which both call OnMouseDownPTW; it acts only when the
 * canvas is in edit mode. Drag and size hooks record an undo step before they raise cancellable
 * events. Visibility combines the _visible flag with Delete, so a deleted asset stays inactive
 * whatever Visible is set to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
#pragma warning disable 0649
public class Rect2DAsset : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Child assets. AddHijo and RemoveHijo keep this list matched with Rect2DAssetData.Hijos, so
    /// edit it only through those methods.
    /// </summary>
    public List<Rect2DAsset> Hijos = new List<Rect2DAsset>();
    private bool _visible = true;
 
    public delegate void AfterDragDelegado(Rect2DAsset Rect2DAsset);
    public event AfterDragDelegado AfterDragEvent;
 
    /// <summary>
    /// Every Before* delegate passes Cancel by ref, so any handler can set it to true. For
    /// BeforeSeleccionado, OnMouseDownPTW then skips the selection. For drag and size, the flag
    /// goes back to whoever called BeforeDrag or BeginSize.
    /// </summary>
    public delegate void BeforeDragDelegado(Rect2DAsset Rect2DAsset, ref bool Cancel);
    public event BeforeDragDelegado BeforeDragEvent;
 
    public delegate void ChangeDelegate(Rect2DAsset Rect2DAsset);
    public event ChangeDelegate PropiedadCambiada;
    public event ChangeDelegate ChangePivot;
    public event ChangeDelegate ChangeSize;
    public event ChangeDelegate ChangePos;
    public event ChangeDelegate ChangeRotation;
    public event ChangeDelegate ToFormEvent;
 
    public delegate void RectAssetSeleccionadoDelegado(Rect2DAsset Asset, bool Multiseleccion);
    public event RectAssetSeleccionadoDelegado AfterSeleccionado;
 
    public event BeforeDragDelegado BeforeSeleccionado;
 
    public delegate void RectAssetDelegado(Rect2DAsset Asset);
    public event RectAssetDelegado AfterDeSeleccionado;
    public event RectAssetDelegado AfterSize;
 
    public delegate void BeforeSizeDelegado(Rect2DAsset Asset, ref bool Cancel);
    public event BeforeSizeDelegado BeforeSize;
 
    /// <summary>
    /// Holds a snapshot taken by PreChangeResolucion. PostChangeResolucion assigns it back through
    /// the data setters, which turn the relative values into pixels again using the
    /// Canvas2DController conversions.
    /// </summary>
    Vector2 PositionRelative0;
    Vector2 SizeRelative0;
    internal void PreChangeResolucion()
    {
        PositionRelative0 = Rect2DAssetData.PositionRelative;
        SizeRelative0 = Rect2DAssetData.SizeRelative;
    }
 
    public virtual void PropiedadCambiadaInt()
    {
        PropiedadCambiada?.Invoke(this);
    }
 
    public virtual void ToPath()
    {
 
    }
 
    public virtual void ToForm()
    {
 
    }
 
    internal void PostChangeResolucion()
    {
        Rect2DAssetData.PositionRelative = PositionRelative0;
        Rect2DAssetData.SizeRelative = SizeRelative0;
    }
 
    /// <summary>
    /// Off by default, so OnPointerDown ignores pointer events until something enables it.
    /// </summary>
    public bool OnPointerDownEnabled = false;
 
    /// <summary>
    /// Setting Padre does not touch any Hijos list or transform. It only re-runs InitCandadosPadre
    /// on an existing bounding box. Use SetParent or AddHijo to reparent properly.
    /// </summary>
    public Rect2DAsset Padre
    {
        get { return _padre; }
        set
        {
            _padre = value;
            if (BoundingBox)
            {
                BoundingBox.InitCandadosPadre();
            }
        }
    }
 
    public bool Inicializado = false;
 
    private Rect2DAsset _padre = null;
    public Canvas2DController Canvas2DController;
    public GameObject gameObjectasCollider;
 
    [HideInInspector] public RectTransform MyRect;
 
    private BoundingBox2D _BoundingBox = null;
 
    public MoverHandle MoverHandle = null;

    public bool Cancel;
 
    /// <summary>
    /// The setter also hands the new box to MoverHandle, when Awake found one, so the handle always
    /// drives the current box.
    /// </summary>
    public BoundingBox2D BoundingBox
    {
        get { return _BoundingBox; }
        set
        {
            _BoundingBox = value;
            if (MoverHandle)
            {
                MoverHandle.Bounding = value;
            }
        }
    }
 
 
    public long IDAsset
    {
        get { return Rect2DAssetData.IDAsset; }
        set { Rect2DAssetData.IDAsset = value; }
    }
 
    /// <summary>
    /// A non-null parent goes through AddHijo, which first detaches the asset from its old parent.
    /// Null only clears Padre. The old parent's lists and this transform's parent stay as they
    /// were.
    /// </summary>
    public void SetParent(Rect2DAsset padre)
    {
        if (padre != null)
        {
            padre.AddHijo(this);
        }
        else
        {
            this.Padre = null;
        }
    }
    private bool _delete = false;
    private Vector2 Anchor;
 
    /// <summary>
    /// Setting true hides the bounding box and deactivates the object. Clearing it calls Show,
    /// which activates the object without consulting _visible.
    /// </summary>
    public bool Delete
    {
        get { return _delete; }
        set
        {
            _delete = value;
            if (_delete)
            {
                if (BoundingBox)
                {
                    BoundingBox.Hide();
                }
                Hide();
            }
            else
            {
                Show();
            }
        }
    }
 
    /// <summary>
    /// Reads false while the asset is deleted. Setting true on a deleted asset still ends in Hide.
    /// </summary>
    public bool Visible
    {
        get { return _visible && !Delete; }
        set
        {
            _visible = value;
            if (_visible && !Delete)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }
    }
 
    void Hide()
    {
        gameObject.SetActive(false);
    }
 
    void Show()
    {
        if (Delete)
        {
            Hide();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
 
    /// <summary>
    /// Caches the RectTransform and the first MoverHandle below this object, inactive ones
    /// included, then flags the asset as initialised. Subclasses that override it must call base.
    /// </summary>
    public virtual void Awake()
    {
        MyRect = GetComponent<RectTransform>();
        MoverHandle = GetComponentInChildren<MoverHandle>(true);
        Inicializado = true;
    }
 
 
    /// <summary>
    /// AfterDeSeleccionado is raised only when a bounding box exists. Without one, nothing happens.
    /// </summary>
    public virtual void Desseleccionar()
    {
        if (BoundingBox)
        {
            BoundingBox.Hide();
            AfterDeSeleccionado?.Invoke(this);
        }
    }
 
    public Rect2DAssetData Rect2DAssetData;
 
    public virtual void ToControl()
    {
 
    }
 
    public virtual void FromControl()
    {
 
    }
 
    /// <summary>
    /// Expects Rect2DAssetData to be assigned already, because it writes the type and name into it.
    /// It also registers the asset in the controller's Assets2D list.
    /// </summary>
    public virtual void Init(TipoRect2DAsset Tipo, string nombre, Canvas2DController Canvas2D)
    {
        this.Canvas2DController = Canvas2D;
        this.Rect2DAssetData.TipoRect2DAsset = Tipo;
        this.Rect2DAssetData.Nombre = nombre;
        Canvas2DController.Assets2D.Add(this);
    }
 
    /// <summary>
    /// Serialises with clonando set to true, so the copy gets a fresh IDAsset. Asset_FromXML
    /// rebuilds it under the same Padre, and PostClone then restores parent links down the copied
    /// tree.
    /// </summary>
    public virtual Rect2DAsset Clone()
    {
        Rect2DAsset nuevo = Canvas2DController.Asset_FromXML(Rect2DAssetData.ToXML(true).ToString(), this.Padre);
        nuevo.PostClone();
        return nuevo;
    }
 
 
    /// <summary>
    /// Passes null event data. It has an effect only in edit mode, like a click.
    /// </summary>
    public void Seleccionar()
    {
        OnMouseDownPTW(null);
    }
 
    /// <summary>
    /// Returns true whenever edit mode is on, even when a handler cancelled the selection, and
    /// false otherwise. Holding either Ctrl key skips HideAllBounds, so earlier selections keep
    /// their boxes. SeleccionarBox supplies this asset's box before AfterSeleccionado and
    /// Seleccionado run.
    /// </summary>
    public virtual bool OnMouseDownPTW(PointerEventData eventdata)
    {
        if (Canvas2DController.EditMode)
        {
            bool multiseleccion = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            bool cancel = false;
            BeforeSeleccionado?.Invoke(this, ref cancel);
            if (!cancel)
            {
                if (!multiseleccion)
                {
                    Canvas2DController.HideAllBounds(this);
                }
                BoundingBox = Canvas2DController.SeleccionarBox(this, true);
                AfterSeleccionado?.Invoke(this, multiseleccion);
                Seleccionado();
            }
            return true;
        }
        return false;
    }
 
 
    public virtual void Seleccionado()
    {
    }
 
 
    /// <summary>
    /// Moves the asset temporarily under the bounding-box parent, so the box's anchoredPosition and
    /// sizeDelta apply in the same coordinate space. It then restores the previous parent.
    /// Transform.SetParent keeps world placement by default, so the new geometry survives the move
    /// back.
    /// </summary>
    public void UpdateFromBoundingBox()
    {
        Transform PadreAnterior = MyRect.transform.parent;
        SetParentINT(Canvas2DController.BoundingBoxsParentsStatic.transform);
        MyRect.anchoredPosition = BoundingBox.anchoredPosition;
        MyRect.sizeDelta = BoundingBox.sizeDelta;
        SetParentINT(PadreAnterior);
        Canvas2DController.OrdenarBoundingBoxsAndAssets2D();
    }
 
 
    /// <summary>
    /// Order matters. Detaching from the old parent first moves the transform to Root2D and updates
    /// that parent's lists. Only then is the transform attached here and both child lists extended,
    /// which prevents duplicate entries across parents.
    /// </summary>
    public void AddHijo(Rect2DAsset Hijo)
    {
        if (Hijo.Padre != null)
        {
            Hijo.Padre.RemoveHijo(Hijo);
        }
        Hijo.transform.SetParent(this.transform);
        Hijo.Padre = this;
        Hijo.Rect2DAssetData.Padre = this.Rect2DAssetData;
        Hijos.Add(Hijo);
        this.Rect2DAssetData.Hijos.Add(Hijo.Rect2DAssetData);
    }
 
    public virtual void UpdatePTW()
    {
 
    }
 
    public virtual void LateUpdatePTW()
    {
 
    }
 
    /// <summary>
    /// Removes the child from both lists, clears both parent links, and sends its transform back to
    /// Root2D through ResetParentINT.
    /// </summary>
    public void RemoveHijo(Rect2DAsset Hijo)
    {
        Hijos.Remove(Hijo);
        this.Rect2DAssetData.Hijos.Remove(Hijo.Rect2DAssetData);
        Hijo.Padre = null;
        Hijo.Rect2DAssetData.Padre = null;
        Hijo.ResetParentINT();
    }
 
    internal void AfterDragSize()
    {
        AfterSize?.Invoke(this);
    }
 
    /// <summary>
    /// Does not select directly. It hands the event to the canvas raycaster controller, and only
    /// when OnPointerDownEnabled is set.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnPointerDownEnabled)
        {
            SIX2D.Canvas2D.GraphicsRayCaster2DController.OnPointerDownPTW(eventData, this);
        }  
    }
 
    public bool OnPointerDownPTW(PointerEventData eventData)
    {
        return OnMouseDownPTW(eventData);
    }
 
    internal void AfterDrag()
    {
        AfterDragEvent?.Invoke(this);
        Canvas2DController.RefreshBoundingBox();
    }
 
    internal void AfterDragAngle()
    {
        ChangeRotation?.Invoke(this);
        Canvas2DController.RefreshBoundingBox();
    }
 
    /// <summary>
    /// The undo step is recorded before any handler runs, so it exists even when a handler cancels
    /// the drag.
    /// </summary>
    internal void BeforeDrag(ref bool cancelDrag)
    {
        SIX2D.Canvas2D.AddUndo(this);
        BeforeDragEvent?.Invoke(this, ref cancelDrag);
    }
 
    /// <summary>
    /// Each relative value is computed from the current pixel values and written back through the
    /// setters. The pixel result therefore depends on the Canvas2DController conversions at the
    /// time of the call.
    /// </summary>
    internal void ChangeResolucion()
    {
        this.Rect2DAssetData.PositionRelative = this.Rect2DAssetData.PositionRelative;
        this.Rect2DAssetData.SizeRelative = this.Rect2DAssetData.SizeRelative;
    }
 
    internal void BeginSize(ref bool Cancel)
    {
        SIX2D.Canvas2D.AddUndo(this);
        BeforeSize?.Invoke(this, ref Cancel);
    }
 
    /// <summary>
    /// Must be paired with AfterComprobarAlingObjetos. Only anchorMax is stored in Anchor, and a
    /// second call before the restore overwrites it.
    /// </summary>
    internal void BeforeComprobarAlingObjetos()
    {
        Anchor = MyRect.anchorMax;
        MyRect.SetAnchorsPTW(new Vector2(0, 1));
    }
 
    internal void AfterComprobarAlingObjetos()
    {
        MyRect.SetAnchorsPTW(Anchor);
    }
 
    /// <summary>
    /// A horizontal drag turns into rotation around z with the sign reversed. For example, delta.x
    /// = 10 lowers the local z angle by 10 degrees.
    /// </summary>
    internal void UpdateDragAngleDelta(Vector2 delta)
    {
        MyRect.localEulerAngles += new Vector3(0, 0, -delta.x);
    }
 
    internal void SetAngle(Vector3 Angle)
    {
        MyRect.localEulerAngles = Angle;
    }
 
    public void SetAnchor(AnchorType Type)
    {
        this.Rect2DAssetData.AnchorType = Type;
        MyRect.SetAnchor(Type);
        if (BoundingBox)
        {
            BoundingBox.Refresh();
        }
    }
 
    internal void ResetParentINT()
    {
        SetParentINT(Canvas2DController.Root2D.transform.transform);
        Canvas2DController.OrdenarBoundingBoxsAndAssets2D();
    }
 
    internal virtual void Desseleccionado()
    {
    }
 
    /// <summary>
    /// Every reparent reorders boxes and assets. UpdateFromBoundingBox therefore triggers this
    /// reorder three times.
    /// </summary>
    internal void SetParentINT(Transform Parent)
    {
        MyRect.transform.SetParent(Parent);
        Canvas2DController.OrdenarBoundingBoxsAndAssets2D();
    }
 
    public virtual void SetEdit2D(bool valor)
    {
        if (BoundingBox)
        {
            BoundingBox.SetEdit2D(valor);
        }
    }
 
    /// <summary>
    /// Destroys the bounding box and its GameObject at once. The asset's own GameObject is left in
    /// place.
    /// </summary>
    public virtual void Dispose()
    {
        if (BoundingBox)
        {
            BoundingBox.Dispose();
            DestroyImmediate(BoundingBox.gameObject);
        }
    }
 
    /// <summary>
    /// Re-links this asset to its stored parent, then recurses into the children. The count is
    /// captured before the loop.
    /// </summary>
    internal virtual void PostClone()
    {
        EstablecerPadre();
        int size = Hijos.Count;
        for (int i = 0; i < size; i++)
        {
            Hijos[i].PostClone();
        }
    }
 
    internal virtual void PostCarga()
    {
       
    }
 
    /// <summary>
    /// A PID of 0 means no parent. Position and size are captured first because reparenting and
    /// SetAnchor change the anchored values. Restoring them afterwards keeps the local layout that
    /// was loaded.
    /// </summary>
    internal void EstablecerPadre()
    {
       
        if (Rect2DAssetData.PID != 0)
        {
            Rect2DAsset pad = SIX2D.Canvas2D.DameAsset(Rect2DAssetData.PID);
            Vector3 Pos = MyRect.anchoredPosition3D;
            Vector3 Size = MyRect.sizeDelta;
            SetParent(pad);
            MyRect.SetAnchor(Rect2DAssetData.AnchorType);
            MyRect.anchoredPosition3D = Pos;
            MyRect.sizeDelta = Size;
        }
    }
 
    /// <summary>
    /// The box goes to the top first and the asset second, so both end last among their siblings.
    /// Any exception is swallowed, so a failure leaves the order partly updated.
    /// </summary>
    internal void SetAsLastSibling()
    {
        try
        {
            if (BoundingBox != null)
            {
                BoundingBox.MyRect.SetAsLastSibling();
            }
 
            MyRect.SetAsLastSibling();
        }
        catch (Exception)
        {
        }
    }
 
    internal void ChangePivotInt()
    {
        ChangePivot?.Invoke(this);
    }
 
    internal void ChangeRotationInt()
    {
        ChangeRotation?.Invoke(this);
    }
}
