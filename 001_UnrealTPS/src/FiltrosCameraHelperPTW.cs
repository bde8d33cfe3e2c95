/*
 * Post-processes a camera image by running two ordered sets of filter entries, FiltrosFrom and
 * FiltrosTo, over the source and mixing the two results with a blend shader. OnRenderImagePTW is
 * the per-frame entry point. It picks a fast or a slow branch from FiltrosCamara and runs
 * AplicarFiltro(FiltrosMagicos, ...) for each set. That method walks the entries and passes each
 * enum type to AplicarFiltro(FiltrosCamaraPTW_Type, ...), which drives the matching component on
 * SIX2D.FiltrosCamaraPTW. UpdateFiltrosTexturas swaps in new sets and a blend weight, selects the
 * slow branch, and tells a PhotoshopRealTimeController whether any entry is visible.
 */
using static SIX2D;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Because this is a MonoBehaviour, Unity calls Awake, Start and OnDestroy by name. OnPreRenderPTW,
/// OnPostRenderPTW and OnRenderImagePTW carry a suffix, so Unity never calls them itself; the owner
/// must call them. The pre call goes before the camera renders, the post call after it, and
/// OnRenderImagePTW once per frame with the rendered source and the destination.
/// </summary>
public class FiltrosCameraHelperPTW : MonoBehaviour
{
    /// <summary>
    /// Selects the branch in OnRenderImagePTW. True runs the branch that blends with
    /// FiltrosCamara_Blend through cached property IDs and calls FiltrosActivos on both sets
    /// without null checks. False runs the null-tolerant branch that blends with
    /// BlendFiltroTexturas and can bypass the blend through SinFiltros. It starts true, and
    /// UpdateFiltrosTexturas sets it to false; nothing in this class sets it back to true.
    /// </summary>
    public bool FiltrosCamara = true;
    public AlphaMaskPTW AlphaMaskTipo { get; internal set; }
    /// <summary>
    /// Wraps _aplicarFiltros. Turning it off also arms AnularPrimerFotragrama, so the next
    /// OnRenderImagePTW call only copies the source through; turning it on leaves that flag alone.
    /// While it is off, every chain run by AplicarFiltro(FiltrosMagicos, ...) takes its copy-only
    /// branch and reports SinFiltros = true.
    /// </summary>
    public bool AplicarFiltros
    {
        get { return _aplicarFiltros; }
        // The side effect runs on every write of false, so writing false twice arms the
        // pass-through twice, once for each write.
        set { _aplicarFiltros = value; if (!_aplicarFiltros) { AnularPrimerFotragrama = true; } }
    } 
    /// <summary>
    /// Blend weight sent as _Blend in the FiltrosCamara branch.
    /// AplicarFiltro(FiltrosCamaraPTW_Type, ...) caps it at 1 each time a filter runs, so 1.7
    /// becomes 1 and 0.4 stays 0.4; values below 0 pass unchanged.
    /// </summary>
    public float FiltrosCamara_Blend;

    public FiltrosCamaraPTW_Type FiltrosCamara_Filtro1 = FiltrosCamaraPTW_Type.CameraFilterPack_None;
    public FiltrosCamaraPTW_Type FiltrosCamara_Filtro2 = FiltrosCamaraPTW_Type.CameraFilterPack_None;
                
    
    /// <summary>
    /// Public backing field for AplicarFiltros. Writing it directly skips the setter's
    /// AnularPrimerFotragrama side effect. The chain method reads it as the master switch: when it
    /// is false, no entry of any set is applied.
    /// </summary>
    public bool _aplicarFiltros = true;
    /// <summary>
    /// The fog state that OnPreRenderPTW writes into the global RenderSettings.fog before this
    /// camera renders.
    /// </summary>
    public bool RenderizarFog = false;
    /// <summary>
    /// The blend material. The material property creates it from BlendShader on first use while
    /// this is null. Because the field is public, a material assigned from outside is used as it
    /// is, and the three cached property IDs below are then not looked up by the getter.
    /// </summary>
    public Material SCMaterial;

    /// <summary>
    /// First set of entries. Its filtered image is bound to the shader's _MainTex slot and is also
    /// the source argument of the blend Blit.
    /// </summary>
    [SerializeField] public FiltrosMagicos FiltrosFrom;
    /// <summary>
    /// Second set of entries. Its filtered image is bound to the shader's _Texture2 slot. The slow
    /// branch accepts this being the same object as FiltrosFrom and then runs the chain only once.
    /// </summary>
    [SerializeField] public FiltrosMagicos FiltrosTo;
    /// <summary>
    /// Weight sent as _Blend in the slow branch. In this class only UpdateFiltrosTexturas sets it,
    /// and, unlike FiltrosCamara_Blend, nothing here clamps it.
    /// </summary>
    [SerializeField] public float BlendFiltroTexturas;
    /// <summary>
    /// Receives the global fog flag as it stood just before OnPreRenderPTW overwrote it.
    /// </summary>
    bool revertFogState;
    /// <summary>
    /// Controller fetched from the same GameObject in Awake. It may be missing, so every use is
    /// guarded by Unity's implicit bool conversion, which is false for null and for destroyed
    /// objects.
    /// </summary>
    PhotoshopRealTimeController Photoshop;
    /// <summary>
    /// Shader the blend material is built from. It has to be assigned before the first frame that
    /// blends, because the material is created on demand from it.
    /// </summary>
    public Shader BlendShader;
    /// <summary>
    /// Integer IDs for _Blend, _MainTex and _Texture2, filled by the material getter when it
    /// creates the material. The fast branch sets properties through these IDs. The slow branch
    /// uses the string names, which address the same three properties.
    /// </summary>
    private int _BlendID;
    /// <summary>
    /// Set by Init. Init's parameter has the same name, which is why Init writes through this.
    /// </summary>
    public RawImage FotoRawTexture;
    private int _MainTexID;
    private int _Texture2ID;
    /// <summary>
    /// When true, the chain method saves each applied entry's properties as an XML string before
    /// AplicarPropiedades and loads them back after the filter has run. Per-frame changes to an
    /// entry therefore do not carry over to the next frame.
    /// </summary>
    public bool RestoreOriginalValues;

    /// <summary>
    /// Runs before Start. Each Awake replaces the shared static timer, so every instance records
    /// into the timer of whichever instance woke last. It also caches the controller and arms the
    /// first-frame pass-through.
    /// </summary>
    void Awake()
    {
        OnRenderTimeMs = new TimeProfilePTW(60);
        Photoshop = GetComponent<PhotoshopRealTimeController>();
        AnularPrimerFotragrama = true;
    }

    /// <summary>
    /// Lazily creates the blend material. HideAndDontSave keeps it out of the hierarchy and out of
    /// saved scenes, and Unity does not unload such an object as an unused asset, so it lives until
    /// something destroys it explicitly.
    /// </summary>
    private Material material
    {
        get
        {
            // A new material is built whenever SCMaterial is null, including after outside code
            // clears the field. The ID lookup is repeated alongside it; until this branch first
            // runs, the three IDs hold the int default 0.
            if (SCMaterial == null)
            {
                SCMaterial = new Material(BlendShader);
                SCMaterial.hideFlags = HideFlags.HideAndDontSave;

                // Shader.PropertyToID returns the same integer for the same name for the whole
                // session, so looking the names up once is enough.
                _BlendID = Shader.PropertyToID("_Blend");
                _MainTexID = Shader.PropertyToID("_MainTex");
                _Texture2ID = Shader.PropertyToID("_Texture2");
            }

            return SCMaterial;
        }
    }

    /// <summary>
    /// True when either set reports active filters. The || stops after FiltrosFrom when that set is
    /// active, so FiltrosTo is queried only otherwise. FiltrosFrom must be non-null, and FiltrosTo
    /// must also be non-null whenever FiltrosFrom is inactive.
    /// </summary>
    public bool FiltrosActivos
    {
        get
        {
            return FiltrosFrom.FiltrosActivos() || FiltrosTo.FiltrosActivos();
        }
    }

    /// <summary>
    /// Stores the RawImage reference. The parameter shadows the field of the same name, hence the
    /// this. qualifier on the left of the assignment.
    /// </summary>
    public void Init(RawImage FotoRawTexture)
    {
        this.FotoRawTexture = FotoRawTexture;
    }

    /// <summary>
    /// Calls FiltrosMagicos.Clear on the From set and keeps the reference itself, unlike this
    /// class's Clear, which drops both references. Because the reference survives, FiltrosActivos
    /// and the fast branch can still call methods on it afterwards.
    /// </summary>
    public void RemoveFiltrosFrom()
    {
        FiltrosFrom.Clear();
    }

