using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using MovementEffects;

using static helperPTW;
using System;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using System.Text;
using Object = UnityEngine.Object;


public class DisolversPropiedad : PropiedadObjetoPTW
{

    EnviromentAssetController Controller;
    internal DisolveShaderType TipoDisolver;
    internal Color ColorEdge;
    internal float DissolveEdgeWidth;
    internal bool ActivarDisolvers = true;
    public FloatInterpolerPTW A_Intensity = new FloatInterpolerPTW();
    public float intensity = 1;
    public DisolversPropiedad(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Disolvers;
        this.Path = Path;
    }

    public override void AplicarTo()
    {
        AplicarTo(GameObject);
    }
    public override void AplicarTo(GameObject Objeto)
    {
        // The controller is looked up only once and then kept, so later calls with a different
        // object still reuse the first controller found.
        if (Controller.IsNull())
        {
            Controller = Objeto.GetComponent<EnviromentAssetController>();
        }
    }

    public override void FromAsset(AssetBase Asset)
    {
        EnviromentAssetController Controller = (EnviromentAssetController)Asset.ControllerAsset;
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xml = new PTW_XML() { };
        xml.CrearNodo("AD", ActivarDisolvers, true);
        xml.CrearNodo("T", (int)TipoDisolver, true);
        xml.CrearNodo("i", intensity, true);
        xml.CrearNodo("a_i", A_Intensity.ToXML(), true);
        xml.CrearNodo("EC", ColorEdge, true);
        xml.CrearNodo("Dew", DissolveEdgeWidth, true);

        StringBuilder tmp2 = xml.CrearNodoFinal("Diss");

        return xml.CrearNodoFinal("Especifico", tmp2);
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML pTW_XML = new PTW_XML(xml);
        // An empty string keeps every field at its current value instead of parsing.
        if (xml != "")
        {
            ActivarDisolvers = pTW_XML.Nodo("AD").toBool();
            TipoDisolver = (DisolveShaderType)pTW_XML.Nodo("T").ToINT();
            intensity = pTW_XML.Nodo("i").ToFloat();
            A_Intensity.FromXML(pTW_XML.Nodo("a_i"));
            ColorEdge = pTW_XML.Nodo("EC").toColor();
            // Older saves without a "Dew" node fall back to an edge width of 0.25.
            DissolveEdgeWidth = pTW_XML.Nodo("Dew", "", "0.25").ToFloat();
        }
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        DisolversPropiedad t = this;
        DisolversPropiedad From1 = (DisolversPropiedad)From;
        DisolversPropiedad To1 = (DisolversPropiedad)To;
        t.PorcentajeSegmento = PorcentajeSegmento;
        // Treats the keyframe as reached when the global percentage equals the target key's
        // percentage or lies in a window just around it. Example: for a key at 0.5, any value
        // above 0.498 and below 0.505 takes the target key's state.
        if (To1.PorcentajeSegmento == helperPTW.Porcentaje || (To1.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && To1.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            t.enabled = To1.enabled;
            t.ActivarDisolvers = To1.ActivarDisolvers;
            t.TipoDisolver = To1.TipoDisolver;
            t.A_Intensity = To1.A_Intensity;
            t.ColorEdge = To1.ColorEdge;
            t.DissolveEdgeWidth = To1.DissolveEdgeWidth;
        }
        else
        {
            t.enabled = From1.enabled;
            t.ActivarDisolvers = From1.ActivarDisolvers;
            t.A_Intensity = From1.A_Intensity;
            // A_Intensity is the same object as From1.A_Intensity after the line above, so this
            // write also changes the source key's interpolator.
            t.A_Intensity.From = floatExtensions.Lerp(From1.A_Intensity.From, To1.A_Intensity.From, PorcentajeSegmento, From1.TweenType);
            // The blend's end value is taken from this instance's own intensity field, not from
            // either key.
            t.A_Intensity.To = t.intensity;

            t.TipoDisolver = From1.TipoDisolver;
            t.ColorEdge = ColorExtensions.Lerp(From1.ColorEdge, To1.ColorEdge, PorcentajeSegmento, From1.TweenType);
            // Blends from this instance's current width rather than from From1, so repeated calls
            // move it further toward the target at each step.
            t.DissolveEdgeWidth = floatExtensions.Lerp(t.DissolveEdgeWidth, To1.DissolveEdgeWidth, PorcentajeSegmento, From1.TweenType);
        }
        return t;
    }
    public DisolversPropiedad Clone(GameObject GameObject, PathGameObject Path)
    {
        return new DisolversPropiedad(GameObject, false, Path)
        {
            enabled = enabled,
            ActivarDisolvers = ActivarDisolvers,
            TipoDisolver = TipoDisolver,
            intensity = intensity,
            A_Intensity = A_Intensity,
            DissolveEdgeWidth = DissolveEdgeWidth

        };
    }
}


/// <summary>
///
///DisolverUnico
///
///
/// </summary>


public class DisolversPropiedadUnico : PropiedadObjetoPTW
{

