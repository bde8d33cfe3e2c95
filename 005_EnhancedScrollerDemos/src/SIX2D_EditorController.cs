/*
 * Drives a 2D canvas editing panel over the canvas held by helperPTW. Awake takes that canvas and
 * subscribes to its selection and loaded-assets events. It also subscribes to the text options'
 * linked-field events. A flag keeps Awake's work to one run, even though both Init overloads call
 * it after Unity may already have done so on activation. A selected asset is routed to the options
 * panel that matches its rect type. Toolbar handlers add, clone or delete assets on the canvas and
 * append new ones to the layers tree view. SeleccionadosADD and SeleccionadosRemove keep the local
 * selection list and the tree view's selection moving together.
 */
using SolvotoCore;
using static SIX2D;
using System.Collections.Generic;
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SIX2D_EditorController : MonoBehaviour
{

    public OpcionesAssets2D OpcionesAssets2D;
    public List<Asset2D> Assets2D = new List<Asset2D>();
    public Asset2D AssetSeleccionado;
    public Asset2DFoto Asset2DFotoSeleccionado;
    public List<Asset2D> Seleccionados= new List<Asset2D>();
    public GameObject Canvas2DRoot;
    public CanvasEditorController CanvasEditor;
    public Canvas2DSIX Canvas2D;

    public Toggle AlingObjects;

    public VTreeView_LayersAssetMeshNew2D LayersAssetMeshNew;
    public CanvasTransfomrsControllerPTW CanvasTransfomrsControllerMIMENIX;

    bool Inicializado = false;

    private void Awake()
    {
        if (!Inicializado)
        {
            // The canvas is shared through helperPTW rather than assigned in the inspector, so it
            // must exist before this Awake runs.
            this.Canvas2D = helperPTW.Canvas2DSIX;
            if (this.Canvas2D == null)
            {
                DebugPTW.logError("Canvas2D no Asignado!!!!");
            }    
            InitCanvasyOpciones();
            Inicializado = true;
            Canvas2DRoot.gameObject.SetActive(true);
            // Publishes this controller through helperPTW so other code can reach it.
            helperPTW.SIX2D_EditorController = this;
            // Subscribed only inside the guarded block; a second subscription would reload the
            // hierarchy twice per load.
            Canvas2D.Assets2DCargadosFromXML += Canvas2D_Assets2DCargadosFromXML;
        }
    }

    /// <summary>
    /// When the canvas reports a list of assets loaded from XML, the layers tree view is rebuilt
    /// from that list and 2D editing is switched on in the transforms controller.
    /// </summary>
    private void Canvas2D_Assets2DCargadosFromXML(List<Asset2D> Assets2D)
    {
        ReloadJerarquia(Assets2D);
        CanvasTransfomrsControllerMIMENIX.Editing2D = true;
    }

    public GameObject ToolTipBack;
    private GameObject ToolTipBack0;
    private void OnEnable()
    {
        // The previous shared tooltip is saved before it is overwritten, so OnDisable can put it
        // back.
        this.ToolTipBack0 = HelperCache.ToolTipBlack;
        HelperCache.ToolTipBlack = ToolTipBack;
    }

    private void OnDisable()
    {
        HelperCache.ToolTipBlack = this.ToolTipBack0;
        // Disabling also empties the local selection list.
        DeseleccionarTodos();
    }

    public void Zoom_Change(float valor)
    {
        // The slider value is truncated to an int, so 2.7 becomes zoom 2.
        this.CanvasTransfomrsControllerMIMENIX.Zoom = (int)valor;
    }

    public void Exit_Click()
    {
        // SIX2D.Canvas2D is the same canvas that InitCanvasyOpciones assigned.
        SIX2D.Canvas2D.ExitEdit();
        Hide();
    }

    public void InitCanvasyOpciones()
    {
        Canvas2D.Asset2DBoundingSeleccionado += Canvas2DController_BoundingSeleccionado;
        OpcionesAssets2D.OpcionesTexto.Before_SeleccionarCampoLinkado += OpcionesTexto_Before_SeleccionarCampoLinkado;
        OpcionesAssets2D.OpcionesTexto.After_SeleccionarCampoLinkado += OpcionesTexto_After_SeleccionarCampoLinkado;
        // Sets the static SIX2D.Canvas2D, which Exit_Click and other users of SIX2D read.
        SIX2D.Canvas2D = Canvas2D;
    }
    private void OpcionesTexto_After_SeleccionarCampoLinkado(Asset2DText assetLinkado)
    {
        OpcionesAssets2D.OpcionesTexto.Show();
    }

    private void OpcionesTexto_Before_SeleccionarCampoLinkado(ref bool Cancel)
    {
        OpcionesAssets2D.OpcionesTexto.Hide();
    }

    private void Canvas2DController_BoundingSeleccionado(Asset2D Asset, BoundingBox2D boundingBox2D)
    {
        // The casts below depend on TipoRect2DAsset matching the concrete class of RectAsset. Any
        // type without a case only updates AssetSeleccionado.
        switch (boundingBox2D.RectAsset.Rect2DAssetData.TipoRect2DAsset)
        {
            case TipoRect2DAsset.Image:
                Asset2DFotoSeleccionado = (Asset2DFoto)boundingBox2D.RectAsset;
                this.OpcionesAssets2D.OpcionesFoto.Init(Asset2DFotoSeleccionado, "MainText");
                break;
            case TipoRect2DAsset.Text:
                this.OpcionesAssets2D.OpcionesTexto.Init((Asset2DText)boundingBox2D.RectAsset);
                break;
            case TipoRect2DAsset.boton:
                this.OpcionesAssets2D.OpcionesBoton.Init((Asset2dBoton)boundingBox2D.RectAsset);
                break;
            case TipoRect2DAsset.DropDown:
                this.OpcionesAssets2D.OpcionesDropDown.Init((Asset2dDropDown)boundingBox2D.RectAsset);
                break;
            default:
                break;
        }
        // Set after the switch, so the options panel is initialised before the selection field
        // changes.
        AssetSeleccionado = Asset;
    }

    public void Clone_Click()
    {
        if (AssetSeleccionado != null)
        {
            // The clone becomes the new selection, since Seleccionar is called on the copy, not on
            // the original.
            AssetSeleccionado.Clone().Seleccionar();
        }
    }

    public void Delete_click()
    {
        if(AssetSeleccionado != null)
        {
            Canvas2D.Delete(AssetSeleccionado);
        }
    }
    public void BlendFoto2d_Drag()
    {

    }

    public void DeseleccionarTodos()
    {
        Seleccionados.Clear();
    }

    public void Hide()
    {
        CanvasTransfomrsControllerMIMENIX.Editing2D = false;
        this.gameObject.SetActive(false);
    }

    public void Init(string XML_MemoriayVariables, string IDSIX, string IDPropietarioSIX, string IDUsuarioLogueado)
    {
        // Both Init overloads share the same sequence: show the canvas editor first, activate this
        // panel, reset the align toggle, then run the guarded Awake before loading anything.
        CanvasEditor.Show();
        gameObject.SetActive(true);
        AlingObjects.isOn = false;
        Awake();
        // The load runs as a MovementEffects coroutine, so Init returns before the variables have
        // finished loading.
        MovementEffects.Timing.RunCoroutine(CargarVariablesyEnumeradosXML(XML_MemoriayVariables, IDSIX, IDPropietarioSIX, IDUsuarioLogueado));
    }

    public void Init(string Asset2DXML)
    {
        CanvasEditor.Show();
        gameObject.SetActive(true);
        AlingObjects.isOn = false;
        Awake();
        CargarXML_Assets2D(Asset2DXML);
    }

    IEnumerator<float> CargarVariablesyEnumeradosXML(string XML_Escena, string IDSIX, string IDPropietarioSIX, string IDUsuarioLogueado)
    {
        // Waits for the canvas's own loading coroutine to finish before this wrapper ends.
        yield return MovementEffects.Timing.WaitUntilDone(MovementEffects.Timing.RunCoroutine(Canvas2D.CargarVariablesyEnumeradosXML(XML_Escena, IDSIX, IDPropietarioSIX, IDUsuarioLogueado)));
    }

    private void CargarXML_Assets2D(string xml)
    {
        // This local variable hides the field of the same name, which is why the next line uses
        // this.Canvas2D.
        var Canvas2D = new PTW_XML(xml);
        this.Canvas2D.FromXML(Canvas2D.Nodo("Canvas2D", "", "0"));
    }

    /// <summary>
    /// The hierarchy is handed straight to the layers tree view; nothing is kept here.
    /// </summary>
    public void ReloadJerarquia(List<Asset2D> Assets2D)
    {
        LayersAssetMeshNew.ReloadJerarquia(Assets2D);
    }

    public void AddFoto_Click()
    {
        // Each Add handler creates an asset of one type with a default name and appends it to the
        // tree view. For example, AddTexto creates a Text asset named "TextBox".
        var Asset2D = Canvas2D.AddAsset2D(TipoRect2DAsset.Image, "Image");
        LayersAssetMeshNew.AddElemento(Asset2D);
    }

    public void AddTexto_Click()
    {
        var Asset2D = Canvas2D.AddAsset2D(TipoRect2DAsset.Text, "TextBox");
        LayersAssetMeshNew.AddElemento(Asset2D);
    }

    public void AddBoton_Click()
    {
        var Asset2D = Canvas2D.AddAsset2D(TipoRect2DAsset.boton, "Button");
        LayersAssetMeshNew.AddElemento(Asset2D);
    }

    public void AddDropDown_Click()
    {
        var Asset2D = Canvas2D.AddAsset2D(TipoRect2DAsset.DropDown, "ComboBox");
        LayersAssetMeshNew.AddElemento(Asset2D);
    }

    public void AlingObjects_click()
    {
        // Copies the toggle's current state onto the canvas when the toggle is clicked.
        Canvas2D.AlingObjects = AlingObjects.isOn;
    }

    internal void SeleccionadosADD(Asset2D asset2D, bool Multiseleccion)
    {
        Seleccionados.AddIfnoExist(asset2D);
        // Multiseleccion is passed through, so the tree view decides whether other rows stay
        // selected.
        LayersAssetMeshNew.SeleccionarenTreeview(asset2D, Multiseleccion, true, true);    
    }

    internal void SeleccionadosRemove(Asset2D asset2D)
    {
        Seleccionados.Remove(asset2D);
        // Removes the asset from the local list and then deselects it in the tree view.
        LayersAssetMeshNew.DeseleccionarEnTreeview(asset2D, true);
    }

    internal void DesseleccionarTodos(bool v1, bool v2)
    {
    }
}
