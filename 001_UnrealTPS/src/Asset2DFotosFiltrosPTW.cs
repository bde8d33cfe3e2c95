/*
 * Connects a photo asset to a filter camera and a real-time blend controller. Its properties read
 * and write the from/to textures, the filters and the transition that live on
 * PhotoshopRealTimeController and FiltrosCameraHelperPTW, so a FiltrosFotoSubkey can capture them
 * and Interpolar can blend toward another one. Init shows the object, sets up the helper with the
 * raw photo and prepares a camera render texture. Each UpdatePTW turns the camera on only while a
 * cortinilla or filters are active. The camera callbacks forward to the helper, and OnRenderImage
 * hands the filtered frame to the photo once per frame.
 */
using static SIX2D;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

/// <summary>
/// Holds a transition, a filter set and a texture as one keyframe state; the asset constructor
/// reads them through the asset's forwarding properties at construction time.
/// </summary>
[Serializable]
public class FiltrosFotoSubkey
{
    public TransicionFotosPTW Transicion;
    public FiltrosMagicos Filtros;
    public Texture Textura;


    public FiltrosFotoSubkey(Asset2DFotosFiltrosPTW from)
    {
        Transicion = from.TransicionFrom;
        Filtros = from.FiltrosMagicosFrom;
        Textura = from.TexturaFrom;
    }

    /// <summary>
    /// Leaves all three fields null.
    /// </summary>
    public FiltrosFotoSubkey()
    {
    }
}

public class Asset2DFotosFiltrosPTW : MonoBehaviour
{
    public PhotoshopRealTimeController PhotoshopRealTimeController;
    public FiltrosCameraHelperPTW FiltrosCameraHelperPTW;

    [SerializeField]
    private RenderTexture _RenderTexture;

    /// <summary>
    /// Black by default; only the BackGroundColor setter pushes a value to the camera and the photo
    /// data.
    /// </summary>
    private Color _BackGroundColor = Color.black;

    public RenderTexture RenderTexture { get => _RenderTexture; set => _RenderTexture = value; }

    public Asset2DFoto Foto;
    public GameObject ScreenImagesTransiciones;
    public Camera Camara;
    /// <summary>
    /// Last frame that OnRenderImage processed; used to run the filter pass once per frame.
    /// </summary>
    public long FrameCount;
    public long FrameCountUpdate;
    private float _zoom;
    private RenderTexture Rt0;

    public FiltrosMagicos FiltrosMagicosFrom
    {
        get { return FiltrosCameraHelperPTW.FiltrosFrom; }
        set { FiltrosCameraHelperPTW.FiltrosFrom = value; }
    }

    public TransicionFotosPTW TransicionFrom
    {
        get { return PhotoshopRealTimeController.Transicion; }
        set { PhotoshopRealTimeController.Transicion = value; }
    }

    public Texture TexturaFrom
    {
        get { return PhotoshopRealTimeController.TexturaFrom; }
        set { PhotoshopRealTimeController.TexturaFrom = value; }
    }

    public Texture TexturaTo
    {
        get { return PhotoshopRealTimeController.TexturaTo; }
        set { PhotoshopRealTimeController.TexturaTo = value; }
    }

    /// <summary>
    /// Moves ScreenImage along z of anchoredPosition3D and keeps x and y.
    /// </summary>
    public float Zoom
    {
        get => _zoom;
        set
        {
            _zoom = value;
            PhotoshopRealTimeController.ScreenImage.rectTransform.anchoredPosition3D = new Vector3(PhotoshopRealTimeController.ScreenImage.rectTransform.anchoredPosition3D.x, PhotoshopRealTimeController.ScreenImage.rectTransform.anchoredPosition3D.y, value);
        }
    }

    public Color BackGroundColor
    {
        get { return _BackGroundColor; }
        set
        {
            _BackGroundColor = value;
            // The camera gets the color with alpha forced to 0, and that transparent version is
            // what the photo data stores.
            Camara.backgroundColor = new Color(value.r, value.g, value.b, 0);
            Foto.Asset2DFotoData.BackGroundColor = Camara.backgroundColor;
        }
    }

    /// <summary>
    /// True when either source of effects is active; UpdatePTW uses it to decide whether the camera
    /// renders.
    /// </summary>
    public bool TieneFiltros
    {
        get
        {
            return PhotoshopRealTimeController.CortinillaActiva || FiltrosCameraHelperPTW.FiltrosActivos;
        }
    }

    internal void SetCortinilla(PhotoshopRealTimeController.BlendShadersPTW_Type value)
    {
        TransicionFrom.BlendFilter = value;
        // Sets Dirty so the change of blend filter is flagged on the transition.
        TransicionFrom.Dirty = true;
    }

