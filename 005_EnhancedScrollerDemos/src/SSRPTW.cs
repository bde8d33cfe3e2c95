/*
 * Holds the screen-space reflection settings for a key, saves them to XML under an "SSRPTW" node,
 * and reads them back with FromXML. ToCamera writes them onto the volume's reflection component, a
 * separate SSREffect and the water object's reflection flag. FromCamera reads them back from the
 * effect and the water flag, and Interpolar blends the three floats between two keys.
 */
using System.Text;

using PorralCore;
using UnityEngine.Rendering.PostProcessing;
using Plawius;

public class SSRPTW
{
    public TogglePTWValor Enabled;
    public float MaxDistance = 20;
    public float DistanceFade = 1;
    public float Vignette;
    public bool WaterReflection = true;

    public void FromXML(StringBuilder XML)
    {
        // A null fragment leaves every field unchanged.
        if (XML == null)
            return;

        PTW_XML PTW_xml = new PTW_XML();
        PTW_xml.XML = XML;
        this.Enabled = PTW_xml.Nodo("Enabled", "", "0", true, false).ToTogglePTW();
        this.MaxDistance = PTW_xml.Nodo("MD", "", this.MaxDistance.ToString(), true, false).ToFloat();
        this.DistanceFade = PTW_xml.Nodo("DF", "", this.DistanceFade.ToString(), true, false).ToFloat();
        this.Vignette = PTW_xml.Nodo("V", "", this.Vignette.ToString(), true, false).ToFloat();
        this.WaterReflection = PTW_xml.Nodo("WR", "", "1", true, false).ToBool();
        
    }

    public StringBuilder ToXML()
    {
        PTW_XML Nodo = new PTW_XML();
        Nodo.CrearNodo("Enabled", this.Enabled);
        Nodo.CrearNodo("MD", this.MaxDistance);
        Nodo.CrearNodo("DF", this.DistanceFade);
        Nodo.CrearNodo("V", this.Vignette);
        Nodo.CrearNodo("WR", this.WaterReflection);
        return Nodo.CrearNodoFinal("SSRPTW", Nodo.XML);
    }

    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        var SSR = PostProcesing.ScreenSpaceReflections;
        var VEffect = PostProcesing.SSREffect;

        // Reflections run only when the caller asks for them, this key is on and the networked VR
        // mode is inactive.
        enabled = enabled && this.Enabled.ToBool() && !HelperNetWork.VRPTWActiva;
        VEffect.enabled = enabled;

        // DistanceFade feeds linearCoefficient and Vignette feeds zBias, and FromCamera reads the
        // same pairs back.
        VEffect.settings.linearCoefficient = this.DistanceFade;
        // MaxDistance is a float but goes to the effect as an iteration count, truncated toward
        // zero; for example, 20.7 becomes 20.
        VEffect.settings.maxRaymarchIterations = (int)this.MaxDistance;
        VEffect.settings.zBias = this.Vignette;

        // The water reflection flag is set whatever the enabled result, so it applies even while
        // reflections are off.
        PostProcesing.Water_Mar.ReflejodelAgua = this.WaterReflection;

        SSR.active = enabled;
    }

    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {

        var SSR = PostProcesing.ScreenSpaceReflections;
        var VEffect = PostProcesing.SSREffect;

        // Enabled follows SSREffect.enabled, not the reflection component's active flag.
        this.Enabled = VEffect.enabled ? TogglePTWValor.On : TogglePTWValor.Off;
        this.DistanceFade = VEffect.settings.linearCoefficient;
        // The iteration count comes back as a whole number, so a MaxDistance with a fractional
        // part does not survive a round trip through the camera.
        this.MaxDistance = VEffect.settings.maxRaymarchIterations;
        this.Vignette = VEffect.settings.zBias;

        this.WaterReflection = PostProcesing.Water_Mar.ReflejodelAgua;
    }

    internal SSRPTW Interpolar(SSRPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        SSRPTW k = new SSRPTW();

        k.Enabled = this.Enabled;
        // Both the on/off flag and the water reflection flag switch from this key to To only when
        // the fraction is exactly 1.
        if (PorcentajeSUBsegmento != 1)
        {
            k.Enabled = this.Enabled;
            k.WaterReflection = this.WaterReflection;
        }
        else
        {
            k.Enabled = To.Enabled;
            k.WaterReflection = To.WaterReflection;
        }

        if (k.Enabled.ToBool())
        {
            k.MaxDistance = FloatPTW.Lerp(this.MaxDistance, To.MaxDistance, PorcentajeSUBsegmento, TweenType);
            k.DistanceFade = FloatPTW.Lerp(this.DistanceFade, To.DistanceFade, PorcentajeSUBsegmento, TweenType);
            k.Vignette = FloatPTW.Lerp(this.Vignette, To.Vignette, PorcentajeSUBsegmento, TweenType);
            
            // Hago un lerp de todo
            return k;
        }
        else
        {
            // When disabled, the key whose flag was taken is returned as is, not a copy.
            k = PorcentajeSUBsegmento != 1 ? this : To;
        }

        return k;
    }

    internal void Copy(ref SSRPTW Destino)
    {
        Destino.Enabled = this.Enabled;
        Destino.MaxDistance = this.MaxDistance;
        Destino.DistanceFade = this.DistanceFade;
        Destino.Vignette = this.Vignette;
        Destino.WaterReflection = this.WaterReflection;
    }
}
