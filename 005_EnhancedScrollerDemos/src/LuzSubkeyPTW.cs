/*
 * Holds one light's settings for an object on a path, together with lens-flare and Aura extras and
 * two float interpolators for intensity and range. LucesPTWController moves values between the
 * scene object and this instance. FromLight and toLight copy the core fields from and to a Unity
 * Light. Especifico_ToXML nests all fields in an LSPTW node inside Especifico, and
 * Especifico_FromXML reads them back by the same tags. Interpolar_Especifico overwrites the
 * receiver: near To's PorcentajeSegmento it copies To; otherwise it blends the numeric fields from
 * From toward To and keeps From's discrete ones.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class LuzSubkeyPTW : PropiedadObjetoPTW
{

    public LightShadows shadows;
    public LightRenderMode renderMode;

    public LightType type = LightType.Point;
    public Color color = Color.white;
    public float intensity = 1;
    public float shadowStrength = 1;
    public float range = 10;
    public float spotAngle = 30;

    /// <summary>
    /// Interpolation carries over only enabled, GlobalMaxDistance, MultiplicadorScale and Tipo of
    /// the flare settings.
    /// </summary>
    public LensFlareProPTW Proflare = new LensFlareProPTW();
    /// <summary>
    /// Interpolation carries over only enabled, overridingScattering and strength of the Aura
    /// settings.
    /// </summary>
    public AuraPTW AuraPTW = new AuraPTW();
    public bool SombrasSiempreVisibles = true;
    public bool VerPuntodeLuz = true;

    /// <summary>
    /// In the blending branch of interpolation, the To value of each interpolator is set to the
    /// blended intensity or range.
    /// </summary>
    public FloatInterpolerPTW A_Intensity = new FloatInterpolerPTW();
    public FloatInterpolerPTW A_Range = new FloatInterpolerPTW();

    public LuzSubkeyPTW(GameObject GameObject, bool CargandoFromXML, PathGameObject Path = null)
    {

        TipoPropiedadObjeto = TipoPropiedadObjeto.Luz;
        this.Path = Path;
    }


    /// <summary>
    /// This parameterless overload applies to the GameObject held by the base class.
    /// </summary>
    public override void AplicarTo()
    {   
        AplicarTo(GameObject);
    }

    public override void AplicarTo(GameObject Objeto)
    {
        Objeto.GetComponent<LucesPTWController>().AplicarTo(this);
    }

    public override void FromAsset(AssetBase Asset)
    {
        Asset.GameObject.GetComponent<LucesPTWController>().ToSubkey(this);
    }

    public override StringBuilder Especifico_ToXML()
    {
        PTW_XML XML = new PTW_XML();

        // Enum fields are written as their integer values and cast back from those integers in
        // Especifico_FromXML.
        XML.CrearNodo("t", (int)type);
        XML.CrearNodo("c", color);
        XML.CrearNodo("i", intensity);
        XML.CrearNodo("s", (int)shadows);
        XML.CrearNodo("ss", shadowStrength);
        XML.CrearNodo("r", (int)renderMode);
        XML.CrearNodo("ra", range);
        XML.CrearNodo("sa", spotAngle);

        // The flare and Aura objects write their own XML, and Especifico_FromXML reads them back
        // from the LPF and APTW nodes.
        XML.XML.Append(Proflare.ToXML());
        XML.XML.Append(AuraPTW.ToXML());

        XML.CrearNodo("ssv", SombrasSiempreVisibles);
        XML.CrearNodo("vpl", VerPuntodeLuz);
        XML.CrearNodo("a_i", A_Intensity.ToXML(), true);
        XML.CrearNodo("a_ra", A_Range.ToXML(), true);

        // The body is wrapped twice, first in LSPTW and then in Especifico.
        StringBuilder CorpoLSPTW = XML.CrearNodoFinal("LSPTW");

        return XML.CrearNodoFinal("Especifico", CorpoLSPTW);
    }
    public override void Especifico_FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        if (xml != "")
        {
            type = (LightType)XML.Nodo("t").ToINT();
            color = XML.Nodo("c").toColor();
            intensity = XML.Nodo("i").ToFloat();

            shadows = (LightShadows)XML.Nodo("s").ToINT();
            shadowStrength = XML.Nodo("ss").ToFloat();


            renderMode = (LightRenderMode)XML.Nodo("r").ToINT();

            range = XML.Nodo("ra").ToFloat();
            spotAngle = XML.Nodo("sa").ToFloat();

            Proflare.FromXML(XML.Nodo("LPF"));

            AuraPTW.FromXML(XML.Nodo("APTW"));

            // These two flags are the only fields here read with "1" as Nodo's third argument.
            SombrasSiempreVisibles = XML.Nodo("ssv", "", "1").ToBool();
            VerPuntodeLuz = XML.Nodo("vpl", "", "1").ToBool();

            A_Intensity.FromXML(XML.Nodo("a_i"));
            A_Range.FromXML(XML.Nodo("a_ra"));
        }

    }


    public override PropiedadObjetoPTW Interpolar_Especifico(PropiedadObjetoPTW From, PropiedadObjetoPTW To, float PorcentajeSUBsegmento, GameObject Gameobject1, float PorcentajeEscena, PathGameObject Path)
    {
        // The result is this instance, changed in place and returned.
        LuzSubkeyPTW propiedadSalida = this;

        LuzSubkeyPTW PropiedadFrom = (LuzSubkeyPTW)From;
        LuzSubkeyPTW PropiedadTo = (LuzSubkeyPTW)To;

        propiedadSalida.PorcentajeSegmento = PorcentajeSegmento;

        // Now interpolate the values
        if (PropiedadTo.PorcentajeSegmento == helperPTW.Porcentaje || PropiedadTo.PorcentajeSegmento - 0.002f < helperPTW.Porcentaje && PropiedadTo.PorcentajeSegmento + 0.005f > helperPTW.Porcentaje)
        {
            // Inside the window from 0.002 below to 0.005 above To's PorcentajeSegmento, every
            // field is taken from To as is, including the interpolator objects.
            propiedadSalida.enabled = PropiedadTo.enabled;
            propiedadSalida.type = PropiedadTo.type;
            propiedadSalida.color = PropiedadTo.color;
            propiedadSalida.intensity = PropiedadTo.intensity;

            propiedadSalida.shadows = PropiedadTo.shadows;
            propiedadSalida.shadowStrength = PropiedadTo.shadowStrength;
            propiedadSalida.shadows = PropiedadTo.shadows;


            propiedadSalida.renderMode = PropiedadTo.renderMode;

            propiedadSalida.range = PropiedadTo.range;
            propiedadSalida.spotAngle = PropiedadTo.spotAngle;

            propiedadSalida.SombrasSiempreVisibles = PropiedadTo.SombrasSiempreVisibles;
            propiedadSalida.VerPuntodeLuz = PropiedadTo.VerPuntodeLuz;

            propiedadSalida.A_Intensity = PropiedadTo.A_Intensity;
            propiedadSalida.A_Range = PropiedadTo.A_Range;

            propiedadSalida.Proflare.enabled = PropiedadTo.Proflare.enabled;
            propiedadSalida.Proflare.GlobalMaxDistance = PropiedadTo.Proflare.GlobalMaxDistance;
            propiedadSalida.Proflare.MultiplicadorScale = PropiedadTo.Proflare.MultiplicadorScale;
            propiedadSalida.Proflare.Tipo = PropiedadTo.Proflare.Tipo;

            propiedadSalida.AuraPTW.enabled = PropiedadTo.AuraPTW.enabled;
            propiedadSalida.AuraPTW.overridingScattering = PropiedadTo.AuraPTW.overridingScattering;
            propiedadSalida.AuraPTW.strength = PropiedadTo.AuraPTW.strength;
        }
        else
        {
              // Otherwise enums, flags and the flare type come from From. Each numeric field is
              // blended from From toward To by this instance's PorcentajeSegmento, using From's
              // TweenType. For a linear blend, intensity 1 to 3 at 0.5 gives 2.
              propiedadSalida.enabled = PropiedadFrom.enabled;
              propiedadSalida.type = PropiedadFrom.type;
              propiedadSalida.color = PropiedadFrom.color.Lerp(PropiedadTo.color, PorcentajeSegmento, PropiedadFrom.TweenType);
              propiedadSalida.intensity = PropiedadFrom.intensity.Lerp(PropiedadTo.intensity, PorcentajeSegmento, PropiedadFrom.TweenType);

              propiedadSalida.shadows = PropiedadFrom.shadows;
              propiedadSalida.shadowStrength = PropiedadFrom.shadowStrength.Lerp(PropiedadTo.shadowStrength, PorcentajeSegmento, PropiedadFrom.TweenType);
              propiedadSalida.shadows = PropiedadFrom.shadows;
              
              
              propiedadSalida.renderMode = PropiedadFrom.renderMode;

              propiedadSalida.range = PropiedadFrom.range.Lerp(PropiedadTo.range, PorcentajeSegmento, PropiedadFrom.TweenType);
              propiedadSalida.spotAngle = PropiedadFrom.spotAngle.Lerp(PropiedadTo.spotAngle, PorcentajeSegmento, PropiedadFrom.TweenType);

              propiedadSalida.SombrasSiempreVisibles = PropiedadFrom.SombrasSiempreVisibles;
              propiedadSalida.VerPuntodeLuz = PropiedadFrom.VerPuntodeLuz;

              // The interpolator is cloned from From, and its From value is blended like the other
              // numbers. Its To is then set to the blended intensity. With A_Intensity.From going
              // from 0 to 2 at 0.5 and a blended intensity of 2, a linear blend ends with From 1
              // and To 2.
              propiedadSalida.A_Intensity = PropiedadFrom.A_Intensity.Clone();
              propiedadSalida.A_Intensity.From = PropiedadFrom.A_Intensity.From.Lerp(PropiedadTo.A_Intensity.From, PorcentajeSegmento, PropiedadFrom.TweenType);
              propiedadSalida.A_Intensity.To = propiedadSalida.intensity;
             
              // The range interpolator goes through the same steps and ends at the blended range.
              propiedadSalida.A_Range = PropiedadFrom.A_Range.Clone();
              propiedadSalida.A_Range.From = PropiedadFrom.A_Range.From.Lerp(PropiedadTo.A_Range.From, PorcentajeSegmento, PropiedadFrom.TweenType);
              propiedadSalida.A_Range.To = propiedadSalida.range;
              
              
            propiedadSalida.Proflare.enabled = PropiedadFrom.Proflare.enabled;
            propiedadSalida.Proflare.GlobalMaxDistance = PropiedadFrom.Proflare.GlobalMaxDistance.Lerp(PropiedadTo.Proflare.GlobalMaxDistance, PorcentajeSegmento, PropiedadFrom.TweenType);
            propiedadSalida.Proflare.MultiplicadorScale = PropiedadFrom.Proflare.MultiplicadorScale.Lerp(PropiedadTo.Proflare.MultiplicadorScale, PorcentajeSegmento, PropiedadFrom.TweenType);
            propiedadSalida.Proflare.Tipo = PropiedadFrom.Proflare.Tipo;

            propiedadSalida.AuraPTW.enabled = PropiedadFrom.AuraPTW.enabled;
            propiedadSalida.AuraPTW.overridingScattering = PropiedadFrom.AuraPTW.overridingScattering.Lerp(PropiedadTo.AuraPTW.overridingScattering, PorcentajeSegmento, PropiedadFrom.TweenType);
            propiedadSalida.AuraPTW.strength = PropiedadFrom.AuraPTW.strength.Lerp(PropiedadTo.AuraPTW.strength, PorcentajeSegmento, PropiedadFrom.TweenType);
        }

        return propiedadSalida;
    }


    public LuzSubkeyPTW Clone()
    {
        // Copies the core light fields and assigns the flare, Aura and interpolator fields to the
        // new instance.
        LuzSubkeyPTW Nueva = new LuzSubkeyPTW(GameObject, false, Path);

        Nueva.enabled = enabled;
        Nueva.type = type;
        Nueva.color = color;
        Nueva.intensity = intensity;

        Nueva.shadows = shadows;
        Nueva.shadowStrength = shadowStrength;
        Nueva.shadows = shadows;

        Nueva.renderMode = renderMode;

        Nueva.range = range;
        Nueva.spotAngle = spotAngle;

        Nueva.SombrasSiempreVisibles = SombrasSiempreVisibles;
        Nueva.VerPuntodeLuz = VerPuntodeLuz;

        Nueva.AuraPTW = AuraPTW;
        Nueva.Proflare = Proflare;

        Nueva.A_Intensity = A_Intensity;
        Nueva.A_Range = A_Range;

        return Nueva;
    }
    public void ResetPropiedadesExtra(Light luz)
    {
        // Turns the extras off: both flags become false, a new AuraPTW is created and then
        // disabled, and the existing flare is kept but disabled.
        SombrasSiempreVisibles = false;
        VerPuntodeLuz = false;
        AuraPTW = new AuraPTW();
        Proflare.enabled= false;
        AuraPTW.enabled= false;

        // Both interpolators restart from the light's current intensity and range, so luz must not
        // be null.
        A_Intensity.ResetValue(luz.intensity);
        A_Range.ResetValue(luz.range);
    }

    internal void FromLight(Light luz)
    {
        // Copies the nine core fields from the Light. toLight writes the same nine back, and
        // neither method touches the flare, the Aura or the extra flags.
        enabled = luz.enabled;
        type = luz.type;
        color = luz.color;
        intensity = luz.intensity;

        shadows = luz.shadows;
        shadowStrength = luz.shadowStrength;
        renderMode = luz.renderMode;

        range = luz.range;
        spotAngle = luz.spotAngle;
    }

    internal void toLight(Light luz)
    {
        luz.enabled = enabled;
        luz.type = type;
        luz.color = color;
        luz.intensity = intensity;

        luz.shadows = shadows;
        luz.shadowStrength = shadowStrength;
        luz.renderMode = renderMode;

        luz.range = range;
        luz.spotAngle = spotAngle;
    }

    /// <summary>
    /// The flare is passed by ref, so Proflare.ToFlare can write into the caller's variable or
    /// replace it.
    /// </summary>
    internal void toProFlare(ref ProFlare proflare)
    {
        Proflare.ToFlare(ref proflare);
    }

    internal void FromProFlare(ProFlare proflare)
    {
        Proflare.FromFlare(proflare);
    }

    internal void FromLight(Light light, ProFlare proflare, Aura2API.AuraLight aura)
    {
        
    }
}