    DisolverUnicoController Controller;
    internal override bool Esigual(PropiedadObjetoPTW tmp)
    {
        bool tmp1 = tmp.enabled == enabled;
        return tmp1;
    }
    public DisolversPropiedadUnico(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.DisolverUnico;
        enabled = true;
        this.Path = Path;
    }
    public override void AplicarTo()
    {
        AplicarTo(GameObject);
    }
    public override void AplicarTo(GameObject Objeto)
    {
        // The controller is looked up once and then kept; if the object has no
        // DisolverUnicoController the following call receives null.
        if (Controller.IsNull())
        {
            Controller = Objeto.GetComponent<DisolverUnicoController>();
        }
        Controller.AplicarTo(this, Path);
    }
    public override void FromAsset(AssetBase Asset)
    {
        DisolverUnicoController Controller = Asset.GameObject.GetComponent<DisolverUnicoController>();
        // The lookup result is not checked, so the asset must carry a DisolverUnicoController.
        Controller.FromAsset(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xml = new PTW_XML() { };
        StringBuilder tmp2 = new StringBuilder();

        return xml.CrearNodoFinal("Especifico", tmp2);
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML pTW_XML = new PTW_XML(xml);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        DisolversPropiedadUnico t = this;
        DisolversPropiedadUnico From1 = (DisolversPropiedadUnico)From;
        DisolversPropiedadUnico To1 = (DisolversPropiedadUnico)To;
        t.PorcentajeSegmento = PorcentajeSegmento;
        if (To1.PorcentajeSegmento == helperPTW.Porcentaje || (To1.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && To1.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            t.enabled = To1.enabled;
        }
        else
        {
            t.enabled = From1.enabled;
        }
        return t;
    }
    public DisolversPropiedadUnico Clone(GameObject GameObject, PathGameObject Path)
    {
        return new DisolversPropiedadUnico(GameObject, false, Path)
        {
            enabled = enabled
        };
    }
    public DisolversPropiedadUnico Clone()
    {
        return Clone(GameObject, Path);
    }
}




/// <summary>
///
///DisolverFX
///
///
/// </summary>

public class DisolverFX : PropiedadObjetoPTW, System.Collections.IEqualityComparer
{
    DisolverFXController Controller;
    internal override bool Esigual(PropiedadObjetoPTW tmp)
    {
        // The cast gives null when tmp is not a DisolverFX, and reading invert then throws.
        bool tmp1 = (tmp as DisolverFX).invert == invert && tmp.enabled == enabled;
        return tmp1;
    }
    public bool invert = true;

    /// <summary>Two dissolve keys are equal when Esigual says so (same invert and enabled).</summary>
    bool System.Collections.IEqualityComparer.Equals(object x, object y)
    {
        DisolverFX a = x as DisolverFX;
        DisolverFX b = y as DisolverFX;
        if (a == null || b == null) return a == b;
        return a.Esigual(b);
    }

    /// <summary>Built from the same fields Esigual compares, so equal keys hash alike.</summary>
    int System.Collections.IEqualityComparer.GetHashCode(object obj)
    {
        DisolverFX d = obj as DisolverFX;
        if (d == null) return 0;
        return (d.invert ? 1 : 0) | (d.enabled ? 2 : 0);
    }

    public DisolverFX(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.DisolverFX;
        this.Path = Path;
    }
    public override void AplicarTo()
    {
        AplicarTo(GameObject);
    }
    public override void AplicarTo(GameObject Objeto)
    {
        if (Controller.IsNull())
        {
            Controller = Objeto.GetComponent<DisolverFXController>();
        }
        Controller.AplicarTo(this);
    }
    public override void FromAsset(AssetBase Asset)
    {
        if (Controller.IsNull())
        {
            Controller = Asset.GameObject.GetComponent<DisolverFXController>();
        }
        Controller.FromAsset(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xml = new PTW_XML() { };
        StringBuilder tmp2 = new StringBuilder();
        // The invert node goes into the builder state, but the result is wrapped around the empty
        // tmp2.
        xml.CrearNodo("inv", invert, true);
        return xml.CrearNodoFinal("Especifico", tmp2);
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML pTW_XML = new PTW_XML(xml);
        if (xml != "")
        {
            // When the "inv" node is missing it defaults to "1", so files saved before this flag
            // existed load with invert on.
            invert = pTW_XML.Nodo("inv", "", "1").toBool();
        }
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        DisolverFX t = this;
        DisolverFX From1 = (DisolverFX)From;
        DisolverFX To1 = (DisolverFX)To;
        t.PorcentajeSegmento = PorcentajeSegmento;
        if (To1.PorcentajeSegmento == helperPTW.Porcentaje || (To1.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && To1.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            t.enabled = To1.enabled;
            t.invert = To1.invert;
        }
        else
        {
            t.enabled = From1.enabled;
            t.invert = From1.invert;
        }
        return t;
    }
    public DisolverFX Clone()
    {
        return new DisolverFX(GameObject, false, Path)
        {
            enabled = enabled,
            invert = invert
        };
    }
    public DisolverFX Clone(GameObject GameObject, PathGameObject Path)
    {
        return new DisolverFX(GameObject, false, Path)
        {
            enabled = enabled,
            invert = invert
        };
    }
}




/// <summary>
///
///EnvironmentPTW
///
/// </summary>
public class EnviromentPTWPropiedad : PropiedadObjetoPTW
{
    public EnviromentPTWPropiedad(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.EnviromentLight;
        this.Path = Path;
    }
    public override void AplicarTo()
    {
        AplicarTo(GameObject);
    }
    public override void AplicarTo(GameObject Objeto)
    {
    }
    public override void FromAsset(AssetBase Asset)
    {
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xml = new PTW_XML() { };
        StringBuilder tmp2 = xml.CrearNodoFinal("Env");
        return xml.CrearNodoFinal("Especifico", tmp2);
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML pTW_XML = new PTW_XML(xml);
    }

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        EnviromentPTWPropiedad t = this;
        EnviromentPTWPropiedad From1 = (EnviromentPTWPropiedad)From;
        EnviromentPTWPropiedad To1 = (EnviromentPTWPropiedad)To;
        t.PorcentajeSegmento = PorcentajeSegmento;
        if (To1.PorcentajeSegmento == helperPTW.Porcentaje || (To1.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && To1.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje))
        {
            t.enabled = To1.enabled;
        }
        else
        {
            t.enabled = From1.enabled;
        }
        return t;
    }
    public EnviromentPTWPropiedad Clone(GameObject GameObject, PathGameObject Path)
    {
        return new EnviromentPTWPropiedad(GameObject, false, Path)
        {
            enabled = enabled,
        };
    }
}



/// <summary>
///
///Otras
///
/// </summary>


public class AguaPTW_PropiedadObjeto : PropiedadObjetoPTW
{
    public float NivelMar;
    public AguaVolumetricaPropiedades Propiedades;
    public float PorcentajeSUBsegmento;
    public AguaPTW_PropiedadObjeto(GameObject GameObject, bool CargandoFromXML, PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.Water;
        // Reads the water settings from the asset before the path is stored, so Path.Asset must
        // already be set when this is called.
        FromAsset(Path.Asset);
        this.Path = Path;
    }
    public override void AplicarTo(GameObject Objeto)
    {
        var Agua = Objeto.GetComponentInChildren<AguaVolumetricaPTW>(true);
        if (Agua != null)
        {
            if (Agua.esMar)
            {
                // Only a sea water body changes the shared sea level; other water keeps only its
                // own material settings.
                EnviromentPTW.Aguas.NivelMar = NivelMar;
            }
            Agua.AguaVolumetricaPropiedades.CopyFrom(Propiedades);
            Agua.AguaVolumetricaPropiedades.ToMaterial();
        }
    }
    public override void FromAsset(AssetBase Asset)
    {
        {
            Propiedades = new AguaVolumetricaPropiedades();
            Propiedades.GameObject = Asset.GameObject;
            // The asset must have an AguaVolumetricaPTW child, inactive ones included; without one
            // the property access throws.
            var esMar = Propiedades.GameObject.GetComponentInChildren<AguaVolumetricaPTW>(true).esMar;
            Propiedades.FromMaterial(Propiedades.GameObject.GetComponentInChildren<MeshRenderer>(true), esMar);
        }
    }
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento1, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {

        {
            var t = this;
            AguaPTW_PropiedadObjeto To1 = (AguaPTW_PropiedadObjeto)To;
            AguaPTW_PropiedadObjeto From1 = (AguaPTW_PropiedadObjeto)From;

            // Without interpolation the water holds the From key's values for the whole segment.
            if (From.InterPolarSubkey)
            {
                t.PorcentajeSUBsegmento = FloatPTW.Lerp(0, 1, PorcentajeSUBsegmento1, TweenType);
                t.NivelMar = FloatPTW.Lerp(From1.NivelMar, To1.NivelMar, PorcentajeSUBsegmento1, TweenType);
                t.Propiedades.Lerp(From1.Propiedades, To1.Propiedades, PorcentajeSUBsegmento1, TweenType);
            }
            else
            {
                {
                    t.NivelMar = From1.NivelMar;
                    t.Propiedades.CopyFrom(From1.Propiedades);
                }
            }
        }



        return this;
    }
    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xml = new PTW_XML() { };
        xml.CrearNodo(Propiedades.ToXML(), true);
        xml.CrearNodo("NM", NivelMar, true);

        return xml.CrearNodoFinal("Especifico", xml.XML);
    }
    public override void Especifico_FromXML(string XML1)
    {
        PTW_XML XML = new PTW_XML(XML1);
        Propiedades.FromXML(XML.Nodo("AguaVolumetrica"));
        // Saves that have no "NM" node load a sea level of -5.
        NivelMar = XML.Nodo("NM", "", "-5").ToFloat();
    }
}



public class TexturasPTW : PropiedadObjetoPTW
{
    #region Propiedades
    public UnityEngine.Texture _Textura;
    public UnityEngine.Texture Textura
    {
        get
        {
            // Render textures are resolved lazily by name from the scene, because no texture
            // object is stored for them.
            if (_Textura == null && EsRenderTexture)
            {
                _Textura = helperPTW.escena.DameTextura(NombreTextura, Asset);
            }
            return _Textura;
        }
        set
        {
            _Textura = value;
            // Setting the texture also records its name, which updates the render-texture flag;
            // assigning null throws here.
            NombreTextura = _Textura.name;
        }
    }
    private long Frame;
    public UnityEngine.Texture TexturaFrom
    {
        get
        {
            return _TexturaFrom;
        }
        set
        {
            _TexturaFrom = value;
        }
    }
    private UnityEngine.Texture _TexturaFrom;
    public UnityEngine.Texture TexturaTo
    {
        get
        {
            return _TexturaTo;
        }
        set
        {
            _TexturaTo = value;
        }
    }
    public UnityEngine.Texture _TexturaTo;

    private string _NombreTextura;
    private bool EsRenderTexture;

    public string NombreTextura
    {
        get
        {
            return _NombreTextura;
        }
        set
        {
            _NombreTextura = value;
            // The match ignores case and can fall anywhere in the name, so any name that contains
            // "RenderTexture" marks the texture as one.
            EsRenderTexture = value != null && value.IndexOf("RenderTexture", 0, StringComparison.OrdinalIgnoreCase) != -1;
        }
    }
    #endregion
    public TransicionFotosPTW Transicion = new TransicionFotosPTW();
    public bool Transiciones = true;
    public float PorcentajeSUBsegmento;
    float Intensidad = 8;
    #region Metodos
    public void AddTextura(Texture2D Textura)
    {
        this.Textura = Textura;
    }
    public TexturasPTW(GameObject GameObject, bool CargandoFromXML)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.TexturasPTW;
    }
    public override void AplicarTextura(Texture2D Textura, int MaterialNumero)
    {
        GameObject.GetComponent<AssetMoverYGenerarPath>().DesResaltar();
    }
    public override void AplicarTo(GameObject Objeto)
    {
    }
    #endregion

    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento1, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        {
            var t = this;
            TexturasPTW To1 = (TexturasPTW)To;
            TexturasPTW From1 = (TexturasPTW)From;

            float v = PorcentajeSUBsegmento1;
            t.Transicion = From1.Transicion;


            if (From.InterPolarSubkey == true)
            {
                t.Textura = From1.Textura;
                t.TexturaFrom = From1.Textura;
                t.TexturaTo = To1.Textura;
                t.Transiciones = From1.Transiciones;

                t.PorcentajeSUBsegmento = FloatPTW.Lerp(0, 1, v, TweenType);
                t.Intensidad = FloatPTW.Lerp(From1.Intensidad, To1.Intensidad, v, TweenType);
                // An exact 1 snaps every value to the target key, which also moves Textura itself
                // to the next image.
                if (t.PorcentajeSUBsegmento == 1)
                {
                    t.Textura = To1.Textura;
                    t.TexturaFrom = From1.Textura;
                    t.TexturaTo = To1.Textura;
                    t.Transiciones = To1.Transiciones;
                    t.Intensidad = To1.Intensidad;
                }
            }
            else
            {

                // A key that is not interpolated holds its own image for the whole segment, with
                // the transition marked complete. It changes to the next key only when v reaches
                // exactly 1.
                if (v != 1)
                {
                    t.Textura = From1.Textura;
                    t.TexturaFrom = From1.Textura;
                    t.TexturaTo = From1.Textura;
                    t.Transiciones = From1.Transiciones;
                    t.Intensidad = From1.Intensidad;
                    t.PorcentajeSUBsegmento = 1;
                }
                else
                {
                    t.Textura = To1.Textura;
                    t.TexturaFrom = To1.Textura;
                    t.TexturaTo = To1.Textura;
                    t.Transiciones = To1.Transiciones;
                    t.PorcentajeSUBsegmento = FloatPTW.Lerp(0, 1, v, TweenType);
                    t.Intensidad = FloatPTW.Lerp(From1.Intensidad, To1.Intensidad, v, TweenType);


                }
            }
        }
        return this;
    }
    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML xml = new PTW_XML() { };

