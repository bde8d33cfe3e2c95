/*
 * Holds per-key animation data: a volume that also drives any attached AudioSources, and a Dirty
 * flag that stays set once a change happens. The type argument picks which subclass handles
 * copying and XML output by casting this instance to Propiedad_KeyData or Humo_KeyData.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public enum TipoKeyAnimationClipMIMENIX
{
    PropiedadAudio,
    HumoLibre,
    Enabled
}
[System.Serializable]
public class AnimationMIMENIX_Key_Data
{
    public bool TieneAudios;
    public AudioSource[] Audios;
    public  bool Dirty;
    public TipoKeyAnimationClipPTW TipoKeyAnimationClipPTW;
    public float _Volumen = 1f;
    public float Volumen {
        get {
            return _Volumen;
        }
        set {
            // Dirty is only raised here, never cleared; setting the same volume again leaves it as
            // it was.
            Dirty = Dirty || _Volumen != value;
            _Volumen = value;
            // Each attached AudioSource gets the new volume; with none attached only the stored
            // value changes.
            if (Audios != null) {
                for (int i = 0; i < Audios.Length; i++)
                {
                    Audios[i].volume = _Volumen;
                }
            }
        }
    }
    public AnimationMIMENIX_Key_Data(TipoKeyAnimationClipPTW TipoKeyAnimationClipPTW)
    {
        this.TipoKeyAnimationClipPTW = TipoKeyAnimationClipPTW;
        TieneAudios = false;
        Audios = null;
        // New keys start dirty.
        Dirty = true;
    }

    
    /// <summary>
    /// PropiedadAudio and HumoLibre hand off to the subclass copy, which replaces Target with a new
    /// object. Enabled and any other type leave Target unchanged.
    /// </summary>
    public void CopyTo(ref AnimationMIMENIX_Key_Data Target, TipoKeyAnimationClipPTW Tipo)
    {
        switch (Tipo)
        {

            default:
                break;
            case TipoKeyAnimationClipPTW.PropiedadAudio:
                ((Propiedad_KeyData)this).CopyTo(ref Target);
                break;
            case TipoKeyAnimationClipPTW.HumoLibre:
                ((Humo_KeyData)this).CopyTo(ref Target);
                break;

            case TipoKeyAnimationClipPTW.Enabled:
                break;

        }
    }

    /// <summary>
    /// Writes into the existing Target. _Volumen is set directly, so Target's AudioSources are not
    /// updated and only the forced Dirty marks the change.
    /// </summary>
    public virtual  void CopyTo(ref AnimationMIMENIX_Key_Data Target) {
        Target.Dirty = true;
        Target._Volumen = _Volumen;
        Target.TipoKeyAnimationClipPTW = this.TipoKeyAnimationClipPTW;
        Target.TieneAudios = TieneAudios;
        
    }

    public virtual StringBuilder ToXML(TipoKeyAnimationClipPTW Tipo) {


            switch (Tipo)
        {

            case TipoKeyAnimationClipPTW.Enabled:
                // Enabled and unknown types produce the base output: an AKD node with nothing
                // inside.
                return ToXML();


            case TipoKeyAnimationClipPTW.PropiedadAudio:
                return ((Propiedad_KeyData)this).ToXML();

            case TipoKeyAnimationClipPTW.HumoLibre:
                return ((Humo_KeyData)this).ToXML();

            default:
                return ToXML();
        }
    }
    public virtual StringBuilder ToXML()
    {
        PTW_XML PW_XML = new PTW_XML();
        return PW_XML.CrearNodoFinal("AKD", PW_XML.XML);
    }
    public virtual void FromXML(StringBuilder xml) {

    }
}
