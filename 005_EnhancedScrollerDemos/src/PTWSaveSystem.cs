/*
 * Holds the data classes a scene uses to save and load its assets: store listing info, asset
 * bundles and the objects taken from them, the scene's montage list, object and sound banks,
 * shared materials, LOD control and a mesh-file description. Most classes round-trip through
 * PTW_XML: ToXML adds child nodes with CrearNodo and wraps them with CrearNodoFinal, and FromXML
 * reads the same tag names back with Nodo, so both sides must change tag names together. AssetDB
 * nests a full Bundle node inside its own. Several parts share static state in helperPTW,
 * MeshMakerPTW.EscenaMM and the MaterialesReferenciados list, and Dispose methods release Unity
 * objects and clear lists.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Store listing of one published asset: bundle and asset IDs, publisher, prices, descriptions and
/// build data, written to an "AssetBundleStorePTW_Info" node.
/// </summary>
public class AssetBundleStorePTW_Info
{
    public string IDbundle;
    public string IDAsset;
    public string Secret_IDPublisher;
    public float Precio;
    public float PrecioDiamantes;
    public bool publicado;

    public string BundleFileName
    {
        // Joins the two IDs with an underscore, e.g. IDbundle "7" and IDAsset "42" give "7_42";
        // with the constructor's empty IDbundle the result starts with "_".
        get { return IDbundle + "_" + IDAsset; }
    }

    public string AssetName
    {
        // AssetName is only another view of StoreName and has no XML node of its own.
        get { return StoreName; }
    }

    public bool Stringnula(string cadena)
    {
        // True only when the string has content; both "" and null give false.
        return cadena != "" && cadena != null;
    }

    public bool TipoGameObjectComprobar(TipoGameObject TipoGameObject)
    {
        // True for every value except Nulo; C# resolves TipoGameObject.Nulo to the enum member
        // even though the parameter shares the type's name.
        return TipoGameObject != TipoGameObject.Nulo;
    }

    public string PNGFilePath = "";
    public string StoreName = "";
    public TipoGameObject TipoGameObject = TipoGameObject.Asset3D;
    public string IDDirectory = "";
    public string keywords = "";
    public string descripcion_es = "";
    public string descripcion_en = "";
    public string CRC = "";
    public string BuildTargetSufijo = "Windows";
    public MMtype mm = MMtype.MMMolecular;
    public string XMLAsset = "<Assets><Asset><transform><Posicion>0,0,0</Posicion><Size>1,1,1</Size><Rotacion>0,0,0</Rotacion></transform><InstanciarPosicionLibre>True</InstanciarPosicionLibre><Paths></Paths><AssetDB><Bundle><IDBundle>@idbundle@</IDBundle><PathDB>@PathDB@</PathDB><BundleFile>@BundleFile@</BundleFile><mm>@mm@</mm><zipfile>@zipfile@</zipfile></Bundle><AssetName>@AssetName@</AssetName><IDAssetDB>@IDAssetDB@</IDAssetDB></AssetDB><NombreAssetenEscena>@AssetName@--22091974</NombreAssetenEscena><NombreAssetPublico>@NombreAssetPublico@</NombreAssetPublico><Enable>True</Enable><Padre>0</Padre><TieneHijos>False</TieneHijos><VisibleenPanel>True</VisibleenPanel><Modificable>True</Modificable><MinimizadoenPanel>True</MinimizadoenPanel><RunTimeAnimatorController></RunTimeAnimatorController><Humanoid>0</Humanoid><TipoGameObject>@TipoGameObject@</TipoGameObject><Objeto2D>0</Objeto2D><Assets></Assets><Especifico></Especifico></Asset><AssetsDB>@AssetsDB@</AssetsDB></Assets>";
    /// <summary>
    /// Fixed value that is not serialized, so every instance reports "text".
    /// </summary>
    public readonly string PathDB = "text";

    public AssetBundleStorePTW_Info()
    {
        IDbundle = "";
        // Each new instance gets a fresh numeric key as its IDAsset before any load; FromXML later
        // replaces it with the stored one.
        IDAsset = helperPTW.DameKeyNumerica().ToString();
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // The tag is "StoreName--T", not the field name; FromXML reads the same tag, so a rename
        // must touch both methods.
        xml.CrearNodo("StoreName--T", StoreName, true);
        xml.CrearNodo("IDbundle", IDbundle, true);
        xml.CrearNodo("IDAsset", IDAsset, true);
        // BundleFileName is written for readers of the XML but FromXML never reads it back; it is
        // always recomputed from IDbundle and IDAsset.
        xml.CrearNodo("BundleFileName", BundleFileName, true);
        xml.CrearNodo("Secret_IDPublisher", Secret_IDPublisher, true);
        xml.CrearNodo("Precio", Precio, true);
        xml.CrearNodo("PrecioDiamantes", PrecioDiamantes, true);
        // Enums are stored as their integer values and cast back on load.
        xml.CrearNodo("TipoGameObject", (int)TipoGameObject, true);
        xml.CrearNodo("IDDirectory", IDDirectory, true);
        xml.CrearNodo("keywords", keywords, true);
        xml.CrearNodo("descripcion_es", descripcion_es, true);
        xml.CrearNodo("descripcion_en", descripcion_en, true);
        xml.CrearNodo("CRC", CRC, true);
        xml.CrearNodo("BuildTargetSufijo", BuildTargetSufijo, true);
        // The stored mm comes from the current scene (helperPTW.escenaMM.mm), not from this
        // instance's mm field, while FromXML loads the value into the field.
        xml.CrearNodo("mm", (int)helperPTW.escenaMM.mm, true);
        xml.CrearNodo("publicado", publicado, true);
        // Wraps all child nodes gathered in xml.XML in the root element.
        return xml.CrearNodoFinal("AssetBundleStorePTW_Info", xml.XML);
    }

    public void FromXML(string xml)
    {
        // While the scene is merging, loading is skipped entirely and every field keeps its
        // current value.
        if (helperPTW.escenaMM.Merge)
        {
            return;
        }
        PTW_XML nodos = new PTW_XML(xml);
        StoreName = nodos.Nodo("StoreName--T", "", "0", true, false, false);
        IDbundle = nodos.Nodo("IDbundle", "", "0", true, false, false);
        IDAsset = nodos.Nodo("IDAsset", "", "0", true, false, false);
        Secret_IDPublisher = nodos.Nodo("Secret_IDPublisher", "", "0", true, false, false);
        // Prices go through the same ToINT conversion as the enum fields below before being stored
        // in float fields.
        Precio = nodos.ToINT(nodos.Nodo("Precio", "", "0", true, false, false));
        PrecioDiamantes = nodos.ToINT(nodos.Nodo("PrecioDiamantes", "", "0", true, false, false));
        TipoGameObject = (TipoGameObject)nodos.ToINT(nodos.Nodo("TipoGameObject", "", "0", true, false, false));
        IDDirectory = nodos.Nodo("IDDirectory", "", "0", true, false, false);
        keywords = nodos.Nodo("keywords", "", "0", true, false, false);
        descripcion_es = nodos.Nodo("descripcion_es", "", "0", true, false, false);
        descripcion_en = nodos.Nodo("descripcion_en", "", "0", true, false, false);
        CRC = nodos.Nodo("CRC", "", "0", true, false, false);
        BuildTargetSufijo = nodos.Nodo("BuildTargetSufijo", "", "0", true, false, false);
        mm = (MMtype)nodos.ToINT(nodos.Nodo("mm", "", "1", true, false, false));
        publicado = nodos.Tobool(nodos.Nodo("publicado", "", "0", true, false, false));
    }
}

/// <summary>
/// One object taken from an AssetBundle under a requested name; a GameObject asset is also
/// registered with SystemGameObjectsPTW, and that registered object is kept apart from the source
/// asset.
/// </summary>
public class ObjetosBundle
{
    private UnityEngine.Object _Object;
    public string nombre;
    internal bool inicializadoColliderYLODS;
    private GameObject _GameObjeto;

    public UnityEngine.Object Object
    {
        get { return _Object; }
    }

    public GameObject GameObjeto
    {
        get { return _GameObjeto; }
    }

    public void SetObject(UnityEngine.Object Object)
    {
        // The check is on the exact runtime type, so only GameObject assets are registered;
        // materials, clips and other assets are kept only in _Object.
        if (Object != null && Object.GetType() == typeof(GameObject))
        {
            _GameObjeto = EnviromentPTW.SystemGameObjectsPTW.AddObjetosInstanciadosBundle((GameObject)Object);
            // The "_instancia" suffix is added to the name of the object returned by the
            // registration call, not to the source asset.
            _GameObjeto.name = _GameObjeto.name + "_instancia";
        }
        // _Object keeps the asset as loaded, even when a registered GameObject was made from it.
        _Object = Object;
    }

    public void Dispose()
    {
        // Both destroys pass allowDestroyingAssets true, so the loaded asset itself is removed
        // from memory along with the registered GameObject.
        UnityEngine.Object.DestroyImmediate(_GameObjeto, true);
        UnityEngine.Object.DestroyImmediate(_Object, true);
    }
}

/// <summary>
/// One bundle reference: identity, paths and zip name serialized to a "Bundle" node, plus the
/// loaded AssetBundle, the MM file bytes and a cache of the objects taken from it. Sorting orders
/// bundles by mm.
/// </summary>
public class Bundle : IComparable<Bundle>
{
    public AssetBundle AssetBundle;
    public bool Sistema;
    public bool EsFicherodeUsuario;
    internal string FileXML;
    internal string URL;
    internal bool EstoyDescargado;
    internal MMtype _mm;
    internal byte[] _FicheroMM;

    internal MMtype mm
    {
        get { return _mm; }
        set { _mm = value; }
    }

    internal byte[] FicheroMM
    {
        get { return _FicheroMM; }
        set { _FicheroMM = value; }
    }

    public string ZipFileSinExtension
    {
        // Text before the first dot: "pack.v2.zip" gives "pack"; a name with no dot is returned
        // whole and an empty ZipFile gives "".
        get { return ZipFile.Split(".".ToCharArray())[0]; }
    }

    public int CompareTo(Bundle obj)
    {
        // Orders by the integer value of mm, lowest first: if this bundle's mm is greater than
        // obj's it returns 1, so List.Sort places it after obj. A null obj throws.
        if ((int)obj.mm < (int)mm)
        {
            return 1;
        }
        if ((int)obj.mm > (int)mm)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Libera el bundle al cerrar la escena: descarga su AssetBundle (sin los objetos ya sacados de él)
    /// y suelta los bytes del fichero MM.
    /// </summary>
    public void Dispose()
    {
        if (AssetBundle != null)
        {
            AssetBundle.Unload(false);
            AssetBundle = null;
        }
        _FicheroMM = null;
    }

    /// <summary>
    /// Reads back the nodes written by ToXML; EsFicherodeUsuario is set only when IDBundle is
    /// exactly "obj".
    /// </summary>
    public void FromXLM(string XML1)
    {
        PTW_XML xml = new PTW_XML();
        xml.XML = new StringBuilder(XML1);
        IDBundle = xml.Nodo("IDBundle", "", "0", true, false, false);
        EsFicherodeUsuario = IDBundle == "obj";
        PathDB = xml.Nodo("PathDB", "", "0", true, false, false);
        BundlefileTablaBundles = xml.Nodo("BundleFile", "", "0", true, false, false);
        mm = (MMtype)xml.ToINT(xml.Nodo("mm", "", "0", true, false, false));
        ZipFile = xml.Nodo("ZipFile", "", "", true, false, false);
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("IDBundle", IDBundle, true);
        xml.CrearNodo("PathDB", PathDB, true);
        // BundlefileTablaBundles is stored under the "BundleFile" tag, which FromXLM reads into
        // the same field.
        xml.CrearNodo("BundleFile", BundlefileTablaBundles, true);
        xml.CrearNodo("mm", (int)mm, true);
        xml.CrearNodo("ZipFile", ZipFile, true);
        return xml.CrearNodoFinal("Bundle");
    }

    /// <summary>
    /// Returns the cached entry when one already exists under this name, so repeated calls share
    /// one ObjetosBundle. Otherwise it tries the name, then the name plus "_ptw", then the bundle's
    /// first listed asset. Any exception, such as a null AssetBundle or a bundle with no assets, is
    /// swallowed. On failure an empty ObjetosBundle with a null Object is returned and not cached,
    /// so the next call tries again.
    /// </summary>
    internal ObjetosBundle LoadAsset(string prefab)
    {
        ObjetosBundle objeto = ObjetosSacadosdelBundle.Find(e => e.nombre == prefab);
        if (objeto != null)
        {
            return objeto;
        }
        objeto = new ObjetosBundle();
        try
        {
            UnityEngine.Object asset = AssetBundle.LoadAsset(prefab);
            if (asset == null)
            {
                asset = AssetBundle.LoadAsset(prefab + "_ptw");
            }
            if (asset != null)
            {
                objeto.SetObject(asset);
                objeto.nombre = prefab;
                ObjetosSacadosdelBundle.Add(objeto);
            }
            else
            {
                // Fallback: if neither "Silla" nor "Silla_ptw" exists, the first asset from
                // GetAllAssetNames is loaded and cached under "Silla", and later requests for
                // "Silla" get it without another lookup.
                asset = AssetBundle.LoadAsset(AssetBundle.GetAllAssetNames()[0]);
                if (asset == null)
                {
                    DebugPTW.LogError("Asset Nulo!!!:" + prefab);
                }
                else
                {
                    objeto.SetObject(asset);
                    objeto.nombre = prefab;
                    ObjetosSacadosdelBundle.Add(objeto);
                }
            }
        }
        catch (Exception)
        {
        }
        return objeto;
    }

    internal void AddObjetoMMSacadodelBundle(ObjetoInstanciado objeto)
    {
        // The list lives on the scene (MeshMakerPTW.EscenaMM), not on this bundle, so it is shared
        // by every Bundle; an object already in it is not added again.
        ListExtensions.AddIfnoExist<ObjetoInstanciado>(MeshMakerPTW.EscenaMM.ObjetosMMSacadosdelBundle, objeto);
    }

    internal ObjetoInstanciado DameCopiaObjetoMMSacadodelBundle(long IDAssetDB)
    {
        // Clones the first cached object with this IDAssetDB under the same parent and wraps the
        // clone in a new ObjetoInstanciado, leaving the cached original untouched; returns null
        // when nothing matches.
        ObjetoInstanciado objeto = MeshMakerPTW.EscenaMM.ObjetosMMSacadosdelBundle.Find(e => e.IDAssetDB == IDAssetDB);
        if (objeto != null)
        {
            return new ObjetoInstanciado(IDAssetDB) { Objeto = ObjectPTW.Instantiate<GameObject>(objeto.Objeto, objeto.Objeto.transform.parent) };
        }
        return null;
    }

    /// <summary>
    /// Cache filled by LoadAsset and keyed by the requested name, not by the asset's real name.
    /// </summary>
    public List<ObjetosBundle> ObjetosSacadosdelBundle = new List<ObjetosBundle>();
    public string AssetName = "";
    public string PathDB = "";
    public string IDBundle = "";
    public string BundlefileTablaBundles = "";
    public string ZipFile = "";
    public string XMLAssetDB = "";
}

/// <summary>
/// Ordered list of scene montages, serialized as a "MontajesEscena" node holding one
/// "MontajeEscena" node per montage.
/// </summary>
public class SixMontajesEscena
{
    public void BorrarCamara(CinemachinePTW Camara)
    {
        for (int count = MontajesEscena.Count, i = 0; i < count; i++)
        {
            // A deleted camera is passed to every montage so none keeps a reference to it.
            MontajesEscena[i].BorrarCamara(Camara);
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        for (int count = MontajesEscena.Count, i = 0; i < count; i++)
        {
            xml.XML.Append(MontajesEscena[i].ToXML());
        }
        return xml.CrearNodoFinal("MontajesEscena", xml.XML);
    }

    public void FromXML(string xml)
    {
        // Disposing first makes a load replace the current montages instead of appending to them.
        Dispose();
        PTW_XML nodos = new PTW_XML(xml);
        string nodo = nodos.Nodo("MontajeEscena", "", "0", true, false, false);
        // Relies on each Nodo call moving on to the next "MontajeEscena" node and on EOF being set
        // once the reader has no more.
        while (!nodos.EOF)
        {
            MontajeEscena montaje = new MontajeEscena();
            montaje.FromXML(nodo);
            MontajeEscena_Add(montaje);
            nodo = nodos.Nodo("MontajeEscena", "", "0", true, false, false);
        }
    }

    public int MontajesEscenaCount
    {
        get { return MontajesEscena.Count; }
    }

    public MontajeEscena DameMontajeEscena(int orden)
    {
        // Looks up by each montage's Orden value, not by list position; returns null when no
        // montage has that order.
        return MontajesEscena.Find(e => e.Orden == orden);
    }

    internal MontajeEscena DameMontaje(int v)
    {
        // Grows the list with empty montages until index v exists: with 2 montages, DameMontaje(4)
        // adds three and returns the fifth. A negative v adds nothing and the indexer throws.
        while (MontajesEscenaCount < v + 1)
        {
            MontajeEscena montaje = new MontajeEscena();
            MontajesEscena.Add(montaje);
        }
        return MontajesEscena[v];
    }

    private void MontajeEscena_Add(MontajeEscena q)
    {
        // A montage instance already in the list is not added twice.
        ListExtensions.AddIfnoExist<MontajeEscena>(MontajesEscena, q);
    }

    internal void Dispose()
    {
        for (int count = MontajesEscena.Count, i = 0; i < count; i++)
        {
            // Each montage is disposed before the list is cleared, so cleared entries have already
            // released their own resources.
            MontajesEscena[i].Dispose();
        }
        MontajesEscena.Clear();
    }

    public List<MontajeEscena> MontajesEscena = new List<MontajeEscena>();
}

/// <summary>
/// List of GameObjects looked up by index or by name.
/// </summary>
public class BancoObjetosOBJ_PTW
{
    public int Count
    {
        get { return ObjetosOBJ.Count; }
    }

    internal void AddObjeto(int Index, GameObject Objeto1)
    {
        // Overwrites an existing slot; the index must already be below Count or the List indexer
        // throws, and no name check is made here.
        ObjetosOBJ[Index] = Objeto1;
    }

    internal void AddObjeto(GameObject Objeto1)
    {
        // Unnamed objects are ignored, and an object whose name is already present is not added,
        // so the first object with a given name stays.
        if (Objeto1.name == "")
        {
            return;
        }
        if (ObjetosOBJ.Find(e => e.name == Objeto1.name) == null)
        {
            ObjetosOBJ.Add(Objeto1);
        }
    }

    internal GameObject DameObjeto(int Index)
    {
        try
        {
            // An index out of range, or a slot whose object is gone, gives null instead of an
            // exception.
            return ObjetosOBJ[Index].gameObject;
        }
        catch (Exception)
        {
            return null;
        }
    }

    internal GameObject DameObjeto(string Nombre)
    {
        // Returns the first object with that exact name, or null.
        GameObject objeto = ObjetosOBJ.Find(e => e.gameObject.name == Nombre);
        if (objeto != null)
        {
            return objeto.gameObject;
        }
        return null;
    }

    public StringBuilder ToXML(List<string> ElementosMultimierdaParaEliminar)
    {
        PTW_XML xml = new PTW_XML();
        return xml.CrearNodoFinal("ObjetosOBJ", xml.XML);
    }

    public void FromXML(string XML1)
    {
        if (XML1 == "")
        {
            return;
        }
        new PTW_XML(XML1);
    }

    internal void Dispose()
    {
        // Only empties the list; the GameObjects themselves are not destroyed.
        ObjetosOBJ.Clear();
    }

    internal void DelObjeto(GameObject Objeto1)
    {
        // Removes by reference, so a different object with the same name stays.
        ObjetosOBJ.Remove(Objeto1);
    }

    private void MandarBorrarObjetoalServidor(string ObjetoName)
    {
        DebugPTW.LogError("TODO: Implementar borrar Objeto del servidor.");
    }

    [SerializeField]
    private List<GameObject> ObjetosOBJ = new List<GameObject>();
}

/// <summary>
/// Drives playback of a PathGameObject: Update adds frame time and turns it into Porcentaje, a 0–1
/// progress value for each period of Time seconds, repeated Veces times.
/// </summary>
public class ActionPathBasix
{
    public PathGameObject ActionPath;
    public float TiempoEjecucion;
    private float Time0;
    public bool PingPong;
    internal GameObject GameObject;
    public float Porcentaje;
    public VM_PTW VM_PTW;
    internal bool EjecutaryMantener;
    internal bool InverseAnimation;
    public float Time = 1f;
    public int Veces = 1;

    /// <summary>
    /// Must run once before Update. With PingPong, Veces doubles so the forward and backward legs
    /// each count as a period, e.g. 3 becomes 6; a second call would double it again.
    /// </summary>
    public void Init()
    {
        Time0 = Time;
        if (PingPong)
        {
            Veces *= 2;
        }
    }

    internal void Update()
    {
        // The finished flag is cleared every frame and only raised again by the hold branch below.
        ActionPath.ActionPathFinalizado = false;
        TiempoEjecucion += UnityEngine.Time.deltaTime;
        // Each time a period ends, Veces drops by one and the clock restarts. With Time 1, Veces 2
        // and no hold: after about 1 s Veces is 1; after about 2 s it is 0, so the VM sentence
        // ends, the path is removed from the active list, and Porcentaje is left unchanged for
        // that frame.
        if (TiempoEjecucion >= Time)
        {
            Veces--;
            TiempoEjecucion = 0f;
            if (Veces == 0 && !EjecutaryMantener)
            {
                VM_PTW.EndSentencia();
                helperPTW.CintaMain_MeshEditor.Escena.ActionPathActivo_Remove(ActionPath, true);
                return;
            }
            // Reached when the count hits zero while EjecutaryMantener is set, or on any later
            // period where Veces ends below zero (starting from -2 it goes to -3). It pins Veces
            // at -2 and TiempoEjecucion at Time, so the path stays at its end
            // pose and ActionPathFinalizado is raised again on every later frame.
            if (Veces <= 0)
            {
                Veces = -2;
                ActionPath.ActionPathFinalizado = true;
                TiempoEjecucion = Time;
            }
        }
        if (!InverseAnimation)
        {
            // Progress is elapsed time over period: 0.25 s into a 1 s period gives 0.25, or 0.75
            // when InverseAnimation is set. With Time 0 each frame resets the clock and 0/0 gives
            // NaN.
            Porcentaje = TiempoEjecucion / Time;
            return;
        }
        Porcentaje = (Time - TiempoEjecucion) / Time;
    }
}

/// <summary>
/// Last-in, first-out stack stored in a list.
/// </summary>
public class PilaLlamadas
{
    public void Apilar(ElementoPilaLlamada elemento)
    {
        PilaLlamada.Add(elemento);
    }

    public ElementoPilaLlamada DesApilar()
    {
        if (PilaLlamada.Count != 0)
        {
            ElementoPilaLlamada elemento = PilaLlamada[PilaLlamada.Count - 1];
            // Remove deletes the first matching reference, so if one element was pushed twice, the
            // earlier copy leaves the list and the top copy stays.
            PilaLlamada.Remove(elemento);
            return elemento;
        }
        // An empty stack gives null instead of throwing.
        return null;
    }

    public bool Vacia()
    {
        return PilaLlamada.Count == 0;
    }

    internal void Vaciar()
    {
        PilaLlamada.Clear();
    }

    public List<ElementoPilaLlamada> PilaLlamada = new List<ElementoPilaLlamada>();
}

public class ElementoPilaLlamada
{
    public int key;
    public long SIX;
    public long PathID;
    public float Porcentaje;

    /// <summary>
    /// Parameter order is key, progress, SIX, path, which differs from the field order above.
    /// </summary>
    public ElementoPilaLlamada(int Key1, float Porcentaje, long SIX1, long PathID)
    {
        key = Key1;
        SIX = SIX1;
        this.PathID = PathID;
        this.Porcentaje = Porcentaje;
    }
}

/// <summary>
/// Registry of AudioClips tagged with the IDAssetDB of the asset they came from.
/// </summary>
public class BancoSoundElementsPTW
{
    internal void AddSonido(AssetDB AssetDb, AudioClip clip)
    {
        // Duplicates are found by clip reference, so a clip already present keeps its first
        // IDAssetDB. Reading q.Clip can trigger the lazy lookup in AudioElementPTW for entries
        // whose clip is null.
        AudioElementPTW elemento = Clips.Find(q => q.Clip == clip);
        if (elemento == null)
        {
            elemento = new AudioElementPTW(clip, AssetDb.IDAssetDB);
            Clips.Add(elemento);
        }
    }

    internal AudioClip DameSonido(string IDAssetDB)
    {
        AudioElementPTW elemento = Clips.Find(q => q.IDAssetDB == IDAssetDB);
        if (elemento != null)
        {
            return elemento.Clip;
        }
        // A missing clip is logged unless the ID is empty or a file is being loaded; null is
        // returned in every missing case.
        if (IDAssetDB != "" && !helperPTW.CargandoFichero)
        {
            DebugPTW.logError("Audio no encontrado!!!" + IDAssetDB);
        }
        return null;
    }

    public int Count
    {
        get { return Clips.Count; }
    }

    public List<AudioElementPTW> Clips = new List<AudioElementPTW>();
}

public class AudioElementPTW
{
    public AudioClip _Clip;
    public string IDAssetDB;
    private string _nombre = "";

    public AudioElementPTW(AudioClip clip, string IDAssetDB)
    {
        _Clip = clip;
        this.IDAssetDB = IDAssetDB;
    }

    public AudioClip Clip
    {
        get
        {
            // A null clip, which in Unity also includes a destroyed one, is looked up again by
            // IDAssetDB in the scene's store sound bank. A found clip is kept; a failed lookup is
            // retried on every access.
            if (_Clip == null)
            {
                _Clip = helperPTW.escena.BanconSoundsTienda.DameSonido(IDAssetDB);
            }
            return _Clip;
        }
        set { _Clip = value; }
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // The clip name goes under the short tag "n", or is empty when no clip can be resolved.
        xml.CrearNodo("n", Clip == null ? "" : Clip.name, true);
        xml.CrearNodo("IDAssetDB", IDAssetDB, true);
        return xml.CrearNodoFinal("AudioClipPTW", xml.XML);
    }

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML xml = new PTW_XML(XML1);
        // Only the name and ID are restored; the clip itself is resolved later by the Clip getter
        // from IDAssetDB.
        _nombre = xml.Nodo("n", "", "0", true, false, false).ToString();
        IDAssetDB = xml.Nodo("IDAssetDB", "", "0", true, false, false);
    }
}

/// <summary>
/// Collection of sound-pack controllers; Count counts packs, not clips.
/// </summary>
public class BancodeSonidosPTW
{
    internal void AddPackSonido(ControllerAsset_PackSonidos PackSonidos)
    {
        // A pack already in the list is not added again.
        controllerAsset_PackSonidos.AddIfnoExist(PackSonidos);
    }

    internal AudioClip DameSonido(string IDAssetDB, string NombreSonido)
    {
        return null;
    }

    public int Count
    {
        get { return controllerAsset_PackSonidos.Count; }
    }

    public List<AudioClipPTW> Clips
    {
        get
        {
            // Builds a new flat list of new AudioClipPTW wrappers on each access: two packs with 3
            // and 2 clips give 5 entries, and editing the returned list does not change the packs.
            List<AudioClipPTW> clips = new List<AudioClipPTW>();
            for (int i = 0; i < controllerAsset_PackSonidos.Count; i++)
            {
                for (int j = 0; j < controllerAsset_PackSonidos[i].Clips.Count; j++)
                {
                    AudioClipPTW clip = new AudioClipPTW();
                    clip.Clip = controllerAsset_PackSonidos[i].Clips[j];
                    clips.Add(clip);
                }
            }
            return clips;
        }
    }

    public StringBuilder ToXML(List<string> ElementosMultimierdaParaEliminar)
    {
        PTW_XML xml = new PTW_XML();
        return xml.CrearNodoFinal("BancoSonidos", xml.XML);
    }

    public void FromXML(string XML1)
    {
        if (XML1 == "")
        {
            return;
        }
        new PTW_XML(XML1);
    }

    internal void Dispose()
    {
        // Each pack is disposed, but the packs stay in the list afterwards.
        for (int count = controllerAsset_PackSonidos.Count, i = 0; i < count; i++)
        {
            controllerAsset_PackSonidos[i].Dispose();
        }
    }

    [SerializeField]
    private List<ControllerAsset_PackSonidos> controllerAsset_PackSonidos = new List<ControllerAsset_PackSonidos>();
}

/// <summary>
/// Links an asset name and ID to the Bundle it comes from; its "AssetDB" node holds a nested
/// "Bundle" node.
/// </summary>
public class AssetDB
{
    public MeshRenderer[] MeshRenderers;
    public MeshFilter[] MeshFilters;
    private int myVar;
    public Bundle Bundle = new Bundle();
    public string AssetName = "";
    public string IDAssetDB = "";

    public AssetDB()
    {
    }

    public AssetDB(string IDAssetDB)
    {
        this.IDAssetDB = IDAssetDB;
    }

    public string NombreDB
    {
        // Bundle ID and asset ID joined with an underscore, e.g. "12" and "345" give "12_345".
        get { return Bundle.IDBundle + "_" + IDAssetDB; }
    }

    public void FromXML(string XML1)
    {
        FromXML(new StringBuilder(XML1));
    }

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML xml = new PTW_XML();
        xml.XML = XML1;
        xml.HacerTrimAlDevolverelNodo = false;
        // The text of the nested Bundle node is handed to Bundle.FromXLM, which reads its child
        // nodes.
        Bundle.FromXLM(xml.Nodo("Bundle", "", "0", true, false, false));
        AssetName = xml.Nodo("AssetName", "", "0", true, false, false);
        IDAssetDB = xml.Nodo("IDAssetDB", "", "0", true, false, false);
        // A stored PathDB of "0" is turned into an empty path.
        if (Bundle.PathDB == "0")
        {
            Bundle.PathDB = "";
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // The Bundle's complete node goes first, so the output nests Bundle, AssetName and
        // IDAssetDB inside AssetDB in the form FromXML expects.
        xml.XML.Append(Bundle.ToXML());
        xml.CrearNodo("AssetName", AssetName, true);
        xml.CrearNodo("IDAssetDB", IDAssetDB, true);
        return xml.CrearNodoFinal("AssetDB", xml.XML);
    }
}

/// <summary>
/// A Material paired with a numeric ID taken from its name.
/// </summary>
public class MaterialReferenciado
{
    public Material Material;

    public string name
    {
        get { return Material.name; }
    }

    public long ID = -1L;

    public MaterialReferenciado(Material mat)
    {
        Material = mat;
        // Renames the passed Material itself, removing every "_#", then converts the cleaned name
        // to ID with StringExtensions.ToLong; e.g. "123_#" becomes "123".
        Material.name = mat.name.Replace("_#", "");
        ID = StringExtensions.ToLong(Material.name);
    }
}

/// <summary>
/// Static registry of materials shared across the whole program, keyed by name with "_#" removed.
/// </summary>
public static class MaterialesReferenciados
{
    public static Material DameMaterialReferenciado(string nombre)
    {
        // Stripping "_#" makes "Madera_#" and "Madera" find the same entry; the first match wins.
        nombre = nombre.Replace("_#", "");
        MaterialReferenciado referenciado = Materiales.Find(e => e.name == nombre);
        if (referenciado != null)
        {
            return referenciado.Material;
        }
        return null;
    }

    public static void DisposeMateriales()
    {
        for (int count = Materiales.Count, i = 0; i < count; i++)
        {
            // Destroys every registered Material as an asset before clearing the registry, so
            // callers must not use those materials afterwards.
            UnityEngine.Object.DestroyImmediate(Materiales[i].Material, true);
        }
        Materiales.Clear();
    }

    internal static void AddRange(List<Material> materialesaCargar)
    {
        // Adds only materials whose cleaned name is not registered; within one list, a later
        // material with the same cleaned name is skipped.
        for (int count = materialesaCargar.Count, i = 0; i < count; i++)
        {
            if (DameMaterialReferenciado(materialesaCargar[i].name) == null)
            {
                MaterialReferenciado referenciado = new MaterialReferenciado(materialesaCargar[i]);
                Materiales.Add(referenciado);
            }
        }
        // The whole list, skipped materials included, is passed on to the shared-materials bank.
        helperPTW.MaterialesyShaders.BancoSharedMaterials.AddMaterialesAssets(materialesaCargar);
    }

    /// <summary>
    /// Single-material version of AddRange, but it does not notify the shared-materials bank.
    /// </summary>
    internal static void Add(Material material)
    {
        if (DameMaterialReferenciado(material.name) == null)
        {
            MaterialReferenciado referenciado = new MaterialReferenciado(material);
            Materiales.Add(referenciado);
        }
    }

    public static List<MaterialReferenciado> Materiales = new List<MaterialReferenciado>();
}

/// <summary>
/// Samples the active LOD level and size of the LODGroup on the same GameObject at a fixed
/// interval.
/// </summary>
public class LODPTWControl : MonoBehaviourPTW
{
    public LODGroup LODGroup;
    public int LODActivo;
    public float LODsize;

    public override void Awake()
    {
        base.Awake();
        SetUpdateMilisegundos(250f);
        LODGroup = GetComponent<LODGroup>();
    }

    public override bool UpdatePTW()
    {
        // Only when the base class reports an update is due does it read the current LOD for the
        // active camera and the group size.
        if (base.UpdatePTW())
        {
            LODActivo = LODGroupExtensions.GetCurrentLOD(LODGroup, SystemGameObjectsPTW.CamaraActiva);
            LODsize = LODGroup.size;
            return true;
        }
        return false;
    }

    public override bool Update()
    {
        if (base.Update())
        {
            return true;
        }
        return false;
    }

    internal void Init(bool meshfilterbool, bool skinnedMeshRenderer)
    {
        // Reuses the group found in Awake when set. Without a skinned mesh, this component is
        // switched off and Unity's LODGroup handles switching; with one, the LODGroup is switched
        // off and this component stays enabled to keep sampling.
        LODGroup = LODGroup ?? GetComponent<LODGroup>();
        if (!skinnedMeshRenderer)
        {
            enabled = false;
            LODGroup.enabled = true;
            return;
        }
        enabled = true;
        LODGroup.enabled = false;
    }
}

public class LODPTWController : MonoBehaviour
{
}

/// <summary>
/// Objects written to a mesh file, plus the subset accepted as unattached (ObjetosDesatados).
/// </summary>
public class FicheroMeshesPTW
{
    public List<ObjetoFicheroMeshPTW> Objetos;
    public List<ObjetoFicheroMeshPTW> ObjetosDesatados;
    public string XML;
    public string MaterialesXML;

    public FicheroMeshesPTW()
    {
        XML = "";
        MaterialesXML = "";
        Objetos = new List<ObjetoFicheroMeshPTW>();
        ObjetosDesatados = new List<ObjetoFicheroMeshPTW>();
    }

    public void ObjetosAdd(ObjetoFicheroMeshPTW obj)
    {
        Objetos.Add(obj);
    }

    internal void ObjetosDesatadosAdd(ObjetoFicheroMeshPTW obj)
    {
        // Only objects flagged EsDesatado whose DesatadosXML is not "0" are accepted; a null
        // DesatadosXML also passes. A rejected object that is not a game folder but is marked
        // EsDesatadoReal is logged.
        if (obj.EsDesatado && obj.DesatadosXML != "0")
        {
            ObjetosDesatados.Add(obj);
            return;
        }
        if (!obj.IsGameFolder && obj.EsDesatadoReal)
        {
            DebugPTW.LogError("Error en ObjetosDesatadosADD");
        }
    }

    internal void UpdateDesatadosReales()
    {
        // Call after the adds: every EsDesatado object gets EsDesatadoReal set to whether it was
        // accepted, checked by reference. Objects not flagged EsDesatado keep their value.
        List<ObjetoFicheroMeshPTW> desatados = Objetos.FindAll(e => e.EsDesatado);
        for (int count = desatados.Count, i = 0; i < count; i++)
        {
            desatados[i].EsDesatadoReal = ObjetosDesatados.Contains(desatados[i]);
        }
    }
}

/// <summary>
/// One object entry in a mesh file: identity, parent, transforms, meshes, materials and the loaded
/// asset it was built from.
/// </summary>
public class ObjetoFicheroMeshPTW
{
    public Vector3 VerticePivotLocalPosition;
    public string NombreAssetPublico;
    public long IDAsset;
    public long IDPadre;
    public List<MeshPTW> MeshPTW;
    internal Vector3 DPCLocalPosition;
    internal Vector3 DPCLocalEulerAngles;
    internal Vector3 DPCLocalScale;
    internal AssetMMLoad AssetMMLoad;
    internal Vector3 ObjetoLocalPosition;
    internal Vector3 ObjetoLocalScale;
    internal Vector3 ObjetoLocalRotation;
    internal int IndexMalla;
    internal int Zorder;
    private TipoGameObject _TipoGameObject;
    private bool _isgamefolder;
    internal string DesatadosXML;
    internal bool EsDesatado;
    internal bool EsDesatadoReal;

    internal bool IsGameFolder
    {
        get { return _isgamefolder; }
        set
        {
            // Setting true marks only the first mesh as type nulo; AddMesh marks meshes added
            // afterwards, so meshes past the first that were added earlier keep their type.
            _isgamefolder = value;
            if (_isgamefolder && MeshPTW != null && MeshPTW.Count > 0)
            {
                MeshPTW[0].TipodeMayaMeshMaker = TipodeMayaMeshMaker.nulo;
            }
        }
    }

    public TipoGameObject TipoGameObject
    {
        get
        {
            // When a loaded asset is attached, its type is the source and is copied into the
            // backing field on every read.
            if (AssetMMLoad != null)
            {
                _TipoGameObject = AssetMMLoad.TipoGameObject;
            }
            return _TipoGameObject;
        }
        set
        {
            // Nulo is replaced by Asset3D with a logged error, and the value is also written
            // through to the attached asset.
            if (value == TipoGameObject.Nulo)
            {
                DebugPTW.LogError("TipoGameObject defiido como nulo al publicarlo!!!, se pondrá como Asset3d. Pero hay que revisarlo en la tienda!!!");
                value = TipoGameObject.Asset3D;
            }
            _TipoGameObject = value;
            if (AssetMMLoad != null)
            {
                AssetMMLoad.TipoGameObject = _TipoGameObject;
            }
        }
    }

    public PropiedadesAssetMesh PropiedadesAssetMesh = new PropiedadesAssetMesh();
    internal Vector3 ObjectOffsetLocalposition = Vector3.zero;
    internal Vector3 ObjectOffsetLocalScale = Vector3.one;
    internal Vector3 gameobjectLocalPosition = Vector3.zero;
    internal Vector3 gameobjectLocalRotation = Vector3.one;
    public List<MaterialItemData> MaterialesItemData = new List<MaterialItemData>();
    internal string AssetSIX_XML = "";

    public ObjetoFicheroMeshPTW(TipoGameObject TipoGameObject)
    {
        // Goes through the setter, so a Nulo argument becomes Asset3D and is logged.
        this.TipoGameObject = TipoGameObject;
    }

    internal void FromAsset(AssetMMLoad Asset)
    {
        VerticePivotLocalPosition = Vector3.zero;
        NombreAssetPublico = Asset.NombreAssetPublico;
        // Each call creates a new IDAsset and makes the object a root (IDPadre 0).
        IDAsset = PTW_XML.DameKeyNumerica_SuperFast_Int64();
        IDPadre = 0L;
        ObjectOffsetLocalposition = Asset.PosicionPivotAsset.localPosition;
        ObjectOffsetLocalScale = Asset.PosicionPivotAsset.localScale;
        gameobjectLocalPosition = Vector3.zero;
        // Offsets and rotation are copied from the asset's pivot transform at the moment of the
        // call; later changes to the pivot are not followed.
        gameobjectLocalRotation = Asset.PosicionPivotAsset.localEulerAngles;
        AssetMMLoad = Asset;
        AssetSIX_XML = "";
        // AssetMMLoad is assigned first, so the setter writes the same type back to the asset.
        TipoGameObject = AssetMMLoad.TipoGameObject;
    }

    public void AddMesh(MeshPTW mesh)
    {
        if (MeshPTW == null)
        {
            // The mesh list is created on first use, so MeshPTW is null until a mesh is added.
            MeshPTW = new List<MeshPTW>();
        }
        MeshPTW.Add(mesh);
        if (IsGameFolder)
        {
            mesh.TipodeMayaMeshMaker = TipodeMayaMeshMaker.nulo;
        }
    }
}
