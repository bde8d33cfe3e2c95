/*
 * A snapshot of a cloud material's colours and floats, together with the shader property IDs used
 * to write them back. FromMaterial sets the IDs and the Material reference, so it must run on any
 * instance that later calls ToMaterial. Clone and FromXML leave both unset. Interpolar blends two
 * snapshots with an easing type and carries the IDs and Index across, but not Material.
 */
using UnityEngine;

public class CloudsDomdeData {

    #region Values--------------------------------------------------------------
    public Color _ColorNubes;
    public Color _SColor;
    public float _Exposure;
    public float _Density;
    public float _WindSpeed_X;
    public float _WindSpeed_Y;
    public float _Translucency;

    #endregion Values

    #region Integers------------------------------------------------------------
    /// <summary>
    /// Shader property IDs, filled by FromMaterial and copied by Interpolar; until then each is 0.
    /// </summary>
    public int _Color_ID;
    public int _SColor_ID;
    public int _Exposure_ID;
    public int _Density_ID;
    public int _WindSpeed_X_ID;
    public int _WindSpeed_Y_ID;
    public int _Translucency_ID;
    #endregion Integers
    #region Others--------------------------------------------------------------
    public Material Material;
    /// <summary>
    /// Scales the saturation that CopyOnlyValuesTo adds to the copied colours, by 10 per unit.
    /// </summary>
    public int Index;
    #endregion Others

    #region Funcions------------------------------------------------------------
    /// <summary>
    /// Copies only the seven values; IDs, Material and Index keep their defaults, so ToMaterial on
    /// the copy has no Material to write to.
    /// </summary>
    public CloudsDomdeData Clone()
    {
        return new CloudsDomdeData
        { _ColorNubes = this._ColorNubes, _SColor = this._SColor, _Exposure = this._Exposure, _Density = this._Density , _WindSpeed_X = this._WindSpeed_X, _WindSpeed_Y = this._WindSpeed_Y, _Translucency = this._Translucency };
    }
    /// <summary>
    /// Writes each value as its own node and wraps them in a Clouds element; IDs, Index and
    /// Material are not saved.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("_Color", _ColorNubes, true, false);
        XML.CrearNodo("_SColor", _SColor, true, false);
        XML.CrearNodo("_Exposure", _Exposure, true, false);
        XML.CrearNodo("_Density", _Density, true, false);
        XML.CrearNodo("_WindSpeed_X", _WindSpeed_X, true, false);
        XML.CrearNodo("_WindSpeed_Y", _WindSpeed_Y, true, false);
        XML.CrearNodo("_Translucency", _Translucency, true, false);

        return XML.CrearNodoFinal("Clouds", XML.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        // Reads back the same node names that ToXML writes.
        _ColorNubes = XML.Nodo("_Color", "", "0", true).ToColor();
        _SColor = XML.Nodo("_SColor", "", "0", true).ToColor();
        _Exposure = XML.Nodo("_Exposure", "", "0", true).ToFloat();
        _Density = XML.Nodo("_Density", "", "0", true).ToFloat();
        _WindSpeed_X = XML.Nodo("_WindSpeed_X", "", "0", true).ToFloat();
        _WindSpeed_Y = XML.Nodo("_WindSpeed_Y", "", "0", true).ToFloat();
        _Translucency = XML.Nodo("_Translucency", "", "0", true).ToFloat();

    }
    public void FromMaterial(Material Mat)
    {
        // PropertyToID returns the same ID for a name across calls, so these IDs work with any
        // material that uses these property names.
        _Color_ID = Shader.PropertyToID("_Color");
        _SColor_ID = Shader.PropertyToID("_SColor");
        _Exposure_ID = Shader.PropertyToID("_Exposure");
        _Density_ID = Shader.PropertyToID("_Density");
        _WindSpeed_X_ID = Shader.PropertyToID("_WindSpeed_X");
        _WindSpeed_Y_ID = Shader.PropertyToID("_WindSpeed_Y");
        _Translucency_ID = Shader.PropertyToID("_Translucency");

        Material = Mat;

        _ColorNubes = Material.GetColor(_Color_ID);
        _SColor = Material.GetColor(_SColor_ID);
        _Exposure = Material.GetFloat(_Exposure_ID);
        _Density = Material.GetFloat(_Density_ID);
        _WindSpeed_X = Material.GetFloat(_WindSpeed_X_ID);
        _WindSpeed_Y = Material.GetFloat(_WindSpeed_Y_ID);
        _Translucency = Material.GetFloat(_Translucency_ID);

    }
    /// <summary>
    /// Other's wind is replaced with the global wind times -0.1: wind (20, 0, -5) gives X -2 and Y
    /// 0.5. Values refers to this very object, so CopyOnlyValuesTo writes Other's values into this
    /// instance, and ToMaterial then sends them through this instance's Material.
    /// </summary>
    public void ToMaterial( CloudsDomdeData Other)
    {
        Other._WindSpeed_X = EnviromentPTW.Viento.DireccionYVelocidad.x * -0.1f;
        Other._WindSpeed_Y = EnviromentPTW.Viento.DireccionYVelocidad.z * -0.1f;

        CloudsDomdeData Values = this;
        Other.CopyOnlyValuesTo(ref Values);
        ToMaterial();
    }

