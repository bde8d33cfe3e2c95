/*
 * Scene controller for the 2D canvas editor and the reflected-property panel. Awake fills the
 * camera filter combos, loads the photo bank and enum definitions, binds the reflection panel to
 * the Prueba component, and gives every Rect2DAsset under Root selection handlers and a z-order.
 * Button handlers then add assets, save and load canvas scenes as XML, and drive undo/redo, zoom
 * and resolution. From and To hold two snapshots of the reflected object, and the Interpolado
 * slider blends the live copy between them.
 */
using Aura2API;
using I2.Loc;
using PorralCore;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class Pruebas : MonoBehaviour {

  public List<TexturaEscena> Fotos = new List<TexturaEscena>();
  public BancoFotos BancoFotos = new BancoFotos();
  public SIX2D_EditorController SIX2D_Editor;
  public string IDSix;
  public string IDPropietarioSIX;
  public string IDUsuarioLogueado;
  public InputField Ancho;
  public InputField Alto;

  public List<VariableBaseMIMENIX> Variables;
  public InputField YoutubePlayerPTWURL;
  public Button BotonUndo;
  public Button BotonRedo;
  public Canvas2DSIX Canvas2D;
  private List<Rect2DAsset> RectAssets = new List<Rect2DAsset>();
  public Asset2DFoto Asset2DFotoSeleccionado;
  public FiltrosCameraHelperPTW FiltrosCamara;
  public Slider Blend;

  public CanvasTransfomrsControllerPTW CanvasTransfomrsControllerPTW;
  public Slider Zoom;
  public bool Cargando = false;
  public GameObject Root;
  public Transform Escena3D;
  public Toggle AlingObjects;

  public DropdownPTW AssetsDrop;


  public ReflectedObjectPTW ThisObject;
  public CanvasReflectPropertiesController CanvasReflect;
  public List<FieldInfo> Prop = new List<FieldInfo>();

  public DropdownPTW FiltrosFromCamaraCombo;
  public DropdownPTW FiltrosToamaraCombo;
  public Camaras_Filtros_FotosController CamarasFiltros; 
  public MonoBehaviour Prueba;
  public string XMLFrom;
  [HideInReflectionPTW]
  public static float ChangeColorLevel = 0;
  [Range(0, 1)]
  public float ChangeEdgeSize = 1;
  public Slider Interpolado;
  public ReflectedObjectPTW From = new ReflectedObjectPTW();
  public ReflectedObjectPTW To = new ReflectedObjectPTW();
  public string XMLTo;

  

  public ReflectedObjectPTW Reflect;
  public OpcionesFiltrosCamara OpcionesFiltrosCamara;
  public List<string> XML_Escenas = new List<string>();
  public UnityEngine.Camera Camara;
  public FiltrosFotoSubkey FiltrosTo;
  public EaseType FiltrosEasetype;
  public Slider BlendFoto2d;
  public string XML_Escena;
    public void ProbarVariables() {
    }

    // Use this for initialization
    private void Awake() {
    // Only the From combo is tested; when it is assigned, the To combo is filled too and must also
    // be assigned.
    if (FiltrosFromCamaraCombo) {
      CamarasFiltros.CargarComboFiltrosCamara(FiltrosFromCamaraCombo);
      CamarasFiltros.CargarComboFiltrosCamara(FiltrosToamaraCombo);
      }
     
     
    ProbarVariables();
    CargarFotos();
    CargarEnumerados();
    // CargarReflect_click clones the Reflect that Init has just set up and binds the clone, so
    // these two calls must stay in this order.
    CanvasReflect.Init(Prueba, "", "");
    CargarReflect_click();
    CanvasReflect.PropiedadCambiada += CanvasReflect_PropiedadCambiada;
      SIX2D.MainCamera = Camara;

    //Cargarmos los assets 2D desde la escena
    RectAssets = new List<Rect2DAsset>(Root.GetComponentsInChildren<Rect2DAsset>());
    int NumAssets = RectAssets.Count;

    //Los damos caracteristicas logicas de asset2D
    for (int index = 0; index < NumAssets; index++)
    {
      RectAssets[index].AfterSize += Pruebas_Seleccionado;
      RectAssets[index].BeforeSeleccionado += Pruebas_BeforeSeleccionado;
      // ZOrder follows the order GetComponentsInChildren returns, so the first asset found under
      // Root gets 0, the next 1, and so on.
      RectAssets[index].Rect2DAssetData.ZOrder = index;
      }
     
  }

  private void CargarEnumerados()
  {
    // Loads a fixed set of enumeration definitions into EnumeradosSIX from an inline XML literal.
    EnumeradosSIX.FromXML(@"<EnumsSix><EnumSix><N--T>TmV3IEVudW0=</N--T><id>123456333</id><its><it><itn--T> SXRlbSAv </itn--T><ID>0</ID><Tag /></it><it><itn--T> SXRlbSAx </itn--T><ID>1</ID><Tag /></it><it><itn--T> SXRlbSAy </itn--T><ID>2</ID><Tag /></it><it><itn--T> SXRlbSAz </itn--T><ID>3</ID><Tag /></it><it><itn--T> SXRlbSA0 </itn--T><ID>4</ID><Tag /></it><it><itn--T> SXRlbSA1 </itn--T><ID>5</ID><Tag /></it><it><itn--T> SXRlbSA2 </itn--T><ID>6</ID><Tag /></it><it><itn--T> SXRlbSA3 </itn--T><ID>7</ID><Tag /></it><it><itn--T> SXRlbSA4 </itn--T><ID>0</ID><Tag /></it><it><itn--T> SXRlbSA5 </itn--T><ID>9</ID><Tag /></it></its><SI>5</SI></EnumSix><EnumSix><N--T>RGlyZWNjaW9uZXM=</N--T><id>123456</id><its><it><itn--T>QWRlbGFudGU=</itn--T><ID>0</ID><Tag /></it><it><itn--T>QXRyw6Fz</itn--T><ID>1</ID><Tag /></it><it><itn--T>SXpxdWllcmRh</itn--T><ID>2</ID><Tag /></it><it><itn--T>RGVyZWNoYQ==</itn--T><ID>3</ID><Tag /></it></its></EnumSix></EnumsSix>");
  }

  public void PropiedadesCamara_Click() {
    // Toggles the camera filter options panel: hides it when active, otherwise initializes it with
    // Camara.
    if (OpcionesFiltrosCamara.gameObject.activeInHierarchy) {
      OpcionesFiltrosCamara.Hide();
    } else {
      OpcionesFiltrosCamara.Init(Camara);

    }
  }




  public void BlendFoto2d_Drag() {
    
    // Needs a selected photo asset; the slider value is passed as the blend factor toward
    // FiltrosTo using FiltrosEasetype.
    Asset2DFotoSeleccionado.Interpolar(FiltrosTo,BlendFoto2d.value, FiltrosEasetype);
  }

  public void FiltrosFromCamara_Change(int index) {
    FiltrosCamara.RemoveFiltrosFrom();
    // The filter is looked up by the combo's caption text, not by the index argument, and its
    // script replaces the reflection panel's target.
    FiltroCamara FiltroCamara = CamarasFiltros.DameFiltro(FiltrosFromCamaraCombo.captionText.text);
    CanvasReflect.Init(FiltroCamara.Script, "", "");

    FiltrosCamara.FiltrosFrom.Add(FiltroCamara.Tipo);
  }
  private void CanvasReflect_PropiedadCambiada(ReflectedObjectPTW Reflect, FieldBaseMIMENIX propiedadCambiada) {
   
  }

  public void ToXML_Escena(int index) {
    // The canvas XML is wrapped in an <A> root element, stored at the given slot and also put on
    // the system clipboard; the slot must already exist in XML_Escenas.
    XML_Escenas[index] = SIX2D_Editor.Canvas2D.ToXML().ToString();
    XML_Escenas[index] = "<A>" + XML_Escenas[index] + "</A>";
    GUIUtility.systemCopyBuffer = XML_Escenas[index];
  }

  public void FromXML_Escena_Click(int index) {
    FromXML_Escena(index);
  }
  public void FromXML_Escena(int index) {

    // Reads a slot filled by ToXML_Escena and opens it for editing on the shared canvas.
    helperPTW.Canvas2DSIX.EditAsset2D(XML_Escenas[index]);
    CargarAssetsDrop();
  }

  public void FromXML_DesdeXML_Click() {
    if (XML_Escena != "") {
      SIX2DLoader.Asset2dFromXML(XML_Escena);
    }
  }

  public void DataSourcesEditor_Click() {
    SIX2D_Editor.Canvas2D.DataSourcesEditor_Click();
  }
  public void CargarAssetsCombo_click() {
    CargarAssetsDrop();
  }

    public void Undo_click() {
        SIX2D_Editor.Canvas2D.Undo_Click(BotonUndo, BotonRedo);
    }

    public void Redo_click() {
        SIX2D_Editor.Canvas2D.Redo_click(BotonUndo, BotonRedo);
    }

    public void CargarAssetsDrop() {
    }
  private Texture2D CopiarFotos(Texture Textura, string Name) {
    // Creates an ARGB32 texture of the source size without mipmaps and fills it with
    // Graphics.CopyTexture, giving the bank its own copy under the given name.
    Texture2D Nueva = new Texture2D(Textura.width, Textura.height, TextureFormat.ARGB32, false);
    Nueva.name = Name;

    Graphics.CopyTexture(Textura, Nueva);
    return Nueva;
  }

    public void CargarFotos() {
        // The editor canvas's bank becomes the shared SIX2D bank and is disposed before the copies
        // are added, so each call refills that same object.
        SIX2D.BancoFotos = SIX2D_Editor.Canvas2D.BancoFotos;
        SIX2D.BancoFotos.Dispose();
        int Num = Fotos.Count;
        for (int index = 0; index < Num; index++)
        {
            TexturaEscena TEX = new TexturaEscena(null, -1);
            
            // Every identifying field is copied from the source entry, but Textura gets the fresh
            // copy rather than the original texture.
            TEX.Textura = CopiarFotos(Fotos[index].Textura, Fotos[index].Name);
            TEX.Tipo = Fotos[index].Tipo;
            TEX.ID =  Fotos[index].ID;
            TEX.Name = Fotos[index].Name;
            TEX.NamePublic = Fotos[index].NamePublic;
            TEX.TieneTransparencia = Fotos[index].TieneTransparencia;
            

      SIX2D.BancoFotos.AddTexturaPTW(TEX);
    }
        // Keeps the public BancoFotos field pointing at the same shared bank.
        BancoFotos = SIX2D.BancoFotos;
  }

  public void Blend_Drag()
  {
    FiltrosCamara.FiltrosCamara_Blend = Blend.value;
  }

  public void FromXML_Click()
  {
    CanvasReflect.FromXML(XMLFrom);
  }
  public void ToXML_Click()
  {
    XMLFrom = CanvasReflect.ToXML().ToString();
    // ToXML_Click and ToXML_TO_Click capture the From and To endpoints that Interpolado_Drag
    // blends between; both must be taken before dragging.
    From = CanvasReflect.Reflect.Clone(false);
  }
  public void CargarReflect_click()
  {
    Reflect = CanvasReflect.Reflect.Clone(true);
    CanvasReflect.SetReflect(Reflect);
  }
    public void Interpolado_Drag() {
        // Blends the live Reflect from From to To by the slider value with a BounceInOut ease.
        Reflect.Interpolate(From, To, Interpolado.value, EaseType.BounceInOut , true);
    }
    public void ToXML_TO_Click() {
        XMLTo = CanvasReflect.ToXML().ToString();
        To = CanvasReflect.Reflect.Clone(false);
    }


  public void AddFoto_Click() {
    SIX2D_Editor.Canvas2D.AddAsset2D(TipoRect2DAsset.Image, "Image", true);
  }

  public void AddTexto_Click() {
    SIX2D_Editor.Canvas2D.AddAsset2D(TipoRect2DAsset.Text, "TextBox", true);
  }

  public void AddBoton_Click() {
    SIX2D_Editor.Canvas2D.AddAsset2D(TipoRect2DAsset.boton, "Button", true);
  }

  public void AddDropDown_Click() {
    SIX2D_Editor.Canvas2D.AddAsset2D(TipoRect2DAsset.DropDown, "ComboBox", true);
  }

  public void AlingObjects_click() {
    SIX2D_Editor.Canvas2D.AlingObjects = AlingObjects.isOn;
  }
  private void Pruebas_BeforeSeleccionado(Rect2DAsset Asset, ref bool Cancel) {
    
  }

  private void Pruebas_Seleccionado(Rect2DAsset Asset) {
    
  }
  public void PrepareVideo_click() {

    
  }
  public void PrepareVideo2D_click() {
    // The returned RectAsset2D is cast to Asset2DVideo, so any other type throws; the video then
    // gets a fresh numeric key and the URL from the input field.
    Asset2DVideo Video = (Asset2DVideo)SIX2D_Editor.Canvas2D.AddAsset2D(TipoRect2DAsset.Video, "Image", true).RectAsset2D;
    Video.Seleccionar();
    Video.Init(PTW_XML.DameKeyNumerica_SuperFast_Int64(), YoutubePlayerPTWURL.text, true, false,false);
  }

  public void RecordSet_OnMovePreivus() {
    
  }
  public void Editar_click()
  {
    // Flips edit mode based on the Editing2D state of this component's Canvas2D, while applying
    // the change through SIX2D.Canvas2D.
    SIX2D.Canvas2D.SetEdit(!Canvas2D.CanvasTransfomrsControllerPTW.Editing2D);
  }
  public void Zoom_change()
  {
    // While Cargando is true, slider changes are ignored and the zoom stays as it is.
    if (Cargando)
      return;
    CanvasTransfomrsControllerPTW.Zoom = (int)Zoom.value;
  }

  public void AplicarResolucion_Click() {
    // Width and height come from the input fields' text via ToINT.
    CanvasTransfomrsControllerPTW.ChangeResolucion(Ancho.text.ToINT(), Alto.text.ToINT());
  }
}
