/*
 * Serializable value type for one animated property key. It holds the target path, component type
 * name, property name, string value, resolved GameObject, key kind and kind-specific data.
 * CalcularTipoKey inspects the target to pick the kind and builds the matching data. ToXML and
 * FromXML round-trip through PTW_XML. Ejecutar applies the stored value by reflection through
 * ReflexionScriptsPTW, and DesEjecutar switches an enabled or active flag back off. Being a
 * struct, changes made by its methods land only on the copy they are called on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PorralCore;

[Serializable]
public struct KeyAnim
{
    public string Path;
    public string Type;
    public string PropertyName;
    public string Value;
    public GameObject GO;
    public TipoKeyAnimationClipPTW TipoKey;
    public AnimationMIMENIX_Key_Data AnimationPTW_Key_Data;
    /// <summary>
    /// The kind defaults to PropiedadAudio, but the data is created as the base class rather than a
    /// Propiedad_KeyData.
    /// </summary>
    public KeyAnim(GameObject GO)
    {
        Path = "";
        Type = "";
        PropertyName = "";
        Value = "";
        this.GO = GO;
        TipoKey = TipoKeyAnimationClipPTW.PropiedadAudio;
        AnimationPTW_Key_Data =new AnimationMIMENIX_Key_Data(TipoKey);
    }
    /// <summary>
    /// GO is copied by reference. The data object is replaced by a new instance of the class
    /// matching TipoKey and then filled by the source's CopyTo, so the target gets its own data.
    /// Unlisted kinds get base data marked Enabled, and null source data gives null target data.
    /// </summary>
    public void CopyTo(ref KeyAnim Target)
    {
        Target.Path = Path;
        Target.Type = Type;
        Target.PropertyName = PropertyName;
        Target.Value = Value;
        Target.GO = GO;
        Target.TipoKey = TipoKey;
        if (AnimationPTW_Key_Data != null)
        {
            switch (TipoKey)
            {
                case TipoKeyAnimationClipPTW.Enabled:
                    Target.AnimationPTW_Key_Data = new AnimationMIMENIX_Key_Data(TipoKeyAnimationClipPTW.Enabled);
                    break;
                case TipoKeyAnimationClipPTW.PropiedadAudio:
                    Target.AnimationPTW_Key_Data = new Propiedad_KeyData(TipoKeyAnimationClipPTW.PropiedadAudio);
                    break;
                case TipoKeyAnimationClipPTW.HumoLibre:
                    Target.AnimationPTW_Key_Data = new Humo_KeyData(TipoKeyAnimationClipPTW.HumoLibre);
                    break;
                default:
                    Target.AnimationPTW_Key_Data = new AnimationMIMENIX_Key_Data(TipoKeyAnimationClipPTW.Enabled);
                    break;
            }
            AnimationPTW_Key_Data.CopyTo(ref Target.AnimationPTW_Key_Data, TipoKey);
        }
        else
        {
            Target.AnimationPTW_Key_Data = null;
        }
    }
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("P", Path);
        XML.CrearNodo("T", Type);
        XML.CrearNodo("Pn", PropertyName);
        XML.CrearNodo("V", Value);
        // CalcularTipoKey overwrites TipoKey and the data from PropertyName and the target object.
        // The previous data is put back when its kind matches the new one, which keeps edited
        // settings.
        var datosAnteriores = AnimationPTW_Key_Data;
        CalcularTipoKey(PropertyName);
        if (datosAnteriores != null && AnimationPTW_Key_Data != null && datosAnteriores.TipoKeyAnimationClipPTW == AnimationPTW_Key_Data.TipoKeyAnimationClipPTW)
            AnimationPTW_Key_Data = datosAnteriores;
        // The kind is written as its integer value.
        XML.CrearNodo("TipoKEY", (int)this.TipoKey);
        if (this.AnimationPTW_Key_Data != null)
            XML.XML.Append(AnimationPTW_Key_Data.ToXML(this.TipoKey));
        else
        {
            AnimationPTW_Key_Data = null;
        }
        return XML.CrearNodoFinal("KeyAnim", XML.XML);
    }
    public bool FromXML(string xml, GameObject GO)
    {
        try
        {
            PTW_XML xmlx = new PTW_XML(xml);
            this.Path = xmlx.Nodo("P", "", "");
            this.Type = xmlx.Nodo("T", "");
            this.PropertyName = xmlx.Nodo("Pn", "");
            this.Value = xmlx.Nodo("V", "");
            // An empty path targets the root object passed in. Otherwise Transform.Find resolves
            // the path, and a missing child makes the .gameObject access throw, which the catch
            // turns into false.
            if (this.Path != "")
                this.GO = GO.transform.Find(Path).gameObject;
            else
                this.GO = GO;

            CalcularTipoKey(this.PropertyName);
            // The kind stored in the XML overrides the kind just calculated. For Enabled and audio
            // keys, the data built by CalcularTipoKey stays in place.
            TipoKey = (TipoKeyAnimationClipPTW)xmlx.Nodo("TipoKEY", "").ToINT();

            switch (TipoKey)
            {
                case TipoKeyAnimationClipPTW.HumoLibre:
                    Humo_KeyData Humo_keyData = 
                        new Humo_KeyData(TipoKeyAnimationClipPTW.HumoLibre);
                    // HumoLibre data is rebuilt from the AKD node, not from the scene object.
                    Humo_keyData.FromXML(
                        xmlx.NodotoStringBuilder("AKD", ""));
                    this.AnimationPTW_Key_Data = Humo_keyData;
                    break;
                case TipoKeyAnimationClipPTW.Enabled:
                    break;
                case TipoKeyAnimationClipPTW.PropiedadAudio:
                    break;
                default:
                    // ToXML is called here only for its side effect of recalculating the kind and
                    // data; its string result is not kept.
                    this.ToXML();
                    break;
            }

            return true;
        }
        catch (Exception)
        {

            // Any exception returns false and can leave the fields partly set.
            return false;
        }
    }
    public bool Ejecutar(AnimationClipPTW AnimationClipPTW)
    {
        // Runs when the target exists and either this is an Enabled key without data, or its data
        // is marked Dirty. GO is tested with Unity's object truth test, so destroyed objects count
        // as missing.
        if (GO && AnimationPTW_Key_Data==null && TipoKey == TipoKeyAnimationClipPTW.Enabled
             || GO && AnimationPTW_Key_Data != null && AnimationPTW_Key_Data.Dirty)
        {

            switch (TipoKey)
            {
                case TipoKeyAnimationClipPTW.PropiedadAudio:
                    // Clearing Dirty means each change is applied only once.
                    AnimationPTW_Key_Data.Dirty = false;
                    Propiedad_KeyData Propiedad_KeyData = (Propiedad_KeyData)AnimationPTW_Key_Data;
                    break;

                case TipoKeyAnimationClipPTW.HumoLibre:
                    AnimationPTW_Key_Data.Dirty = false;
                    HumoLibre humoLibre = GO.GetComponentInChildren<HumoLibre>(true);
                    Humo_KeyData humo_KeyData = (Humo_KeyData)AnimationPTW_Key_Data;
                    // Smoke settings are copied from the key data, and the volume from the clip.
                    humoLibre.Instancias = humo_KeyData.Instancias;
                    humoLibre.Color = humo_KeyData.Color;
                    humoLibre.Gravedad = humo_KeyData.Gravedad;
                    humoLibre.Size = humo_KeyData.Size;
                    humoLibre.Volumen = AnimationClipPTW.Volumen;
                    break;
                default:
                    break;

                case TipoKeyAnimationClipPTW.Enabled:
                    
                    break;
            }
            // The stored property value is written for every kind that passed the check above.
            ReflexionScriptsPTW.SetVariable(GO, Type, PropertyName, Value);
           
            return true;
        }
        return false;
    }
    /// <summary>
    /// Only the first dot-separated segment of PropertyName decides the branch. For example,
    /// "m_IsActive" takes the enabled branch, while "m_LocalPosition.x" takes the audio branch with
    /// every AudioSource under GO.
    /// </summary>
    public void CalcularTipoKey(string PropertyName)
    {
        string[] Splits = PropertyName.Split(".".ToCharArray());
        if (Splits[0] == "m_Enabled" || Splits[0] == "m_IsActive")
        {
            TipoKey = TipoKeyAnimationClipPTW.Enabled;
            HumoLibre humoLibre = GO.GetComponentInChildren<HumoLibre>(true);
            // HumoLibre is chosen only when the component sits on GO itself, not on a child.
            if (humoLibre != null && humoLibre.gameObject == GO)
            {
                Humo_KeyData humo_KeyData = new Humo_KeyData(TipoKeyAnimationClipPTW.HumoLibre);
                humo_KeyData.Instancias = humoLibre.Instancias;
                humo_KeyData.Color = humoLibre.Color;
                humo_KeyData.Gravedad = humoLibre.Gravedad;
                humo_KeyData.Size = humoLibre.Size;
                AnimationPTW_Key_Data = humo_KeyData;
                humo_KeyData.Audios = humoLibre.Audios;
                humo_KeyData.TieneAudios = humoLibre.TieneAudios();
                TipoKey = TipoKeyAnimationClipPTW.HumoLibre;
                return;
            }

            var lstAudios = new List<AudioSource>();
            var lstTodosBalas = GO.GetComponentsInChildren<Balas_Controller>(true);
            for (int i = 0; i < lstTodosBalas.Length; i++)
            {
                // Awake is called on each Balas_Controller before its Audios list is read.
                lstTodosBalas[i].Awake();
                for (int j = 0; j < lstTodosBalas[i].Audios.Count; j++)
                {
                    lstAudios.AddIfnoExist(lstTodosBalas[i].Audios[j]);
                }
            }
            var Animaciones = GO.GetComponentsInChildren<PTWTweenAnimation>(true);
            AudioSource[] AudiosAnimaciones = null;
            if (Animaciones.Length != 0)
            {

                for (int j = 0; j < Animaciones.Length; j++)
                {
                    lstAudios.AddRange(Animaciones[j].Audios);
                }
                for (int j = 0; j < lstAudios.Count; j++)
                {
                    // The index steps back after RemoveAt, so the element that shifts into place
                    // is still checked.
                    if (lstAudios[j] == null)
                    {
                        lstAudios.RemoveAt(j);
                        j--;
                    }
                }
            }
            var Audios = GO.GetComponentsInChildren<AudioSource>(true);
            for (int j = 0; j < Audios.Length; j++)
            {
                lstAudios.AddIfnoExist(Audios[j]);
            }
            AudiosAnimaciones = lstAudios.ToArray(); 
            if (AudiosAnimaciones == null || AudiosAnimaciones.Length == 0)
                AudiosAnimaciones = GO.GetComponentsInChildren<AudioSource>(true);
            // When no audio is found, the kind stays Enabled and the existing data is left
            // untouched.
            if (AudiosAnimaciones.Length != 0)
            {
                Propiedad_KeyData Propiedad_keyData = new Propiedad_KeyData(TipoKeyAnimationClipPTW.PropiedadAudio);
                TipoKey = TipoKeyAnimationClipPTW.PropiedadAudio;
                Propiedad_keyData.Audios = AudiosAnimaciones;
                Propiedad_keyData.TieneAudios = Propiedad_keyData.Audios.Length != 0;
                AnimationPTW_Key_Data = Propiedad_keyData;
                return;
            }
        }
        else
        {
            Propiedad_KeyData Propiedad_keyData = new Propiedad_KeyData(TipoKeyAnimationClipPTW.PropiedadAudio);
            TipoKey = TipoKeyAnimationClipPTW.PropiedadAudio;

            Propiedad_keyData.Audios = GO.GetComponentsInChildren<AudioSource>(true);
            Propiedad_keyData.TieneAudios = Propiedad_keyData.Audios.Length != 0;
            AnimationPTW_Key_Data = Propiedad_keyData;
        }

    }
    public void AddAudio(List<AudioSource> Lista, AudioSource item)
    {
        // Unity objects compare with ==, so the item is added only when no equal entry is already
        // present.
        if (Lista.Find(e => e == item) == null)
        {
            Lista.Add(item);
        }
    }

    public void DesEjecutar()
    {
        if (GO)
        {
            string[] Splits = PropertyName.Split(".".ToCharArray());
            if (Splits[0] == "m_Enabled" || Splits[0] == "m_IsActive")
            {
                // Only enabled or active keys whose stored value is exactly "1" are switched to
                // "0". Every other key is left as it is.
                if (Value == "1")
                    ReflexionScriptsPTW.SetVariable(GO, Type, PropertyName, "0");
            }
        }
    }

    internal void UpdateSizeParticles(float porcentajeSize)
    {
        var Balas = GO.GetComponentInChildren<Balas_Controller>();
        if (Balas != null)
        {
            List<Balas_Controller> lstTodosBalas = new List<Balas_Controller>();
            // The first Balas_Controller found gets UpdateSizeParticles once per anchor. For
            // example, three anchors mean three calls with the same percentage.
            for (int i = Balas.AnclajesBala.Count, j = 0; j < i; j++)
            {
                Balas.UpdateSizeParticles(porcentajeSize);
            }
        }
    }
}
