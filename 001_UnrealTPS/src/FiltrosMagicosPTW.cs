/*
 * Holds shared static state for the scene and manages an ordered list of camera filters. SIX2D
 * keeps shader property IDs, which stay 0 until Main fills them through Shader.PropertyToID. It
 * also keeps static references that Dispose and CloseEscena expect to be assigned, and maps tween
 * names to EaseType values. FiltrosMagicos owns a list of FiltroTexturaAplicado objects whose
 * order Up and Down can change. That list is saved to and loaded from FMGs and FTA XML nodes.
 */
using UnityEngine;
using UnityEngine.UI;

public static class SIX2D
{
    /// <summary>
    /// Filled by Main; use these IDs with materials only after Main has run.
    /// </summary>
    public static int _MainTextureID;
    public static int _NormalMapID;
    public static int _NormalValue;
    public static int _ParallaxMapID;
    public static int _MainColorID;
    public static int _MetallicID;
    public static int _SmoothnessID;
    public static int _EmissionColorID;
    public static int _EmissionTextureID;
    
    static bool _UserPremium = false;
    public static bool UserPremium { get { return _UserPremium; } }

    public static BancoFotos BancoFotos;
    public static FontsPTW Fonts;

    public static MaterialsFont MaterialLetra;
    public static Canvas2DController Canvas2D;

    public static int FiltrosCamara_Count = 180;
    public static bool RenderFog { get; internal set; }
    public static EaseType FiltrosCamara_EaseType { get; internal set; }
    public static GameObject FiltrosCamaraPTW;
    /// <summary>
    /// Defaults to 0.5; the setter stores any value without a range check.
    /// </summary>
    private static float _RatioResolucion2D = 0.5f;

    public static float RatioResolucion2D { get { return _RatioResolucion2D; } set { _RatioResolucion2D = value; } }

    public static float Porcentaje;
    public static Camera MainCamera;
    /// <summary>
    /// Ease type enum to string
    /// </summary>
    public static string EaseTypeToString(EaseType EaseType)
    {
        return EaseType.ToString();
    }

    /// <summary>
    /// Matching is exact and case-sensitive. Any name not listed, including null, falls back to
    /// linear, the same result as linear itself.
    /// </summary>
    public static EaseType TweenType2EaseType(string TweenType)
    {
       
        switch (TweenType)
        {
            default:
                return EaseType.linear;
            case "easeInQuad":
                return EaseType.easeInQuad;
            case "easeOutQuad":
                return EaseType.easeOutQuad;
            case "easeInOutQuad":
                return EaseType.easeInOutQuad;
            case "easeInCubic":
                return EaseType.easeInCubic;
            case "easeOutCubic":
                return EaseType.easeOutCubic;
            case "easeInOutCubic":
                return EaseType.easeInOutCubic;
            case "easeInQuart":
                return EaseType.easeInQuart;
            case "easeOutQuart":
                return EaseType.easeOutQuart;
            case "easeInOutQuart":
                return EaseType.easeInOutQuart;
            case "easeInQuint":
                return EaseType.easeInQuint;
            case "easeOutQuint":
                return EaseType.easeOutQuint;
            case "easeInOutQuint":
                return EaseType.easeInOutQuint;
            case "easeInSine":
                return EaseType.easeInSine;
            case "easeOutSine":
                return EaseType.easeOutSine;
            case "easeInOutSine":
                return EaseType.easeInOutSine;
            case "easeInExpo":
                return EaseType.easeInExpo;
            case "easeOutExpo":
                return EaseType.easeOutExpo;
            case "easeInOutExpo":
                return EaseType.easeInOutExpo;
            case "easeInCirc":
                return EaseType.easeInCirc;
            case "easeOutCirc":
                return EaseType.easeOutCirc;
            case "easeInOutCirc":
                return EaseType.easeInOutCirc;
            case "linear":
                return EaseType.linear;
            case "spring":
                return EaseType.spring;
            case "easeInBounce":
                return EaseType.easeInBounce;
            case "easeOutBounce":
                return EaseType.easeOutBounce;
            case "easeInOutBounce":
                return EaseType.easeInOutBounce;
            case "easeInBack":
                return EaseType.easeInBack;
            case "easeOutBack":
                return EaseType.easeOutBack;
            case "easeInOutBack":
                return EaseType.easeInOutBack;
            case "easeInElastic":
                return EaseType.easeInElastic;
            case "easeOutElastic":
                return EaseType.easeOutElastic;
            case "easeInOutElastic":
                return EaseType.easeInOutElastic;
            case "punch":
                return EaseType.punch;
        }
        
    }

    /// <summary>
    /// Returns its input unchanged.
    /// </summary>
    internal static string Traducir(string v)
    {
        return v;
    }

    internal static void Refresh()
    {
    }

    /// <summary>
    /// Must run before any of the IDs above are used; calling it again recomputes the same values
    /// because PropertyToID returns one fixed ID per name.
    /// </summary>
    public static void Main()
    {
        _MainTextureID = Shader.PropertyToID("_MainTex");
        _NormalMapID = Shader.PropertyToID("_BumpMap");
        _NormalValue = Shader.PropertyToID("_BumpScale");
        _ParallaxMapID = Shader.PropertyToID("_ParallaxMap");
        _MainColorID = Shader.PropertyToID("_Color");
        _MetallicID = Shader.PropertyToID("_Metallic");
        _SmoothnessID = Shader.PropertyToID("_Glossiness");
        _EmissionColorID = Shader.PropertyToID("_EmissionColor");
        _EmissionTextureID = Shader.PropertyToID("_EmissionMap");
    }
    internal static bool DirectorMode;





