/*
 * Holds the songs of a presentation. Each CancionPTW keeps an AudioClip plus the data needed to
 * save, find and reload it, and BancoCancionesPTW keeps them in a list matched on NombreInterno.
 * XML written by ToXML carries only metadata, so after FromXML every Clip is null until
 * DescargarCancion fills it from the local cache or the server. Songs added from a file keep their
 * bytes in fichero until MandarCancion uploads them and stores them in the cache. Referenciados
 * decides whether a song is saved or listed for removal.
 */
using PorralCore;
using RuntimeAudioClipLoader;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// This object keeps per AudioClip data so it can be loaded from cache
/// </summary>
[Serializable]
public class CancionPTW
{
    public bool stream;
    public TipoCancion TipoCancion;
    public long ID;
    public string NombrePublico = "";
    public string NombreInterno = "";
    public AudioClip Clip;
    /// <summary>
    /// Raw file bytes are kept here only until a successful upload clears them; null means there is
    /// nothing left to send.
    /// </summary>
    internal byte[] fichero;
    public int lengthSamples = 1;
    public int channels = 2;
    public int frequency = 44000;
    /// <summary>
    /// Both properties go through Clip and throw while it is null, as it is after FromXML.
    /// </summary>
    public string name { get { return Clip.name; } set { Clip.name = value; } }
    public float length { get { return Clip.length; } }
    public Texture2D[] texture;
    /// <summary>
    /// This is true once a texture array is set, even an empty one.
    /// </summary>
    public bool CreadasTexturas
    {
        get { return texture != null; }
    }
    /// <summary>
    /// Holds the names of whatever uses this song; ToXML skips the song while the list is empty.
    /// </summary>
    public List<string> Referenciados=new List<string>();
    public CancionPTW(AudioClip clip)
    {
        init(clip);
    }
    /// <summary>
    /// Copies the sample count, channels and frequency from the clip. It keeps an existing public
    /// name and a nonzero ID, but always takes the internal name from clip.name.
    /// </summary>
    public void init(AudioClip clip)
    {
        Clip = clip;
        if (NombrePublico == "") NombrePublico = clip.name;
        // An ID of 0 means unassigned, so a fresh numeric key is taken from KeyID.
        if (ID == 0) ID = KeyID.DameKeyNumerica();
        NombreInterno = clip.name;
        lengthSamples = clip.samples;
        channels = clip.channels;
        frequency = clip.frequency;
    }
    public CancionPTW() { }
    /// <summary>
    /// Reads the same node names that ToXML writes, and an empty string leaves the object
    /// untouched. Missing numeric nodes fall back to 0 and stream falls back to false.
    /// </summary>
    public void FromXML(StringBuilder XML1)
    {
        if (XML1.ToString() == "") return;
        PTW_XML Helper = new PTW_XML(XML1);
        NombrePublico = Helper.Nodo("N--T", "", "", true);

        NombreInterno = Helper.Nodo("NI--T", "", "", true);
        lengthSamples = Helper.Nodo("lengthSamples", "", "0", true).ToINT();
        channels = Helper.Nodo("channels", "", "0", true).ToINT();
        frequency = Helper.Nodo("frequency", "", "0", true).ToINT();
        stream = Helper.Nodo("stream", "", "false", true).toBool();
        TipoCancion = (TipoCancion)Helper.Nodo("TipoCancion", "", "0", true).ToINT();
        ID = Helper.Nodo("ID", "", "0", true).ToLong();
        // A stored ID of 0 gets a fresh key, as in init.
        if (ID==0) ID=  KeyID.DameKeyNumerica();
        // Audio is not part of the XML, so Clip stays null until it is downloaded.
        Clip = null;
    }
    /// <summary>
    /// With no references the song is left out: its NombreInterno goes into the given list and an
    /// empty StringBuilder is returned, which the bank's ToXML appends as nothing.
    /// </summary>
    public StringBuilder ToXML(List<string> ElementosMultimierdaParaEliminar)
    {
        if (Referenciados.Count == 0)
        {
            ElementosMultimierdaParaEliminar.Add(NombreInterno);
            return new StringBuilder("");
        }
        PTW_XML Helper = new PTW_XML();
        Helper.CrearNodo("N--T", NombrePublico, true);
        Helper.CrearNodo("NI--T", NombreInterno, true);
        Helper.CrearNodo("lengthSamples", lengthSamples, true);
        Helper.CrearNodo("channels", channels, true);
        Helper.CrearNodo("frequency", frequency, true);
        Helper.CrearNodo("stream", stream, true);
        Helper.CrearNodo("TipoCancion", (int)TipoCancion, true);
        Helper.CrearNodo("ID", ID, true);
        return Helper.CrearNodoFinal("Cancion", Helper.XML);
    }
    public void AddCancion(AudioClip Clip)
    {
        init(Clip);
    }
    public void AddReferenciado(string nombre)
    {
        Referenciados.AddIfnoExist(nombre);
    }
    public void RemoveReferenciado(string nombre)
    {
        Referenciados.Remove(nombre);
    }
    /// <summary>
    /// Frees the clip's audio data, destroys the clip, then destroys each texture. Each texture has
    /// its own try so that one failure does not stop the rest, and the outer catch swallows
    /// everything else, so Dispose never throws.
    /// </summary>
    internal void Dispose()
    {
        try
        {

            if (Clip!=null) Clip.UnloadAudioData();
            GameObject.Destroy(Clip);
            for (int i = 0; i < texture.Length; i++)
            {
                try
                {
                    GameObject.DestroyImmediate(texture[i]);
                    // Blocks until pending finalizers have run, once per texture.
                    GC.WaitForPendingFinalizers();
                }
                catch (Exception)
                {

                }
            }

        }
        catch (Exception )
        {

        }
    }
}
[Serializable]
public class BancoCancionesPTW
{
    /// <summary>
    /// Coroutine that loads song i and yields nothing when i is out of range. It looks in the cache
    /// under mm/user/six first and downloads on a miss. It then decodes the bytes with
    /// RuntimeAudioClipLoader's Manager and yields each frame until the clip is no longer Loading,
    /// then names the clip and sets it on the song. Progreso3 shows download progress and is reset
    /// for the processing phase.
    /// </summary>
    public IEnumerator<float> DescargarCancion(int i, ProgresoPTW Progreso3)
    {
        if (i < _Canciones.Count)
        {
            Progreso3.Init("Download Audio", 1, TipoBarraProgreso.porcentaje);
            Progreso3.value = 0;
            yield return 0;
            string SubdirectorioCache = "mm/" + Ologin.RecienteItem_Data.IDusuario + "/" + Ologin.RecienteItem_Data.IDSix1;
            byte[] www2 = HelperCache.CargarSonidoCache(_Canciones[i].NombreInterno, SubdirectorioCache);
            // The URL is built even on a cache hit, because the format check below reads it.
            string url = HelperCache.ServidorURL + "/SIX/presentaciones/" + Ologin.RecienteItem_Data.IDusuario + "/Sixs/" + Ologin.RecienteItem_Data.IDSix1 + "/" + HelperCache.DirectorioMultimierda() + "/" + _Canciones[i].NombreInterno;
            MemoryStream LAAudio = null;
            // Only a cache miss touches the network, and successfully downloaded bytes are written
            // to the cache for next time.
            if (www2 == null)   //No existe en el disco, en cache
            {
                WWW www = new WWW(url);
                // The loop waits until the request is done; the bytes are cached only when there is
                // no error.
                while (!www.isDone)
                {
                    Progreso3.value = www.progress;
                    yield return 0;
                }
                LAAudio = new MemoryStream(www.bytes);
                if (string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0)
                    HelperCache.GuardarSonidoenCache(www.bytes, _Canciones[i].NombreInterno, SubdirectorioCache);
            }
            else  //Si existe en cache
            {
                LAAudio = new MemoryStream(www2);
            }
            // Unknown formats are treated as WAV.
            AudioFormat Test = Manager.GetAudioFormat(url);
            if (Test == AudioFormat.FormatNotKnown) Test = AudioFormat.WAV;
            AudioClip Clip = Manager.Load(LAAudio,Test, url, false, false, true);
            Progreso3.Init("Procesiong Audio... wait", 1, TipoBarraProgreso.porcentaje);
            Progreso3.value = 0;
            yield return 0;
            while (Manager.GetAudioClipLoadState(Clip) == AudioDataLoadState.Loading)
                yield return 0;
            // Naming the clip with NombreInterno keeps DelCancion(AudioClip) working, since it
            // matches on clip.name.
            Clip.name = _Canciones[i].NombreInterno;
            _Canciones[i].Clip = Clip;
        }
    }
    /// <summary>
    /// The list is marked for Unity serialization while staying private, and Canciones exposes this
    /// same list, not a copy.
    /// </summary>
    [SerializeField]
    private List<CancionPTW> _Canciones = new List<CancionPTW>();
    public List<CancionPTW> Canciones
    {
        get
        {
            return _Canciones;
        }
    }
    /// <summary>
    /// FindAll returns a new list, so changing it does not change the bank.
    /// </summary>
    public List<CancionPTW> DameCancionesTipo(TipoCancion TipoCancion)
    {
        return _Canciones.FindAll(e => e.TipoCancion == TipoCancion);
    }
    public int Count
    {
        get
        {
            return _Canciones.Count;
        }
    }
    public void AddCancion(int Index, AudioClip Clip)
    {
        _Canciones[Index].AddCancion(Clip);
    }
    /// <summary>
    /// Matches on NombreInterno: a song whose internal name already exists replaces the old entry
    /// in place and keeps its index; otherwise it is appended.
    /// </summary>
    public void AddCancion(CancionPTW Cancion)
    {
        int index = _Canciones.FindIndex(e => e.NombreInterno == Cancion.NombreInterno);
        if (index == -1)
        {
            _Canciones.Add(Cancion);
        }
        else
        {
            _Canciones[index] = Cancion;
        }
    }
    /// <summary>
    /// Clips with an empty name are ignored. The public name set by the constructor is replaced
    /// with the file name, and the bytes are kept for MandarCancion.
    /// </summary>
    public void AddCancion(AudioClip Clip, byte[] fichero, string NombreFichero)
    {
        if (Clip.name == "")
            return;
        CancionPTW Nueva = new CancionPTW(Clip);
        Nueva.fichero = fichero;
        Nueva.NombrePublico = NombreFichero;
        AddCancion(Nueva);
    }
    public AudioClip DameCancion(int Index)
    {
        return _Canciones[Index].Clip;
    }
    /// <summary>
    /// Returns null when no song has this ID.
    /// </summary>
    public CancionPTW DameCancion(long ID)
    {
        CancionPTW Salida =_Canciones.Find(e => e.ID == ID);
        if (Salida == null) { return null; };
        return Salida;
    }
    public CancionPTW DameCancion(string NombreInterno)
    {
        return _Canciones.Find(e => e.NombreInterno == NombreInterno);
    }
    /// <summary>
    /// Joins each song's XML inside a Canciones element. Songs without references add nothing, and
    /// their internal names are added to the list for the caller.
    /// </summary>
    public System.Text.StringBuilder ToXML(List<string> ElementosMultimierdaParaEliminar)
    {
        PTW_XML Helper = new PTW_XML();
        for (int i = 0; i < _Canciones.Count; i++)
        {
            Helper.XML.Append(_Canciones[i].ToXML(ElementosMultimierdaParaEliminar));
        }
        return Helper.CrearNodoFinal("Canciones", Helper.XML);
    }
    /// <summary>
    /// Empty input leaves the bank unchanged. Songs are merged through AddCancion, so one whose
    /// internal name is already present replaces the old entry, and existing songs missing from the
    /// XML stay.
    /// </summary>
    public void FromXML(string XML1)
    {
        if (XML1 == "") return;
        PTW_XML Helper = new PTW_XML(XML1);
        StringBuilder NodoCancion = Helper.NodotoStringBuilder("Cancion", "", "", true);
        while (!Helper.EOF)
        {
            CancionPTW cancion = new CancionPTW();
            cancion.FromXML(NodoCancion);
            AddCancion(cancion);
            NodoCancion = Helper.NodotoStringBuilder("Cancion", "", "", true);
        }
    }
    /// <summary>
    /// Disposes every song, then empties the list.
    /// </summary>
    public void Dispose()
    {
        for (int i = 0; i < _Canciones.Count; i++)
        {
            _Canciones[i].Dispose();
        }
        _Canciones.Clear();
    }
    /// <summary>
    /// Removes the first song with this ID, if there is one, and passes its internal name to
    /// MandarBorrarCancionalServidor.
    /// </summary>
    public void DelCancion(long ID)
    {
        CancionPTW e = _Canciones.Find(t => t.ID == ID);
        if (e != null)
        {
            _Canciones.Remove(e);
            MandarBorrarCancionalServidor(e.NombreInterno);
            e = null;
        }
    }
    /// <summary>
    /// Matches clip.name against NombreInterno.
    /// </summary>
    public void DelCancion(AudioClip cancion)
    {

        CancionPTW  eliminar = _Canciones.Find(e => e.NombreInterno ==cancion.name);
        if (eliminar != null)
        {
            _Canciones.Remove(eliminar);
            MandarBorrarCancionalServidor(cancion.name);
            cancion = null;
        }
    }
    private void MandarBorrarCancionalServidor(string CancionName)
    {
        Debug.LogError("TODO: Implementar borrar canción del servidor.");
    }
    /// <summary>
    /// Coroutine that uploads song i's file bytes as a form post. It does nothing when i is out of
    /// range or fichero is null, as it is after an earlier successful upload. Progreso follows the
    /// upload progress each frame.
    /// </summary>
    public IEnumerator<float> MandarCancion(int i, Slider Progreso)
    {
        if (i < Canciones.Count && Canciones[i].fichero != null)
        {

            string post_url = HelperCache.ServidorURL + "/formularios/Account/guardarCancion.aspx";


            // Text fields are passed through HelperCache.Encode64, and the file goes as binary
            // data under theFile, with the public name as its file name.
            WWWForm form = new WWWForm();
            form.AddField("idsix1", HelperCache.Encode64(Ologin.RecienteItem_Data.NombreFicheroSIXGuardar));
            form.AddField("idusuario", HelperCache.Encode64(Ologin.IDUsuario));
            form.AddField("directorioMedia", HelperCache.Encode64(HelperCache.DirectorioMultimierda()));
            form.AddBinaryData("theFile", Canciones[i].fichero, Canciones[i].NombrePublico, "text/plain");
            form.AddField("nombre", HelperCache.Encode64(Canciones[i].NombreInterno));
            form.AddField("U", HelperCache.Encode64("0"));
            WWW upload = new UnityEngine.WWW(post_url, form);
            while (!upload.isDone)
            {
                Progreso.value = upload.uploadProgress;
                yield return 0;
            }
            // Only on success are the bytes cached under the same subdirectory DescargarCancion
            // reads and fichero cleared, so a later load hits the cache and the song is not sent
            // again. On error, fichero is kept for another attempt.
            if (upload.error == null)
            {
                string SubdirectorioCache = "mm/" + Ologin.RecienteItem_Data.IDusuario + "/" + Ologin.RecienteItem_Data.IDSix1;
                HelperCache.GuardarSonidoenCache(Canciones[i].fichero, Canciones[i].NombreInterno, SubdirectorioCache);
                Debug.Log("upload done :" + upload.text);
                _Canciones[i].fichero = null;
            }
            else
            {
                Debug.Log("Error during upload: " + upload.error);
            }
        }
    }
}
