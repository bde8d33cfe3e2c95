/*
 * Shows a transition between two textures on ScreenImage using a blend material. The material is
 * built from SIX2D.Canvas2D.BlendShaders at the index of the chosen BlendShadersPTW_Type.
 * AplicarTextura and Init store the textures, the progress and the transition. UpdatePTW,
 * throttled by IntervaloRefresco, decides when to push them into the material through
 * UpdateTexturas, and it turns the camera on or off with a one-frame delay. UpdateTexturas
 * rebuilds the material when the blend type changes and resets textures and parameters only when
 * they changed, the transition is Dirty, or the blend is DissolveFireShader. With NoTransition,
 * TexturaFrom is shown directly with no material.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PhotoshopRealTimeController : MonoBehaviour
{

    public FiltrosCameraHelperPTW FiltrosCameraHelperPTW;

	/// <summary>
	/// Minimum seconds between two UpdatePTW passes.
	/// </summary>
	public float IntervaloRefresco = 0.16f;
	private float _IntervaloRefresco;
    /// <summary>
    /// Values other than NoTransition are indexes into SIX2D.Canvas2D.BlendShaders. NoTransition
    /// means no material is built.
    /// </summary>
    public enum   BlendShadersPTW_Type : int
    {
        NoTransition = -1,
        BlindsXShader = 0,
        BlindsYShader = 1,
        CircleShader = 2,
        CirclesmoothShader = 3,
        CrossfadeXShader = 4,
        CrossfadeYShader = 5,
        FadeShader = 6,
        FoldShader = 7,
        FoldXShader = 8,
        FoldYShader = 9,
        MosaicShader = 10,
        PaperfoldXShader = 11,
        PaperfoldYShader = 12,
        RadialblurShader = 13,
        RippleShader = 14,
        SlideXShader = 15,
        SlideYShader = 16,
        DissolveFireShader=17,
    }
    public TexturaEscena RenderTextura;

    public RawImage ScreenImage;
    public GameObject ObjetoparaAplicarTextura;

    public Texture _TexturaFrom;
    public Texture TexturaFrom { get { return _TexturaFrom; } set { _TexturaFrom = value; } }
    public Texture TexturaTo;
    public Texture TexturaFrom0;
    public Texture TexturaTo0;
    public string TexturaFromName;
    public string TexturaToName;
    private TransicionFotosPTW _Transicion0;
    public Material MaterialCortinillas;



    public float AltoCanvas;
    
    public float Porcentaje;
    private Vector2 RenderTextureSize;
    /// <summary>
    /// Moves the object by whole canvas heights. With AltoCanvas 1080 and i 2, local y becomes
    /// 2160.
    /// </summary>
    internal void Posicion(int i)
    {
        ScreenImage.enabled = false;
        gameObject.transform.localPosition= new Vector3(gameObject.transform.localPosition.x, i* AltoCanvas, gameObject.transform.localPosition.z);
        ScreenImage.enabled = true;
    }


    private TransicionFotosPTW Transicion0 { get { return _Transicion0; } set { _Transicion0 = value; } }
    public Vector2 TamanoMaximoFotos = new Vector2(1920f,1080f);
    /// <summary>
    /// The blend type the current material was built for. UpdateTexturas rebuilds the material when
    /// Transicion.BlendFilter differs from it.
    /// </summary>
    public BlendShadersPTW_Type BlendFilter0 = BlendShadersPTW_Type.NoTransition;
    public TransicionFotosPTW Transicion=new TransicionFotosPTW();
	private bool _Activo;
   

    public bool Activo { get { return _Activo; } set { _Activo = value;
            this.gameObject.SetActive(value);
        } }
    public bool CortinillaActiva
	{
        get { return !(Transicion.BlendFilter == BlendShadersPTW_Type.NoTransition);			}
	}
    public Camera Camara;
    private bool revertFogState;
    internal bool TieneFiltrosMagicos;
    public bool EsPreview;
	[SerializeField] private bool TransicionActiva;


    /// <summary>
    /// Builds the material on first use through Init, which destroys any old material first.
    /// </summary>
    private Material material
    {
        get
        {
            if (MaterialCortinillas == null)
            {
                Init();
            }
            return MaterialCortinillas;
        }
    }
    public bool inicializado;
    private void Awake()
    {
        // Vector2 is a struct, so this test always passes and the field is always set to the
        // screen size.
        if (TamanoMaximoFotos != null)
        {
            TamanoMaximoFotos = new Vector2(Screen.width, Screen.height);
        }
        if (GetComponentInChildren<Canvas>() != null && GetComponentInChildren<Canvas>().GetComponent<RectTransform>() != null)
		{
            // Used by Posicion as the step between vertical slots.
            AltoCanvas = GetComponentInChildren<Canvas>().GetComponent<RectTransform>().sizeDelta.y;
        }
        Camara = gameObject.GetComponent<Camera>();


        // UpdateTexturas needs these cached property IDs.
        CargarIDs();
        inicializado = true;

    }
    public void Init()
    {
        DestroyImmediate(MaterialCortinillas);
        CrearMaterialCortinillas();
    }
    public int _BlendID;
    public int _MainTexID;
    public int _MainTex2ID;
    public int _GradientID;
    public int _RampID;
    public int _ThicknessID;
    public void CargarIDs()
	{
        _BlendID = Shader.PropertyToID("_Blend");
        _MainTexID = Shader.PropertyToID("_MainTex");
        _MainTex2ID = Shader.PropertyToID("_MainTex2");
        _GradientID = Shader.PropertyToID("_Gradient");
        _RampID = Shader.PropertyToID("_Ramp");
        _ThicknessID = Shader.PropertyToID("_Thickness");

    }
    public void CrearMaterialCortinillas()
    {
        int i = (int)Transicion.BlendFilter;
        BlendFilter0 = Transicion.BlendFilter;
        DestroyImmediate(MaterialCortinillas);
        if (i != (int)(BlendShadersPTW_Type.NoTransition))
        {
            MaterialCortinillas = null;
            if (MaterialCortinillas == null)
            {
                // The new material's name gets the current frame number appended.
                MaterialCortinillas = new Material(SIX2D.Canvas2D.BlendShaders[i]);
                MaterialCortinillas.name = MaterialCortinillas.name + "_" + Time.frameCount.ToString();
            }

            MaterialCortinillas.shader = SIX2D.Canvas2D.BlendShaders[(int)Transicion.BlendFilter];
            // Forces the next UpdateTexturas to push every texture and parameter into the new
            // material.
            Transicion.Dirty = true;
        }
    }
	/// <summary>
	/// The last SIX2D.Porcentaje that UpdatePTW acted on.
	/// </summary>
	float porcentaje0=-1;
	public void UpdateTexturas()
    {
        try
        {
            if (TexturaFrom == null)
                return;


            if (Transicion.BlendFilter != BlendShadersPTW_Type.NoTransition)
            {
                // The blend progress is written on every call, even when nothing else changed.
                material.SetFloat(_BlendID, Porcentaje);
                if (TexturaFrom != null && TexturaTo != null)
                {
                    if (Transicion.BlendFilter != BlendFilter0)
                    {
                        CrearMaterialCortinillas();
                    }
                    // Textures are reset when the transition is Dirty, is DissolveFireShader,
                    // differs from the last one applied, or either texture name changed.
                    if (Transicion.Dirty || Transicion.BlendFilter == BlendShadersPTW_Type.DissolveFireShader || Transicion != Transicion0 || TexturaToName != TexturaTo.name || TexturaFrom.name != TexturaFromName)
                    {
                        Transicion0 = Transicion;
                        if (Transicion.Dirty || TexturaFrom != TexturaFrom0)
                        {
                            material.SetTexture(_MainTexID, TexturaFrom);
                            TexturaFrom0 = TexturaFrom;
                        }
                        if (Transicion.Dirty || TexturaTo != TexturaTo0)
                        {
                            material.SetTexture(_MainTex2ID, TexturaTo);
                            TexturaTo0 = TexturaTo;
                        }

                        if (Transicion.Dirty || Transicion.BlendFilter == BlendShadersPTW_Type.DissolveFireShader)
                        {
                            // The gradient and ramp textures are looked up by the transition's IDs
                            // in the Canvas2D arrays.
                            material.SetTexture(_GradientID, SIX2D.Canvas2D.GradientTextures[Transicion.GradientTexture_ID]);
                            material.SetTexture(_RampID, SIX2D.Canvas2D.RampTextures[Transicion.RampTexture_ID]);
                            material.SetFloat(_ThicknessID, Transicion.Thickness);
                        }
                    }
                    
                }
                else
                {
                    // Without TexturaTo, both shader slots get TexturaFrom, so the blend mixes the
                    // image with itself.
                    if (Transicion.BlendFilter != BlendFilter0)
                    {
                        CrearMaterialCortinillas();
                    }
                    if (Transicion.Dirty || Transicion.BlendFilter == BlendShadersPTW_Type.DissolveFireShader || Transicion != Transicion0 || TexturaFrom.name != TexturaFromName)
                    {
                        Transicion0 = Transicion;
                        if (Transicion.Dirty || TexturaFrom != TexturaFrom0)
                        {
                            material.SetTexture(_MainTexID, TexturaFrom);
                            material.SetTexture(_MainTex2ID, TexturaFrom);
                            TexturaFrom0 = TexturaFrom;
                        }

                        if (Transicion.Dirty || Transicion.BlendFilter == BlendShadersPTW_Type.DissolveFireShader)
                        {
                            material.SetTexture(_GradientID, SIX2D.Canvas2D.GradientTextures[Transicion.GradientTexture_ID]);
                            material.SetTexture(_RampID, SIX2D.Canvas2D.RampTextures[Transicion.RampTexture_ID]);
                            material.SetFloat(_ThicknessID, Transicion.Thickness);
                        }
                    }
                }

                Transicion0 = Transicion;
                // After this, later calls only update _Blend until something changes again.
                Transicion.Dirty = false;
                if (Transicion0.BlendFilter != BlendShadersPTW_Type.NoTransition)
                {

                    // The material draws both textures, so the image's own texture is cleared.
                    ScreenImage.texture = null;
                    ScreenImage.material = material;
                }
                else
                {
                    ScreenImage.texture = _TexturaFrom;
                    ScreenImage.material = null;
                }

                // These names feed the change test above on the next call.
                TexturaToName = TexturaTo != null ? TexturaTo.name : "";
                TexturaFromName = TexturaFrom != null ? TexturaFrom.name : "";
            }
            else 
            {

                    ScreenImage.texture = _TexturaFrom;
                    ScreenImage.material = null;
                    Transicion.Dirty = false;
                    Transicion0 = Transicion;
            }


        }
        catch (System.Exception )
        {
            // Any exception stops the update here and only reactivates the object.
            this.gameObject.SetActive(true);
        }
    }


    public void Init(TransicionFotosPTW Transicion, Texture TexturaFrom, Texture TexturaTo, float Porcentaje, GameObject ObjetoparaAplicarTextura)
    {
        ScreenImage.enabled = false;
        this.ObjetoparaAplicarTextura = ObjetoparaAplicarTextura;
        this.TexturaFrom = TexturaFrom;
        this.TexturaTo = TexturaTo;
        this.Porcentaje = Porcentaje;
        this.Transicion = Transicion;
        ScreenImage.enabled = true;

    }

    void Start()
    {
        Debug.Log("iniciar filtro Camara");
    }

    public void UpdatePTW()
    {

        // Accumulates frame time. At 60 fps, about 0.0167 s per frame, with the 0.16 default, the
        // body runs about every tenth frame.
        _IntervaloRefresco += Time.deltaTime;
        if (_IntervaloRefresco < IntervaloRefresco)
            return;
        _IntervaloRefresco = 0;


        // Runs the update when in preview or the global progress moved, and TexturaFrom exists and
        // differs from TexturaTo (preview skips that check). It also runs when an active
        // transition's material has no main texture.
        if ((EsPreview ||porcentaje0 != SIX2D.Porcentaje) && (TexturaFrom != null && (EsPreview ||TexturaFrom != TexturaTo)) ||
            (ScreenImage.material.mainTexture == null && TransicionActiva))
        {
            try
            {
                DeshabilitarCamaraEnFotograma = -1;
                CamaraEnabled(true);
                UpdateTexturas();
                if (ObjetoparaAplicarTextura)
                {
                    ObjetoparaAplicarTextura.GetComponent<RawImage>().texture =  Camara.targetTexture;
                }
                porcentaje0 = SIX2D.Porcentaje;
            }
            catch (Exception)
            {
            }
        }
		else 
		{
            // When idle, the first pass schedules the camera change for the next frame, and a
            // later pass on or after that frame applies it. The camera stays on only if
            // TieneFiltrosMagicos is set.
            if (DeshabilitarCamaraEnFotograma != -1)
            {
                if (DeshabilitarCamaraEnFotograma <= Time.frameCount)
                {
                    DeshabilitarCamaraEnFotograma = -1;
                    CamaraEnabled(TieneFiltrosMagicos ? true : false);
                }
            }
            else
            {
                DeshabilitarCamaraEnFotograma = Camara.enabled ? Time.frameCount + 1 : -1;
            }
        }

        // && binds before ||, so a finished transition (Porcentaje 1 and same textures) or an
        // inactive one shows TexturaFrom plainly.
        if (Porcentaje == 1 && TexturaFrom == TexturaTo || !TransicionActiva)
        {
            ScreenImage.texture = TexturaFrom;
            ScreenImage.material = null;
        }
    }

    /// <summary>
    /// Turns the camera on at once so the next UpdatePTW can render. TransicionActiva defaults to
    /// true.
    /// </summary>
    internal void AplicarTextura(TransicionFotosPTW Transicion,Texture texturaFrom, Texture TexturaTo, float Porcentaje, GameObject ObjetoparaAplicarTextura, bool TransicionActiva = true)
    {
        CamaraEnabled(true);
        
        this.ObjetoparaAplicarTextura = ObjetoparaAplicarTextura;
        Init(Transicion, texturaFrom, TexturaTo, Porcentaje, ObjetoparaAplicarTextura);
        this.TransicionActiva = TransicionActiva;
    }
    internal int DeshabilitarCamaraEnFotograma=-1;
    internal void CamaraEnabled(bool v)
	{
		// Writes enabled only when it differs from the current value.
		if (Camara != null && Camara.enabled != v)
		{
            Camara.enabled=v;
		}
	}
}
