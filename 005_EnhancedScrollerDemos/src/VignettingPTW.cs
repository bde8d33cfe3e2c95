/*
 * Holds a key's vignette and chromatic aberration settings and writes them to XML under a
 * "VignettingPTW" node, using the tags that FromXML reads. It moves these settings between the key
 * and the volume's Vignette and ChromaticAberration components, with one toggle governing both
 * effects. Interpolar blends every numeric setting and the colour between two keys, while the
 * on/off flag is taken whole from one of them.
 */
using PorralCore;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class VignettingPTW
{
    public TogglePTWValor Enabled;
    public float Vignetting = 5f;
    public float Smoothness = 1f;
    public float Roundness = 1f;
    public float Aberracion;
    public Color Vignette_Color = new Color(0f, 0f, 0f);

    public void FromXML(StringBuilder XML)
    {
        // A null fragment leaves the fields as they are, including the defaults on a new instance.
        if (XML == null)
            return;

        PTW_XML PTW_xml = new PTW_XML();
        PTW_xml.XML = XML;
        this.Enabled = PTW_xml.Nodo("Enabled", "", "0", true, false).ToTogglePTW();
        this.Vignetting = PTW_xml.Nodo("Vignetting", "", "0").ToFloat();
        this.Smoothness = PTW_xml.Nodo("Smoothness", "", "0").ToFloat();
        this.Roundness = PTW_xml.Nodo("Roundness", "", "0").ToFloat();
        this.Aberracion = PTW_xml.Nodo("Aberracion", "", "0").ToFloat();
        // The colour is stored under the short tag VC, matching ToXML.
        this.Vignette_Color =  PTW_xml.Nodo("VC", "", "0").toColor();
    }

    public StringBuilder ToXML()
    {
        PTW_XML Nodo = new PTW_XML();
        Nodo.CrearNodo("Enabled", this.Enabled);
        Nodo.CrearNodo("Vignetting", this.Vignetting);
        Nodo.CrearNodo("Smoothness", this.Smoothness);
        Nodo.CrearNodo("Roundness", this.Roundness);
        Nodo.CrearNodo("Aberracion", this.Aberracion);
        Nodo.CrearNodo("VC", this.Vignette_Color);

        return Nodo.CrearNodoFinal("VignettingPTW", Nodo.XML);
    }

    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        // Both components share one enabled result: the caller's request, this key's toggle and VR
        // being inactive must all hold.
        enabled = enabled && Enabled.ToBool() && !HelperCache.VRActiva;
        // Set the vignette
        var Vignette = PostProcesing.Vignette;
        Vignette.active = enabled;
        Vignette.color.value = this.Vignette_Color;
        Vignette.intensity.value = this.Vignetting;
        Vignette.smoothness.value = this.Smoothness;
        Vignette.roundness.value = this.Roundness;
        // Set the Chromatic Aberration
        var ChromaticAberration = PostProcesing.ChromaticAberration;
        ChromaticAberration.active = enabled;
        ChromaticAberration.intensity.value = this.Aberracion;
    }
    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        // Get the vignette
        var Vignette = PostProcesing.Vignette;
        // Enabled is read from the vignette's active flag only, and the aberration component's
        // active state is not read back.
        this.Enabled = Vignette.active ? TogglePTWValor.On : TogglePTWValor.Off;
        this.Vignette_Color = Vignette.color.value;
        this.Vignetting = Vignette.intensity.value;
        this.Smoothness = Vignette.smoothness.value;
        this.Roundness = Vignette.roundness.value;
         
        // get the Chromatic Aberration
        var ChromaticAberration = PostProcesing.ChromaticAberration;
        this.Aberracion = ChromaticAberration.intensity.value;
    }

    internal VignettingPTW Interpolar(VignettingPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        VignettingPTW k = new VignettingPTW();

        k.Enabled = this.Enabled;

        // The flag is this key's for any fraction other than exactly 1, and To's at 1. For
        // example, at 0.5 with this key off and To on, the result is this key itself, unblended.
        if (PorcentajeSUBsegmento != 1)
            k.Enabled = this.Enabled;
        else
            k.Enabled = To.Enabled;


        if (k.Enabled.ToBool())
        {
            k.Vignetting = FloatPTW.Lerp(this.Vignetting, To.Vignetting, PorcentajeSUBsegmento, TweenType);
            k.Smoothness = FloatPTW.Lerp(this.Smoothness, To.Smoothness, PorcentajeSUBsegmento, TweenType);
            k.Roundness = FloatPTW.Lerp(this.Roundness, To.Roundness, PorcentajeSUBsegmento, TweenType);
            k.Aberracion = FloatPTW.Lerp(this.Aberracion, To.Aberracion, PorcentajeSUBsegmento, TweenType);
            // The colour uses the Lerp extension on Color with the same fraction and ease type as
            // the floats.
            k.Vignette_Color = this.Vignette_Color.Lerp(To.Vignette_Color, PorcentajeSUBsegmento, TweenType);
            // Hago un lerp de todo
            return k;
        }
        else
        {
            // When disabled, the key whose flag was taken is returned rather than a new copy, so
            // changes to the result change that key.
            k = PorcentajeSUBsegmento != 1 ? this : To;
        }

        return k;
    }

    /// <summary>
    /// Copies all six fields onto an existing instance in place.
    /// </summary>
    internal void Copy(ref VignettingPTW Destino)
    {
        Destino.Enabled = this.Enabled;
        Destino.Vignetting = this.Vignetting;
        Destino.Smoothness = this.Smoothness;
        Destino.Roundness = this.Roundness;
        Destino.Aberracion = this.Aberracion;
        Destino.Vignette_Color = this.Vignette_Color;
    }
}