    public static void CloseEscena()
    {
        Dispose();
    }

    /// <summary>
    /// Requires BancoFotos to be assigned; CloseEscena also goes through here.
    /// </summary>
    public static void Dispose()
    {
        BancoFotos.Dispose();
    }
}






/// <summary>
/// Ordered stack of camera filters; the public property and the field expose the same list
/// instance, so callers can change it directly.
/// </summary>
[System.Serializable]
public class FiltrosMagicos
{
    public float PorcentajeSegmento;
    public System.Collections.Generic.List<FiltroTexturaAplicado> Filtros_CameraFilterPack { get { return _Filtros_CameraFilterPack; } }
    public System.Collections.Generic.List<FiltroTexturaAplicado> _Filtros_CameraFilterPack = new System.Collections.Generic.List<FiltroTexturaAplicado>();

    public float Blend = 0.0f;

   

    // ---- XML ----
    public System.Text.StringBuilder ToXML()
    {
        // Each filter writes its own node, and the nodes are wrapped in FMGs in list order, so the
        // order set by Up and Down is saved.
        PTW_XML XML = new PTW_XML();
       
            int CantidadFiltros = _Filtros_CameraFilterPack.Count;
            for (int i = 0; i < CantidadFiltros; i++)
            {
                XML.XML.Append(_Filtros_CameraFilterPack[i].ToXML());
            }
       

        return XML.CrearNodoFinal("FMGs", XML.XML);

    }


    /// <summary>
    /// Appends to the current list rather than replacing it, so call Clear first to reload. For
    /// each FTA node the type under T creates a new filter through Add, V sets its visibility, and
    /// P is both stored raw and parsed.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        //reemplazamos los nodos.
        string NodoIndividual = XML.Nodo("FTA");
        while (!XML.EOF)
        {
            PTW_XML FiltroTexturaAplicadoXML = new PTW_XML(NodoIndividual);
            FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Filtro = (FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type)FiltroTexturaAplicadoXML.Nodo("T").ToINT();
            FiltroTexturaAplicado FiltroNuevo = Add(Filtro);
            FiltroNuevo.Visible = FiltroTexturaAplicadoXML.Nodo("V").toBool();
            FiltroNuevo.PropiedadesXML = FiltroTexturaAplicadoXML.Nodo("P");
            FiltroNuevo.FromXML_Propiedades(FiltroNuevo.PropiedadesXML);

            NodoIndividual = XML.Nodo("FTA");
        }
    }


    // ---- CUANTIFICACION DE UTILIZACION DE FILTROS


    public bool FiltrosActivos()
    {
        // Returns true as soon as one filter is visible; an empty list gives false.
        int CantidadFiltros = _Filtros_CameraFilterPack.Count;
        for (int i = 0; i < CantidadFiltros; i++)
        {
            if (_Filtros_CameraFilterPack[i].Visible)
            {
                return true;
            }
        }
        return false;
    }


    // ---- ADMINISTRACION DE FILTROS

    public void Clear()
    {
        _Filtros_CameraFilterPack.Clear();
    }
    public FiltroTexturaAplicado Add(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Tipo)
    {
        FiltroTexturaAplicado filtro = new FiltroTexturaAplicado(Tipo);
        return Add(filtro);
    }

    public bool ExisteFiltro(FiltroTexturaAplicado filtro)
    {
        return _Filtros_CameraFilterPack.Contains(filtro);
    }

    /// <summary>
    /// Adds the filter only if Contains finds no equal entry; returns the added filter, or null
    /// when it was already present.
    /// </summary>
    public FiltroTexturaAplicado Add(FiltroTexturaAplicado filtro)
    {
        if (!ExisteFiltro(filtro))
        {
            _Filtros_CameraFilterPack.Add(filtro);
            return filtro;
        }
        return null;
    }

    internal void Remove(FiltroTexturaAplicado filtro)
    {
        _Filtros_CameraFilterPack.Remove(filtro);
    }

    /// <summary>
    /// Moves the filter one slot toward the end: with [A,B,C], Up(A) removes A and inserts it at 1,
    /// giving [B,A,C]. The last filter, and a filter not in the list, are left where they are.
    /// </summary>
    internal void Up(FiltroTexturaAplicado filtro)
    {
        int index = _Filtros_CameraFilterPack.FindIndex(e => e == filtro);

        if (index != -1)
        {
            if (index < _Filtros_CameraFilterPack.Count - 1)
            {
                _Filtros_CameraFilterPack.Remove(filtro);
                _Filtros_CameraFilterPack.Insert(index + 1, filtro);
            }
        }
    }

    /// <summary>
    /// Moves the filter one slot toward the front: with [A,B,C], Down(C) gives [A,C,B]. The first
    /// filter stays where it is.
    /// </summary>
    internal void Down(FiltroTexturaAplicado filtro)
    {
        int index = _Filtros_CameraFilterPack.FindIndex(e => e == filtro);

        if (index != -1)
        {
            if (index != 0)
            {
                _Filtros_CameraFilterPack.Remove(filtro);
                _Filtros_CameraFilterPack.Insert(index - 1, filtro);
            }
        }
    }


}
