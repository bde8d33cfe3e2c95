/*
 * Holds the ambient occlusion settings for one key and moves them between an XML fragment, a
 * post-processing volume and blended in-between values. FromXML reads back the same short tags
 * that ToXML writes, so a fragment from ToXML restores the same fields. ToCamera pushes the fields
 * onto the volume's ambient occlusion component, and FromCamera pulls them back. Interpolar blends
 * two keys by a sub-segment fraction and an ease type.
 */
using PorralCore;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class AmbientOclusionPTW
{
    public TogglePTWValor Enabled;
    public float Intensity = 1.5f;
    public float radius = 0.3f;
    public bool AmbientOnly;
    public Color Color = new Color(0f, 0f, 0f, 1f);

    public void FromXML(StringBuilder XML)
    {
        // A null fragment leaves every field at its current value.
        if (XML == null)
            return;

        PTW_XML PTW_xml = new PTW_XML();
        PTW_xml.XML = XML;
        this.Enabled = PTW_xml.Nodo("Enabled", "", "0", true, false).ToTogglePTW();
        this.Intensity = PTW_xml.Nodo("I", "", "0").ToFloat();
        this.radius = PTW_xml.Nodo("r", "", "0").ToFloat();
        this.AmbientOnly = PTW_xml.Nodo("AO", "", "0").toBool();
        this.Color = PTW_xml.Nodo("C", "", "0").toColor();
    }

    public StringBuilder ToXML()
    {
        PTW_XML Nodo = new PTW_XML();
        Nodo.CrearNodo("Enabled", this.Enabled);
        Nodo.CrearNodo("I", Intensity);
        Nodo.CrearNodo("r", this.radius);
        Nodo.CrearNodo("AO", this.AmbientOnly);
        Nodo.CrearNodo("C", this.Color);
        return Nodo.CrearNodoFinal("AmOC", Nodo.XML);
    }

    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        // The effect turns on only when the caller asks for it, this key's toggle is on and VR is
        // not active. The reassignment stays local to this method.
        enabled = enabled && this.Enabled.ToBool() && !HelperCache.VRActiva;

        // Set the AO component
        var PostProcesing_AO = PostProcesing.AmbientOcclusion;
        PostProcesing_AO.active = enabled;
        PostProcesing_AO.intensity.value = this.Intensity;
        PostProcesing_AO.radius.value = this.radius;
        PostProcesing_AO.color.value = this.Color;
    }

    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        // Get the AO component
        var PostProcesing_AO = PostProcesing.AmbientOcclusion;
        // The toggle is rebuilt from the component's active flag, so a key read back reports
        // either On or Off.
        this.Enabled = PostProcesing_AO.active ? TogglePTWValor.On : TogglePTWValor.Off;
        this.Intensity = PostProcesing_AO.intensity.value;
        this.radius = PostProcesing_AO.radius.value;
        this.Color = PostProcesing_AO.color.value;
    }

    internal AmbientOclusionPTW Interpolar(AmbientOclusionPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        AmbientOclusionPTW k = new AmbientOclusionPTW();

        k.Enabled = this.Enabled;

        // The on/off flag is not blended. It stays with this key for any fraction except exactly
        // 1, where the To key's flag takes over; for example, 0.99 keeps this key's flag.
        if (PorcentajeSUBsegmento != 1)
            k.Enabled = this.Enabled;
        else
            k.Enabled = To.Enabled;


        if (k.Enabled.ToBool())
        {
            k.Intensity = FloatPTW.Lerp(this.Intensity, To.Intensity, PorcentajeSUBsegmento, TweenType);
            k.radius = FloatPTW.Lerp(this.radius, To.radius, PorcentajeSUBsegmento, TweenType);

            // AmbientOnly is not blended and always comes from this key.
            k.AmbientOnly = this.AmbientOnly;
            k.Color = Vector4PTW.Lerp(this.Color, To.Color, PorcentajeSUBsegmento, TweenType);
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

    internal void Copy(ref AmbientOclusionPTW Destino)
    {
        Destino.Enabled = this.Enabled;
        Destino.Intensity = this.Intensity;
        Destino.radius = this.radius;
        Destino.AmbientOnly = this.AmbientOnly;
        Destino.Color = this.Color;
    }
}
