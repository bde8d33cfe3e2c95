/*
 * Holds bloom post-processing settings as plain fields and moves them between three places: an XML
 * fragment, the Bloom of a PostProcessVolumePTW, and a blended instance between two settings. Save
 * and load use short node names. The dirt texture is kept as an int index, and helperPTW converts
 * it to and from a texture when talking to the camera. Copy fills an existing instance field by
 * field.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class BloomPosprocessStackPTW
{
    public TogglePTWValor Enabled;

    public float intensity = 10f;

    public float threshold = 0.5f;

    public float softKnee = 0.2f;

    public float diffusion = 3f;

    public float anamorphicRatio = -1;

    public Color color = new(1f, 1f, 1f, 1f);

    public int DirtyTexture = -1;

    public float dirtIntensity;

    public void FromXML(StringBuilder XML)
    {
        // A null builder leaves every field as it is, including the initializer defaults.
        if (XML == null)
        {
            return;
        }

        var x = new PTW_XML();
        x.XML = XML;
        // Each node is read with "0" as the fallback text handed to Nodo, so a missing node
        // overwrites the initializer value with whatever that fallback converts to.
        Enabled = (TogglePTWValor)StringExtensions.ToINT(x.Nodo("Enabled", "", "0", true));
        intensity = StringExtensions.ToFloat(x.Nodo("BI", "", "0", true));
        threshold = StringExtensions.ToFloat(x.Nodo("BT", "", "0", true));
        softKnee = StringExtensions.ToFloat(x.Nodo("SK", "", "0", true));
        diffusion = StringExtensions.ToFloat(x.Nodo("dff", "", "0", true));
        anamorphicRatio = StringExtensions.ToFloat(x.Nodo("ar", "", "0", true));
        color = StringExtensions.toColor(x.Nodo("cl", "", "0", true));
        DirtyTexture = StringExtensions.ToINT(x.Nodo("Dt", "", "0", true));
        dirtIntensity = StringExtensions.ToFloat(x.Nodo("DI", "", "0", true));
    }

    public StringBuilder ToXML()
    {
        var x = new PTW_XML();
        x.CrearNodo("Enabled", Enabled, true);
        x.CrearNodo("BI", intensity, true);
        x.CrearNodo("BT", threshold, true);
        x.CrearNodo("SK", softKnee, true);
        x.CrearNodo("dff", diffusion, true);
        x.CrearNodo("ar", anamorphicRatio, true);
        x.CrearNodo("cl", color, true);
        x.CrearNodo("Dt", DirtyTexture, true);
        x.CrearNodo("DI", dirtIntensity, true);
        // These node names must stay identical to the ones read in FromXML, or saved bloom data
        // will no longer load; the whole set is wrapped in a "BloomPTW" node.
        return x.CrearNodoFinal("BloomPTW", x.XML);
    }

    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        // Bloom is active only when both the caller's flag and the stored Enabled toggle are on;
        // all other values are written even when it ends up inactive.
        enabled = enabled && TogglePTWValorExtensions.ToBool(Enabled);

        var LocalBloom = PostProcesing.Bloom;

        LocalBloom.active = enabled;
        LocalBloom.intensity.value = intensity;
        LocalBloom.threshold.value = threshold;
        LocalBloom.softKnee.value = softKnee;
        LocalBloom.diffusion.value = diffusion;
        LocalBloom.anamorphicRatio.value = anamorphicRatio;
        LocalBloom.color.value = color;
        LocalBloom.dirtTexture.value = helperPTW.DameDirtyTexture(DirtyTexture);
        LocalBloom.dirtIntensity.value = dirtIntensity;
    }

    public void FromCamera(PostProcessVolumePTW PostProcesing)
    {
        var LocalBloom = PostProcesing.Bloom;
        // Enabled is rebuilt only as On or Off from the volume's active flag.
        Enabled = LocalBloom.active ? TogglePTWValor.On : TogglePTWValor.Off;
        intensity = LocalBloom.intensity.value;
        threshold = LocalBloom.threshold.value;
        softKnee = LocalBloom.softKnee.value;
        diffusion = LocalBloom.diffusion.value;
        anamorphicRatio = LocalBloom.anamorphicRatio.value;
        color = LocalBloom.color.value;
        DirtyTexture = helperPTW.DameDirtyTextureInt(LocalBloom.dirtTexture.value);
        dirtIntensity = LocalBloom.dirtIntensity.value;
    }

    internal BloomPosprocessStackPTW Interpolar(BloomPosprocessStackPTW To, float PorcentajeSUBsegmento,
        EaseType TweenType)
    {
        var toReturn = new BloomPosprocessStackPTW();

        toReturn.Enabled = Enabled;

        // Enabled follows the source for the whole segment and switches to To only when the
        // sub-segment percentage is exactly 1; for example, 0.99 still uses this.Enabled.
        if (PorcentajeSUBsegmento != 1)
        {
            toReturn.Enabled = Enabled;
        }
        else
        {
            toReturn.Enabled = To.Enabled;
        }

        if (toReturn.Enabled.ToBool())
        {
            toReturn.intensity = FloatPTW.Lerp(intensity, To.intensity, PorcentajeSUBsegmento, TweenType);
            toReturn.threshold = FloatPTW.Lerp(threshold, To.threshold, PorcentajeSUBsegmento, TweenType);
            toReturn.softKnee = FloatPTW.Lerp(softKnee, To.softKnee, PorcentajeSUBsegmento, TweenType);
            toReturn.diffusion = FloatPTW.Lerp(diffusion, To.diffusion, PorcentajeSUBsegmento, TweenType);
            toReturn.anamorphicRatio =
                FloatPTW.Lerp(anamorphicRatio, To.anamorphicRatio, PorcentajeSUBsegmento, TweenType);
            toReturn.color = (Color)Vector4PTW.Lerp(color, To.color, PorcentajeSUBsegmento, TweenType);
            // The dirt texture index is not blended; the source index is kept for the whole
            // segment, even at 1.
            toReturn.DirtyTexture = DirtyTexture;
            toReturn.dirtIntensity = FloatPTW.Lerp(dirtIntensity, To.dirtIntensity, PorcentajeSUBsegmento, TweenType);
        }
        else
        {
            // When disabled, the disabled source instance (this, or To at the end) is returned
            // rather than a copy, so changing the result changes that object.
            toReturn = PorcentajeSUBsegmento != 1 ? this : To;
        }

        return toReturn;
    }

    internal void Copy(ref BloomPosprocessStackPTW Destino)
    {
        // Writes into the instance Destino already points to; the reference itself is never
        // replaced.
        Destino.Enabled = Enabled;
        Destino.intensity = intensity;
        Destino.threshold = threshold;
        Destino.softKnee = softKnee;
        Destino.diffusion = diffusion;
        Destino.anamorphicRatio = anamorphicRatio;
        Destino.color = color;
        Destino.DirtyTexture = DirtyTexture;
        Destino.dirtIntensity = dirtIntensity;
    }
}
