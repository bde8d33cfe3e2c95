/*
 * Holds a serializable copy of Aura light settings. Values come in from an AuraLight through
 * FromAura or FromLuz, or from XML. They go out to an AuraLight through Aplicar, or to XML through
 * ToXML. Interpolar blends two instances. The XML keeps only enabled, strength and
 * overridingScattering, under the nodes E, S and SC inside APTW.
 */
using Aura2API;
using UnityEngine;

public class AuraPTW
{
    public bool Sistema;
    public bool overrideColor;
    public bool overrideScattering;
    public float strength;
    public bool enabled;
    public float overridingScattering;
    public AuraPTW()
    {
        Init();
    }
    private void Init()
    {
        overrideColor = false;
        overrideScattering = true;
        strength = 1f;
        enabled = true;
        overridingScattering = 0.5f;

    }

    public void FromXML(string nodo)
    {
        PTW_XML P = new PTW_XML(nodo);
        enabled = P.Nodo("E").toBool();
        strength = P.Nodo("S").ToFloat();
        overridingScattering = P.Nodo("SC").ToFloat();
    }

    public void FromAura(AuraLight Luz)
    {

        enabled = Luz.enabled;
        strength = Luz.strength;
        overrideColor = Luz.overrideColor;
        overrideScattering = Luz.overrideScattering;
        overridingScattering = Luz.overridingScattering;
    }
    
    public void Aplicar(AuraLight Luz,LightType light)
    {
        Luz.enabled = enabled;
        Luz.strength = strength;
        Luz.overrideColor = overrideColor;

        Luz.overrideScattering = overrideScattering;
        Luz.overridingScattering = overridingScattering;
        
        // Shadows are turned off for point lights and on for every other light type.
        Luz.useShadow = (light == LightType.Point) ? false : true;
    }

    /// <summary>
    /// Fields not set in the initializer, such as overrideColor, keep the defaults that Init gave
    /// them in the constructor.
    /// </summary>
    public AuraPTW Clone()
    {
        return new AuraPTW
        {
            enabled = this.enabled,
            strength = this.strength,
            overrideScattering = this.overrideScattering,
            overridingScattering = this.overridingScattering,

        };
    }

    public System.Text.StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        P.CrearNodo("E", enabled, true);
        P.CrearNodo("S", strength, true);
        P.CrearNodo("SC", overridingScattering, true);

        return P.CrearNodoFinal("APTW");
    }

    public void FromLuz(AuraLight aura)
    {
        strength = aura.strength;
        enabled = aura.enabled;
        overridingScattering = aura.overridingScattering;
    }

    /// <summary>
    /// enabled is taken from this start instance, not blended. Strength and scattering are eased
    /// with tweenType: with an ease that maps 0.5 to 0.5, strength 1 towards 3 at
    /// porcentajeSUBsegmento 0.5 gives 2.
    /// </summary>
    public AuraPTW Interpolar(AuraPTW To1, float porcentajeSUBsegmento, EaseType tweenType)
    {
        return new AuraPTW
        {
            enabled = enabled,
            strength = floatExtensions.Lerp(strength, To1.strength, porcentajeSUBsegmento, tweenType),
            overridingScattering = floatExtensions.Lerp(overridingScattering, To1.overridingScattering, porcentajeSUBsegmento, tweenType),

        };
    }
}
