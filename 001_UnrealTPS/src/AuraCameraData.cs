using System.Text;
using UnityEngine;

/// <summary>
/// informacion de la camara para el efecto atmosferico
/// </summary>
public class  AuraCameraData {
    /// <summary>
    /// calidad del efecto
    /// </summary>
    public Aura_Quality Aura_Quality;
    /// <summary>
    /// densidad
    /// </summary>
    public float density = .27f;
    /// <summary>
    /// Light Scattering
    /// </summary>
    public float Scattering = 0.583f;
    /// <summary>
    /// Ambient Light
    /// </summary>
    public float AmbientLigth =2.26f;
    /// <summary>
    /// Effect Intensity
    /// </summary>
    public float EffectIntensity =0.005f;
    /// <summary>
    /// indica si se usa la luz del escenario
    /// </summary>
    public bool UseGlobalLigth;
    /// <summary>
    /// color de la luz escenario
    /// </summary>
    public Color GlobalLigthColor=Color.black;
    /// <summary>
    /// fuerza de la luz
    /// </summary>
    public float GlobalLigthStrength =1;
    /// <summary>
    /// indica si se aplica el efecto volumetrico a la luz
    /// </summary>
    public bool ApplyVolumetricligth =true;

    /// <summary>
    /// clonar los datos
    /// </summary>
    /// <returns></returns>
    public AuraCameraData Clone() {
        // Returns a new object. Color is a struct, so the copy shares no state with this one.
        return new AuraCameraData() {
            density = density,
            Scattering = Scattering,
            AmbientLigth = AmbientLigth,
            EffectIntensity = EffectIntensity,
            UseGlobalLigth = UseGlobalLigth,
            GlobalLigthColor = GlobalLigthColor,
            GlobalLigthStrength = GlobalLigthStrength,
            Aura_Quality = Aura_Quality,
            ApplyVolumetricligth = ApplyVolumetricligth
        };
    }

    /// <summary>
    /// exportar a xml
    /// </summary>
    /// <returns></returns>
    public StringBuilder ToXML() {
        // Each field becomes a named node inside an AuraCameraData node. The node names must match
        // the ones FromXML reads. Quality is stored as the enum's int value.
        PTW_XML PTW_Xml = new PTW_XML();
        PTW_Xml.CrearNodo("density", density, true);
        PTW_Xml.CrearNodo("Scattering", Scattering, true);
        PTW_Xml.CrearNodo("AmbientLigth", AmbientLigth, true);
        PTW_Xml.CrearNodo("EffectIntensity", EffectIntensity, true);
        PTW_Xml.CrearNodo("UseGlobalLigth", UseGlobalLigth, true);
        PTW_Xml.CrearNodo("GlobalLigthColor", GlobalLigthColor, true);
        PTW_Xml.CrearNodo("GlobalLigthStrength", GlobalLigthStrength, true);
        PTW_Xml.CrearNodo("Quality", (int)Aura_Quality, true);
        PTW_Xml.CrearNodo("ApplyVolumetricligth", ApplyVolumetricligth, true);
        StringBuilder finalnodo = PTW_Xml.CrearNodoFinal("AuraCameraData", PTW_Xml.XML);


        return finalnodo;
    }

    /// <summary>
    /// convertir de xml
    /// </summary>
    /// <param name="xml"></param>
    public void FromXML(string xml) {
        // Reads the node names that ToXML writes. Quality is parsed as a float and truncated to
        // int before the enum cast.
        PTW_XML PTW_Xml = new PTW_XML(xml);
        density = PTW_Xml.Nodo("density").ToFloat();
        Scattering = PTW_Xml.Nodo("Scattering").ToFloat();
        AmbientLigth = PTW_Xml.Nodo("AmbientLigth").ToFloat();
        EffectIntensity = PTW_Xml.Nodo("EffectIntensity").ToFloat();
        UseGlobalLigth = PTW_Xml.Nodo("UseGlobalLigth").ToBool();
        GlobalLigthColor = PTW_Xml.Nodo("GlobalLigthColor").ToColor();
        GlobalLigthStrength = PTW_Xml.Nodo("GlobalLigthStrength").ToFloat();
        Aura_Quality = (Aura_Quality)(int)PTW_Xml.Nodo("Quality").ToFloat();
        ApplyVolumetricligth = PTW_Xml.Nodo("ApplyVolumetricligth", "", "1").ToBool();
    }

    /// <summary>
    /// interpolar segun el porcentaje recibido
    /// </summary>
    /// <param name="porcentajeSegmento"></param>
    /// <returns></returns>
    public AuraCameraData Interpolar(AuraCameraData to,float porcentajeSegmento,EaseType tweenType) {
        // Blends the numbers and the color with tweenType: 0 gives this object and 1 gives to. For
        // example, linear density from 0.27 to 0.5 at 0.5 gives 0.385. ApplyVolumetricligth
        // switches to the target only at exactly 1, while UseGlobalLigth and Aura_Quality keep
        // this object's values.
        return new AuraCameraData {
            ApplyVolumetricligth=porcentajeSegmento==1? to.ApplyVolumetricligth:ApplyVolumetricligth,
            density = density.Lerp(to.density, porcentajeSegmento, tweenType),
            Scattering = Scattering.Lerp(to.Scattering, porcentajeSegmento, tweenType),
            AmbientLigth = AmbientLigth.Lerp(to.AmbientLigth, porcentajeSegmento, tweenType),
            EffectIntensity = EffectIntensity.Lerp(to.EffectIntensity, porcentajeSegmento, tweenType),
            UseGlobalLigth = UseGlobalLigth,
            GlobalLigthColor = GlobalLigthColor.Lerp(to.GlobalLigthColor, porcentajeSegmento, tweenType),
            GlobalLigthStrength = GlobalLigthStrength.Lerp(to.GlobalLigthStrength, porcentajeSegmento, tweenType),
            Aura_Quality = Aura_Quality
        };
            
    }
}