    /// <summary>
    /// Called by OnDestroy. The body is empty, so any cleanup placed here runs when Unity destroys
    /// the component.
    /// </summary>
    public void Dispose()
    {

    }

    void OnDestroy()
    {
        // Unity calls this when the component or its GameObject is destroyed; it only forwards to
        // Dispose.
        Dispose();
    }

    /// <summary>
    /// Drops both set references. Afterwards only the slow branch of OnRenderImagePTW copes with
    /// the nulls, because FiltrosActivos and the FiltrosCamara branch call methods on both sets.
    /// </summary>
    internal void Clear()
    {
        FiltrosFrom = null;
        FiltrosTo = null;
    }

    /// <summary>
    /// Installs a new pair of sets and a new blend weight, switches rendering to the slow branch,
    /// and tells the controller whether anything will show. The verdict depends only on Visible, so
    /// an entry counts whatever its Tipo. Example: From holds two hidden entries and To holds one
    /// visible entry. The From scan ends false, the To scan finds index 0, and the controller gets
    /// TieneFiltrosMagicos = true followed by CamaraEnabled(true).
    /// </summary>
    internal void UpdateFiltrosTexturas(FiltrosMagicos filtrosFrom, FiltrosMagicos filtrosTo, float blend)
    {
        // The references and the weight are stored before any check, so they are replaced even
        // when both new sets are null or empty.
        FiltrosFrom = filtrosFrom;
        FiltrosTo = filtrosTo;
        BlendFiltroTexturas = blend;

        // From here on OnRenderImagePTW takes the null-tolerant branch, which blends with the
        // weight stored just above.
        FiltrosCamara = false;

        // If both FiltrosFrom and FiltrosTo are null or empty, TieneFiltrosMagicos is set to false.
        if ((FiltrosFrom != null && FiltrosFrom.Filtros_CameraFilterPack.Count > 0) ||
            (FiltrosTo != null && FiltrosTo.Filtros_CameraFilterPack.Count > 0))
        {
            // The loop condition checks FiltrosFrom != null on every pass, so a null From set
            // skips straight to the To scan without throwing.
            bool tieneFiltros = false;
            for (int i = 0; FiltrosFrom != null && i < FiltrosFrom.Filtros_CameraFilterPack.Count; i++)
            {
                // Stops at the first visible From entry; the To scan below then never runs.
                if (FiltrosFrom.Filtros_CameraFilterPack[i].Visible)
                {
                    tieneFiltros = true;
                    break;
                }
            }

            // FiltrosTo is only checked when no From entry is visible.
            if (!tieneFiltros && FiltrosTo != null && FiltrosTo.Filtros_CameraFilterPack.Count > 0)
            {
                for (int i = 0; i < FiltrosTo.Filtros_CameraFilterPack.Count; i++)
                {
                    if (FiltrosTo.Filtros_CameraFilterPack[i].Visible)
                    {
                        tieneFiltros = true;
                        break;
                    }
                }
            }

            // Of the three outcomes, only a visible entry both raises the flag and enables the
            // camera; the other two only lower the flag.
            if (tieneFiltros)
            {
                if (Photoshop) Photoshop.TieneFiltrosMagicos = true;

                if (Photoshop)
                {
                    // Enabling happens at once, inside this call.
                    Photoshop.CamaraEnabled(true);
                }
            }
            else
            {
                // At least one set has entries but none is visible, so the flag is lowered and the
                // camera is switched off later rather than here.
                if (Photoshop) Photoshop.TieneFiltrosMagicos = false;

                if (Photoshop)
                {
                    // The controller receives the number of the next frame, so a call during frame
                    // 120 stores 121. This method does not switch the camera off itself.
                    Photoshop.DeshabilitarCamaraEnFotograma = Time.frameCount + 1;//lo hacemos en el siguiente Frame
                }
            }

        }
        else
        {
            // Both sets are null or empty. Only the flag is cleared: there is no CamaraEnabled
            // call and no frame is scheduled, unlike the hidden-entries case above.
            if (Photoshop) Photoshop.TieneFiltrosMagicos = false;
        }
    }

    #region GestionDeFiltrosBlend
    /// <summary>
    /// Cache of one ReflectedObjectPTW wrapper per filter type, filled on demand by
    /// DameReflectObject. The list is public, so entries added from outside are also found by the
    /// same Find.
    /// </summary>
    public List<ReflectObjectFiltro> ReflectObjectsFiltro = new List<ReflectObjectFiltro>();

    /// <summary>
    /// Returns the cached wrapper for tipo, or builds one around the component returned by
    /// DameFiltroTextura and caches it. Find returns the first entry whose Tipo matches, and an
    /// entry is added only on a miss, so this method adds at most one entry per type. Asking for
    /// None, or for a type with no component attached, still caches a wrapper built on a null
    /// component.
    /// </summary>
    public ReflectedObjectPTW DameReflectObject(FiltrosCamaraPTW_Type tipo)
    {
        // Linear search on every call. Because this method adds one entry per type at most, the
        // list grows only with the number of distinct types requested.
        ReflectObjectFiltro roF = ReflectObjectsFiltro.Find(e => e.Tipo == tipo);

        if (roF == null)
        {
            ReflectedObjectPTW ro = new ReflectedObjectPTW(DameFiltroTextura(tipo), "", true);

            roF = new ReflectObjectFiltro();
            roF.Tipo = tipo;
            roF.Reflect = ro;

            // Cached permanently, so later calls with the same tipo return this wrapper even if
            // the component on SIX2D.FiltrosCamaraPTW is replaced afterwards.
            ReflectObjectsFiltro.Add(roF);
        }

        return roF.Reflect;
    }

