/*
 * Holds the settings for volumetric letters: colour, spacing, font name, an invalid-character
 * token, horizontal and circular orientation, and three radii. Interpolar_Especifico blends two
 * keyframe instances into this one. Numeric fields are eased between the keys, while text and flag
 * fields switch at the end of the sub-segment. Especifico_ToXML and Especifico_FromXML write and
 * read the same short tags, so a saved instance can be restored field by field.
 */
using System.Text;
using UnityEngine;

public class LetrasVolumeticasPTW : PropiedadObjetoPTW
{
    public bool OrientationCircular;
    public float StartRadius;

    public void Init(GameObject GameObject, bool CargandoFromXML)
    {
        // Both constructors go through Init, so every instance carries the LetrasVolumetricas type
        // tag; the GameObject and loading-flag arguments are not read here.
        TipoPropiedadObjeto = TipoPropiedadObjeto.LetrasVolumetricas;
    }

    public string CaracterNoValido = "espacio";
    public Color Color = Color.white;
    public bool Horizontal = true;
    public float Spacing = 1f;
    public float CircleRadius = 10;
    public float EndRadius = 180;
    public Material[] materials = new Material[3];
    internal string Fontname = "ARLRDBD.ttf";

    public LetrasVolumeticasPTW()
    {
        Init(null, false);
    }

    public LetrasVolumeticasPTW(GameObject GameObject, bool CargandoFromXML)
    {
        Init(GameObject, CargandoFromXML);
    }



    public override void AplicarTextura(Texture2D Textura, int MaterialNumero)
    {
        GameObject.GetComponent<AssetMoverYGenerarPath>().DesResaltar();
    }

    public override void AplicarTo(GameObject Objeto, PathGameObject Path)
    {
        base.AplicarTo(Objeto, Path);
    }

    /// <summary>
    /// Writes the blended values into this instance and returns it, so callers receive this object
    /// rather than a new one; numeric fields use FloatPTW or Vector4PTW Lerp with From1's tween
    /// type.
    /// </summary>
    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento1, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        LetrasVolumeticasPTW To1 = (LetrasVolumeticasPTW)To;
        LetrasVolumeticasPTW From1 = (LetrasVolumeticasPTW)From;
        float Porcentaje1 = (float)PorcentajeSUBsegmento1;

        // Without subkey interpolation both ends become From1, so every Lerp below has equal ends
        // and the result holds From's values for the whole sub-segment.
        if (From.InterPolarSubkey == false)
            To1 = From1;

        // This tests the inherited PorcentajeSegmento rather than the sub-segment parameter; when
        // it is 1 both ends become To1 and the result equals the target key.
        if (PorcentajeSegmento == 1)
            From1 = To1;

        Color = (Color)Vector4PTW.Lerp(From1.Color, To1.Color, Porcentaje1, From1.TweenType);
        Spacing = FloatPTW.Lerp(From1.Spacing, To1.Spacing, Porcentaje1, From1.TweenType);
        // Discrete fields keep From's value for any percentage below exactly 1; for example 0.99
        // still yields From's token, font and flags.
        CaracterNoValido = Porcentaje1 != 1 ? From1.CaracterNoValido : To1.CaracterNoValido;
        OrientationCircular = Porcentaje1 == 1 ? To1.OrientationCircular : From1.OrientationCircular;
        StartRadius = FloatPTW.Lerp(From1.StartRadius, To1.StartRadius, Porcentaje1, From1.TweenType);
        EndRadius = FloatPTW.Lerp(From1.EndRadius, To1.EndRadius, Porcentaje1, From1.TweenType);
        CircleRadius = FloatPTW.Lerp(From1.CircleRadius, To1.CircleRadius, Porcentaje1, From1.TweenType);
        Fontname = Porcentaje1 == 1 ? To1.Fontname : From1.Fontname;
        Horizontal = Porcentaje1 == 1 ? To1.Horizontal : From1.Horizontal;

        return this;
    }

    /// <summary>
    /// Numbers are rounded with ToString(2), and all nodes are wrapped in FV and then Especifico;
    /// each tag must match the one read in Especifico_FromXML.
    /// </summary>
    public override StringBuilder Especifico_ToXML()//definido en cada hijo
    {
        PTW_XML _PTW_XML = new PTW_XML();


        _PTW_XML.CrearNodo("cnv", CaracterNoValido, true);
        _PTW_XML.CrearNodo("C", Color, true);
        _PTW_XML.CrearNodo("FN", Fontname, true);
        _PTW_XML.CrearNodo("H", Horizontal, true);
        _PTW_XML.CrearNodo("S", Spacing.ToString(2), true);

        _PTW_XML.CrearNodo("OC", OrientationCircular, true);
        _PTW_XML.CrearNodo("SR", StartRadius.ToString(2), true);
        _PTW_XML.CrearNodo("CR", CircleRadius.ToString(2), true);
        _PTW_XML.CrearNodo("ER", EndRadius.ToString(2), true);

        return _PTW_XML.CrearNodoFinal("Especifico", _PTW_XML.CrearNodoFinal("FV", _PTW_XML.XML));
    }

    public override void Especifico_FromXML(string XML1)//definido en cada hijo
    {
        PTW_XML _PTW_XMLEspecifico = new PTW_XML(XML1);

        CaracterNoValido = _PTW_XMLEspecifico.Nodo("cnv", "", CaracterNoValido, true);
        // The colour goes through ColorToXML and XMLtoColor, so the current colour is passed to
        // Nodo in text form and parsed back.
        Color = _PTW_XMLEspecifico.XMLtoColor(_PTW_XMLEspecifico.Nodo("C", "", _PTW_XMLEspecifico.ColorToXML(Color), true));
        Fontname = _PTW_XMLEspecifico.Nodo("FN", Fontname, "0", true);
        Horizontal = _PTW_XMLEspecifico.Nodo("H", Horizontal.ToString(), "0", true).toBool();
        Spacing = _PTW_XMLEspecifico.Nodo("S", Spacing.ToString(2), "0", true).ToFloat();

        // OC's current value is passed to Nodo as Bool2Int text, while H passes bool.ToString;
        // both are read back with toBool.
        OrientationCircular = _PTW_XMLEspecifico.Nodo("OC", OrientationCircular.Bool2Int().ToString(), "0", true).toBool();
        // Radii are written with two decimals and parsed back as floats, so fractional radii
        // from interpolation survive a save and load round trip.
        StartRadius = _PTW_XMLEspecifico.Nodo("SR", StartRadius.ToString(2), "0", true).ToFloat();
        CircleRadius = _PTW_XMLEspecifico.Nodo("CR", CircleRadius.ToString(2), "0", true).ToFloat();
        EndRadius = _PTW_XMLEspecifico.Nodo("ER", EndRadius.ToString(2), "0", true).ToFloat();
    }
}
