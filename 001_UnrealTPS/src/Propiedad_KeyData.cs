/*
 * Audio key data holding a volume and whether audios exist. It is copied as a new instance and
 * saved as V and TA inside an AKD node.
 */
using System.Text;
using UnityEngine;

public class Propiedad_KeyData : AnimationMIMENIX_Key_Data
{

    public Propiedad_KeyData(TipoKeyAnimationClipPTW TipoKeyAnimationClipPTW) : base(TipoKeyAnimationClipPTW)
    {
        this.TipoKeyAnimationClipPTW = TipoKeyAnimationClipPTW;
    }

    public override void CopyTo(ref AnimationMIMENIX_Key_Data Target)
    {
        // Target is replaced, not filled, so another reference to the old object does not see the
        // copy.
        Propiedad_KeyData Propiedad_KeyData = new Propiedad_KeyData(TipoKeyAnimationClipPTW.PropiedadAudio);
        Propiedad_KeyData.TieneAudios = this.TieneAudios;
        Propiedad_KeyData.Volumen = this.Volumen;
        Target = Propiedad_KeyData;
    }

    public override StringBuilder ToXML() {
        PTW_XML PW_XML = new PTW_XML();
        PW_XML.CrearNodo("V", Volumen);
        PW_XML.CrearNodo("TA", TieneAudios);

        return PW_XML.CrearNodoFinal("AKD", PW_XML.XML);
    }

    public override void FromXML(StringBuilder xml)
    {
        PTW_XML PW_XML = new PTW_XML(xml);
        Volumen = PW_XML.Nodo("V").ToFloat();
        // TieneAudios has no setter, so unlike Volumen it never affects Dirty.
        TieneAudios = PW_XML.Nodo("TA").toBool();
    }
}