    /// <summary>
    /// Maps an enum value to the component of the same-named class on SIX2D.FiltrosCamaraPTW.
    /// GetComponent returns null when no such component is attached, and None or any value without
    /// a case falls through to the final null, so callers must handle null. Every call runs
    /// GetComponent again; nothing is cached here.
    /// </summary>
    internal MonoBehaviour DameFiltroTextura(FiltrosCamaraPTW_Type tipo)
    {
        // Each case pairs a member with the component class spelled the same way; for example
        // CameraFilterPack_TV_VHS returns GetComponent<CameraFilterPack_TV_VHS>(). A new member
        // needs its own case here, in DameTipo and in the per-type AplicarFiltro.
        switch (tipo)
        {
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Hell_Blood:
                // GetComponent searches only the GameObject that SIX2D.FiltrosCamaraPTW belongs
                // to, not its children, so each filter component has to sit directly on that
                // object.
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Hell_Blood>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Blood_Fast:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Blood_Fast>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Glow_Glow_Color:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Glow_Glow_Color>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Glow_Glow:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Glow_Glow>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_DarkMatter:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_DarkMatter>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper3:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper3>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_BluePrint:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_BluePrint>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Aspiration:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Aspiration>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift_V:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift_V>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift_Hole:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift_Hole>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Antialiasing_FXAA:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Antialiasing_FXAA>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Warp2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Warp2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Warp:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Warp>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Tunnel:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Tunnel>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Psycho:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Psycho>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Plasma:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Plasma>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Crystal:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Crystal>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Blood:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Blood>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenVertical:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenVertical>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenHV:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenHV>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenHorizontal:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenHorizontal>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenCircle:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenCircle>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Tiles:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Tiles>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Special_Bubble:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Special_Bubble>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_Dot:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_Dot>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixel_Pixelisation:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixel_Pixelisation>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision5:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision5>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_NightVisionFX:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_NightVisionFX>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_NightVision_4:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_NightVision_4>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Therma:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Therma>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Tech:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Tech>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Stripe:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Stripe>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Rainbow:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Rainbow>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_NeonGradient:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_NeonGradient>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Hue:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Hue>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_FireGradient:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_FireGradient>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_ElectricGradient:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_ElectricGradient>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Desert:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Desert>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Ansi:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Ansi>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hypno:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hypno>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch3:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch3>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_EarthQuake:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_EarthQuake>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Film_ColorPerfection:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Film_ColorPerfection>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_EXTRA_SHOWFPS:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EXTRA_SHOWFPS>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_ShockWave:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_ShockWave>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Flush:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Flush>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dissipation:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dissipation>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_NewPosterize:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_NewPosterize>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_DarkColor:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_DarkColor>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_PreFilters:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_FullColors:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_FullColors>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_ColorRGB:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Radial_Fast:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Radial_Fast>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Radial:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Radial>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Noise:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Noise>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_AAA_SuperHexagon:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperHexagon>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Sharpen_Sharpen:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Sharpen_Sharpen>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_OilPaintHQ:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_OilPaintHQ>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_OilPaint:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_OilPaint>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_ThermaVision:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_ThermaVision>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision3:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision3>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision1:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision1>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Water2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Water2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Water:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Water>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Rainbow2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Rainbow2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Rainbow:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Rainbow>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_ZebraColor:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_ZebraColor>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_superDot:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_superDot>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Spot:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Spot>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Screens:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Screens>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Psycho:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Psycho>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Plasma:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Plasma>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Mirror:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Mirror>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_InverChromiLum:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_InverChromiLum>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hexagon_Black:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hexagon_Black>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hexagon:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hexagon>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Grid:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Grid>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch1:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch1>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Funk:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Funk>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Drunk2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Drunk2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Drunk:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Drunk>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Dot_Circle:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Dot_Circle>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Ascii:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Ascii>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_8bits_gb:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_8bits_gb>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_8bits:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_8bits>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Film_Grain:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Film_Grain>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Sobel:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Sobel>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Sigmoid:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Sigmoid>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Neon:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Neon>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Golden:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Golden>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Edge_filter:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Edge_filter>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_BlackLine:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_BlackLine>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Toon:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Toon>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_NewCellShading:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_NewCellShading>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga_Color:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga_Color>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga5:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga5>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga4:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga4>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga3:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga3>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Laplacian:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Laplacian>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Halftone:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Halftone>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_EnhancedComics:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_EnhancedComics>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Crosshatch:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Crosshatch>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Comics:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Comics>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_CellShading2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_CellShading2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_CellShading:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_CellShading>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Wave_Horizontal:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Wave_Horizontal>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Water_Drop:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Water_Drop>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Noise:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Noise>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Lens:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Lens>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Heat:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Heat>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Half_Sphere:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Half_Sphere>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Flag:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Flag>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_FishEye:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_FishEye>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dream2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dream2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dream:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dream>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_BlackHole:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_BlackHole>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_BigFace:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_BigFace>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_GrayScale:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_GrayScale>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Switching:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Switching>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Sepia:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Sepia>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_RGB:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_RGB>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Noise:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Noise>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Invert:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Invert>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Blurry:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Blurry>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_BlurHole:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_BlurHole>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Bloom:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Bloom>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Atmosphere_Snow_8bits:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Atmosphere_Snow_8bits>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_Alien_Vision:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Alien_Vision>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_AAA_WaterDrop:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_WaterDrop>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_AAA_SuperComputer:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperComputer>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_BrokenGlass:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_BrokenGlass>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_EyesVision_1:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EyesVision_1>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_EyesVision_2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EyesVision_2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_VHS:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_VHS>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_VHS_Rewind:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_VHS_Rewind>();
            // This member has no TV_ segment in its name, unlike the CameraFilterPack_TV_VHS cases
            // near it, and the component class is spelled the same way.
            case FiltrosCamaraPTW_Type.CameraFilterPack_VHS_Tracking:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_VHS_Tracking>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_OldFilm_Cutting1:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_OldFilm_Cutting1>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_OldFilm_Cutting2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_OldFilm_Cutting2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_50:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_50>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_80:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_80>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_ARCADE:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_ARCADE>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_ARCADE_2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_ARCADE_2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Artefact:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Artefact>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Chromatical:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Chromatical>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Chromatical2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Chromatical2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_CompressionFX:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_CompressionFX>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Distorted:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Distorted>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_LED:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_LED>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old_Movie:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old_Movie>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old_Movie_2:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old_Movie_2>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_PlanetMars:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_PlanetMars>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Posterize:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Posterize>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Rgb:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Rgb>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Vcr:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Vcr>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Video3D:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Video3D>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Videoflip:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Videoflip>();
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Vintage:
                return SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Vintage>();
        }

        // Reached for CameraFilterPack_None and for any value with no case, including an integer
        // cast into the enum that names no member.
        return null;
    }
    #endregion

    #region Filtros
    /// <summary>
    /// Arms the first-frame pass-through again after Awake. The first OnRenderImagePTW after Start
    /// therefore copies the source unchanged, even if a render between Awake and Start already used
    /// up the flag.
    /// </summary>
    void Start()
    {
        AnularPrimerFotragrama = true;
    }


    /// <summary>
    /// Runs one set's entries in list order over the source, leaves the result in destTexture1, and
    /// records in SinFiltros whether the copy-only branch was taken. Filtros must be non-null; the
    /// slow branch of OnRenderImagePTW checks this before calling. destTexture1 must already be
    /// allocated by the caller, and the ref is only passed on, never reassigned.
    /// </summary>
    void AplicarFiltro(FiltrosMagicos Filtros, RenderTexture sourceTexture, ref RenderTexture destTexture1)
    {
        // Copy-only cases: filters switched off, an empty list, or a list whose single entry is
        // None. A list of two None entries does not match and goes through the loop instead, where
        // nothing is applied but SinFiltros still ends false.
        if (!_aplicarFiltros || Filtros.Filtros_CameraFilterPack.Count == 0 ||
            (Filtros.Filtros_CameraFilterPack.Count == 1 && Filtros.Filtros_CameraFilterPack[0].Tipo == FiltrosCamaraPTW_Type.CameraFilterPack_None))
        {
            // SinFiltros = true tells the slow branch that this chain applied nothing;
            // destTexture1 now holds an exact copy of the source.
            Graphics.Blit(sourceTexture, destTexture1);
            SinFiltros = true;
        }
        else
        {
            SinFiltros = false;
            // Ping-pong buffer with the same width, height and depth as the source. It always
            // holds the result so far, and each filter reads from it.
            RenderTexture destTexture2 = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
            Graphics.Blit(sourceTexture, destTexture2);
            // destTexture1 is also filled with the source, so it holds a valid image even if no
            // entry in the loop runs.
            Graphics.Blit(sourceTexture, destTexture1);

            // None entries and entries that are not visible are skipped without a copy. If every
            // entry is skipped, destTexture1 keeps the plain copy of the source.
            for (int i = 0; i < Filtros.Filtros_CameraFilterPack.Count; i++)
            {
                if (Filtros.Filtros_CameraFilterPack[i].Tipo != FiltrosCamaraPTW_Type.CameraFilterPack_None &&
                    Filtros.Filtros_CameraFilterPack[i].Visible)
                {
                    // Taken before AplicarPropiedades, so the restore after the filter undoes
                    // whatever that call or the render changed on the entry. The empty string is
                    // never read when RestoreOriginalValues is false.
                    string PropActual = "";
                    if (RestoreOriginalValues) PropActual = Filtros.Filtros_CameraFilterPack[i].ToXML_Propiedades().ToString();
                    // Called immediately before this entry's render, so whatever it sets is in
                    // place for this entry only and not for any entry before it.
                    Filtros.Filtros_CameraFilterPack[i].AplicarPropiedades();
                    // Reads destTexture2 and writes destTexture1. Example with entries [A visible,
                    // None, B hidden, C visible]: A turns the source copy into A(src) in
                    // destTexture1, which is then copied into destTexture2. None and B are
                    // skipped. C then writes C(A(src)) into destTexture1.
                    AplicarFiltro(Filtros.Filtros_CameraFilterPack[i].Tipo, destTexture2, ref destTexture1);

                    // Hands this entry's output to the next entry. Without this copy every filter
                    // would read the untouched source, and only the last filter's output would
                    // remain.
                    Graphics.Blit(destTexture1, destTexture2);

                    // Loads back the string saved before AplicarPropiedades. When
                    // RestoreOriginalValues is false this is skipped, and any changes made to the
                    // entry persist into later frames.
                    if (RestoreOriginalValues) Filtros.Filtros_CameraFilterPack[i].FromXML_Propiedades(PropActual);
                }
            }

            // Released only on the filtering branch, which is where it was obtained. destTexture1
            // belongs to the caller and is not released here.
            RenderTexture.ReleaseTemporary(destTexture2);
        }


    }