        MaterialPTW Material1 = new MaterialPTW(Textura);
        xml.CrearNodo("Materiales", Material1.ToXML(), true);
        xml.CrearNodo("Filtros", FiltrosPhotoShop(), true);
        xml.CrearNodo("Transicion", Transicion.ToXML(), true);
        xml.CrearNodo("Transiciones", Transiciones, true);
        xml.CrearNodo("Intensidad", Intensidad, true);
        return xml.CrearNodoFinal("Especifico", xml.XML);
    }

    public StringBuilder FiltrosPhotoShop()
    {
        PTW_XML xml = new PTW_XML() { };

        return xml.CrearNodoFinal("Filtro", "");
    }
    public override void Especifico_FromXML(string XML1)
    {
        PTW_XML XML = new PTW_XML(XML1);
        MaterialPTW Material1 = new MaterialPTW();
        Material1.FromXML(XML.Nodo("Materiales"), Asset);
        // The cast to Texture2D throws if the material's main texture is some other texture type.
        Textura = (Texture2D)Material1.Material.mainTexture;
        NombreTextura = Material1.NombreTextura;
        Transicion.FromXML(XML.NodotoStringBuilder("Transicion"));
        Transiciones = helperPTW.buleano(XML.Nodo("Transiciones", "", "true"));
        // When the "Intensidad" node is missing, the current value (8 by default) is kept.
        Intensidad = helperPTW.ToFloat(XML.Nodo("Intensidad", "", Intensidad.ToString()));
    }
}
#if false // second copy of TransicionFotosPTW; TransicionFotosPTW is built from 001_UnrealTPS/src/TransicionFotosPTW.cs
public class TransicionFotosPTW
{
    public float Thickness = 0.034f;
    public int RampTexture_ID = 2;
    public int GradientTexture_ID;

    public TransicionFotosPTW()
    {

    }
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML() { };
        xml.CrearNodo("Thickness", Thickness, true);
        xml.CrearNodo("RampTexture_ID", RampTexture_ID, true);
        xml.CrearNodo("GradientTexture_ID", GradientTexture_ID, true);
        return xml.CrearNodoFinal("TransicionFotosPTW", xml.XML);
    }
    public void FromXML(System.Text.StringBuilder XML1)
    {
        PTW_XML XML = new PTW_XML();
        XML.XML = XML1;
        Thickness = helperPTW.ToFloat(XML.Nodo("Thickness"));
        RampTexture_ID = XML.Nodo("RampTexture_ID").ToINT();
        GradientTexture_ID = XML.Nodo("GradientTexture_ID").ToINT();
    }
}
#endif
