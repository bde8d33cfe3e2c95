/*
 * Keeps a 2D canvas editor of images, texts, buttons, videos and dropdowns, plus the bounding
 * boxes used to select, drag and snap them. AddAsset2D builds an asset from a prefab, and
 * SeleccionarBox attaches a bounding box to it, taken from a pool of hidden boxes or newly
 * instantiated. Drag calls from the boxes fan out through the Multi* methods, and a single
 * selected box can be snapped to other boxes' edges. Assets live in the static Assets2D list and
 * are ticked in Update and LateUpdate, saved with ToXML and rebuilt with FromXML followed by
 * PostCarga. Pixel and relative conversions rely on a cached screen size that SetResolucion can
 * replace.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;


/// <summary>
/// Holds editor state as instance lists and publishes some of it through statics, so static methods
/// and other objects reach the last instance that ran Awake.
/// </summary>
public class Canvas2DController : MonoBehaviour
{
 
	/// <summary>
	/// Flag that stops ComprobarAlignObjetos on boxes from starting again while a check is already
	/// running.
	/// </summary>
	private bool ComprobarAlingCancel;
    /// <summary>
    /// Anchor and size changes queued by AddRectSetAnchor and applied in Update by
    /// UpdateRectAnchorsChange.
    /// </summary>
    [NonSerialized]
    public List<RectAnchorChange> RectAnchorsChange = new List<RectAnchorChange>();
    public GraphicsRayCaster2DController GraphicsRayCaster2DController;
    public Undos2d Undos = new Undos2d();
    public PanelPaginasController PanelPaginas;
    public ScrollViewAssetTextController ScrollviewItem;
    public Button Botonundo;
    public Button BotonRedo;
    /// <summary>
    /// Static, so it is shared by every instance; SetEdit2D turns it on or off.
    /// </summary>
    public static bool EditMode = false;
    /// <summary>
    /// Static list of every live asset. Its order is the draw order once OrdenarBoundingBoxs has
    /// sorted it by ZOrder.
    /// </summary>
    public static List<Rect2DAsset> Assets2D = new List<Rect2DAsset>();
    public Canvas Canvas2D;
    public GameObject BoundingBoxsParents;
	/// <summary>
	/// Static copy of BoundingBoxsParents set in Awake; boxes created in SeleccionarBox are
	/// parented under it.
	/// </summary>
	public static GameObject BoundingBoxsParentsStatic;
    public GameObject Root2D;
    public RawImage ScreenFake;

    public BoundingBox2D Item;
    public FontsPTW Fonts = new FontsPTW();
    public MaterialsFont MaterialesLetra = new MaterialsFont();
    public List<Material> VariantesTextMesh = new List<Material>();
    /// <summary>
    /// Default text material, taken as the first entry of MaterialesLetra.Items, so that list must
    /// not be empty when this is read.
    /// </summary>
    public Material MaterialFontDefault
    {
        get
        {
			return MaterialesLetra.Items[0].Material;
        }
    }
    public BancoFotos BancoFotos = new BancoFotos();
    public Camera CamaraEditar2D;
    public CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW;
    [NonSerialized]
    public List<BoundingBox2D> BoundingsBox2d = new List<BoundingBox2D>();
    /// <summary>
    /// Hidden boxes kept for reuse. Q_HideEvent moves boxes here and SeleccionarBox takes them back
    /// out.
    /// </summary>
    [NonSerialized]
    public List<BoundingBox2D> BoundingsBox2d_Pool = new List<BoundingBox2D>();
    /// <summary>
    /// Boxes currently selected. When it holds more than one, AlingObjects reads false and snapping
    /// is off.
    /// </summary>
    [NonSerialized]
    public List<BoundingBox2D> Seleccionados = new List<BoundingBox2D>();
    public BoundingBox2D BoundingBOX2D_Item;
    /// <summary>
    /// Prefabs by asset type. AddAsset2D uses index 0 for Image, 1 for Text, 2 for boton, 3 for
    /// Video and 4 for DropDown.
    /// </summary>
    public List<GameObject> items = new List<GameObject>();
    public List<GameObject> FormulariosOpciones = new List<GameObject>();
    public List<Texture> GradientTextures = new List<Texture>();
    public List<Texture> RampTextures = new List<Texture>();
    public RectTransform PanelMagneticHorizontal;
    public RectTransform PanelMagneticVertical;
	public static RectTransform PanelMagneticHorizontalStatic;
    /// <summary>
    /// Snap tolerance in canvas units. An edge within this distance of another box's edge is pulled
    /// onto it; at 25, edges 10 apart snap and edges 30 apart do not.
    /// </summary>
    public float PrecisionAlinear = 25;
    public static RectTransform PanelMagneticVerticalStatic;
    public GameObject FiltrosCamaraPTW;
    public List<Shader> BlendShaders;
    public List<RectTransform> MarcoScreen;
    public RectTransform[] Gizmos_ObjetoMoviendose;
    public Camaras_Filtros_FotosController Camaras_Filtros_Fotos;
    public Asset2DFotosFiltrosPTW Photoshop_Item;

    /// <summary>
    /// Instantiates the prefab for the type under Root2D, activates it and calls Init with the name
    /// plus a number one above the current asset count. With three assets and nombre "Texto", the
    /// name is "Texto4". Each new asset starts centred at relative (0.5, 0.5).
    /// </summary>
    public virtual Rect2DAsset AddAsset2D(TipoRect2DAsset Tipo, string nombre)
    {
        Rect2DAsset rect2DAsset = null;
        switch (Tipo)
        {
            case TipoRect2DAsset.Image:
                GameObject Foto = Instantiate(items[0], Root2D.transform);
                Foto.SetActive(true);
                rect2DAsset = Foto.GetComponent<Rect2DAsset>();

                rect2DAsset.Init(TipoRect2DAsset.Image, nombre + (Assets2D.Count + 1).ToString(), this);
                rect2DAsset.Rect2DAssetData.PositionRelative = new Vector2(0.5f, 0.5f);
                break;
            case TipoRect2DAsset.Text:
                GameObject Texto = Instantiate(items[1], Root2D.transform);
                Texto.SetActive(true);
                rect2DAsset = Texto.GetComponent<Rect2DAsset>();
                rect2DAsset.Init(TipoRect2DAsset.Text, nombre + (Assets2D.Count + 1).ToString(), this);
                rect2DAsset.Rect2DAssetData.PositionRelative = new Vector2(0.5f, 0.5f);
                break;
            case TipoRect2DAsset.boton:
                GameObject boton = Instantiate(items[2], Root2D.transform);
                boton.SetActive(true);
                rect2DAsset = boton.GetComponent<Rect2DAsset>();
                rect2DAsset.Init(TipoRect2DAsset.boton, nombre + (Assets2D.Count + 1).ToString(), this);
                rect2DAsset.Rect2DAssetData.PositionRelative = new Vector2(0.5f, 0.5f);
                break;
            case TipoRect2DAsset.Video:
                GameObject Video = Instantiate(items[3], Root2D.transform);
                Video.SetActive(true);
                rect2DAsset = Video.GetComponent<Rect2DAsset>();

                rect2DAsset.Init(TipoRect2DAsset.Video, nombre + (Assets2D.Count + 1).ToString(), this);
                rect2DAsset.Rect2DAssetData.PositionRelative = new Vector2(0.5f, 0.5f);
                break;
            case TipoRect2DAsset.DropDown:
                GameObject DropDown = Instantiate(items[4], Root2D.transform);
                DropDown.SetActive(true);
                rect2DAsset = DropDown.GetComponent<Rect2DAsset>();

                rect2DAsset.Init(TipoRect2DAsset.DropDown, nombre + (Assets2D.Count + 1).ToString(), this);
                rect2DAsset.Rect2DAssetData.PositionRelative = new Vector2(0.5f, 0.5f);
                break;
            default:
                break;
        }
        // ZOrder equals the number of assets that exist before this one, so OrdenarBoundingBoxs
        // places it after any asset with a lower ZOrder.
        rect2DAsset.Rect2DAssetData.ZOrder = Assets2D.Count;
        // The selection hooks let Asset2D_BeforeSeleccionado cancel a selection while a linked
        // text is being chosen.
        rect2DAsset.BeforeSeleccionado += Asset2D_BeforeSeleccionado;
        rect2DAsset.AfterSeleccionado += Asset2D_AfterSeleccionado;

        // Brings bounding boxes in line with the current zoom after the new asset is added.
        UpdateZoom();
        return rect2DAsset;
    }

    public void UpdateZoom()
    {
        // Any exception from ZoomChange, including one from an unset
        // CanvasTransfomrsControllerPTW, is caught here and does not reach the caller.
        try
        {
            ZoomChange(CanvasTransfomrsControllerPTW.Zoom);
        }
        catch (System.Exception)
        {

        }
    }

    public Rect2DAsset Clone(Rect2DAsset Original)
    {
        return Original.Clone();
    }

    private void Asset2D_AfterSeleccionado(Rect2DAsset Asset, bool Multiseleccion)
    {
 
    }

    /// <summary>
    /// Static flag that puts selection into linked-text choosing mode. Asset2D_BeforeSeleccionado
    /// clears it once a valid text is picked.
    /// </summary>
    public static bool SeleccionandoTextoLinkado = false;
    /// <summary>
    /// Object told about the chosen text through the "SeleccionadoTextoLinkado_MSG" message; it is
    /// then activated.
    /// </summary>
    public static GameObject AvisarAAlSeleccionarTextoLinkado;
    private void Asset2D_BeforeSeleccionado(Rect2DAsset Asset, ref bool Cancel)
    {
        // While a linked text is being chosen, normal selection is cancelled. Only an Asset2DText
        // can complete the choice.
        if (SeleccionandoTextoLinkado)
        {
            Cancel = true;
            // The text must also have no PadreLinkedAsset2DText. Until such a text is clicked, the
            // flag stays set and every selection keeps being cancelled.
            if (Asset is Asset2DText && ((Asset2DText)Asset).PadreLinkedAsset2DText == null)
            {
                AvisarAAlSeleccionarTextoLinkado.SendMessagePTW("SeleccionadoTextoLinkado_MSG", Asset);
                AvisarAAlSeleccionarTextoLinkado.gameObject.SetActive(true);
                SeleccionandoTextoLinkado = false;
            }
        }

    }

    /// <summary>
    /// Converts a 0..1 position to pixels using the cached screen size. On a 1920x1080 screen,
    /// (0.5, 0.5) becomes (960, 540).
    /// </summary>
    public static UnityEngine.Vector2 Relative2PixelPosition(UnityEngine.Vector2 value)
    {
        return new Vector2(value.x * Screenwidth, value.y * Screenheight);
    }
    /// <summary>
    /// Inverse of Relative2PixelPosition: on a 1920x1080 screen, (480, 270) becomes (0.25, 0.25).
    /// </summary>
    public static UnityEngine.Vector2 PixelPosition2Relative(UnityEngine.Vector2 value)
    {
        return new Vector2(value.x / Screenwidth, value.y / Screenheight);
    }

    /// <summary>
    /// Same scaling as positions, applied to a size: on 1920x1080, (0.1, 0.2) becomes (192, 216).
    /// </summary>
    public static UnityEngine.Vector2 Relative2PixelSize(UnityEngine.Vector2 value)
    {
        return new Vector2(value.x * Screenwidth, value.y * Screenheight);
    }
    public static UnityEngine.Vector2 PixelSize2Relative(UnityEngine.Vector2 value)
    {
        return new Vector2(value.x / Screenwidth, value.y / Screenheight);
    }




    /// <summary>
    /// Width over height of the cached size, computed in float; 1920 by 1080 gives about 1.778.
    /// </summary>
    public static float AspectRatio()
    {
        return (float) Screenwidth / (float)Screenheight;
    }

    /// <summary>
    /// Passes the zoom to every active and pooled box. Destroyed boxes compare equal to null under
    /// Unity rules; they are removed in place, and i is decremented so the entry that moves into
    /// slot i is not skipped.
    /// </summary>
    public void ZoomChange(float zoom)
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < BoundingsBox2d.Count; i++)
        {
            if(BoundingsBox2d[i] == null)
            {
                BoundingsBox2d.RemoveAt(i);
                i--;
            }
            else
            {
                BoundingsBox2d[i].ZoomChange(zoom);
            }

        }
        for (int i = 0; i < BoundingsBox2d_Pool.Count; i++)
        {
            if (BoundingsBox2d_Pool[i] == null)
            {
                BoundingsBox2d_Pool.RemoveAt(i);
                i--;
            }
            else
            {
                BoundingsBox2d_Pool[i].ZoomChange(zoom);
            }

        }
    }

    /// <summary>
    /// Reads Screen.width only the first time, while the backing field still holds -1. After that
    /// the cached value is used until the setter or SetResolucion changes it, so a later window
    /// resize is not picked up here.
    /// </summary>
    public static int Screenwidth
    {
        get
        {
            if (_Screenwidth == -1)
            {
                _Screenwidth = Screen.width;
            }
            return _Screenwidth;

        }

        set
        {
            _Screenwidth = value;
        }
    }
    /// <summary>
    /// Same lazy cache as Screenwidth, for Screen.height.
    /// </summary>
    public static int Screenheight
    {
        get
        {
            if (_Screenheight == -1)
            {
                _Screenheight = Screen.height;
            }
            return _Screenheight;
        }

        set
        {
            _Screenheight = value;
        }
    }
    private float _ResolucionMaxima_Porcentaje2D = 0.5f;
    public float ResolucionMaxima_Porcentaje2D
    {
        get
        {
            return _ResolucionMaxima_Porcentaje2D;
        }
        set
        {
            _ResolucionMaxima_Porcentaje2D = value;
        }
    }
    /// <summary>
    /// Static backing field for AlingObjects, so the snap setting is shared across instances.
    /// </summary>
    public static bool _AlingObjects = false;
    private static int _Screenwidth = -1;
    private static int _Screenheight = -1;

    /// <summary>
    /// Matches an asset by its own GameObject or by its collider object, and returns the first
    /// match or null.
    /// </summary>
    public Rect2DAsset DameAsset(GameObject GO)
    {
        return Assets2D.Find(e => ((e.gameObject == GO) || (e.gameObjectasCollider == GO)));
    }
    /// <summary>
    /// Looks an asset up by the IDAsset stored in its data, and returns null when none matches.
    /// </summary>
    public Rect2DAsset DameAsset(long idasset)
    {
        return Assets2D.Find(e => e.Rect2DAssetData.IDAsset == idasset);
    }



    public VariableMemoryState VariableMemoryState = new VariableMemoryState();

    /// <summary>
    /// Creates a copy of the page panel prefab under the text's transform. It returns the
    /// controller found in it or its children, including inactive ones.
    /// </summary>
    internal PanelPaginasController DamePanelPaginas(Asset2DText asset2DText)
    {
        return Instantiate(PanelPaginas, asset2DText.gameObject.transform).GetComponentInChildren<PanelPaginasController>(true);
    }
    /// <summary>
    /// Same as DamePanelPaginas, for the scroll view prefab.
    /// </summary>
    internal ScrollViewAssetTextController DameScrollViewAsset(Asset2DText asset2DText)
    {
        return Instantiate(ScrollviewItem.gameObject, asset2DText.gameObject.transform).GetComponentInChildren<ScrollViewAssetTextController>(true);
    }

    /// <summary>
    /// A new undo entry empties the redo list, so undone steps can no longer be redone after a
    /// fresh edit.
    /// </summary>
    public void AddUndo(Rect2DAsset rect2DAsset)
    {
        Undos.Redos.Clear();
        Undos.AddUndo(rect2DAsset);
        UpdateBotoones(Botonundo, BotonRedo);
    }

    /// <summary>
    /// Steps back one undo entry and refreshes the buttons. It then reselects the asset that
    /// Undos.Undo returned, if any.
    /// </summary>
    public void Undo_Click(Button Botonundo, Button BotonRedo)
    {
        Rect2DAsset rect2DAsset = Undos.Undo();
        UpdateBotoones(Botonundo, BotonRedo);
        if (rect2DAsset != null)
        {
            rect2DAsset.Seleccionar();
        }
    }

    /// <summary>
    /// Remembers the buttons it is given and enables each only when its list has entries. A null or
    /// destroyed button is skipped, so the stored one stays in use.
    /// </summary>
    public void UpdateBotoones(Button Botonundo, Button BotonRedo)
    {
        if (BotonRedo)
        {
            this.BotonRedo = BotonRedo;
            BotonRedo.interactable = Undos.Redos.Count > 0;
        }
        if (Botonundo)
        {
            this.Botonundo = Botonundo;
            Botonundo.interactable = Undos.Undos.Count > 0;
        }
    }

    /// <summary>
    /// Mirrors Undo_Click for the redo list.
    /// </summary>
    public void Redo_click(Button Botonundo, Button BotonRedo)
    {
        Rect2DAsset rect2DAsset = Undos.Redo();
        UpdateBotoones(Botonundo, BotonRedo);
        if (rect2DAsset != null)
        {
            rect2DAsset.Seleccionar();
        }
    }

    /// <summary>
    /// Indexes FormulariosOpciones by the enum's integer value, so the forms must be listed in the
    /// same order as TipoRect2DAsset.
    /// </summary>
    internal void FormulariosOpcionesOcultar(TipoRect2DAsset tipoRect2DAsset)
    {
        FormulariosOpciones[(int)tipoRect2DAsset].SetActive(false);
    }

    /// <summary>
    /// Snapping applies only when at most one box is selected. Switching it off also hides both
    /// magnetic guide panels.
    /// </summary>
    public bool AlingObjects
    {
        get
        {
            if (Seleccionados.Count > 1)
            {
                return false;
            }
            return _AlingObjects;
        }
        set
        {
            _AlingObjects = value;
            if (!_AlingObjects)
            {
                Canvas2DController.PanelMagneticHorizontalStatic.gameObject.SetActive(false);
                Canvas2DController.PanelMagneticVerticalStatic.gameObject.SetActive(false);
            }

        }
    }

    internal RenderMode renderMode
    {
        get
        {
            return Canvas2D.renderMode;
        }

        set
        {
			Canvas2D.renderMode = value;
		}
    }

    /// <summary>
    /// Publishes this instance's panels, parents and asset banks to statics and to SIX2D, which
    /// other code reads. The last instance to run Awake is the one they point to.
    /// GetShaderPropertyIDs fills TextMeshPro's cached shader property IDs before any text is set
    /// up.
    /// </summary>
    public virtual void Awake()
    {
        ScreenFake.gameObject.SetActive(false);
        BoundingBOX2D_Item = Item;
        Canvas2D = GetComponent<Canvas>();

		BoundingBoxsParentsStatic = BoundingBoxsParents;

		Canvas2DController.PanelMagneticHorizontalStatic = PanelMagneticHorizontal;
		Canvas2DController.PanelMagneticVerticalStatic = PanelMagneticVertical;

		RefreshFonts();

        SIX2D.BancoFotos = BancoFotos;
        SIX2D.BancoFotos.FotosFiltrosItem = Photoshop_Item;
        SIX2D.MaterialLetra = MaterialesLetra;
        SIX2D.Fonts = Fonts;
        SIX2D.FiltrosCamaraPTW = FiltrosCamaraPTW;

        VariablesSIXMemory.Init(VariableMemoryState);
        ShaderUtilities.GetShaderPropertyIDs();
    }
    public void RefreshFonts()
    {

    }


    /// <summary>
    /// Sorting Assets2D is currently all this does.
    /// </summary>
    public static void OrdenarBoundingBoxsAndAssets2D()
    {
        OrdenarBoundingBoxs();
    }

    /// <summary>
    /// OrderBy keeps equal ZOrders in their existing order. Calling SetAsLastSibling in sorted
    /// order makes sibling order match ZOrder, so later siblings draw on top. ZOrders 2, 0, 1 end
    /// up ordered 0, 1, 2, with the ZOrder 2 asset drawn last. The list is replaced by a new
    /// instance, not sorted in place.
    /// </summary>
    public static void OrdenarBoundingBoxs()
    {
        Assets2D = Assets2D.OrderBy(w => w.Rect2DAssetData.ZOrder).ToList();
        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].SetAsLastSibling();
        }
    }

    /// <summary>
    /// Records an undo entry through the SIX2D canvas before removing the asset. The asset is
    /// flagged as deleted, not destroyed here.
    /// </summary>
    public void Delete(Rect2DAsset assetSeleccionado)
    {
        SIX2D.Canvas2D.AddUndo(assetSeleccionado);
        Assets2D.Remove(assetSeleccionado);
        assetSeleccionado.Delete = true;
    }

    /// <summary>
    /// Lets every asset react to a change of resolution.
    /// </summary>
    internal void CambioResolucion()
    {
        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].ChangeResolucion();
        }
    }

    /// <summary>
    /// Reuses the box already tied to the asset if there is one. Otherwise it takes the first
    /// pooled box, and only as a last resort instantiates a new one. Only newly instantiated boxes
    /// get the show and hide handlers, because pooled boxes already received them when they were
    /// first created.
    /// </summary>
    public BoundingBox2D SeleccionarBox(Rect2DAsset RectAsset, bool activar)
    {

        BoundingBox2D boundingBox2D = BoundingsBox2d.Find(e => e.RectAsset == RectAsset);
        if (boundingBox2D == null)
        {
            if (BoundingsBox2d_Pool.Count > 0)
            {
                boundingBox2D = BoundingsBox2d_Pool[0];
                boundingBox2D.RectAsset = RectAsset;
                BoundingsBox2d_Pool.Remove(boundingBox2D);
            }
            else
            {
                boundingBox2D = Instantiate(BoundingBOX2D_Item.gameObject, BoundingBoxsParentsStatic.transform).GetComponent<BoundingBox2D>();
                UpdateZoom();
                AsociarEnvetosBoundingBox2D(boundingBox2D, true);
            }

            boundingBox2D.Init(RectAsset, CanvasTransfomrsControllerPTW, activar);
            BoundingsBox2d.Add(boundingBox2D);
        }
        else
        {
            boundingBox2D.Init(RectAsset, CanvasTransfomrsControllerPTW, activar);
        }
        // Seleccionados holds each box once. Selecting a box again does not add it twice.
        if (!Seleccionados.Contains(boundingBox2D))
            Seleccionados.Add(boundingBox2D);
        // With a multiple selection, snapping is off (see AlingObjects), so the guide panels are
        // hidden.
        if (Seleccionados.Count > 1)
        {
			Canvas2DController.PanelMagneticHorizontalStatic.gameObject.SetActive(false);
			Canvas2DController.PanelMagneticVerticalStatic.gameObject.SetActive(false);
        }
        return boundingBox2D;
    }

    /// <summary>
    /// Subscribes or unsubscribes this controller's show and hide handlers on a box.
    /// </summary>
    private void AsociarEnvetosBoundingBox2D(BoundingBox2D q, bool Asociar)
    {
        if (Asociar)
        {
            q.ShowEvent += Q_ShowEvent;
            q.HideEvent += Q_HideEvent;
        }
        else
        {
            q.ShowEvent -= Q_ShowEvent;
            q.HideEvent -= Q_HideEvent;
        }
    }

    public virtual void Q_ShowEvent(BoundingBox2D me)
    {
        
    }

    /// <summary>
    /// Moves the hidden box from the active list to the pool and disposes it, so SeleccionarBox can
    /// hand it out again.
    /// </summary>
    public virtual void Q_HideEvent(BoundingBox2D me)
    {
        if(typeof(Asset2DText) == me.RectAsset.GetType())
        {
            
        }
        BoundingsBox2d.Remove(me);
        BoundingsBox2d_Pool.Add(me);
        me.Dispose();
    }

    /// <summary>
    /// Deselects and hides every box except the caller's. The i-- assumes Hide removes the box from
    /// BoundingsBox2d, as Q_HideEvent does; otherwise the same index would be visited again.
    /// Passing null hides all boxes tied to an asset.
    /// </summary>
    public void HideAllBounds(Rect2DAsset caller)
    {
        for (int i = 0; i < BoundingsBox2d.Count; i++)
        {
            try
            {
                if (BoundingsBox2d[i] != null)
                {
                    if (BoundingsBox2d[i].RectAsset != caller)
                    {

                        Seleccionados.Remove(BoundingsBox2d[i]);
                        BoundingsBox2d[i].Hide();
                        i--;
                    }
                }
            }

            catch (Exception)
            {
                throw;
            }
        }
		Canvas2DController.PanelMagneticHorizontalStatic.gameObject.SetActive(false);
		Canvas2DController.PanelMagneticVerticalStatic.gameObject.SetActive(false);
	}

    /// <summary>
    /// Clears undo history first, then destroys all boxes and then all assets.
    /// </summary>
    public virtual void Dispose()
    {
        Undos.Dispose();
        DisposeAllBounds();
        DisposeAssets();
    }

    /// <summary>
    /// Each asset is disposed and then checked again, because under Unity rules Dispose may have
    /// destroyed it already, and only survivors are destroyed here.
    /// </summary>
    public void DisposeAssets()
    {
        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].Dispose();
            if (Assets2D[i] != null)
            {
                DestroyImmediate(Assets2D[i].gameObject);
            }

        }
        Assets2D.Clear();
    }
    /// <summary>
    /// Destroys active boxes right away and empties the selection; pooled boxes are not touched.
    /// </summary>
    public void DisposeAllBounds()
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            BoundingsBox2d[i].Dispose();
            DestroyImmediate(BoundingsBox2d[i].gameObject);
        }
        BoundingsBox2d.Clear();
        Seleccionados.Clear();
    }
    public void BoundBox_Add(BoundingBox2D BoundingBox2D)
    {
        BoundingsBox2d.Add(BoundingBox2D);
    }

    public void BoundBox_Del(BoundingBox2D BoundingBox2D)
    {
        BoundingsBox2d.Remove(BoundingBox2D);
    }

    /// <summary>
    /// Only boxes marked Seleccionado are refreshed.
    /// </summary>
    internal void RefreshBoundingBox()
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            if (BoundingsBox2d[i].Seleccionado)
            {
                BoundingsBox2d[i].Refresh();
            }
        }
    }

    public void ExitEdit()
    {
        SetEdit(false);
    }

    /// <summary>
    /// Boxes are updated with zoom 0 both before and after Editing2D changes.
    /// </summary>
    public void SetEdit(bool valor)
    {
        ZoomChange(0);
        CanvasTransfomrsControllerPTW.Editing2D = valor;
        ZoomChange(0);
    }

    /// <summary>
    /// Turning edit on routes the canvas through the edit camera, shows the render texture in
    /// ScreenFake, and sizes the world-space canvas to the cached screen size in pixels. Turning it
    /// off returns the canvas to overlay mode and hides ScreenFake. In both cases every asset is
    /// told the new state.
    /// </summary>
    internal void SetEdit2D(bool valor, RenderTexture RT, CanvasTransfomrsControllerPTW canvasTransfomrsControllerPTW)
    {
        if (valor)
        {
            EditMode = true;
            CamaraEditar2D = canvasTransfomrsControllerPTW.CamaraEditar2D;
            Canvas2D.worldCamera = CamaraEditar2D;
            ScreenFake.texture = RT;
            ScreenFake.gameObject.SetActive(true);
            ScreenFake.enabled = true;
            Canvas2D.renderMode = RenderMode.ScreenSpaceCamera;
            Canvas2D.renderMode = RenderMode.WorldSpace;
            Canvas2D.GetComponent<RectTransform>().sizeDelta = new Vector2(Screenwidth, Screenheight);
            this.CanvasTransfomrsControllerPTW = canvasTransfomrsControllerPTW;
        }
        else
        {
            EditMode = false;
            Canvas2D.renderMode = RenderMode.ScreenSpaceOverlay;
            ScreenFake.gameObject.SetActive(false);
            ScreenFake.enabled = false;
            this.CanvasTransfomrsControllerPTW = canvasTransfomrsControllerPTW;
        }
        int cantidad = Assets2D.Count;

        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].SetEdit2D(valor);
        }
    }

    /// <summary>
    /// Only top-level assets, those with no Padre, are written here. The result is wrapped in a
    /// Canvas2D node.
    /// </summary>
    public virtual StringBuilder ToXML()
    {
        PTW_XML xML = new PTW_XML();
        StringBuilder stringBuilder = new StringBuilder("");
        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            if (Assets2D[i].Rect2DAssetData.Padre == null)
            {
                stringBuilder.Append(Assets2D[i].Rect2DAssetData.ToXML());
            }

        }
        return xML.CrearNodoFinal("Canvas2D", stringBuilder);
    }

    public StringBuilder EnumeradosSIX_ToXML(string xml)
    {
        return EnumeradosSIX.ToXML(xml);
    }

    /// <summary>
    /// Reads "A" nodes one after another until the reader reports EOF, creating one top-level asset
    /// per node. PostCarga runs only after all of them are created.
    /// </summary>
    public virtual void FromXML(string xml)
    {
        PTW_XML xML = new PTW_XML(xml);
        string nodoasset = xML.Nodo("A");
        while (!xML.EOF)
        {
            Asset_FromXML(nodoasset, null);
            nodoasset = xML.Nodo("A");
        }
        PostCarga();
    }

    /// <summary>
    /// Gives each asset a pass once the whole document has been loaded.
    /// </summary>
    private void PostCarga()
    {
        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].PostCarga();
        }
    }

    /// <summary>
    /// Reads the type from "T" and the name from "N", creates the asset through AddAsset2D, and
    /// attaches it to Padre before its data is loaded. Types with no case here, Video among them,
    /// log an error and return the asset without loading its data.
    /// </summary>
    public Rect2DAsset Asset_FromXML(string nodo, Rect2DAsset Padre)
    {

        PTW_XML xML = new PTW_XML(nodo);

        TipoRect2DAsset tipoRect2DAsset = (TipoRect2DAsset)xML.Nodo("T").ToINT();
        string nombre = xML.Nodo("N");


        Rect2DAsset rect2DAsset = AddAsset2D(tipoRect2DAsset, nombre);
        if (Padre != null)
        {
            rect2DAsset.SetParent(Padre);
        }
        switch (tipoRect2DAsset)
        {
            case TipoRect2DAsset.Image:
                ((Asset2DFoto)rect2DAsset).Rect2DAssetData.FromXML(nodo, rect2DAsset);
                break;
            case TipoRect2DAsset.Text:
                ((Asset2DText)rect2DAsset).Asset2DTextData.FromXML(nodo, rect2DAsset);
                break;
            case TipoRect2DAsset.boton:
                ((Asset2dBoton)rect2DAsset).Asset2dBotonData.FromXML(nodo, rect2DAsset);
                break;
            case TipoRect2DAsset.DropDown:
                ((Asset2dDropDown)rect2DAsset).Asset2dDropDownData.FromXML(nodo, rect2DAsset);
                break;
            default:
                Debug.LogError("Asset_FromXML Tipo no definido!!!1");
                break;
        }
        return rect2DAsset;

    }

    internal void AddTextura(TexturaEscena renderTextura)
    {
    }

    /// <summary>
    /// Replaces both cached screen sizes, so all pixel and relative conversions and AspectRatio use
    /// them from then on.
    /// </summary>
    public void SetResolucion(int Ancho, int Alto)
    {
        _Screenheight = Alto;
        _Screenwidth = Ancho;
    }

    public float TimeX;
    /// <summary>
    /// TimeX is reset to 0 once it goes past 100, so it stays between 0 and 100 plus one frame's
    /// delta. Queued anchor changes are applied before the assets run UpdatePTW.
    /// </summary>
    void Update()
    {
        TimeX += Time.deltaTime;
        if (TimeX > 100)
        {
            TimeX = 0;
        }

        UpdateRectAnchorsChange();

        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].UpdatePTW();
        }
    }

    /// <summary>
    /// Runs each asset's late step after all Update calls of the frame.
    /// </summary>
    void LateUpdate()
    {
        int cantidad = Assets2D.Count;
        for (int i = 0; i < cantidad; i++)
        {
            Assets2D[i].LateUpdatePTW();
        }
    }

    /// <summary>
    /// Sends the rotation delta to every active box, not only the selected ones.
    /// </summary>
    internal void MultiOnDragAngle(Vector2 delta)
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            BoundingsBox2d[i].UpdateDragAngleDelta(delta);
        }
    }

    /// <summary>
    /// Every active box receives the drag delta. Selected boxes then try to snap when snapping is
    /// on or Left Alt is held, and a box that snapped is called again with a zero delta. With
    /// snapping off, the guides are hidden.
    /// </summary>
    internal void MultiOnDrag(Vector2 delta)
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            BoundingsBox2d[i].UpdateDragDelta(delta);
            if (BoundingsBox2d[i].Seleccionado)
            {
                if (AlingObjects || Input.GetKey(KeyCode.LeftAlt))
                {
                    if (AlingObjetos(BoundingsBox2d[i], BoundingsBox2d[i].MyRect) )
                    {
                        BoundingsBox2d[i]. UpdateDragDelta(Vector2.zero);
                    }
                   
                }
                else
                {
					PanelMagneticVertical.gameObject.SetActive(false);
					PanelMagneticHorizontal.gameObject.SetActive(false);
				}
            }
        }

    }

    /// <summary>
    /// Every box except the one that started the drag has CancelDrag reset and then offered to its
    /// asset's BeforeDrag, which may set it through the ref.
    /// </summary>
    internal void MultiOnOnBeginDrag(BoundingBox2D LlamadoPor)
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            if (BoundingsBox2d[i].ID != LlamadoPor.ID)
            {
                BoundingsBox2d[i].CancelDrag = false;
                BoundingsBox2d[i].RectAsset.BeforeDrag(ref BoundingsBox2d[i].CancelDrag);
            }
        }
    }

    /// <summary>
    /// Unity calls this on a click on this object's collider; it hides every box.
    /// </summary>
    public void OnMouseDown()
    {
        HideAllBounds(null);
    }

    /// <summary>
    /// Notifies every active box's asset that the drag ended.
    /// </summary>
    internal void MultiAfterDrag()
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            BoundingsBox2d[i].RectAsset.AfterDrag();
        }
    }

    /// <summary>
    /// Notifies every active box's asset that the rotation ended.
    /// </summary>
    internal void MultiAfterDragAngle()
    {
        int cantidad = BoundingsBox2d.Count;
        for (int i = 0; i < cantidad; i++)
        {
            BoundingsBox2d[i].RectAsset.AfterDragAngle();
        }
    }

    /// <summary>
    /// Hides both guides first, so only guides turned on by this check stay visible.
    /// </summary>
    internal bool AlingObjetos(BoundingBox2D RectTransformParaAlinear, RectTransform ObjetoSeleccionado)
    {
        Vector2 Vec = RectTransformParaAlinear.sizeDelta;

        PanelMagneticVertical.gameObject.SetActive(false);
        PanelMagneticHorizontal.gameObject.SetActive(false);
        bool res = ComprobarAlignObjetos(BoundingsBox2d, RectTransformParaAlinear, Vec, ObjetoSeleccionado);
        return res;
    }

    /// <summary>
    /// While the check runs, the flag is set and each box gets its before and after hooks around
    /// the edge test on their rects. The flag is cleared before the after hooks run.
    /// </summary>
    private bool ComprobarAlignObjetos(List<BoundingBox2D> objetos, BoundingBox2D RectTransformParaAlinear, Vector2 RectTransformParaAlinearSizeDelta, RectTransform ObjetoSeleccionado)
    {
        if (ComprobarAlingCancel == false)
        {
            ComprobarAlingCancel = true;
            List<RectTransform> RTS = new List<RectTransform>();
            bool res;
            int cantidad = objetos.Count;

            for (int i = 0; i < cantidad; i++)
            {
                objetos[i].BeforeComprobarAlingObjetos();
                RTS.Add(objetos[i].MyRect);
            }


            res = ComprobarAlignObjetos(RTS, RectTransformParaAlinear.MyRect, RectTransformParaAlinearSizeDelta, ObjetoSeleccionado);
            ComprobarAlingCancel = false;
            for (int i = 0; i < cantidad; i++)
            {
                objetos[i].AfterComprobarAlingObjetos();
            }
            return res;
        }
        else
        {
            // Reached only when a check is already in progress; the box is converted to bool with
            // Unity's object test.
            return RectTransformParaAlinear;
        }

    }

    /// <summary>
    /// Temporarily anchors rects at the top left (0, 1), so anchoredPosition is measured from the
    /// parent's top-left corner and y falls as it goes down. Point2 is the distance from the moved
    /// rect's left and top edges to its pivot. For width 200, height 100, pivot (0.5, 0.5) and
    /// position (300, -400), the edges are left 200, right 400, top -350 and bottom -450. These
    /// edges are worked out once, so every test compares against the position before any snap in
    /// this call.
    /// </summary>
    private bool ComprobarAlignObjetos(List<RectTransform> objetos, RectTransform RectTransformParaAlinear, Vector2 RectTransformParaAlinearSizeDelta, RectTransform ObjetoSeleccionado)
    {
        bool ret1 = false;
        bool ret2 = false;
        float Height = RectTransformParaAlinearSizeDelta.y;
        float Width = RectTransformParaAlinearSizeDelta.x;

        Vector2 anchorMax = RectTransformParaAlinear.anchorMax;
        RectTransformParaAlinear.SetAnchorsPTW(new Vector2(0, 1));
        Vector2 Point2 = new Vector2(Width * RectTransformParaAlinear.pivot.x, Height * (1 - RectTransformParaAlinear.pivot.y));
        float XChilIzquierda = RectTransformParaAlinear.anchoredPosition.x - Point2.x;
        float XChilDerecha = RectTransformParaAlinear.anchoredPosition.x + Width - Point2.x;

        float YChilArriba = RectTransformParaAlinear.anchoredPosition.y + Point2.y;
        float YChilAbajo = RectTransformParaAlinear.anchoredPosition.y - Height + Point2.y;
        int CantidadObjetos = objetos.Count;
        for (int i = 0; i < CantidadObjetos; i++)
        {
            Vector2 anchorMaxI = objetos[i].anchorMax;
            if((objetos[i] != ObjetoSeleccionado))
                 objetos[i].SetAnchorsPTW(new Vector2(0, 1));
            // Only other rects whose anchored position lies inside the screen area, x from 0 to
            // Screenwidth and y from -Screenheight to 0, are considered.
            if ((objetos[i] != ObjetoSeleccionado) &&
                (objetos[i].anchoredPosition.x >= 0 && objetos[i].anchoredPosition.x <= Screenwidth &&
                objetos[i].anchoredPosition.y <= 0 && objetos[i].anchoredPosition.y >= -Screenheight))
            {
                Vector2 Point1 = new Vector2(objetos[i].sizeDelta.x * objetos[i].pivot.x, objetos[i].sizeDelta.y * (1 - objetos[i].pivot.y));

                float XObjetoIzquierda = objetos[i].anchoredPosition.x - Point1.x;
                float XObjetoDerecha = objetos[i].anchoredPosition.x + objetos[i].sizeDelta.x - Point1.x;
                float YObjetoArriba = objetos[i].anchoredPosition.y + Point1.y;
                float YObjetoAbajo = objetos[i].anchoredPosition.y - objetos[i].sizeDelta.y + Point1.y;
                //eje j bound Izquierda con objeto Izquierda
                if (Mathf.Abs(XObjetoIzquierda - XChilIzquierda) < PrecisionAlinear)
                {
                    // Left meets left. With another rect's left edge at 210 and this rect's at
                    // 200, the gap is 10, below 25, so x becomes 210 + 100 = 310 and the vertical
                    // guide sits at 210. When both pivots match, the y part works out to the
                    // unchanged y, for example -350 - 50 = -400.
                    RectTransformParaAlinear.anchoredPosition = new Vector2(XObjetoIzquierda + Point2.x, YChilArriba - (Height - Height * ObjetoSeleccionado.pivot.y));
                    PanelMagneticVertical.gameObject.SetActive(true);
                    PanelMagneticVertical.anchoredPosition = new Vector2(RectTransformParaAlinear.anchoredPosition.x - Point2.x, PanelMagneticVertical.anchoredPosition.y);
                    ret2 = true;
                }
                //eje j bound Derecha con objeto Derecha
                if (Mathf.Abs(XObjetoDerecha - XChilDerecha) < PrecisionAlinear)
                {
                    RectTransformParaAlinear.anchoredPosition = new Vector2(XObjetoDerecha - Width + Point2.x, YChilArriba - (Height - Height * ObjetoSeleccionado.pivot.y));
                    PanelMagneticVertical.gameObject.SetActive(true);
                    PanelMagneticVertical.anchoredPosition = new Vector2(XObjetoDerecha, PanelMagneticVertical.anchoredPosition.y);
                    ret2 = true;
                }
                //eje j bound Izquierda con objeto Derecha
                if (Mathf.Abs(XObjetoDerecha - XChilIzquierda) < PrecisionAlinear)
                {
                    RectTransformParaAlinear.anchoredPosition = new Vector2(XObjetoDerecha + Point2.x, YChilArriba - (Height - Height * ObjetoSeleccionado.pivot.y));
                    PanelMagneticVertical.gameObject.SetActive(true);
                    PanelMagneticVertical.anchoredPosition = new Vector2(RectTransformParaAlinear.anchoredPosition.x - Point2.x, PanelMagneticVertical.anchoredPosition.y);
                    ret2 = true;
                }
                //eje j bound Derecha con objeto Izquierda
                if (Mathf.Abs(XObjetoIzquierda - XChilDerecha) < PrecisionAlinear)
                {
                    RectTransformParaAlinear.anchoredPosition = new Vector2(XObjetoIzquierda - Width + Point2.x, YChilArriba - (Height - Height * ObjetoSeleccionado.pivot.y));
                    PanelMagneticVertical.gameObject.SetActive(true);
                    PanelMagneticVertical.anchoredPosition = new Vector2(XObjetoIzquierda, PanelMagneticVertical.anchoredPosition.y);
                    ret2 = true;
                }
                //eje i bound Arriba con objeto Arriba
                if (Mathf.Abs(YObjetoArriba - YChilArriba) < PrecisionAlinear)
                {
                    // Tests on the same axis can all fire, and each later one overwrites the
                    // position set by an earlier one. ret2 marks a horizontal snap and ret1 a
                    // vertical one.
                    RectTransformParaAlinear.anchoredPosition = new Vector2(RectTransformParaAlinear.anchoredPosition.x, YObjetoArriba - Point2.y);
                    PanelMagneticHorizontal.gameObject.SetActive(true);
                    PanelMagneticHorizontal.anchoredPosition = new Vector2(PanelMagneticHorizontal.anchoredPosition.x, RectTransformParaAlinear.anchoredPosition.y + Point2.y);
                    ret1 = true;
                }
                //eje i bound Abajo con objeto Abajo
                if (Mathf.Abs(YObjetoAbajo - YChilAbajo) < PrecisionAlinear)
                {
                    RectTransformParaAlinear.anchoredPosition = new Vector2(RectTransformParaAlinear.anchoredPosition.x, YObjetoAbajo + Height - Point2.y);
                    PanelMagneticHorizontal.gameObject.SetActive(true);
                    PanelMagneticHorizontal.anchoredPosition = new Vector2(PanelMagneticHorizontal.anchoredPosition.x, YObjetoAbajo);
                    ret1 = true;
                }
                //eje i bound Arriba con objeto Abajo
                if (Mathf.Abs(YObjetoAbajo - YChilArriba) < PrecisionAlinear)
                {
                    RectTransformParaAlinear.anchoredPosition = new Vector2(RectTransformParaAlinear.anchoredPosition.x, YObjetoAbajo - Point2.y);
                    PanelMagneticHorizontal.gameObject.SetActive(true);
                    PanelMagneticHorizontal.anchoredPosition = new Vector2(PanelMagneticHorizontal.anchoredPosition.x, RectTransformParaAlinear.anchoredPosition.y + Point2.y);
                    ret1 = true;
                }
                //eje i bound Abajo con objeto Arriba
                if (Mathf.Abs(YObjetoArriba - YChilAbajo) < PrecisionAlinear)
                {
                    RectTransformParaAlinear.anchoredPosition = new Vector2(RectTransformParaAlinear.anchoredPosition.x, YObjetoArriba + Height - Point2.y);
                    PanelMagneticHorizontal.gameObject.SetActive(true);
                    PanelMagneticHorizontal.anchoredPosition = new Vector2(PanelMagneticHorizontal.anchoredPosition.x, YObjetoArriba);
                    ret1 = true;
                }

                if (objetos[i] != ObjetoSeleccionado)
                    objetos[i].SetAnchorsPTW(anchorMaxI);

                // The loop stops once both axes have snapped, so remaining rects are not checked.
                if (ret1 && ret2)
                {
                    break;
                }

            }
        }
        // Restores the moved rect's anchors after the tests.
        RectTransformParaAlinear.SetAnchorsPTW(anchorMax);




        return ret1 || ret2;
    }


    /// <summary>
    /// Queues a rect with the target position and size, to be applied in Update by
    /// UpdateRectAnchorsChange.
    /// </summary>
    internal void AddRectSetAnchor(RectTransform rect, Vector2 sizeDelta, Vector2 anchoredPosition)
    {
        RectAnchorChange rectAnchorChange = new RectAnchorChange(rect, anchoredPosition, sizeDelta);
        RectAnchorsChange.Add(rectAnchorChange);
    }


    /// <summary>
    /// Applies every queued entry on each call, in the order they were added.
    /// </summary>
    internal void UpdateRectAnchorsChange()
    {
        int cantidad = RectAnchorsChange.Count;
        for (int i = 0; i < cantidad; i++)
        {
            RectAnchorsChange[i].Apply();
        }
    }
}