    /// <summary>
    /// Parses a type name into the enum by an exact, case-sensitive match.
    /// "CameraFilterPack_TV_VHS" gives CameraFilterPack_TV_VHS, while "camerafilterpack_tv_vhs", an
    /// empty string, null or any unknown name gives CameraFilterPack_None. Each case string is
    /// spelled exactly like the member it returns, so for these members DameTipo(t.ToString())
    /// returns t.
    /// </summary>
    public static FiltrosCamaraPTW_Type DameTipo(string InternalName)
    {
        switch (InternalName)
        {
            case "CameraFilterPack_Vision_Hell_Blood":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Hell_Blood;
            case "CameraFilterPack_Vision_Blood_Fast":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Blood_Fast;
            case "CameraFilterPack_Glow_Glow_Color":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Glow_Glow_Color;
            case "CameraFilterPack_Glow_Glow":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Glow_Glow;
            case "CameraFilterPack_FX_DarkMatter":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_DarkMatter;
            case "CameraFilterPack_Drawing_Paper3":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper3;
            case "CameraFilterPack_Drawing_Paper2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper2;
            case "CameraFilterPack_Drawing_Paper":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper;
            case "CameraFilterPack_Drawing_BluePrint":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_BluePrint;
            case "CameraFilterPack_Distortion_Aspiration":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Aspiration;
            case "CameraFilterPack_Blur_Tilt_Shift_V":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift_V;
            case "CameraFilterPack_Blur_Tilt_Shift_Hole":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift_Hole;
            case "CameraFilterPack_Blur_Tilt_Shift":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift;
            case "CameraFilterPack_Antialiasing_FXAA":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Antialiasing_FXAA;
            case "CameraFilterPack_Vision_Warp2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Warp2;
            case "CameraFilterPack_Vision_Warp":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Warp;
            case "CameraFilterPack_Vision_Tunnel":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Tunnel;
            case "CameraFilterPack_Vision_Psycho":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Psycho;
            case "CameraFilterPack_Vision_Plasma":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Plasma;
            case "CameraFilterPack_Vision_Crystal":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Crystal;
            case "CameraFilterPack_Vision_Blood":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Blood;
            case "CameraFilterPack_TV_WideScreenVertical":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenVertical;
            case "CameraFilterPack_TV_WideScreenHV":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenHV;
            case "CameraFilterPack_TV_WideScreenHorizontal":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenHorizontal;
            case "CameraFilterPack_TV_WideScreenCircle":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenCircle;
            case "CameraFilterPack_TV_Tiles":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Tiles;
            case "CameraFilterPack_Special_Bubble":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Special_Bubble;
            case "CameraFilterPack_Pixelisation_Dot":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_Dot;
            // This name is Pixel_Pixelisation, which differs from the Pixelisation_Dot and
            // Pixelisation_OilPaint spellings; only this exact string parses to it.
            case "CameraFilterPack_Pixel_Pixelisation":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Pixel_Pixelisation;
            case "CameraFilterPack_Oculus_NightVision5":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision5;
            // These two night-vision names carry no Oculus_ segment, unlike the Oculus_NightVision
            // names further down; a name has to match one spelling exactly.
            case "CameraFilterPack_NightVisionFX":
                return FiltrosCamaraPTW_Type.CameraFilterPack_NightVisionFX;
            case "CameraFilterPack_NightVision_4":
                return FiltrosCamaraPTW_Type.CameraFilterPack_NightVision_4;
            case "CameraFilterPack_Gradients_Therma":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Therma;
            case "CameraFilterPack_Gradients_Tech":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Tech;
            case "CameraFilterPack_Gradients_Stripe":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Stripe;
            case "CameraFilterPack_Gradients_Rainbow":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Rainbow;
            case "CameraFilterPack_Gradients_NeonGradient":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_NeonGradient;
            case "CameraFilterPack_Gradients_Hue":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Hue;
            case "CameraFilterPack_Gradients_FireGradient":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_FireGradient;
            case "CameraFilterPack_Gradients_ElectricGradient":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_ElectricGradient;
            case "CameraFilterPack_Gradients_Desert":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Desert;
            case "CameraFilterPack_Gradients_Ansi":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Ansi;
            case "CameraFilterPack_FX_Hypno":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hypno;
            case "CameraFilterPack_FX_Glitch3":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch3;
            case "CameraFilterPack_FX_EarthQuake":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_EarthQuake;
            case "CameraFilterPack_Film_ColorPerfection":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Film_ColorPerfection;
            case "CameraFilterPack_EXTRA_SHOWFPS":
                return FiltrosCamaraPTW_Type.CameraFilterPack_EXTRA_SHOWFPS;
            case "CameraFilterPack_Distortion_ShockWave":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_ShockWave;
            case "CameraFilterPack_Distortion_Flush":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Flush;
            case "CameraFilterPack_Distortion_Dissipation":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dissipation;
            case "CameraFilterPack_Colors_NewPosterize":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Colors_NewPosterize;
            case "CameraFilterPack_Colors_DarkColor":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Colors_DarkColor;
            case "CameraFilterPack_Colors_Adjust_PreFilters":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_PreFilters;
            case "CameraFilterPack_Colors_Adjust_FullColors":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_FullColors;
            case "CameraFilterPack_Colors_Adjust_ColorRGB":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_ColorRGB;
            case "CameraFilterPack_Blur_Radial_Fast":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Radial_Fast;
            case "CameraFilterPack_Blur_Radial":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Radial;
            case "CameraFilterPack_TV_Noise":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Noise;
            case "CameraFilterPack_AAA_SuperHexagon":
                return FiltrosCamaraPTW_Type.CameraFilterPack_AAA_SuperHexagon;
            case "CameraFilterPack_Sharpen_Sharpen":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Sharpen_Sharpen;
            case "CameraFilterPack_Pixelisation_OilPaintHQ":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_OilPaintHQ;
            case "CameraFilterPack_Pixelisation_OilPaint":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_OilPaint;
            case "CameraFilterPack_Oculus_ThermaVision":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_ThermaVision;
            case "CameraFilterPack_Oculus_NightVision3":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision3;
            case "CameraFilterPack_Oculus_NightVision2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision2;
            case "CameraFilterPack_Oculus_NightVision1":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision1;
            case "CameraFilterPack_Light_Water2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Light_Water2;
            case "CameraFilterPack_Light_Water":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Light_Water;
            case "CameraFilterPack_Light_Rainbow2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Light_Rainbow2;
            case "CameraFilterPack_Light_Rainbow":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Light_Rainbow;
            case "CameraFilterPack_FX_ZebraColor":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_ZebraColor;
            case "CameraFilterPack_FX_superDot":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_superDot;
            case "CameraFilterPack_FX_Spot":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Spot;
            case "CameraFilterPack_FX_Screens":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Screens;
            case "CameraFilterPack_FX_Psycho":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Psycho;
            case "CameraFilterPack_FX_Plasma":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Plasma;
            case "CameraFilterPack_FX_Mirror":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Mirror;
            case "CameraFilterPack_FX_InverChromiLum":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_InverChromiLum;
            case "CameraFilterPack_FX_Hexagon_Black":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hexagon_Black;
            case "CameraFilterPack_FX_Hexagon":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hexagon;
            case "CameraFilterPack_FX_Grid":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Grid;
            case "CameraFilterPack_FX_Glitch2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch2;
            case "CameraFilterPack_FX_Glitch1":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch1;
            case "CameraFilterPack_FX_Funk":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Funk;
            case "CameraFilterPack_FX_Drunk2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Drunk2;
            case "CameraFilterPack_FX_Drunk":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Drunk;
            case "CameraFilterPack_FX_Dot_Circle":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Dot_Circle;
            case "CameraFilterPack_FX_Ascii":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_Ascii;
            case "CameraFilterPack_FX_8bits_gb":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_8bits_gb;
            case "CameraFilterPack_FX_8bits":
                return FiltrosCamaraPTW_Type.CameraFilterPack_FX_8bits;
            case "CameraFilterPack_Film_Grain":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Film_Grain;
            case "CameraFilterPack_Edge_Sobel":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Sobel;
            case "CameraFilterPack_Edge_Sigmoid":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Sigmoid;
            case "CameraFilterPack_Edge_Neon":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Neon;
            case "CameraFilterPack_Edge_Golden":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Golden;
            case "CameraFilterPack_Edge_Edge_filter":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Edge_filter;
            case "CameraFilterPack_Edge_BlackLine":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Edge_BlackLine;
            case "CameraFilterPack_Drawing_Toon":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Toon;
            case "CameraFilterPack_Drawing_NewCellShading":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_NewCellShading;
            case "CameraFilterPack_Drawing_Manga_Color":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga_Color;
            case "CameraFilterPack_Drawing_Manga5":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga5;
            case "CameraFilterPack_Drawing_Manga4":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga4;
            case "CameraFilterPack_Drawing_Manga3":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga3;
            case "CameraFilterPack_Drawing_Manga2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga2;
            case "CameraFilterPack_Drawing_Manga":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga;
            case "CameraFilterPack_Drawing_Laplacian":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Laplacian;
            case "CameraFilterPack_Drawing_Halftone":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Halftone;
            case "CameraFilterPack_Drawing_EnhancedComics":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_EnhancedComics;
            case "CameraFilterPack_Drawing_Crosshatch":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Crosshatch;
            case "CameraFilterPack_Drawing_Comics":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Comics;
            case "CameraFilterPack_Drawing_CellShading2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_CellShading2;
            case "CameraFilterPack_Drawing_CellShading":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_CellShading;
            case "CameraFilterPack_Distortion_Wave_Horizontal":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Wave_Horizontal;
            case "CameraFilterPack_Distortion_Water_Drop":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Water_Drop;
            case "CameraFilterPack_Distortion_Noise":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Noise;
            case "CameraFilterPack_Distortion_Lens":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Lens;
            case "CameraFilterPack_Distortion_Heat":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Heat;
            case "CameraFilterPack_Distortion_Half_Sphere":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Half_Sphere;
            case "CameraFilterPack_Distortion_Flag":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Flag;
            case "CameraFilterPack_Distortion_FishEye":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_FishEye;
            case "CameraFilterPack_Distortion_Dream2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dream2;
            case "CameraFilterPack_Distortion_Dream":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dream;
            case "CameraFilterPack_Distortion_BlackHole":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_BlackHole;
            case "CameraFilterPack_Distortion_BigFace":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_BigFace;
            case "CameraFilterPack_Color_GrayScale":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Color_GrayScale;
            case "CameraFilterPack_Color_Switching":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Color_Switching;
            case "CameraFilterPack_Color_Sepia":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Color_Sepia;
            case "CameraFilterPack_Color_RGB":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Color_RGB;
            case "CameraFilterPack_Color_Noise":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Color_Noise;
            case "CameraFilterPack_Color_Invert":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Color_Invert;
            case "CameraFilterPack_Blur_Blurry":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Blurry;
            case "CameraFilterPack_Blur_BlurHole":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_BlurHole;
            case "CameraFilterPack_Blur_Bloom":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Bloom;
            case "CameraFilterPack_Atmosphere_Snow_8bits":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Atmosphere_Snow_8bits;
            case "CameraFilterPack_Alien_Vision":
                return FiltrosCamaraPTW_Type.CameraFilterPack_Alien_Vision;
            case "CameraFilterPack_AAA_WaterDrop":
                return FiltrosCamaraPTW_Type.CameraFilterPack_AAA_WaterDrop;
            case "CameraFilterPack_AAA_SuperComputer":
                return FiltrosCamaraPTW_Type.CameraFilterPack_AAA_SuperComputer;
            case "CameraFilterPack_TV_BrokenGlass":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_BrokenGlass;
            case "CameraFilterPack_EyesVision_1":
                return FiltrosCamaraPTW_Type.CameraFilterPack_EyesVision_1;
            case "CameraFilterPack_EyesVision_2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_EyesVision_2;
            case "CameraFilterPack_TV_VHS":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_VHS;
            case "CameraFilterPack_TV_VHS_Rewind":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_VHS_Rewind;
            // The string and the member both lack the TV_ segment that the other VHS names carry,
            // so a name written as CameraFilterPack_TV_VHS_Tracking parses to None.
            case "CameraFilterPack_VHS_Tracking":
                return FiltrosCamaraPTW_Type.CameraFilterPack_VHS_Tracking;
            case "CameraFilterPack_OldFilm_Cutting1":
                return FiltrosCamaraPTW_Type.CameraFilterPack_OldFilm_Cutting1;
            case "CameraFilterPack_OldFilm_Cutting2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_OldFilm_Cutting2;
            case "CameraFilterPack_TV_50":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_50;
            case "CameraFilterPack_TV_80":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_80;
            case "CameraFilterPack_TV_ARCADE":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_ARCADE;
            case "CameraFilterPack_TV_ARCADE_2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_ARCADE_2;
            case "CameraFilterPack_TV_Artefact":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Artefact;
            case "CameraFilterPack_TV_Chromatical":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Chromatical;
            case "CameraFilterPack_TV_Chromatical2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Chromatical2;
            case "CameraFilterPack_TV_CompressionFX":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_CompressionFX;
            case "CameraFilterPack_TV_Distorted":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Distorted;
            case "CameraFilterPack_TV_LED":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_LED;
            case "CameraFilterPack_TV_Old":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old;
            case "CameraFilterPack_TV_Old_Movie":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old_Movie;
            case "CameraFilterPack_TV_Old_Movie_2":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old_Movie_2;
            case "CameraFilterPack_TV_PlanetMars":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_PlanetMars;
            case "CameraFilterPack_TV_Posterize":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Posterize;
            case "CameraFilterPack_TV_Rgb":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Rgb;
            case "CameraFilterPack_TV_Vcr":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Vcr;
            case "CameraFilterPack_TV_Video3D":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Video3D;
            case "CameraFilterPack_TV_Videoflip":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Videoflip;
            case "CameraFilterPack_TV_Vintage":
                return FiltrosCamaraPTW_Type.CameraFilterPack_TV_Vintage;
        }

        // None also serves as the failure value, so a caller cannot tell an unknown name from an
        // explicit "None".
        return FiltrosCamaraPTW_Type.CameraFilterPack_None;
    }