    /// <summary>
    /// The helper is initialised with the raw photo before Foto is assigned. A render texture is
    /// created and bound to the camera only when none exists. It is rebuilt through the photo
    /// whenever its name does not contain the photo's name, and this check also runs on a freshly
    /// created texture.
    /// </summary>
    public void Init(Asset2DFoto _Foto)
    {
        Show();
        FiltrosCameraHelperPTW.Init(_Foto.FotoRaw);
        Foto = _Foto;

        if (_Foto.Foto != null)
        {
            if (RenderTexture == null)
            {
                RenderTexture = _Foto.CrearRenderTexure();
                Camara.targetTexture = RenderTexture;
            }

            if (RenderTexture.name.IndexOf(_Foto.Foto.Name) == -1)
                UpdateRenderTexture();

            PhotoshopRealTimeController.TexturaFrom = _Foto.Textura;

        }
    }

    public void UpdatePTW()
    {
        bool r = false;
        // For a transparent photo with a static alpha mask, frames divisible by 60 return with
        // nothing changed, e.g. frame 120 returns early and frame 121 goes on to the normal path.
        if (Foto != null && Foto.Foto != null && Foto.Foto.TieneTransparencia && Foto.Asset2DFotoData.AlphaMask == AlphaMaskPTW.Static && (Time.frameCount % 60) == 0)
        {
            r = false;
            return;
        }

        r = TieneFiltros;

        if (r)
        {
            if (Camara)
                Camara.gameObject.SetActive(true);
            PhotoshopRealTimeController.UpdatePTW();
        }
        else
        {
            if (Camara)
                Camara.gameObject.SetActive(false);

            if (Foto && Foto.Foto != null)
                Foto.SetTexture(Foto.Foto.Textura, false);

        }
    }


    void OnPreRender()
    {
        FiltrosCameraHelperPTW.OnPreRenderPTW();
    }


    void OnRenderObject()
    {

    }

    void OnPostRender()
    {
        FiltrosCameraHelperPTW.OnPostRenderPTW();
    }



    private void Update()
    {

        if (Foto && FrameCountUpdate != Time.frameCount)
        {
            FrameCountUpdate = Time.frameCount;

        }
    }

    void OnPreCull()
    {

    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (Foto)
        {
            // The frame guard lets the filter pass and the hand-off to the photo run at most once
            // per frame; a second call in the same frame only logs.
            if (FrameCount != Time.frameCount)
            {
                FrameCount = Time.frameCount;
                FiltrosCameraHelperPTW.OnRenderImagePTW(source, destination);
                Foto.OnRenderObjectPTWNew(destination);
            }
            else
                Debug.LogError("Doble llamada!!!");
        }


    }

    public void UpdateRenderTexture(TipoResolucion tipo)
    {
        // The resolution must be set before the rebuild, because UpdateRenderTexture sizes the
        // texture from the photo.
        Foto.Resolucion = tipo;
        UpdateRenderTexture();
    }

    public void UpdateRenderTexture()
    {
        RenderTexture = Foto.UpdateRenderTexture(Camara);
    }

    /// <summary>
    /// Snapshots the current state as From and eases porcentaje into P. Both the texture blend and
    /// the camera blend get P. The controller's Porcentaje is P minus 0.1 unless P is exactly 1,
    /// e.g. P=0.5 gives 0.4 and P=0.05 gives -0.05.
    /// </summary>
    public void Interpolar(FiltrosFotoSubkey To, float porcentaje, EaseType Tween)
    {
        FiltrosFotoSubkey From = new FiltrosFotoSubkey(this);

        float P = FloatPTW.Lerp(0, 1, porcentaje, Tween);

        TexturaFrom = From.Textura;
        TexturaTo = To.Textura;


        FiltrosCameraHelperPTW.FiltrosFrom = From.Filtros;
        FiltrosCameraHelperPTW.FiltrosTo = To.Filtros;
        FiltrosCameraHelperPTW.BlendFiltroTexturas = P;
        FiltrosCameraHelperPTW.FiltrosCamara_Blend = P;

        if (porcentaje != 1f)
        {
            PhotoshopRealTimeController.Transicion = From.Transicion;
        }

        PhotoshopRealTimeController.Porcentaje = P != 1 ? P - 0.1f : 1;
    }


    internal ReflectedObjectPTW DameFiltroTextura(FiltroTexturaAplicado arg0)
    {
        return FiltrosCameraHelperPTW.DameReflectObject(arg0.Tipo);
    }

    internal void Init()
    {
        Show();
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Dispose()
    {

        // Destroys only the camera's game object; this component and its render texture stay.
        DestroyImmediate(Camara.gameObject);
    }
}
