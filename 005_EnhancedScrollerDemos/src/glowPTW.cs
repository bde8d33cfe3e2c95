/*
 * Holds a key's glow settings, writes them to XML under a "Glow" node using the tags that FromXML
 * reads, and blends two keys through Interpolar. Unlike the other effect classes, Interpolar
 * decides from this key's flag alone at every fraction.
 */
using PorralCore;
using System.Text;
using UnityEngine;

public class GlowPTW
{
    public bool Enabled;
    public float GlowIntensity = 5.24f;
    public int BlurIterations = 4;
    public float BlurSpread = 0.5f;
    public Color glowTint = new Color(1f, 1f, 1f, 0f);

    public void FromXML(StringBuilder XML)
    {
        // A null fragment leaves every field unchanged.
        if (XML == null)
            return;

        PTW_XML ptw_xml = new PTW_XML();
        ptw_xml.XML = XML;
        this.Enabled = ptw_xml.Nodo("Enabled", "", "0", true, false).buleano(false);
        this.GlowIntensity = ptw_xml.Nodo("Glow", "", "0").ToFloat(-1);
        this.BlurIterations = ptw_xml.Nodo("Itera", "", "0").ToINT();
        this.BlurSpread = ptw_xml.Nodo("Spread", "", "0").ToFloat(-1);
        this.glowTint = ptw_xml.XMLtoColor(ptw_xml.Nodo("Tint", "1,1,1,0", "0"));
    }

    public StringBuilder ToXML()
    {
        PTW_XML Nodo = new PTW_XML();
        Nodo.CrearNodo("Enabled", this.Enabled);
        Nodo.CrearNodo("Glow", this.GlowIntensity);
        Nodo.CrearNodo("Itera", this.BlurIterations);
        Nodo.CrearNodo("Spread", this.BlurSpread);
        Nodo.CrearNodo("Tint", this.glowTint);

        return Nodo.CrearNodoFinal("Glow", Nodo.XML);
    }

    public void ToCamera(Camera Camara, bool enabled)
    {

    }

    public void FromCamera(Camera Camara)
    {

    }

    internal GlowPTW Interpolar(GlowPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        GlowPTW k = new GlowPTW();

        k.Enabled = this.Enabled;
        // Only this key's flag is checked. If this key is off, the result is this key itself even
        // at fraction 1, and To is never returned.
        if (this.Enabled)
        {
            k.GlowIntensity = FloatPTW.Lerp(this.GlowIntensity, To.GlowIntensity, PorcentajeSUBsegmento, TweenType);
            // Iterations are blended as floats and then truncated; for example, going from 4 to 7,
            // if the ease gives the halfway value 5.5, then 5 is stored.
            k.BlurIterations = (int)FloatPTW.Lerp(this.BlurIterations, To.BlurIterations, PorcentajeSUBsegmento, TweenType);
            k.BlurSpread = FloatPTW.Lerp(this.BlurSpread, To.BlurSpread, PorcentajeSUBsegmento, TweenType);
            k.GlowIntensity = FloatPTW.Lerp(this.GlowIntensity, To.GlowIntensity, PorcentajeSUBsegmento, TweenType);
            // The tint is copied from this key and is not blended.
            k.glowTint = this.glowTint;
        }
        else
        {
            k = this;
        }

        return k;
    }
}
