/*
 * Smoke key data with instance count, color, size and gravity; each setter raises Dirty when its
 * value changes. CopyTo replaces the target with a new smoke key holding the same values. The XML
 * round trip stores V, I, C, S and G inside an AKD node.
 */
using System.Text;
using UnityEngine;

public class Humo_KeyData : AnimationMIMENIX_Key_Data
{
    /// <summary>
    /// Private backing field, the only one without an initializer, so it starts at 0.
    /// </summary>
    int _Instancias;
    public Color _Color = Color.white;
    public float _Size = 1;
    public float _Gravedad = 0;

    public int Instancias
    {
        get
        {
            return _Instancias;
        }
        set
        {
            Dirty = Dirty || _Instancias != value;
            _Instancias = value;          
        }
    }

    public Color Color
    {
        get
        {
            return _Color;
        }
        set
        {
            Dirty = Dirty || _Color != value;
            _Color = value;
        }
    }

    public float Size
    {
        get
        {
            return _Size;
        }
        set
        {
            Dirty = Dirty || _Size != value;
            _Size = value;
        }
    }
    public float Gravedad
    {
        get
        {
            return _Gravedad;
        }
        set
        {
            Dirty = Dirty || _Gravedad != value;
            _Gravedad = value;
        }
    }
    public Humo_KeyData(TipoKeyAnimationClipPTW TipoKeyAnimationClipPTW) :base( TipoKeyAnimationClipPTW)
    {
        this.TipoKeyAnimationClipPTW = TipoKeyAnimationClipPTW;
    }

    public override void CopyTo(ref AnimationMIMENIX_Key_Data Target)
    {
        // The copy is built through the setters and starts dirty from the base constructor,
        // whatever the values. TieneAudios is not carried over.
        Humo_KeyData Humo_KeyData = new Humo_KeyData(TipoKeyAnimationClipPTW.HumoLibre);
        Humo_KeyData.Volumen = this.Volumen;
        Humo_KeyData.Instancias = this.Instancias;
        Humo_KeyData.Color = this.Color;
        Humo_KeyData.Size = this.Size;
        Humo_KeyData.Gravedad = this.Gravedad;
        Target = Humo_KeyData;
    }

    public override StringBuilder ToXML() {
        PTW_XML PW_XML = new PTW_XML();
        PW_XML.CrearNodo("V", Volumen);
        PW_XML.CrearNodo("I", Instancias);
        PW_XML.CrearNodo("C", Color);
        PW_XML.CrearNodo("S", Size);
        PW_XML.CrearNodo("G", Gravedad);
        return PW_XML.CrearNodoFinal("AKD", PW_XML.XML);
    }

    public override void FromXML(StringBuilder xml)
    {
        PTW_XML PW_XML = new PTW_XML(xml);
        // Values go through the setters, so loading a value that differs from the current one
        // marks the key dirty.
        Volumen = PW_XML.Nodo("V").ToFloat();
        Instancias = PW_XML.Nodo("I").ToINT();
        Color = PW_XML.Nodo("C").toColor();
        Size = PW_XML.Nodo("S").ToFloat();
        Gravedad = PW_XML.Nodo("G").ToFloat();
    }
}
