/*
 * Holds a scene montage: a list of KeyMontaje cuts over a Duracion in seconds, plus tracks, and
 * reads and writes both as XML. AddKey keeps the keys sorted by inicio, and each key's Final is
 * taken from the next key's inicio, or 1 for the last, so the cuts fill the range from the first
 * key to 1. Edits follow a fixed order: PreAddRemovePasteOrChangeKey stores each key's length in
 * duracion0, the list changes, then PostAddRemoveOrChangeKey recomputes Final and rescales fade
 * fractions from old to new lengths. Update takes a montage fraction, picks the active key with
 * DameKey and lets it drive fade and camera. Edits set dirty and ClearDirty resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PorralCore;
using UnityEngine;

public class MontajeEscena : IComparable
{
    public bool dirty = true;
    public long MontajeID;
    public string Nombre = "New Scene Cut";

    /// <summary>
    /// Sort key used by CompareTo.
    /// </summary>
    public int Orden;
    float _duracion = 6;

    public float Duracion
    {
        get { return _duracion; }
        set
        {
            // Keys are rescaled while _duracion still holds the old value, because
            // UpdateNuevaDuracion needs both; assigning _duracion first would give it the new
            // value twice.
            if (_duracion != value)
            {
                for (int i = 0, c = Keys.Count; i < c; i++)
                {
                    Keys[i].UpdateNuevaDuracion(_duracion, value);
                }
            }

            _duracion = value;
        }
    }

    /// <summary>
    /// Sorted by inicio by AddKey; several methods treat index 0 as the first cut.
    /// </summary>
    List<KeyMontaje> Keys = new List<KeyMontaje>();
    public List<TrackPTW> Tracks = new List<TrackPTW>();
    internal float SpeedGeneral = 1;

    public string SpeedGeneralText
    {
        get
        {
            if (SpeedGeneral >= 0)
                return "x" + SpeedGeneral.ToString("0.00");
            else
                return "x1/" + (-SpeedGeneral).ToString("0.00");
        }
    }


    public int KeysCount
    {
        get
        {
            if (Keys == null)
                return 0;
            else
                return Keys.Count;
        }
    }

    /// <summary>
    /// A new montage starts with a single key at 0 that uses Camara1's asset.
    /// </summary>
    public MontajeEscena()
    {
        KeyMontaje Key = new KeyMontaje(this);
        Key.Init(this, 0f,0f ,helperPTW.Camara1.Asset.IDAsset);
        AddKey(Key);
    }

    public StringBuilder Tracks_ToXML()
    {
        PTW_XML XML = new PTW_XML();
        for (int i = 0; i < Tracks.Count; i++)
        {
            XML.CrearNodo("", Tracks[i].ToXML());
        }

        return XML.XML;
    }

    internal void PonerDirty()
    {
        dirty = true;
    }

    internal void DelKey(KeyMontaje keyMontaje)
    {
        dirty = true;
        // -1 marks that the deleted key was not the first.
        float inicioAnterior = -1;
        // A key is only removed when at least two exist, so the last remaining key cannot be
        // deleted.
        if (Keys != null && Keys.Count > 1)
        {
            PreAddRemovePasteOrChangeKey();
            if (Keys[0] == keyMontaje)
                inicioAnterior = Keys[0].inicio;
            Keys.Remove(keyMontaje);
            // If the first key was removed, the new first key takes over its start, so the montage
            // still begins there.
            if (inicioAnterior != -1)
                Keys[0].inicio = inicioAnterior;
        }

        PostAddRemoveOrChangeKey();
    }

    internal void ClearMontaje()
    {
        dirty = true;
        KeyMontaje K0 = new KeyMontaje(this);
        // Keeps the first key as an XML round-trip copy; Final is not serialized, so the copy
        // keeps its default of 1 and spans to the end.
        K0.FromXML(Keys[0].ToXML());
        Keys.Clear();
        Keys.Add(K0);
    }

    internal void ClearMontajeFrom(KeyMontaje key)
    {
        if (Keys.Count <= 1)
            return;
        int idx = Keys.FindIndex(e => e == key);
        if (idx != -1)
        {
            dirty = true;
            // The first key is kept: clearing from index 0 removes everything from index 1 on.
            if(idx == 0)
                idx ++;
            Keys.RemoveRange(idx, Keys.Count - idx);
        }
    }

    internal int DameIndex(KeyMontaje keyMontaje)
    {
        return Keys.FindIndex(e => e == keyMontaje);
    }

    public void FromXML(string xml)
    {
        // Keys are cleared before Duracion is set below, so the setter rescales nothing and the
        // loaded fractions stay as written.
        Keys.Clear();
        PTW_XML XML = new PTW_XML(xml);
        MontajeID = helperPTW.ToLong(XML.Nodo("Id"));
        Orden = helperPTW.ToINT(XML.Nodo("Orden"));
        Nombre = XML.Nodo("Name--T", "", "");
        Duracion = XML.Nodo("T", "", "6").ToFloat();
        Keys_FromXML(XML.NodotoStringBuilder("KeysCuts"));
        Tracks_FromXML(XML.NodotoStringBuilder("Tracks", "", ""));
        SpeedGeneral = XML.Nodo("SG", "", "1").ToFloat();
    }

    public void Keys_FromXML(StringBuilder xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        StringBuilder xmlT = XML.NodotoStringBuilder("KeyCut");
        // The first KeyCut is read before the loop and each pass reads the next, until the reader
        // reaches its end.
        while (!XML.EOF)
        {
            KeyMontaje T = new KeyMontaje(this);
            T.FromXML(xmlT);
            Keys.Add(T);
            xmlT = XML.NodotoStringBuilder("KeyCut");
        }
    }

    public void Tracks_FromXML(StringBuilder XML1)
    {
        // An empty string means there was no Tracks node, and the existing Tracks are kept.
        if (XML1.ToString() == "")
            return;
        PTW_XML XML = new PTW_XML(XML1);
        Tracks.Clear();
        while (!XML.EOF)
        {
            TrackPTW T = new TrackPTW(0, 0, null);
            StringBuilder xmlT = XML.NodotoStringBuilder("Track", "", "");
            if (xmlT.ToString() != "")
            {
                T.FromXML(xmlT);
                Tracks.Add(T);
            }
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("Id", MontajeID);
        XML.CrearNodo("Orden", Orden);
        XML.CrearNodo("Name--T", Nombre);
        XML.CrearNodo("T", Duracion);
        // The KeysCuts, Tracks and SG nodes must match the names FromXML reads.
        XML.XML.Append(Keys_ToXML());
        XML.XML.Append(XML.CrearNodo("Tracks", Tracks_ToXML(), false));
        XML.CrearNodo("SG", SpeedGeneral);

        return XML.CrearNodoFinal("MontajeEscena", XML.XML);
    }

    public void ClearDirty()
    {
        dirty = false;
    }

    public StringBuilder Keys_ToXML()
    {
        PTW_XML XML = new PTW_XML();
        StringBuilder XMLKeys = new StringBuilder("");
        for (int i = 0; i < Keys.Count; i++)
        {
            XMLKeys.Append(Keys[i].ToXML());
        }

        return XML.CrearNodoFinal("KeysCuts", XMLKeys);
    }

    public void AddKey(KeyMontaje Key)
    {
        //Nuevo montaje o removed o cambio de orden....todos los pasos desde cero
        dirty = true;
        PreAddRemovePasteOrChangeKey();
        // A key at the same inicio is overwritten in place from an XML copy instead of being added
        // a second time.
        KeyMontaje Key1 = Keys.Find(e => e.inicio == Key.inicio);

        if (Key1 != null)
            Key1.FromXML(Key.ToXML());
        else

            Keys.Add(Key);

        //Ordeno las KEYS
        Keys.Sort();
        //actualizo los finales
        //calculo la duration0 de la key a añadir
        float inicioOld = Key.inicio;
        // DameKey marks the key at this start as active and sets its Final from its neighbour.
        KeyMontaje KeyOld = DameKey(Key.inicio);
        // Setting duracion0 to the current length gives the new key the same old and new length
        // when PostAddRemoveOrChangeKey rescales its fades.
        Key.duracion0 = Key.duracion;
        // Applies the fade and switches the camera for the key's own start position.
        Key.Update(inicioOld);
        PostAddRemoveOrChangeKey();
    }

    public void PostAddRemoveOrChangeKey()
    {
        for (int i = Keys.Count, L = 0; L < i; L++)
        {
            // Each UpdateFinal call goes through DameKey, which also moves the Activa flag, so
            // after the loop the last key processed is the active one.
            UpdateFinal(Keys[L]);
            // The fade-in fraction is rescaled from the old length to the new; the fade-out is
            // rescaled on its tail 1 - FadeOut and turned back into a start fraction.
            Keys[L].FadeIn = Keys[L].FadeIn.CambiarBasePorcentual(Keys[L].duracion0, Keys[L].duracion); // Duracion fade in
            Keys[L].FadeOut = 1 - (1 - Keys[L].FadeOut).CambiarBasePorcentual(Keys[L].duracion0, Keys[L].duracion); // Duracion fade out
        }
    }

    public void PreAddRemovePasteOrChangeKey()
    {
        //Nuevo montaje o removed o cambio de orden....todos los pasos desde cero
        for (int i = Keys.Count, L = 0; L < i; L++)
        {
            Keys[L].duracion0 = Keys[L].duracion;
        }
    }

    public KeyMontaje DameKey(float porcentaje)
    {
        for (int i = 0; i < Keys.Count; i++)
        {
            Keys[i].Activa = false;
        }

        // Finds the last key starting at or before the position: with keys at 0, 0.3 and 0.7, a
        // position of 0.5 gives index 1 and its Final becomes 0.7. A position before the first key
        // returns null.
        int idx = Keys.FindLastIndex(e => e.inicio <= porcentaje);

        if (idx != -1)
        {
            Keys[idx].Activa = true;
            helperPTW.KeyMontajeActiva = Keys[idx];
            if (idx != Keys.Count - 1)
                Keys[idx].Final = Keys[idx + 1].inicio;
            else
                Keys[idx].Final = 1f;

            return Keys[idx];
        }
        else
            return null;
    }

    public void UpdateFinal(KeyMontaje key)
    {
        KeyMontaje Key = DameKey(key.inicio);
    }

    public KeyMontaje DameKey(int index)
    {
        // An empty list first gets a default key on Camara1, so index 0 is then always valid.
        if (Keys.Count == 0)
        {
            //Angulos iniciales, obtener de Camara1 (la camara1 siempre existe)
            KeyMontaje Key0 = new KeyMontaje(this);
            Key0.Init(this, 0f,0f ,helperPTW.Camara1.Asset.IDAsset);
            AddKey(Key0);
        }

        if (index != -1 && index < Keys.Count)
        {
            return Keys[index];
        }
        else
            return null;
    }

    public int CompareTo(object obj)
    {
        MontajeEscena SS = obj as MontajeEscena;

        // Montages sort by Orden in ascending order.
        if (SS.Orden < Orden)
            return 1;
        else if (SS.Orden > Orden)
            return -1;
        else
            return 0;
    }

    internal float Update(float porcentaje)
    {
        KeyMontaje Keyactiva = DameKey(porcentaje);
        if (Keyactiva != null)
        {
            return Keyactiva.Update(porcentaje);
        }

        // With no key active, the path offset is 0.
        return 0f;
    }

    internal void Dispose()
    {
        //elimino todos los tracks
        Tracks.Clear();
        helperPTW.EditTrakerPTWController.Dispose();
    }

    internal void BorrarCamara(CinemachinePTW camara)
    {
        //Borro las Keys Camara asociadas
        float inicioPrimera = Keys.Count > 0 ? Keys[0].inicio : 0f;
        // After a removal, i is decremented so the element that moved into slot i is still
        // checked.
        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].VCam == camara)
            {
                Keys.Remove(Keys[i]);
                i--;
            }
        }

        // If every key was removed, DameKey(0) recreates a default key; otherwise the new first
        // key keeps the old first start.
        if (Keys.Count == 0)
            DameKey(0);
        else
            Keys[0].inicio = inicioPrimera;

        UpdateFinales();
    }

    public void UpdateFinales()
    {
        for (int i = Keys.Count, L = 0; L < i; L++)
        {
            if (L != Keys.Count - 1)
                Keys[L].Final = Keys[L + 1].inicio;
            else
                Keys[L].Final = 1f;
        }
    }

    internal void Track_Del(TrackPTW track)
    {
        Tracks.Remove(track);
        // The track is taken out of the list first and then disposed.
        track.Dispose();
    }

    internal void Track_Add(TrackPTW track)
    {
        dirty = true;
        Tracks.AddIfnoExist(track);
    }
}
