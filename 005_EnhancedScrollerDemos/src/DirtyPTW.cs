/*
 * Holds a key's dirt and bloom settings and writes them to XML under a "Dirty" node, using the
 * same tags that FromXML reads back. Interpolar blends two keys. Only the three float settings are
 * blended, while the texture ID and the on/off flag are each picked from a single key.
 */
using PorralCore;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class DirtyPTW
{
    public bool Enabled;
    public float Bloom;
    public float dirty = 0.95f;
    public float threshold = 0.1f;
    public int TextureID;

    public void FromXML(StringBuilder XML)
    {
        // A null fragment keeps the current values, including the defaults of dirty 0.95 and
        // threshold 0.1 on a new instance.
        if (XML == null)
            return;

        PTW_XML ptw_xml = new PTW_XML();
        ptw_xml.XML = XML;
        this.Enabled = ptw_xml.Nodo("Enabled", "", "0", true, false).buleano(false);
        this.Bloom = ptw_xml.Nodo("Bloom", "", "0").ToFloat(-1);
        this.dirty = ptw_xml.Nodo("Dirty", "", "0").ToFloat(-1);
        this.TextureID = ptw_xml.Nodo("Texture", "", "0").ToINT();
        this.threshold = ptw_xml.Nodo("threshold", "", "0").ToFloat(-1);
    }

    public StringBuilder ToXML()
    {
        PTW_XML Nodo = new PTW_XML();
        Nodo.CrearNodo("Enabled", this.Enabled);
        Nodo.CrearNodo("Bloom", this.Bloom);
        Nodo.CrearNodo("Dirty", this.dirty);
        Nodo.CrearNodo("Texture", this.TextureID);
        Nodo.CrearNodo("threshold", this.threshold);
        return Nodo.CrearNodoFinal("Dirty", Nodo.XML);
    }

    public void ToCamera(bool enabled, PostProcessVolumePTW PostProcesing)
    {
        enabled = enabled && this.Enabled;
    }

    public void FromCamera(PostProcessVolumePTW PostProcessVolumePTW)
    {
    }

    internal DirtyPTW Interpolar(DirtyPTW To, float PorcentajeSUBsegmento, EaseType TweenType)
    {
        DirtyPTW k = new DirtyPTW();

        k.Enabled = this.Enabled;

        // The flag comes from this key at any fraction other than exactly 1, and from To only when
        // the fraction equals 1.
        if (PorcentajeSUBsegmento != 1)
            k.Enabled = this.Enabled;
        else
            k.Enabled = To.Enabled;


        if (k.Enabled)
        {
            k.Bloom = FloatPTW.Lerp(this.Bloom, To.Bloom, PorcentajeSUBsegmento, TweenType);
            k.dirty = FloatPTW.Lerp(this.dirty, To.dirty, PorcentajeSUBsegmento, TweenType);
            k.threshold = FloatPTW.Lerp(this.threshold, To.threshold, PorcentajeSUBsegmento, TweenType);

            // The texture ID is taken from this key whatever the fraction.
            k.TextureID = this.TextureID;
            return k;
        }
        else
        {
            // When disabled, the key whose flag was taken is returned as is, not a copy.
            k = PorcentajeSUBsegmento != 1 ? this : To;
        }

        return k;
    }

    /// <summary>
    /// Copies every setting field onto an existing instance, and the caller's reference keeps
    /// pointing at the same object.
    /// </summary>
    internal void Copy(ref DirtyPTW Destino)
    {
        Destino.Enabled = this.Enabled;
        Destino.Bloom = this.Bloom;
        Destino.dirty = this.dirty;
        Destino.threshold = this.threshold;
        Destino.TextureID = this.TextureID;
    }
}
