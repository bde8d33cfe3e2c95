/*
 * Displays a photo asset in a UI RawImage and routes it through a filter object, taken lazily from
 * SIX2D.BancoFotos, whose camera renders into a square RenderTexture sized by a resolution tier.
 * Most property setters first write the value into Asset2DFotoData and then push it into the live
 * component (Shadow, FotoRaw or the filter object). Awake must run before anything else, because
 * it creates the data object and caches the shader property IDs. Assigning Foto links the new
 * texture to this GameObject, re-initializes the filters and records FotoID. UpdateRenderTexture
 * keeps the camera target matching the optimized tier, and OnRenderObjectPTWNew picks which
 * texture FotoRaw shows for each alpha mask mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class Asset2DFoto:Rect2DAsset
{
    /// <summary>
    /// Same object as Rect2DAssetData, cast to its concrete type in Awake.
    /// </summary>
    public Asset2DFotoData Asset2DFotoData;

    public RawImage FotoRaw;

    public delegate void InitFotoFiltersDelegado(Asset2DFoto asset);
    [SerializeField]private Shadow Shadow;
    private Asset2DFotosFiltrosPTW _FotosFiltros;
    /// <summary>
    /// The first read fetches the filter object from SIX2D.BancoFotos, so even a read has a side
    /// effect; TieneFiltros and OnRectTransformDimensionsChange test the backing field instead so
    /// they never trigger that fetch.
    /// </summary>
    public Asset2DFotosFiltrosPTW FotosFiltros
    {
        get
        {
            if(_FotosFiltros==null)
                _FotosFiltros=SIX2D.BancoFotos.DameFotosFiltros(this);
            return _FotosFiltros;
        }
        set
        {
            _FotosFiltros=value;
        }
    }
    public event InitFotoFiltersDelegado InicializadoFotoFilters;

    /// <summary>
    /// Only the Resolucion setter updates this field, while the Resolucion getter reads the data
    /// object, so the two agree only through that setter.
    /// </summary>
    private TipoResolucion _Resolucion=TipoResolucion.Med;
    private Texture RT1;
    /// <summary>
    /// Scratch texture for the static alpha mask pass; it is recreated on every pass and released
    /// in Dispose.
    /// </summary>
    private RenderTexture RT0;
    public Material AlphaMaskItem;
    public Material _AlphaMaskMaterial;
    /// <summary>
    /// Built on first access from AlphaMaskItem's shader and tagged with the asset ID;
    /// HideAndDontSave keeps Unity from saving or unloading it, which is why Dispose destroys it by
    /// hand.
    /// </summary>
    public Material AlphaMaskMaterial
    {
        get
        {
            if(_AlphaMaskMaterial==null)
            {
                _AlphaMaskMaterial=new Material(AlphaMaskItem.shader);
                _AlphaMaskMaterial.name=_AlphaMaskMaterial.name+"_"+this.Rect2DAssetData.IDAsset;
                _AlphaMaskMaterial.hideFlags=HideFlags.HideAndDontSave;
            }
            return _AlphaMaskMaterial;
        }
    }
    public TipoResolucion Resolucion
    {
        get
        {
            return Asset2DFotoData.Resolucion;
        }
        set
        {
            Asset2DFotoData.Resolucion=value;
            _Resolucion=value;
            // Resizes the camera target at once; reading FotosFiltros here may create the filter
            // object.
            UpdateRenderTexture(FotosFiltros.Camara);
        }
    }
    /// <summary>
    /// Both width and height must be under a gate's size, and each later gate overrides the earlier
    /// ones, so the smallest passing gate wins. For example, a 600x400 rect at a setting that
    /// passes the HD and Med gates ends at Med, because the 512 gate fails on width. If either side
    /// is 2048 or more, no gate passes and _Resolucion is returned unchanged.
    /// </summary>
    public TipoResolucion ResolucionOptimizada
    {
        get
        {
            bool Optimizar=false;
            TipoResolucion ResultRes=_Resolucion;

            if(_Resolucion>=TipoResolucion.HD && MyRect.rect.width<2048)
            {
                if(MyRect.rect.height<2048)
                {
                    ResultRes=TipoResolucion.HD;
                    Optimizar=true;
                }
            }
            
            if(_Resolucion>=TipoResolucion.Med && MyRect.rect.width<1024)
            {
                if(MyRect.rect.height<1024)
                {
                    ResultRes=TipoResolucion.Med;
                    Optimizar=true;
                }
            }

            if(_Resolucion>=TipoResolucion.Med && MyRect.rect.width<512)
            {
                if(MyRect.rect.height<512)
                {
                    ResultRes=TipoResolucion.Low;
                    Optimizar=true;
                }
            }

            if(_Resolucion>=TipoResolucion.Low && MyRect.rect.width<256)
            {
                if(MyRect.rect.height<256)
                {
                    ResultRes=TipoResolucion.ULow;
                    Optimizar=true;
                }
            }

            if(_Resolucion>=TipoResolucion.Low && MyRect.rect.width<128)
            {
                if(MyRect.rect.height<128)
                {
                    ResultRes=TipoResolucion.UULow;
                    Optimizar=true;
                }
            }
            return Optimizar?ResultRes:_Resolucion;            
        }
    }
    private TexturaEscena _Foto;
    public TexturaEscena Foto
    {
        get
        {
            return _Foto;
        }
        set
        {
            // The object cast forces a reference comparison, so reassigning the same photo does
            // nothing.
            if((object)_Foto!=value)
            {
                if(_Foto!=null)
                    _Foto.DesAsociarGameObjectATextura(this.gameObject,this.name);
                _Foto=value;
                if(_Foto!=null)
                    _Foto.AsociarGameObjectATextura(this.gameObject,this.Rect2DAssetData.IDAsset,this.name);

                // The previous temporary texture is destroyed before FotoRaw is pointed at the new
                // one; otherwise its reference would be lost.
                DestruirTexturaFotoRaw();

                FotoRaw.texture=(_Foto!=null)?_Foto.Textura:null;
                InitFotoFilters();
                // The transition is marked Dirty only after InitFotoFilters, so it acts on the
                // freshly initialized filters.
                FotosFiltros.PhotoshopRealTimeController.Transicion.Dirty=true;

                if(_Foto!=null)
                    Asset2DFotoData.FotoID=_Foto.ID;
                else
                    Asset2DFotoData.FotoID=-1;
            }
        }
    }

    public override void ToPath()
    {
    }

    /// <summary>
    /// Destroys only textures whose name contains the "_DestruyemeDespuesdeUsar" marker; any other
    /// texture on FotoRaw is left alone.
    /// </summary>
    public void DestruirTexturaFotoRaw()
    {
        if(FotoRaw.texture!=null && FotoRaw.texture.name.IndexOf("_DestruyemeDespuesdeUsar")!=-1)
            DestroyImmediate(FotoRaw.texture);
    }

    /// <summary>
    /// Counts both a missing photo and one with ID 0 as empty, while the Foto setter stores -1 as
    /// FotoID for null.
    /// </summary>
    public bool FotoNula
    {
        get
        {
            return _Foto==null || _Foto.ID==0 ;
        }
    }

    /// <summary>
    /// Filters are initialized only when the caller asks and they were not set up before; the
    /// assignment after that always runs, so it replaces any texture InitFotoFilters put on
    /// FotoRaw.
    /// </summary>
    internal void SetTexture(Texture targetTexture, bool inicializarFiltros)
    {
        if(inicializarFiltros && !FotoFiltersInicializados)
            InitFotoFilters();
        FotoRaw.texture=targetTexture;
    }

    public Texture Textura
    {
        get
        {
            if(_Foto==null)
                return null;
            return _Foto.Textura;
        }
    }

    public PhotoshopRealTimeController.BlendShadersPTW_Type TipoCortinilla
    {
        get
        {
            return Asset2DFotoData.TipoCortinilla;
        }
        set
        {
            Asset2DFotoData.TipoCortinilla=value;
            FotosFiltros.SetCortinilla(value);
        }
    }



    public int FireCortinillaID
    {
        get
        {
            return Asset2DFotoData.FireCortinillaID;           
        }
        set
        {
            FotosFiltros.TransicionFrom.GradientTexture_ID=value;
            Asset2DFotoData.FireCortinillaID=value;
        }
    }

    private int _AlphaTexID;
    private int _MainTexID;

    private float _zoom;
    public float Zoom
    {
        get
        {
            return _zoom;
        }
        set
        {
            Asset2DFotoData.Zoom=value;
            // The filter zoom is scaled by the tier's integer value plus one, using the tier read
            // back from the data object.
            FotosFiltros.Zoom=value*(((int)Resolucion)+1);
            _zoom=value;
            
        }
    }
    
    public bool TieneFiltros
    {
        get
        {
            if(_FotosFiltros==null)
                return false;
            return _FotosFiltros.TieneFiltros;
        }
    }

     public bool Shadowenabled
    {
        get
        {
            return Asset2DFotoData.Shadowenabled;
        }
        set
        {
            Asset2DFotoData.Shadowenabled=value;
            Shadow.enabled=value;
        }
    }

    public Vector2 ShadoweffectDistance
    {
        get
        {
            return Asset2DFotoData.ShadoweffectDistance;
        }
        set
        {
            Asset2DFotoData.ShadoweffectDistance=value;
            Shadow.effectDistance=value;
        }
    }

    public Color ShadoweffectColor
    {
        get
        {
            return Asset2DFotoData.ShadoweffectColor;
        }
        set
        {
           Asset2DFotoData.ShadoweffectColor=value;
            Shadow.effectColor=value;
        }
    }
    public Color BackGroundFotoColor
    {
        get
        {
            return Asset2DFotoData.BackGroundFotoColor;
        }
        set
        {
           Asset2DFotoData.BackGroundFotoColor=value;
           FotoRaw.color=value;
        }
    }
    internal RenderTexture CrearRenderTexure()
    {
        return CrearRenderTexure(ResolucionOptimizada);
    }

    /// <summary>
    /// Produces a square texture from 64 up to 2048 pixels per tier, with 16-bit RGBA channels and
    /// no depth buffer; an unknown tier falls back to 512. Renaming AlphaMaskMaterial creates that
    /// material if it does not exist yet. The caller owns the returned texture.
    /// </summary>
    internal RenderTexture CrearRenderTexure(TipoResolucion Resolucion)
    {
        RenderTexture RenderTextura;
        switch (Resolucion)
        {
            case TipoResolucion.UULow:
                RenderTextura=new RenderTexture(64,64,0,UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
            case TipoResolucion.ULow:
                RenderTextura=new RenderTexture(128,128,0, UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
            case TipoResolucion.Low:
                RenderTextura=new RenderTexture(256,256,0, UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
            case TipoResolucion.Med:
                RenderTextura=new RenderTexture(512,512,0, UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
            case TipoResolucion.HD:
                RenderTextura=new RenderTexture(1024,1024,0, UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
            case TipoResolucion.UHD:
                RenderTextura=new RenderTexture(2048,2048,0, UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
            default:
                RenderTextura=new RenderTexture(512,512,0, UnityEngine.Experimental.Rendering.GraphicsFormat.R16G16B16A16_UNorm);
                break;
        }
        RenderTextura.name=this.Rect2DAssetData.Nombre+"_"+this.Rect2DAssetData.IDAsset;
        AlphaMaskMaterial.name="AlphaMask_"+RenderTextura.name;
        return RenderTextura;
    }
    
    
    private void OnRectTransformDimensionsChange()
    {
        // Tests the backing field so that a size change never creates the filter object, only
        // resizes an existing one.
        if(_FotosFiltros)
            UpdateRenderTexture(FotosFiltros.Camara);
    }
    
    
    public override void UpdatePTW()
    {
        base.UpdatePTW();
        // Runs after the base update; reading FotosFiltros here creates the filter object if it is
        // missing.
        FotosFiltros.UpdatePTW();
    }
    public void UpdateAlphaMask()
    {
    }
    public int FrameActual;

    /// <summary>
    /// Only photos with transparency go through the alpha mask modes. In Static mode, with active
    /// filters and a destination, the destination is blitted through the mask material into a fresh
    /// RT0 and copied back, which applies the mask in place. Dinamic mode and photos without
    /// transparency show the camera output whenever filters exist. Every path ends with FotoRaw's
    /// material cleared.
    /// </summary>
    public void OnRenderObjectPTWNew(RenderTexture Destination)
    {
        
        if(_Foto!=null && _Foto.TieneTransparencia)
        {
            switch(Asset2DFotoData.AlphaMask)
            {
                case AlphaMaskPTW.Static:
                    if(_FotosFiltros!=null && _FotosFiltros.isActiveAndEnabled)
                    {
                        if(Destination!=null)
                        {
                            AlphaMaskMaterial.SetTexture(_AlphaTexID,Foto.Textura);
                            AlphaMaskMaterial.SetTexture(_MainTexID,Foto.Textura);
                            if(RT0!=null)
                                DestroyImmediate(RT0);
                            RT0=new RenderTexture(Destination);
                            Graphics.Blit(Destination,RT0,AlphaMaskMaterial,0);
                            Graphics.Blit(RT0,Destination);
                            FotoRaw.texture=FotosFiltros.Camara.targetTexture;
                        }
                    }
                    else
                    {
                        FotoRaw.material=null;
                        FotoRaw.texture=(Foto!=null)?Foto.Textura:null;
                    }
                    break;
                case AlphaMaskPTW.Dinamic:
                    if(_FotosFiltros!=null && _FotosFiltros.TieneFiltros)
                    {
                        FotoRaw.texture=FotosFiltros.Camara.targetTexture;
                    }
                    else
                    {
                        FotoRaw.material=null;
                        FotoRaw.texture=(Foto!=null)?Foto.Textura:null;
                    }
                    FotoRaw.material=null;
                    break;
            }
        }
        else
        {
            if(TieneFiltros)
            {
                FotoRaw.texture=FotosFiltros.Camara.targetTexture;
            }
            FotoRaw.material=null;
        }
        FotoRaw.material=null;
    }
    
    /// <summary>
    /// Returns null, doing nothing, when the camera is inactive; otherwise returns the camera's
    /// current target after sharing it with Foto and the filter object.
    /// </summary>
    internal RenderTexture UpdateRenderTexture(Camera camara)
    {
        if(camara.isActiveAndEnabled)
        {
            if(camara.targetTexture==null)
            {
                // With no target yet, a texture is created at the optimized tier.
                RenderTexture NuevoRT=CrearRenderTexure();
                camara.targetTexture=NuevoRT;
                if(Foto!=null)
                    Foto.RenderTexture=camara.targetTexture;
                FotosFiltros.RenderTexture=camara.targetTexture;
                return NuevoRT;
            }
            else
            {
               RenderTexture RTActual=camara.targetTexture;
               // Only the width is compared with the tier size: for example, a Med tier with a
               // 1024-wide target destroys that target and installs a 512 one. The camera is
               // detached before DestroyImmediate, so it never points at a destroyed texture.
               switch (ResolucionOptimizada)
               {
                    case TipoResolucion.UULow:
                        if(RTActual.width!=64)
                        {
                            camara.targetTexture=null;
                            DestroyImmediate(RTActual);
                            camara.targetTexture=CrearRenderTexure(TipoResolucion.UULow);
                        }
                        break;
                    case TipoResolucion.ULow:
                        if(RTActual.width!=128)
                        {
                            camara.targetTexture=null;
                            DestroyImmediate(RTActual);
                            camara.targetTexture=CrearRenderTexure(TipoResolucion.ULow);
                        }
                        break;
                    case TipoResolucion.Low:
                        if(RTActual.width!=256)
                        {
                            camara.targetTexture=null;
                            DestroyImmediate(RTActual);
                            camara.targetTexture=CrearRenderTexure(TipoResolucion.Low);
                        }
                        break;
                    case TipoResolucion.Med:
                        if(RTActual.width!=512)
                        {
                            camara.targetTexture=null;
                            DestroyImmediate(RTActual);
                            camara.targetTexture=CrearRenderTexure(TipoResolucion.Med);
                        }
                        break;
                    case TipoResolucion.HD:
                        if(RTActual.width!=1024)
                        {
                            camara.targetTexture=null;
                            DestroyImmediate(RTActual);
                            camara.targetTexture=CrearRenderTexure(TipoResolucion.HD);
                        }
                        break;
                    case TipoResolucion.UHD:
                        if(RTActual.width!=2048)
                        {
                            camara.targetTexture=null;
                            DestroyImmediate(RTActual);
                            camara.targetTexture=CrearRenderTexure(TipoResolucion.UHD);
                        }
                        break;
               }

                    if(Foto!=null)
                        Foto.RenderTexture=camara.targetTexture;
                    FotosFiltros.RenderTexture=camara.targetTexture;
                    return camara.targetTexture;
            }
        }
        return null;
    }

    public void UpdateRenderTexture(TipoResolucion tipo)
    {
        if(FotosFiltros!=null)
        {
            // Passes the tier straight to the filter object, which does the resizing itself.
            FotosFiltros.UpdateRenderTexture(tipo);
        }
    }

    public override void Awake()
    {
        base.Awake();
        // The data object must exist before AlphaMaskMaterial is read below, because its getter
        // uses the asset ID.
        Rect2DAssetData=new Asset2DFotoData(this);
        Asset2DFotoData=(Asset2DFotoData)Rect2DAssetData;
        _AlphaTexID=Shader.PropertyToID("_AlphaTex");
        _MainTexID=Shader.PropertyToID("_MainTex");

        Rect2DAssetData.TipoRect2DAsset=TipoRect2DAsset.Image;
        
        // This first access creates the material, and a numeric key is appended to its name.
        AlphaMaskMaterial.name=AlphaMaskMaterial.name+"_"+PTW_XML.DameKeyNumerica_SuperFast_Int64();
        
    }

    /// <summary>
    /// Runs on first use (FrameActual 0), and after that at most once per frame and only while a
    /// photo with a texture is set. It points the photo's render texture at the filter output,
    /// shows that on FotoRaw, then raises InicializadoFotoFilters.
    /// </summary>
    public void InitFotoFilters()
    {
        if(FrameActual==0 || (FrameActual!=Time.frameCount && _Foto!=null && _Foto.Textura!=null))
        {
            FotoFiltersInicializados=true;
            FrameActual=Time.frameCount;
            if(FotosFiltros==null)
            {
                FotosFiltros=SIX2D.BancoFotos.DameFotosFiltros(this);
            }
            FotosFiltros.Init(this);
            if(Foto!=null)
            {
                Foto.SetRenderTextura(FotosFiltros.RenderTexture);
                FotoRaw.texture=Foto.RenderTexture;
            }
            InicializadoFotoFilters?.Invoke(this);
        }
    }

    /// <summary>
    /// Releases the two objects this class created by hand: the scratch mask texture and the mask
    /// material.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        if(RT0!=null)
            DestroyImmediate(RT0);
        DestroyImmediate(_AlphaMaskMaterial);

    }

    /// <summary>
    /// Re-runs filter setup and then copies the stored filter set and alpha mask type into the
    /// filter camera helper.
    /// </summary>
    public void Refresh()
    {
        InitFotoFilters();
        if(FotosFiltros!=null)
        {
            FotosFiltros.FiltrosCameraHelperPTW.FiltrosFrom=Asset2DFotoData.FiltrosMagicos;
            FotosFiltros.FiltrosCameraHelperPTW.AlphaMaskTipo=Asset2DFotoData.AlphaMask;
        }
        UpdateAlphaMask();
    }

    public void Interpolar(FiltrosFotoSubkey FiltrosTo,float porcentaje, EaseType Tween)
    {
        // Reading FotosFiltros here creates the filter object if needed, so the interpolation
        // always has a target.
        FotosFiltros.Interpolar(FiltrosTo,porcentaje,Tween);
    }

    public ReflectedObjectPTW DameFiltroTexturaAplicado(FiltroTexturaAplicado arg0)
    {
        if(FotosFiltros!=null)
            return FotosFiltros.DameFiltroTextura(arg0);
        return null;
    }

    /// <summary>
    /// Set by InitFotoFilters and read by SetTexture; nothing in this class clears it.
    /// </summary>
    private bool FotoFiltersInicializados=false;
}
