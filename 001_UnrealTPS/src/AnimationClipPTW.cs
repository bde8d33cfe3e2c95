/*
 * Holds one animation clip entry: its name, type, volume and state flags, the KeyAnim list that
 * plays it, and the AudioSource list gathered from those keys. FromXML rebuilds the entry and its
 * keys from XML nodes, and ToXML writes the same node names back. When the entry is selected or
 * forced, Ejecutar either plays each key (On) or undoes each key. The Volumen and Dirty setters
 * push their values down to the audio sources and to each key's data. The EsArma extension marks
 * three animation types as weapon types.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System;


public static class TipoAnimacionAnim3DFunciones
{
   /// <summary>
   /// True only for Gun_on, LASER_ON and Rockets_on; every other value, NO_DEFINIDO included, falls
   /// through to false.
   /// </summary>
   public static bool EsArma(this TipoAnimacionAnim3D T)
   {
      switch(T)
    {
        case TipoAnimacionAnim3D.Gun_on:return true;
        case TipoAnimacionAnim3D.LASER_ON: return true;
        case TipoAnimacionAnim3D.Rockets_on: return true;
        default:
        break;
    }
    return false;
   }
}

[Serializable]
public struct AnimationClipPTW {
    public string Nombre;
    public string Descripcion;
    public TipoAnimacionAnim3D TipoAnimacionAnim3D;
    public bool ReescalarSistemadeParticulas;
    public AnimationClip AnimationClip;
    public List<AudioSource> Audios;
    public List<KeyAnim> KeysAnim;
    public float _Volumen;
    private bool _Dirty;
    [SerializeField]
    private bool _Seleccionado;
    public bool _On;
    public bool _Off;
    
    /// <summary>
    /// The flag sets the initial dirty state. KeysAnim stays null here. Dirty checks for that, but
    /// ToXML with no clip, Ejecutar, CopyTo and the other key loops read KeysAnim.Count, so they
    /// rely on FromXML, AnimationClipFromXML or CopyTo having assigned a list.
    /// </summary>
    public AnimationClipPTW(bool dirty)
    {
        this._Dirty = dirty;
        Audios = new List<AudioSource>();
        _Volumen = 1;
        _Seleccionado = false;
        _On = false;
        _Off = false;
        Nombre = "";
        Descripcion = "";
        AnimationClip = null;
        TipoAnimacionAnim3D = TipoAnimacionAnim3D.NO_DEFINIDO;
        KeysAnim = null;
        ReescalarSistemadeParticulas = true;
    }
    /// <summary>
    /// Informacion Volumen
    /// </summary>
    public float Volumen {
        get
        {
            return _Volumen;
        }
        set
        {
            // This is a plain assignment, not an OR. Setting the same volume again clears Dirty,
            // while a new value sets it and marks every key's data dirty.
            Dirty = _Volumen != value;
            _Volumen = value;
            if(Audios != null)
            {
                for (int i = 0; i < Audios.Count; i++)
                {
                    Audios[i].volume = _Volumen;
                }
            }
        }
    }

    /// <summary>
    /// true si no fue actualizada la estructura luego de la ultima vez que se grabó (Save o en este caso es igual a la instancia anterior)
    /// </summary>
    public bool Dirty {
        get {
            return _Dirty;
        }

        // Only a true value spreads down, to each key whose AnimationPTW_Key_Data exists; setting
        // false leaves the keys' flags as they were.
        set {
            _Dirty = value;
            if(_Dirty && KeysAnim != null)
            {
                for (int i = 0; i < KeysAnim.Count; i++)
                {
                    if(KeysAnim[i].AnimationPTW_Key_Data != null)
                    {
                        KeysAnim[i].AnimationPTW_Key_Data.Dirty = true;
                    }
                }
            }
        }
    }

    public bool Seleccionado {
        get {
            return _Seleccionado;
        }

        set {
            
            // As with Volumen, this replaces Dirty, so setting the same value again clears it.
            Dirty= _Seleccionado != value;
            _Seleccionado = value;
        }
    }

    public bool On {
        get {
            return _On;
        }

        set {
            // Unlike Volumen and Seleccionado, On and Off can only raise Dirty here, never clear
            // it.
            Dirty = Dirty || _On != value;
            _On = value;
        }
    }

    public bool Off {
        get {
            return _Off;
        }

        set {
            Dirty = Dirty || _Off != value;
            _Off = value;
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML PtwXml = new PTW_XML();
        // The tags N, D, TA, KeysAnim, V, S, On, Off and Rescalar, wrapped in AnimClip, are the
        // ones FromXML reads back.
        PtwXml.CrearNodo("N", Nombre,true);
        PtwXml.CrearNodo("D", Descripcion,true);
        PtwXml.CrearNodo("TA", (int)TipoAnimacionAnim3D,true);
        PtwXml.XML.Append(AnimationClipToXML(AnimationClip));
        PtwXml.CrearNodo("V", Volumen, true);
        PtwXml.CrearNodo("S", Seleccionado, true);
        PtwXml.CrearNodo("On", On, true);
        PtwXml.CrearNodo("Off", Off, true);
        PtwXml.CrearNodo("Rescalar", ReescalarSistemadeParticulas, true);
        return PtwXml.CrearNodoFinal("AnimClip", PtwXml.XML);
    }

    private StringBuilder AnimationClipToXML(AnimationClip Animacion)
    {
        PTW_XML PtwXml = new PTW_XML();
        // Keys are written only when no AnimationClip is set; with a clip, an empty KeysAnim node
        // is still produced.
        if (Animacion == null)
        {
            StringBuilder Keys = new StringBuilder();
            for (int i = 0; i < KeysAnim.Count; i++)
            {
                Keys.Append(KeysAnim[i].ToXML());
            }
            PtwXml.XML.Append(Keys);
        }

        return PtwXml.CrearNodoFinal("KeysAnim",PtwXml.XML);
    }

    internal void UpdateSizeParticles(float porcentajeSize)
    {
        // Particle sizes are scaled through each key only when ReescalarSistemadeParticulas is
        // set.
        if (ReescalarSistemadeParticulas)
        {
            for (int i = 0, max = KeysAnim.Count; i < max; i++)
            {
                KeysAnim[i].UpdateSizeParticles(porcentajeSize);
            }
        }
    }

    

    public void Ejecutar(bool ObligarEjecutar)
    {
        // The non-short-circuit | evaluates both operands, and either one being true runs the
        // block. Off is not consulted here; On alone chooses between play and undo.
        if(Seleccionado | ObligarEjecutar)
        {
            if (On)
            {
                for (int i = 0; i < Audios.Count; i++)
                {
                    // A failing AudioSource is skipped, so the remaining sources and the keys
                    // still run.
                    try
                    {
                        Audios[i].volume = Volumen;
                    }   
                    catch(Exception err)
                    {

                    }
                }
                for (int i = 0; i < KeysAnim.Count; i++)
                {
                    KeysAnim[i].Ejecutar(this);
                }
                
            }
            else
            {
                
                for (int i = 0; i < KeysAnim.Count; i++)
                {
                    KeysAnim[i].DesEjecutar();
                }
            }
        }        
    }
    /// <summary>
    /// Sets volume and pitch together on every collected source, without touching _Volumen or
    /// Dirty.
    /// </summary>
    public void AudiosVolumen(float volumen, float pitch)
    {
        for (int i = Audios.Count, j = 0; j < i; j++)
        {
            Audios[j].volume = volumen;
            Audios[j].pitch = pitch;

        }
    }
    internal void FromXML(string xml, GameObject GO)
    {
        // Audios is reset first so AnimationClipFromXML can refill it from the keys. The Volumen
        // assignment that follows then reaches those sources and, through Dirty, the loaded keys.
        Audios = new List<AudioSource>();
        PTW_XML PtwXml = new PTW_XML(xml);
        Nombre = PtwXml.Nodo("N", "");
        Descripcion = PtwXml.Nodo("D", "");
        TipoAnimacionAnim3D = (TipoAnimacionAnim3D)PtwXml.ToINT(PtwXml.Nodo("TA", ""));
        AnimationClipFromXML(PtwXml.NodotoStringBuilder("KeysAnim", ""), GO);
        Volumen = PtwXml.Nodo("V", "").ToFloat();
        Seleccionado = PtwXml.Nodo("S", "").toBool();
        On = PtwXml.Nodo("On", "").toBool();
        Off = PtwXml.Nodo("Off", "").toBool();
        // Rescalar is read with the string of 1 passed as an extra argument to Nodo.
        ReescalarSistemadeParticulas = PtwXml.Nodo("Rescalar", "",1.ToString()).toBool();
    }

    internal void CopyTo(ref AnimationClipPTW Target)
    {        
        Target.Nombre = Nombre;
        Target.Descripcion = Descripcion;
        Target.TipoAnimacionAnim3D = TipoAnimacionAnim3D;
        Target.AnimationClip = AnimationClip;
        // The audio list is shared with the target, while the keys are new KeyAnim objects filled
        // by each key's CopyTo.
        Target.Audios = Audios;
        Target.Volumen = _Volumen;
        Target.Audios = Audios;
        Target.KeysAnim = new List<KeyAnim>();
        for (int i=0;i< KeysAnim.Count;i++)
        {
            KeyAnim K = new KeyAnim();
            KeysAnim[i].CopyTo(ref K);            
            Target.KeysAnim.Add(K);
        }
        Target.Volumen = Volumen;
        Target.Seleccionado =Seleccionado;
        Target.On = On;
        Target.Off = Off;
        Target.ReescalarSistemadeParticulas = ReescalarSistemadeParticulas;
    }
    internal void AnimationClipFromXML(StringBuilder xml, GameObject GO)
    {
        PTW_XML PtwXml = new PTW_XML(xml);
        KeysAnim = new List<KeyAnim>();
        // The first KeyAnim node is read before the loop and the next one at its end; reading
        // stops once PtwXml reports EOF.
        var KeyAnimXml = PtwXml.Nodo("KeyAnim", "");
        while (!
            PtwXml.EOF) {
            var key = new KeyAnim(GO);
            // A key whose FromXML returns false is dropped, and its audio sources are not
            // collected.
            if (key.FromXML(KeyAnimXml, GO))
            {
                if (key.AnimationPTW_Key_Data != null) { 
                    if(key.AnimationPTW_Key_Data.Audios != null) { 
                        if(key.AnimationPTW_Key_Data.Audios.Length > 0) { 
                            for (int i = 0; i < key.AnimationPTW_Key_Data.Audios.Length; i++)
                            {
                                // ADDAudioSource appends a source only when Find returns null for
                                // it, so keys sharing a source add it once.
                                this.ADDAudioSource(key.AnimationPTW_Key_Data.Audios[i]);
                            }
                        }
                    }
                }
                KeysAnim.Add(key);
            }
            KeyAnimXml = PtwXml.Nodo("KeyAnim", "");
        }        
    }

    public void ADDAudioSource(AudioSource Audio)
    {
        if (Audios.Find((AudioSource e)=>e==Audio) == null)
        {
            Audios.Add(Audio);
        }
    }

    public void DesEjecutar()
    {
        for (int i = 0; i < KeysAnim.Count; i++)
        {
            KeysAnim[i].DesEjecutar();
        }
    }

    public void SetKeyAnim(KeyAnim KeyAnim)
    {
        // A key matches on Path, PropertyName and TipoKey together. The first match is replaced,
        // and a key with no match is not added.
        int index = KeysAnim.FindIndex(delegate (KeyAnim e){ return e.Path== KeyAnim.Path && e.PropertyName==KeyAnim.PropertyName && e.TipoKey== KeyAnim.TipoKey; });
        if (index != -1)
        {
            KeysAnim[index] = KeyAnim;
        }
    }

    internal void SetDirtytrue()
    {
        // Marks every key's data dirty without changing this entry's own Dirty flag.
        for (int i = 0; i < KeysAnim.Count; i++)
        {
            KeysAnim[i].AnimationPTW_Key_Data.Dirty = true;
        }
    }
}