    /// <summary>
    /// Runs a single filter by enabling its component and calling that component's OnRenderImage
    /// directly with the given source and destination. The component stays enabled afterwards;
    /// nothing here turns it off. A type with no case, including None, does nothing, so
    /// destTexture1 keeps whatever the caller put there, which in the chain method is the result so
    /// far.
    /// </summary>
    void AplicarFiltro(FiltrosCamaraPTW_Type Filtro, RenderTexture sourceTexture, ref RenderTexture destTexture1)
    {
        // Caps the shared blend weight at 1 each time any filter runs: 1.7 becomes 1, 0.4 stays
        // 0.4. Because the cap sits here and not in OnRenderImagePTW, it only takes effect on
        // frames where at least one entry is applied.
        if (FiltrosCamara_Blend > 1) FiltrosCamara_Blend = 1;

        MonoBehaviour m = DameFiltroTextura(Filtro);

        // Every case fetches the component twice, once to enable it and once to render. If the
        // component is missing, GetComponent returns null and the enable step throws a
        // NullReferenceException. Neither this method nor the chain method catches that exception.
        switch (Filtro)
        {
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Hell_Blood:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Hell_Blood>().enabled = true;
                // OnRenderImage is called here as an ordinary method, with textures chosen by this
                // class. Source and destination are different textures, because the chain method
                // passes its ping-pong buffer as the source.
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Hell_Blood>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Blood_Fast:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Blood_Fast>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Blood_Fast>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Glow_Glow_Color:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Glow_Glow_Color>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Glow_Glow_Color>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Glow_Glow:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Glow_Glow>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Glow_Glow>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_DarkMatter:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_DarkMatter>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_DarkMatter>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper3:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper3>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper3>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Paper:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Paper>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_BluePrint:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_BluePrint>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_BluePrint>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Aspiration:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Aspiration>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Aspiration>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift_V:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift_V>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift_V>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift_Hole:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift_Hole>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift_Hole>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Tilt_Shift:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Tilt_Shift>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Antialiasing_FXAA:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Antialiasing_FXAA>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Antialiasing_FXAA>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Warp2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Warp2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Warp2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Warp:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Warp>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Warp>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Tunnel:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Tunnel>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Tunnel>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Psycho:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Psycho>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Psycho>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Plasma:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Plasma>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Plasma>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Crystal:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Crystal>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Crystal>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Vision_Blood:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Blood>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Vision_Blood>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenVertical:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenVertical>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenVertical>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenHV:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenHV>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenHV>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenHorizontal:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenHorizontal>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenHorizontal>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_WideScreenCircle:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenCircle>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_WideScreenCircle>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Tiles:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Tiles>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Tiles>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Special_Bubble:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Special_Bubble>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Special_Bubble>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_Dot:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_Dot>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_Dot>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixel_Pixelisation:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixel_Pixelisation>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixel_Pixelisation>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision5:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision5>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision5>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_NightVisionFX:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_NightVisionFX>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_NightVisionFX>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_NightVision_4:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_NightVision_4>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_NightVision_4>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Therma:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Therma>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Therma>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Tech:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Tech>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Tech>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Stripe:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Stripe>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Stripe>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Rainbow:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Rainbow>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Rainbow>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_NeonGradient:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_NeonGradient>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_NeonGradient>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Hue:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Hue>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Hue>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_FireGradient:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_FireGradient>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_FireGradient>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_ElectricGradient:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_ElectricGradient>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_ElectricGradient>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Desert:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Desert>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Desert>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Gradients_Ansi:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Ansi>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Gradients_Ansi>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hypno:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hypno>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hypno>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch3:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch3>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch3>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_EarthQuake:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_EarthQuake>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_EarthQuake>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Film_ColorPerfection:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Film_ColorPerfection>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Film_ColorPerfection>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_EXTRA_SHOWFPS:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EXTRA_SHOWFPS>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EXTRA_SHOWFPS>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_ShockWave:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_ShockWave>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_ShockWave>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Flush:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Flush>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Flush>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dissipation:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dissipation>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dissipation>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_NewPosterize:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_NewPosterize>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_NewPosterize>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_DarkColor:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_DarkColor>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_DarkColor>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_PreFilters:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_PreFilters>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_FullColors:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_FullColors>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_FullColors>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Colors_Adjust_ColorRGB:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Radial_Fast:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Radial_Fast>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Radial_Fast>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Radial:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Radial>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Radial>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Noise:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Noise>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Noise>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_AAA_SuperHexagon:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperHexagon>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperHexagon>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Sharpen_Sharpen:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Sharpen_Sharpen>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Sharpen_Sharpen>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_OilPaintHQ:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_OilPaintHQ>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_OilPaintHQ>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Pixelisation_OilPaint:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_OilPaint>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Pixelisation_OilPaint>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_ThermaVision:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_ThermaVision>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_ThermaVision>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision3:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision3>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision3>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Oculus_NightVision1:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision1>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Oculus_NightVision1>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Water2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Water2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Water2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Water:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Water>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Water>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Rainbow2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Rainbow2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Rainbow2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Light_Rainbow:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Rainbow>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Light_Rainbow>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_ZebraColor:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_ZebraColor>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_ZebraColor>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_superDot:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_superDot>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_superDot>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Spot:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Spot>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Spot>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Screens:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Screens>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Screens>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Psycho:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Psycho>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Psycho>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Plasma:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Plasma>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Plasma>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Mirror:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Mirror>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Mirror>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_InverChromiLum:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_InverChromiLum>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_InverChromiLum>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hexagon_Black:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hexagon_Black>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hexagon_Black>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Hexagon:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hexagon>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Hexagon>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Grid:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Grid>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Grid>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Glitch1:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch1>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Glitch1>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Funk:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Funk>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Funk>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Drunk2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Drunk2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Drunk2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Drunk:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Drunk>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Drunk>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Dot_Circle:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Dot_Circle>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Dot_Circle>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_Ascii:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Ascii>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_Ascii>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_8bits_gb:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_8bits_gb>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_8bits_gb>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_FX_8bits:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_8bits>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_FX_8bits>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Film_Grain:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Film_Grain>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Film_Grain>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Sobel:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Sobel>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Sobel>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Sigmoid:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Sigmoid>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Sigmoid>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Neon:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Neon>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Neon>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Golden:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Golden>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Golden>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_Edge_filter:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Edge_filter>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_Edge_filter>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Edge_BlackLine:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_BlackLine>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Edge_BlackLine>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Toon:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Toon>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Toon>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_NewCellShading:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_NewCellShading>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_NewCellShading>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga_Color:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga_Color>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga_Color>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga5:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga5>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga5>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga4:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga4>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga4>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga3:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga3>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga3>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Manga:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Manga>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Laplacian:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Laplacian>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Laplacian>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Halftone:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Halftone>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Halftone>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_EnhancedComics:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_EnhancedComics>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_EnhancedComics>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Crosshatch:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Crosshatch>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Crosshatch>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_Comics:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Comics>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_Comics>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_CellShading2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_CellShading2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_CellShading2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Drawing_CellShading:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_CellShading>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Drawing_CellShading>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Wave_Horizontal:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Wave_Horizontal>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Wave_Horizontal>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Water_Drop:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Water_Drop>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Water_Drop>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Noise:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Noise>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Noise>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Lens:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Lens>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Lens>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Heat:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Heat>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Heat>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Half_Sphere:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Half_Sphere>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Half_Sphere>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Flag:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Flag>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Flag>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_FishEye:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_FishEye>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_FishEye>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dream2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dream2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dream2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Dream:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dream>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_Dream>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_BlackHole:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_BlackHole>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_BlackHole>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_BigFace:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_BigFace>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Distortion_BigFace>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_GrayScale:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_GrayScale>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_GrayScale>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Switching:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Switching>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Switching>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Sepia:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Sepia>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Sepia>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_RGB:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_RGB>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_RGB>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Noise:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Noise>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Noise>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Color_Invert:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Invert>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Color_Invert>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Blurry:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Blurry>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Blurry>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_BlurHole:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_BlurHole>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_BlurHole>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Blur_Bloom:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Bloom>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Blur_Bloom>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Atmosphere_Snow_8bits:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Atmosphere_Snow_8bits>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Atmosphere_Snow_8bits>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_Alien_Vision:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Alien_Vision>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_Alien_Vision>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_AAA_WaterDrop:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_WaterDrop>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_WaterDrop>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_AAA_SuperComputer:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperComputer>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_AAA_SuperComputer>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_BrokenGlass:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_BrokenGlass>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_BrokenGlass>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_EyesVision_1:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EyesVision_1>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EyesVision_1>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_EyesVision_2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EyesVision_2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_EyesVision_2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_VHS:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_VHS>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_VHS>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_VHS_Rewind:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_VHS_Rewind>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_VHS_Rewind>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_VHS_Tracking:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_VHS_Tracking>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_VHS_Tracking>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_OldFilm_Cutting1:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_OldFilm_Cutting1>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_OldFilm_Cutting1>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_OldFilm_Cutting2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_OldFilm_Cutting2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_OldFilm_Cutting2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_50:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_50>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_50>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_80:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_80>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_80>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_ARCADE:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_ARCADE>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_ARCADE>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_ARCADE_2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_ARCADE_2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_ARCADE_2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Artefact:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Artefact>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Artefact>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Chromatical:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Chromatical>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Chromatical>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Chromatical2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Chromatical2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Chromatical2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_CompressionFX:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_CompressionFX>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_CompressionFX>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Distorted:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Distorted>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Distorted>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_LED:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_LED>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_LED>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old_Movie:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old_Movie>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old_Movie>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Old_Movie_2:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old_Movie_2>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Old_Movie_2>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_PlanetMars:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_PlanetMars>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_PlanetMars>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Posterize:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Posterize>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Posterize>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Rgb:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Rgb>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Rgb>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Vcr:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Vcr>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Vcr>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Video3D:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Video3D>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Video3D>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Videoflip:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Videoflip>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Videoflip>().OnRenderImage(sourceTexture, destTexture1);
                break;
            case FiltrosCamaraPTW_Type.CameraFilterPack_TV_Vintage:
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Vintage>().enabled = true;
                SIX2D.FiltrosCamaraPTW.GetComponent<CameraFilterPack_TV_Vintage>().OnRenderImage(sourceTexture, destTexture1);
                break;
        }
    }
    #endregion