    public void CopyOnlyValuesTo(ref CloudsDomdeData Target)
    {
        // Colours gain saturation in steps of 10 per Index of the source, so Index 2 adds 20.
        Target._ColorNubes = this._ColorNubes.ReturnColorwithADDSaturacion(10*this.Index);
        Target._SColor = this._SColor.ReturnColorwithADDSaturacion(10 * this.Index);
        Target._Exposure = this._Exposure;
        Target._Density = this._Density;
        Target._WindSpeed_X = this._WindSpeed_X;
        Target._WindSpeed_Y = this._WindSpeed_Y;
        Target._Translucency = this._Translucency;

    }
    /// <summary>
    /// Needs FromMaterial to have run on this instance, because it uses the Material and the IDs.
    /// </summary>
    public void ToMaterial()
    {
        Material.SetColor(_Color_ID , _ColorNubes);
        Material.SetColor(_SColor_ID, _SColor);
        Material.SetFloat(_Density_ID, _Density);
        Material.SetFloat(_WindSpeed_X_ID, _WindSpeed_X);
        Material.SetFloat(_WindSpeed_Y_ID, _WindSpeed_Y);
        Material.SetFloat(_Translucency_ID, _Translucency);
    }
    /// <summary>
    /// Each value is eased from this toward TO1 by porcentajeSegmento using tweenType. Material
    /// stays null, so the result can serve as the Other argument of ToMaterial but cannot call
    /// ToMaterial itself.
    /// </summary>
    public CloudsDomdeData Interpolar(CloudsDomdeData TO1, float porcentajeSegmento, EaseType tweenType)
    {
        return new CloudsDomdeData
        {
            _ColorNubes = this._ColorNubes.Lerp(TO1._ColorNubes, porcentajeSegmento, tweenType),
            _SColor = this._SColor.Lerp(TO1._SColor, porcentajeSegmento, tweenType),
            _Exposure = this._Exposure.Lerp(TO1._Exposure, porcentajeSegmento, tweenType),
            _Density = this._Density.Lerp(TO1._Density, porcentajeSegmento, tweenType),
            _WindSpeed_X = this._WindSpeed_X.Lerp(TO1._WindSpeed_X, porcentajeSegmento, tweenType),
            _WindSpeed_Y = this._WindSpeed_Y.Lerp(TO1._WindSpeed_Y, porcentajeSegmento, tweenType),
            _Translucency = this._Translucency.Lerp(TO1._Translucency, porcentajeSegmento, tweenType),

            _Color_ID = this._Color_ID,
            _SColor_ID = this._SColor_ID,
            _Exposure_ID = this._Exposure_ID,
            _Density_ID = this._Density_ID,
            _WindSpeed_X_ID = this._WindSpeed_X_ID,
            _WindSpeed_Y_ID = this._WindSpeed_Y_ID,
            _Translucency_ID = this._Translucency_ID,
            Index = Index
        };
    }
    #endregion Funcions
}
