/*
 * Drives the options form for one 2D photo asset. Init binds the form to an Asset2DFoto, moves its
 * event subscriptions from any previous asset, wires the filter selector's events, and copies the
 * asset's state into the controls through ToForm. Control handlers write values back to the asset,
 * in most cases after pushing an undo snapshot through SIX2D.Canvas2D.AddUndo. They then raise
 * AssetCambiado and call ToPath. While ToForm fills the controls, the Cancel flag is set, so
 * guarded handlers ignore the callbacks those updates fire.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GPUInstancer;

/// <summary>
/// Opciones de las fotos 2D para cambiar los shaders de cortinilla, efecto de aparecer, zoom de la foto y escala
/// </summary>
public class OpcionesFoto2DController : MonoBehaviour
{
    public ColorPicker BackGroundFotoColor;
    public Rect2dPropiedades rect2DPropiedades;


    public FotoBancoSelectorController FotoSelector;
    public SliderPTWVector2 ShadowVector2;
    public Toggle ShadowEnabled;
    public ColorPicker ShadowColor;
    public GameObject TaparTextureOptions;
    public GameObject TaparShadowsPanel;
    public FiltroSelectorController Filtros;
    public DropdownPTW CortinillaSelector;
    public DropdownPTW FireShaderCortinillasPTW;
    public GameObject CortinillasSelector;
    public CanvasReflectPropertiesController FiltrosPropiedades;
    public FiltroTexturaAplicado FiltroTexturaSeleccionado;
    public GameObject PanelOpcionesFiltros;
    public Slider Zoom;
    public ColorPicker BackGroundColor;
    public DropdownPTW AlphaMask;
    /// <summary>
    /// Set on the first Awake, so loading the combos and subscribing to PropiedadCambiada happen
    /// once, even though Init also calls Awake.
    /// </summary>
    bool Inicializado = false;
    private Asset2DFoto Asset;
    /// <summary>
    /// True only while ToForm runs. Handlers that check it do nothing, so values set
    /// programmatically are not written back or recorded as undo steps.
    /// </summary>
    bool Cancel = false;

    /// <summary>
    /// Reads and writes the bound asset's photo directly, so it throws if Init has not bound an
    /// asset yet.
    /// </summary>
    public TexturaEscena Foto
    {
        get { return Asset.Foto; }
        set { Asset.Foto = value; }
    }

    public delegate void AssetCambiadoDelegado(Asset2DFoto Asset);

    public event AssetCambiadoDelegado AssetCambiado;

    public void Init(Asset2DFoto Asset, string Propiedad)
    {
        // Calling Awake directly ensures the combos and the panel subscription exist even if Init
        // runs before Unity calls Awake. Inicializado turns the later call into a no-op.
        Awake();
        rect2DPropiedades.Init(Asset);
        // Detaches from the previously bound asset so its events stop refreshing this form.
        // InicializadoFotoFilters is re-subscribed in InitMenuFiltros rather than here.
        if (this.Asset != null)
        {
            this.Asset.InicializadoFotoFilters -= Asset_InicializadoFotoFilters;
            this.Asset.ToFormEvent -= Asset_ToFormEvent;
        }

        this.Asset = Asset;
        this.Asset.ToFormEvent += Asset_ToFormEvent;
        PanelOpcionesFiltros_Close();

        // When the asset has no photo, -1 is passed as the photo ID.
        FotoSelector.Init(Asset.Foto != null ? Asset.Foto.ID : -1, Asset.gameObject, Asset.IDAsset, Propiedad,
            Asset.Resolucion, Asset.Asset2DFotoData.AlphaMask);
        InitMenuFiltros();
        Show();
        ToForm();
    }

    private void Asset_ToFormEvent(Rect2DAsset Rect2DAsset)
    {
        // The cast expects the event's Rect2DAsset to be an Asset2DFoto; any other type throws
        // InvalidCastException.
        ToForm((Asset2DFoto) Rect2DAsset);
    }

    void Awake()
    {
        if (!Inicializado)
        {
            Inicializado = true;
            CargarComboCortinillas();
            CargarAlphaMaskCombo();
            FiltrosPropiedades.PropiedadCambiada += FiltrosPropiedades_PropiedadCambiada;
        }
    }

    public void CargarAlphaMaskCombo()
    {
        // Options are added only while the dropdown is empty, so repeated calls do not duplicate
        // them. Index 0 and 1 are cast straight to and from AlphaMaskPTW in AlphaMask_Change and
        // ToForm.
        if (AlphaMask.options.Count == 0)
        {
            List<OptionDataPTW> Opciones = new List<OptionDataPTW>();
            OptionDataPTW Item = new OptionDataPTW("Static");
            Item.ID = 0;
            Opciones.Add(Item);

            Item = new OptionDataPTW("Dinamic");
            Opciones.Add(Item);

            // Setting the ID after Add still affects the listed entry, because the list holds the
            // same object.
            Item.ID = 1;
            AlphaMask.AddOptions(Opciones);
        }
    }

    void CargarComboCortinillas()
    {
        CortinillaSelector.ClearOptions();
        List<OptionDataPTW> Opciones = new List<OptionDataPTW>();
        // Starting at -1 places each blend type one index after its enum value. For example, index
        // 0 holds type -1 and index 3 holds type 2.
        for (int i = -1; i <= (int) PhotoshopRealTimeController.BlendShadersPTW_Type.DissolveFireShader; i++)
        {
            OptionDataPTW Item = new OptionDataPTW();
            Item.text = ((PhotoshopRealTimeController.BlendShadersPTW_Type) i).ToString();
            Item.ID = i;
            Opciones.Add(Item);
        }

        CortinillaSelector.AddOptions(Opciones);

        CargarFireShaderCortinillasPTW();
    }

    void CargarFireShaderCortinillasPTW()
    {
        FireShaderCortinillasPTW.ClearOptions();
        List<OptionDataPTW> Opciones = new List<OptionDataPTW>();
        // Adds one entry per gradient texture, using the list index as the ID.
        // FireShaderCortinillasPTW_Change stores the selected index as FireCortinillaID.
        var Count = SIX2D.Canvas2D.GradientTextures.Count;
        for (int i = 0; i < Count; i++)
        {
            OptionDataPTW Item = new OptionDataPTW();
            Item.text = SIX2D.Canvas2D.GradientTextures[i].ToString();
            // The cast requires each gradient to be a Texture2D. The sprite covers a fixed 25x25
            // region starting at the texture's bottom-left corner.
            Item.image = Sprite.Create((Texture2D) SIX2D.Canvas2D.GradientTextures[i], new Rect(0, 0, 25, 25), Vector2.zero);
            Item.ID = i;
            Opciones.Add(Item);
        }

        FireShaderCortinillasPTW.AddOptions(Opciones);
    }

    public void ComboCortinilla_Change()
    {
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset);
            // Undoes the +1 offset from CargarComboCortinillas: index 0 becomes type -1, and index
            // 3 becomes type 2.
            Asset.TipoCortinilla = (PhotoshopRealTimeController.BlendShadersPTW_Type) (CortinillaSelector.value - 1);
            // Refreshing shows or hides the gradient dropdown, depending on whether
            // DissolveFireShader was picked.
            ToForm();
            AssetCambiado?.Invoke(Asset);
            ToPath();
        }
    }

    public void AlphaMask_Change(int value)
    {
        // The dropdown index is cast directly to AlphaMaskPTW.
        AlphaMask_Change((AlphaMaskPTW) value);
    }


    public void AlphaMask_Change(AlphaMaskPTW AlphaMaskPTW)
    {
        // This handler has no Cancel check. Its only guard is that a photo is assigned.
        if (Asset.Foto != null)
        {
            SIX2D.Canvas2D.AddUndo(Asset);
            Asset.Asset2DFotoData.AlphaMask = AlphaMaskPTW;
            Asset.UpdateAlphaMask();
            AssetCambiado?.Invoke(Asset);
            ToPath();
        }
    }

    public void FireShaderCortinillasPTW_Change()
    {
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset);
            Asset.FireCortinillaID = FireShaderCortinillasPTW.value;
            ToForm();
            AssetCambiado?.Invoke(Asset);
            ToPath();
        }
    }

    public void InitMenuFiltros()
    {
        // Lets the selector receive the camera helper later, once the asset has initialised its
        // filters.
        Asset.InicializadoFotoFilters += Asset_InicializadoFotoFilters;
        Filtros.Init(Asset.Asset2DFotoData.FiltrosMagicos,
            Asset.FotosFiltros == null ? null : Asset.FotosFiltros.FiltrosCameraHelperPTW, true);
        // Clearing each event before adding the handler keeps one registration per handler across
        // repeated Init calls.
        Filtros.AddFiltro.RemoveAllListeners();
        Filtros.AddFiltro.AddListener(AddFiltro);
        Filtros.RemoveFiltro.RemoveAllListeners();
        Filtros.RemoveFiltro.AddListener(RemoveFiltro);

        Filtros.ChangeFiltro.RemoveAllListeners();
        Filtros.ChangeFiltro.AddListener(ChangeFiltro);

        Filtros.PropiedadesFiltros.RemoveAllListeners();
        Filtros.PropiedadesFiltros.AddListener(PropiedadesFiltro_Click);


        Filtros.UpFiltro.RemoveAllListeners();
        Filtros.UpFiltro.AddListener(UpFiltro_Click);

        Filtros.DownFiltro.RemoveAllListeners();
        Filtros.DownFiltro.AddListener(DownFiltro_Click);
    }

    private void Asset_InicializadoFotoFilters(Asset2DFoto asset)
    {
        Filtros.FiltrosCameraHelperPTW = asset.FotosFiltros.FiltrosCameraHelperPTW;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // OnDisable hides the rect properties too, so deactivating this object any other way has
        // the same effect.
        rect2DPropiedades.Hide();
    }


    public void ToForm()
    {
        ToForm(this.Asset);
    }



    private void OnDisable()
    {
        rect2DPropiedades.Hide();
    }

    public void ToForm(Asset2DFoto Asset)
    {
        // Must be reset at the end; if any line below throws, Cancel stays true and the guarded
        // handlers stop responding.
        Cancel = true;
        FotoSelector.FotoPTW = Asset.Foto;
        FotoSelector.ToForm(Asset.Resolucion);
        // Without a photo, only the cortinilla section is hidden; the filter selector keeps
        // whatever visibility it had.
        if (Asset.FotoNula)
        {
            CortinillasSelector.SetActive(false);
        }
        else
        {
            CortinillasSelector.SetActive(true);
            Filtros.Show();
        }

        // Applies the +1 offset, so type 2 selects index 3.
        CortinillaSelector.value = (int) Asset.TipoCortinilla + 1;
        if (Asset.TipoCortinilla == PhotoshopRealTimeController.BlendShadersPTW_Type.DissolveFireShader)
        {
            FireShaderCortinillasPTW.gameObject.SetActive(true);
        }
        else
        {
            FireShaderCortinillasPTW.gameObject.SetActive(false);
        }

        // When FotosFiltros is null, shows zoom 0 and a black background.
        Zoom.value = Asset.FotosFiltros != null ? Asset.FotosFiltros.Zoom : 0;
        BackGroundColor.Color = Asset.FotosFiltros != null ? Asset.FotosFiltros.BackGroundColor : Color.black;
        BackGroundFotoColor.Color = Asset.Asset2DFotoData.BackGroundFotoColor;
        AlphaMask.value = (int) Asset.Asset2DFotoData.AlphaMask;
        ShadowVector2.X = Asset.Asset2DFotoData.ShadoweffectDistance.x;
        ShadowVector2.Y = Asset.Asset2DFotoData.ShadoweffectDistance.y;
        ShadowEnabled.isOn = Asset.Asset2DFotoData.Shadowenabled;
        // The covering panel is visible exactly when the shadow is disabled.
        TaparShadowsPanel.SetActive(!Asset.Asset2DFotoData.Shadowenabled);
        ShadowColor.Color = Asset.Asset2DFotoData.ShadoweffectColor;
    
        
        Cancel = false;
    }

    public void ToPath()
    {
        Asset.PropiedadCambiadaInt();
    }

    public void Zoom_Change()
    {
        // Zoom changes are applied without an undo snapshot.
        if (!Cancel)
        {
            Asset.Zoom = Zoom.value;
            AssetCambiado?.Invoke(Asset);
            ToPath();
        }
    }

    public void ZoomReset_Click()
    {
        // Only moves the slider; nothing here writes zoom to the asset directly.
        Zoom.value = 0;
    }

    public void BackgroundColor_Change()
    {
        if (!Cancel)
        {
            // Any exception, such as from a null FotosFiltros, is discarded, and the notification
            // and ToPath are skipped.
            try
            {
                Asset.FotosFiltros.BackGroundColor = BackGroundColor.Color;
                AssetCambiado?.Invoke(Asset);
                ToPath();
            }
            catch (Exception)
            {
            }
        }
    }

    public void BackgroundFotoColor_Change()
    {
        if (!Cancel)
        {
            // As with the background colour, a failure silently skips the notification and ToPath.
            try
            {
                Asset.BackGroundFotoColor = BackGroundFotoColor.Color;
                AssetCambiado?.Invoke(Asset);
                ToPath();
            }
            catch (Exception)
            {
            }
        }
    }

    public void Resolucion_Change(TipoResolucion tipo)
    {
        // Not guarded by Cancel, so it applies whenever it is called.
        SIX2D.Canvas2D.AddUndo(Asset);
        Asset.UpdateRenderTexture(tipo);
        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    /// <summary>
    /// Add, remove and change all do the same work: undo snapshot, Refresh, form reload and
    /// notification. The filter argument is not used.
    /// </summary>
    void ChangeFiltro(FiltroTexturaAplicado arg0)
    {
        SIX2D.Canvas2D.AddUndo(Asset);
        Asset.Refresh();
        ToForm();
        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    public void ShadowUpdate()
    {
        if (!Cancel)
        {
            // Writes all three shadow values from the controls together. ToForm runs last so
            // TaparShadowsPanel follows the new enabled state.
            Asset.ShadoweffectDistance = new Vector2(ShadowVector2.X, ShadowVector2.Y);
            Asset.Shadowenabled = ShadowEnabled.isOn;
            Asset.ShadoweffectColor = ShadowColor.Color;
            AssetCambiado?.Invoke(Asset);
            ToPath();
            ToForm();
        }
    }

    /// <summary>
    /// Records an undo snapshot and notifies, but makes no change to the asset itself. The argument
    /// is unused.
    /// </summary>
    public void UpFiltro_Click(FiltroTexturaAplicado arg0)
    {
        SIX2D.Canvas2D.AddUndo(Asset);

        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    public void DownFiltro_Click(FiltroTexturaAplicado arg0)
    {
        SIX2D.Canvas2D.AddUndo(Asset);

        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    public void PropiedadesFiltro_Click(FiltroTexturaAplicado arg0)
    {
        // Remembered so that later edits in the properties panel are saved into this filter's
        // PropiedadesXML.
        FiltroTexturaSeleccionado = arg0;
        ReflectedObjectPTW ReflectedObjectPTW = Asset.DameFiltroTexturaAplicado(arg0);
        // If the asset has no object for this filter, the panel stays closed and nothing else
        // happens.
        if (ReflectedObjectPTW != null)
        {
            // Loads the stored XML into the reflected object before the properties panel shows it.
            ReflectedObjectPTW.FromXML_Propiedades(arg0.PropiedadesXML);
            FiltrosPropiedades.Init(ReflectedObjectPTW, "", "");
            PanelOpcionesFiltros.SetActive(true);
            // Stays true while the panel is open; PanelOpcionesFiltros_Close sets it back to
            // false.
            SIX2D.BancoFotos.FiltroCameraHelperPTW.RestoreOriginalValues = true;
            ToForm();
            AssetCambiado?.Invoke(Asset);
            ToPath();
        }
    }

    void FiltrosPropiedades_PropiedadCambiada(ReflectedObjectPTW Reflect, FieldBaseMIMENIX propiedadCambiada)
    {
        SIX2D.Canvas2D.AddUndo(Asset);

        // Serialises the reflected object's properties into the filter picked in
        // PropiedadesFiltro_Click. The XML is updated after the undo snapshot is taken.
        FiltroTexturaSeleccionado.PropiedadesXML = Reflect.ToXML_Propiedades().ToString();
        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    public void PanelOpcionesFiltros_Close()
    {
        PanelOpcionesFiltros.SetActive(false);
        // The banco's helper may be absent; in that case only the panel is closed.
        if (SIX2D.BancoFotos.FiltroCameraHelperPTW != null)
        {
            SIX2D.BancoFotos.FiltroCameraHelperPTW.RestoreOriginalValues = false;
        }
    }

    void RemoveFiltro(FiltroTexturaAplicado arg0)
    {
        SIX2D.Canvas2D.AddUndo(Asset);
        Asset.Refresh();
        ToForm();
        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    void AddFiltro(FiltroTexturaAplicado arg0)
    {
        SIX2D.Canvas2D.AddUndo(Asset);
        Asset.Refresh();
        ToForm();
        AssetCambiado?.Invoke(Asset);
        ToPath();
    }

    public void FotoSelector_Change(TexturaEscena Foto)
    {
        SIX2D.Canvas2D.AddUndo(Asset);
        // Assigns through the Foto property, which writes onto the bound asset, before Refresh.
        this.Foto = Foto;
        Asset.Refresh();
        ToForm();
        AssetCambiado?.Invoke(Asset);
        ToPath();
    }
}