    public void OnPreRenderPTW()
    {
        // Saves the current global fog flag before replacing it with RenderizarFog.
        revertFogState = RenderSettings.fog;
        // RenderSettings.fog is global, so every camera that renders before OnPostRenderPTW sees
        // this value, not only this one.
        RenderSettings.fog = RenderizarFog;
    }

    /// <summary>
    /// Sets the global fog flag to SIX2D.RenderFog rather than to revertFogState. After this call
    /// fog follows that static setting, whatever value it had before OnPreRenderPTW ran.
    /// </summary>
    public void OnPostRenderPTW()
    {
        RenderSettings.fog = SIX2D.RenderFog;
    }

    /// <summary>
    /// Static, so all instances share it. Each Awake replaces it, which means it is null until the
    /// first Awake has run. OnRenderImagePTW brackets its work with Start and End on it.
    /// </summary>
    public static TimeProfilePTW OnRenderTimeMs;

    /// <summary>
    /// Writes destTexture from sourceTexture every frame. On the first call after the pass-through
    /// flag is armed it only copies. Otherwise FiltrosCamara chooses between the fast branch, which
    /// uses FiltrosCamara_Blend and cached IDs and needs both sets, and the slow branch, which uses
    /// BlendFiltroTexturas and string names, tolerates null sets, can bypass the blend and falls
    /// back to a copy on exceptions. Both branches copy the source straight through when no set is
    /// active.
    /// </summary>
    public void OnRenderImagePTW(RenderTexture sourceTexture, RenderTexture destTexture)
    {
        OnRenderTimeMs.Start();

        // The flag is used up here, so exactly one frame is passed through after each Awake, each
        // Start and each write of false to AplicarFiltros.
        if (AnularPrimerFotragrama)
        {
            // The copy goes straight to the destination, with no filter and no blend material
            // involved.
            Graphics.Blit(sourceTexture, destTexture);
            AnularPrimerFotragrama = false;
            return;
        }
        else
        {
            if (FiltrosCamara)//MANTENER
            {
                // Both sets must be non-null here, because FiltrosActivos is called on each of
                // them.
                if (FiltrosFrom.FiltrosActivos() || FiltrosTo.FiltrosActivos())
                {
                    RenderTexture destFromTexture = null;
                    RenderTexture destToTexture = null;

                    bool TempFrom = false;
                    bool TempTo = false;
                    // Only To is active. The From side of the blend is the raw source itself, so
                    // no temporary is taken for it and TempFrom stays false.
                    if (!FiltrosFrom.FiltrosActivos() && FiltrosTo.FiltrosActivos())
                    {
                        destFromTexture = sourceTexture;

                        // Matches the source's width, height and depth, so both sides of the blend
                        // have the same resolution.
                        destToTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempTo = true;

                        // The chain writes into this temporary; the ref leaves destToTexture
                        // pointing at the same object.
                        AplicarFiltro(FiltrosTo, sourceTexture, ref destToTexture);
                    }

                    // Only From is active. This mirrors the case above, with the raw source on the
                    // To side.
                    if (FiltrosFrom.FiltrosActivos() && !FiltrosTo.FiltrosActivos())
                    {
                        destFromTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempFrom = true;

                        AplicarFiltro(FiltrosFrom, sourceTexture, ref destFromTexture);

                        destToTexture = sourceTexture;
                    }

                    // Both sets are active. Each gets its own temporary, and both chains start
                    // from the same source, so they run independently and only meet in the blend.
                    if (FiltrosFrom.FiltrosActivos() && FiltrosTo.FiltrosActivos())
                    {
                        destFromTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempFrom = true;
                        destToTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempTo = true;

                        AplicarFiltro(FiltrosFrom, sourceTexture, ref destFromTexture);
                        AplicarFiltro(FiltrosTo, sourceTexture, ref destToTexture);
                    }

                    // C# evaluates the receiver before the arguments, so the material getter has
                    // filled _BlendID before the argument is read, even on the first frame that
                    // blends.
                    material.SetFloat(_BlendID, FiltrosCamara_Blend);
                    material.SetTexture(_MainTexID, destFromTexture);
                    material.SetTexture(_Texture2ID, destToTexture);
                    // Graphics.Blit also binds its source to _MainTex, which agrees with the
                    // explicit SetTexture above; _Texture2 carries the other side. How _Blend
                    // weights the two sides is defined by BlendShader.
                    Graphics.Blit(destFromTexture, destTexture, material);

                    // Only textures taken from the pool are returned to it. The raw source can be
                    // one side of the blend, and it belongs to the caller, so it must not be
                    // released here.
                    if (TempFrom) RenderTexture.ReleaseTemporary(destFromTexture);
                    if (TempTo) RenderTexture.ReleaseTemporary(destToTexture);
                }
                else
                {
                    // Neither set is active: a plain copy, and the blend material is not touched.
                    Graphics.Blit(sourceTexture, destTexture);
                }
            }
            else
            {
                // modo shader SLOW
                if ((FiltrosFrom != null && FiltrosFrom.FiltrosActivos()) || (FiltrosTo != null && FiltrosTo.FiltrosActivos()))
                {
                    // From here on the cases are chosen by null, not by FiltrosActivos. A non-null
                    // set whose filters are inactive still goes through the chain method, which
                    // then takes its copy-only branch and sets SinFiltros.
                    RenderTexture destFromTexture = null;
                    RenderTexture destToTexture = null;

                    bool TempFrom = false;
                    bool TempTo = false;
                    // Only To exists. The From side is the raw source, and SinFiltros afterwards
                    // reflects the To chain alone.
                    if (FiltrosFrom == null && FiltrosTo != null)
                    {
                        destFromTexture = sourceTexture;

                        destToTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempTo = true;

                        AplicarFiltro(FiltrosTo, sourceTexture, ref destToTexture);
                    }

                    // Only From exists. The To side is the raw source, and SinFiltros reflects the
                    // From chain alone.
                    if (FiltrosFrom != null && FiltrosTo == null)
                    {
                        destFromTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempFrom = true;

                        AplicarFiltro(FiltrosFrom, sourceTexture, ref destFromTexture);

                        destToTexture = sourceTexture;
                    }

                    // Both sets exist. The From chain always runs first on its own temporary, and
                    // what happens to the To side depends on whether the two references are the
                    // same object.
                    if (FiltrosFrom != null && FiltrosTo != null)
                    {
                        destFromTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                        TempFrom = true;

                        AplicarFiltro(FiltrosFrom, sourceTexture, ref destFromTexture);

                        if (FiltrosFrom != FiltrosTo)
                        {
                            // The two sets are distinct objects. The From chain's SinFiltros is
                            // saved first, because the To chain call overwrites the shared field.
                            bool sinFiltrosFrom = SinFiltros;
                            destToTexture = RenderTexture.GetTemporary(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
                            TempTo = true;

                            AplicarFiltro(FiltrosTo, sourceTexture, ref destToTexture);
                            // The blend is bypassed only if both chains took the copy-only branch.
                            // Example: To is empty (true) and From applied a filter (false),
                            // giving true && false = false, so the blend runs; if both are empty
                            // the result is true and the raw source is copied.
                            SinFiltros = SinFiltros && sinFiltrosFrom;
                        }
                        else
                        {
                            // The same object is in both slots, so its result is reused rather
                            // than running the chain twice. TempTo stays false, so the shared
                            // temporary is released once, through TempFrom.
                            destToTexture = destFromTexture;
                        }
                    }

                    // SinFiltros is true only when every chain that ran was skipped. In the
                    // two-set case it combines the From and To chains, or holds the From chain
                    // when they are the same object. If so, the raw source is copied through
                    // instead of being blended.
                    try
                    {
                        // The string names address the same properties as the fast branch's cached
                        // IDs. This branch uses BlendFiltroTexturas, not FiltrosCamara_Blend.
                        material.SetFloat("_Blend", BlendFiltroTexturas);
                        material.SetTexture("_MainTex", destFromTexture);
                        material.SetTexture("_Texture2", destToTexture);
                        if (SinFiltros == false)
                        {
                            Graphics.Blit(destFromTexture, destTexture, material);
                        }
                        else
                        {
                            // No chain changed anything, so the blend is skipped and the untouched
                            // source is copied.
                            Graphics.Blit(sourceTexture, destTexture);
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any exception while creating the material, setting properties or
                        // blitting falls back to a plain copy, so destTexture still receives the
                        // unfiltered frame. The chain calls above run outside the try, so
                        // exceptions thrown by filters are not caught here.
                        Graphics.Blit(sourceTexture, destTexture);
                    }

                    // The release runs after the try/catch, so temporaries go back to the pool on
                    // the fallback path as well.
                    if (TempFrom) RenderTexture.ReleaseTemporary(destFromTexture);
                    if (TempTo) RenderTexture.ReleaseTemporary(destToTexture);
                }
                else
                {
                    // Both sets are null, or neither is active: a plain copy.
                    Graphics.Blit(sourceTexture, destTexture);
                }
            }
        }

        // Closes the timing opened at the top of the method.
        OnRenderTimeMs.End();
    }

    


    #region Export
    #endregion

    #region Propiedades
    #endregion

    #region MemberVar
    /// <summary>
    /// Set by the AplicarFiltro(FiltrosMagicos...) calls and read by the slow blend path to
    /// decide whether to bypass the blend.
    /// </summary>
    public bool SinFiltros = true;
    /// <summary>
    /// Pass-through flag. Awake, Start and a false write to AplicarFiltros arm it, and the next
    /// OnRenderImagePTW call clears it after copying the source without filtering or blending.
    /// </summary>
    private bool AnularPrimerFotragrama = true;
    #endregion

    /// <summary>
    /// Nested enum; outside this class it is written FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type.
    /// Unity serializes enum fields such as FiltrosCamara_Filtro1 as integers, so inserting or
    /// reordering members would change which filter saved data refers to, while appending at the
    /// end keeps existing values. The order otherwise does not matter here, because every switch
    /// matches by member name.
    /// </summary>
    public enum FiltrosCamaraPTW_Type
    {
        /// <summary>
        /// First member, so it is the value 0 and the enum's default. It marks an empty slot: the
        /// chain method skips it, a list holding only one None is copied through, and DameTipo
        /// returns it for unknown names.
        /// </summary>
        CameraFilterPack_None,
        /// <summary>
        /// Each member from here on needs a case in DameFiltroTextura, DameTipo and the per-type
        /// AplicarFiltro. A member missing from those resolves to a null component, is never
        /// produced from a name, or renders nothing, respectively.
        /// </summary>
        CameraFilterPack_TV_50,
        CameraFilterPack_TV_80,
        CameraFilterPack_TV_ARCADE,
        CameraFilterPack_TV_ARCADE_2,
        CameraFilterPack_TV_Artefact,
        CameraFilterPack_TV_Chromatical,
        CameraFilterPack_TV_Chromatical2,
        CameraFilterPack_TV_CompressionFX,
        CameraFilterPack_TV_Distorted,
        CameraFilterPack_TV_LED,
        CameraFilterPack_TV_Old,
        CameraFilterPack_TV_Old_Movie,
        CameraFilterPack_TV_Old_Movie_2,
        CameraFilterPack_TV_PlanetMars,
        CameraFilterPack_TV_Posterize,
        CameraFilterPack_TV_Rgb,
        CameraFilterPack_TV_Vcr,
        CameraFilterPack_TV_Video3D,
        CameraFilterPack_TV_Videoflip,
        CameraFilterPack_TV_Vintage,
        CameraFilterPack_TV_BrokenGlass,
        CameraFilterPack_EyesVision_1,
        CameraFilterPack_EyesVision_2,
        CameraFilterPack_OldFilm_Cutting1,
        CameraFilterPack_OldFilm_Cutting2,
        CameraFilterPack_TV_VHS,
        CameraFilterPack_TV_VHS_Rewind,
        CameraFilterPack_VHS_Tracking,
        CameraFilterPack_AAA_SuperComputer,
        CameraFilterPack_AAA_WaterDrop,
        CameraFilterPack_Alien_Vision,
        CameraFilterPack_Atmosphere_Snow_8bits,
        CameraFilterPack_Blur_Bloom,
        CameraFilterPack_Blur_BlurHole,
        CameraFilterPack_Blur_Blurry,
        CameraFilterPack_Color_Invert,
        CameraFilterPack_Color_Noise,
        CameraFilterPack_Color_RGB,
        CameraFilterPack_Color_Sepia,
        CameraFilterPack_Color_Switching,
        CameraFilterPack_Color_GrayScale,
        CameraFilterPack_Distortion_BigFace,
        CameraFilterPack_Distortion_BlackHole,
        CameraFilterPack_Distortion_Dream,
        CameraFilterPack_Distortion_Dream2,
        CameraFilterPack_Distortion_FishEye,
        CameraFilterPack_Distortion_Flag,
        CameraFilterPack_Distortion_Half_Sphere,
        CameraFilterPack_Distortion_Heat,
        CameraFilterPack_Distortion_Lens,
        CameraFilterPack_Distortion_Noise,
        CameraFilterPack_Distortion_Water_Drop,
        CameraFilterPack_Distortion_Wave_Horizontal,
        CameraFilterPack_Drawing_CellShading,
        CameraFilterPack_Drawing_CellShading2,
        CameraFilterPack_Drawing_Comics,
        CameraFilterPack_Drawing_Crosshatch,
        CameraFilterPack_Drawing_EnhancedComics,
        CameraFilterPack_Drawing_Halftone,
        CameraFilterPack_Drawing_Laplacian,
        CameraFilterPack_Drawing_Manga,
        CameraFilterPack_Drawing_Manga2,
        CameraFilterPack_Drawing_Manga3,
        CameraFilterPack_Drawing_Manga4,
        CameraFilterPack_Drawing_Manga5,
        CameraFilterPack_Drawing_Manga_Color,
        CameraFilterPack_Drawing_NewCellShading,
        CameraFilterPack_Drawing_Toon,
        CameraFilterPack_Edge_BlackLine,
        CameraFilterPack_Edge_Edge_filter,
        CameraFilterPack_Edge_Golden,
        CameraFilterPack_Edge_Neon,
        CameraFilterPack_Edge_Sigmoid,
        CameraFilterPack_Edge_Sobel,
        CameraFilterPack_Film_Grain,
        CameraFilterPack_FX_8bits,
        CameraFilterPack_FX_8bits_gb,
        CameraFilterPack_FX_Ascii,
        CameraFilterPack_FX_Dot_Circle,
        CameraFilterPack_FX_Drunk,
        CameraFilterPack_FX_Drunk2,
        CameraFilterPack_FX_Funk,
        CameraFilterPack_FX_Glitch1,
        CameraFilterPack_FX_Glitch2,
        CameraFilterPack_FX_Grid,
        CameraFilterPack_FX_Hexagon,
        CameraFilterPack_FX_Hexagon_Black,
        CameraFilterPack_FX_InverChromiLum,
        CameraFilterPack_FX_Mirror,
        CameraFilterPack_FX_Plasma,
        CameraFilterPack_FX_Psycho,
        CameraFilterPack_FX_Screens,
        CameraFilterPack_FX_Spot,
        CameraFilterPack_FX_superDot,
        CameraFilterPack_FX_ZebraColor,
        CameraFilterPack_Light_Rainbow,
        CameraFilterPack_Light_Rainbow2,
        CameraFilterPack_Light_Water,
        CameraFilterPack_Light_Water2,
        CameraFilterPack_Oculus_NightVision1,
        CameraFilterPack_Oculus_NightVision2,
        CameraFilterPack_Oculus_NightVision3,
        CameraFilterPack_Oculus_ThermaVision,
        CameraFilterPack_Pixelisation_OilPaint,
        CameraFilterPack_Pixelisation_OilPaintHQ,
        CameraFilterPack_Sharpen_Sharpen,
        CameraFilterPack_AAA_SuperHexagon,
        CameraFilterPack_TV_Noise,
        CameraFilterPack_Blur_Radial,
        CameraFilterPack_Blur_Radial_Fast,
        CameraFilterPack_Colors_Adjust_ColorRGB,
        CameraFilterPack_Colors_Adjust_FullColors,
        CameraFilterPack_Colors_Adjust_PreFilters,
        CameraFilterPack_Colors_DarkColor,
        CameraFilterPack_Colors_NewPosterize,
        CameraFilterPack_Distortion_Dissipation,
        CameraFilterPack_Distortion_Flush,
        CameraFilterPack_Distortion_ShockWave,
        CameraFilterPack_EXTRA_SHOWFPS,
        CameraFilterPack_Film_ColorPerfection,
        CameraFilterPack_FX_EarthQuake,
        CameraFilterPack_FX_Glitch3,
        CameraFilterPack_FX_Hypno,
        CameraFilterPack_Gradients_Ansi,
        CameraFilterPack_Gradients_Desert,
        CameraFilterPack_Gradients_ElectricGradient,
        CameraFilterPack_Gradients_FireGradient,
        CameraFilterPack_Gradients_Hue,
        CameraFilterPack_Gradients_NeonGradient,
        CameraFilterPack_Gradients_Rainbow,
        CameraFilterPack_Gradients_Stripe,
        CameraFilterPack_Gradients_Tech,
        CameraFilterPack_Gradients_Therma,
        CameraFilterPack_NightVision_4,
        CameraFilterPack_NightVisionFX,
        CameraFilterPack_Oculus_NightVision5,
        CameraFilterPack_Pixel_Pixelisation,
        CameraFilterPack_Pixelisation_Dot,
        CameraFilterPack_Special_Bubble,
        CameraFilterPack_TV_Tiles,
        CameraFilterPack_TV_WideScreenCircle,
        CameraFilterPack_TV_WideScreenHorizontal,
        CameraFilterPack_TV_WideScreenHV,
        CameraFilterPack_TV_WideScreenVertical,
        CameraFilterPack_Vision_Blood,
        CameraFilterPack_Vision_Crystal,
        CameraFilterPack_Vision_Plasma,
        CameraFilterPack_Vision_Psycho,
        CameraFilterPack_Vision_Tunnel,
        CameraFilterPack_Vision_Warp,
        CameraFilterPack_Vision_Warp2,
        CameraFilterPack_Antialiasing_FXAA,
        CameraFilterPack_Blur_Tilt_Shift,
        CameraFilterPack_Blur_Tilt_Shift_Hole,
        CameraFilterPack_Blur_Tilt_Shift_V,
        CameraFilterPack_Distortion_Aspiration,
        CameraFilterPack_Drawing_BluePrint,
        CameraFilterPack_Drawing_Paper,
        CameraFilterPack_Drawing_Paper2,
        CameraFilterPack_Drawing_Paper3,
        CameraFilterPack_FX_DarkMatter,
        CameraFilterPack_Glow_Glow,
        CameraFilterPack_Glow_Glow_Color,
        CameraFilterPack_Vision_Blood_Fast,
        /// <summary>
        /// Last member. Members appended after it leave the integer values of all existing members
        /// unchanged.
        /// </summary>
        CameraFilterPack_Vision_Hell_Blood
    }
}
