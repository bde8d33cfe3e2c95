/*
 * Loads assets described by XML into the scene, and wraps mesh filters for LOD handling. CintaMain
 * registers itself on helperPTW in Start. It shortens long tag names in an asset XML, adds the
 * asset to the inventory, then either builds AssetMMLoad objects from the XML (bundle mm 0) or
 * takes the object from a store bundle, caching it there for reuse. The coroutine and synchronous
 * variants share the EscenaMM.InstanciandoAsset flag and InstanciandoAssetsProgreso, publish their
 * result in helperPTW.AssetInstanciado, and log assets whose parent was not resolved.
 * MeshFilerWithPath pairs a MeshFilter with its recorded original local transform, and
 * MeshFiltersLODPTW collects those wrappers for one object.
 */
using I2.Loc;
using MoonSharp.Interpreter;
using MovementEffects;
using PorralCore;
using ProBuilder2.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Rendering;
using Inventario;
using MeshMakerPTW;

using UnityEngine.Networking;
using System.Diagnostics;
using UnityEngine.SpatialTracking;
using Debug = UnityEngine.Debug;
using UnityEngine.Profiling;
using UnityEngine.AI;



using UIWidgets;
using UnityEngine.Video;


/// <summary>
/// Pairs a MeshFilter with a TransformPTW that AssetLocalPositionOriginal fills at construction.
/// The constructor reads MF.gameObject, so it needs a non-null MF.
/// </summary>
public class MeshFilerWithPath
{
    public MeshFilter MF;
    /// <summary>
    /// Filled once in the constructor. Moving the object later does not update it from this class.
    /// </summary>
    public TransformPTW T;
    /// <summary>
    /// Null-checked through the IsNull extension. The gameObject property below reads MF directly,
    /// with no such check.
    /// </summary>
    internal Transform transform { get {
            if (MF.IsNull())
            {
                return null;
            }
            return MF.transform;
        } }

    public MeshFilerWithPath(MeshFilter  MF)
    {
        this.MF = MF;
        T = new TransformPTW();
        // Passed by ref so the extension can fill or replace the TransformPTW created just above.
        MF.gameObject.AssetLocalPositionOriginal(ref T);
    }
    
    public bool IsNull()
    {
        return MF.IsNull();
    }

    public GameObject gameObject { get {
            return MF.gameObject;                
        
        } }

    /// <summary>
    /// Returns null instead of throwing when the wrapped filter is missing or destroyed.
    /// </summary>
    public Mesh sharedMesh { 
        get {
            if (MF.IsNull())
            {
                return null;
            }
            else
            {
                return MF.sharedMesh;
            }
        
        } }
}

/// <summary>
/// Gathers MeshFilerWithPath wrappers for one object, together with its ColliderControllerLODs and
/// the Padre object of that controller's first LOD entry.
/// </summary>
public class MeshFiltersLODPTW
{
    public LODGroup LOD;
    private List<MeshFilerWithPath> _Meshfilter = new List<MeshFilerWithPath>();

    public List<MeshFilerWithPath> Meshfilter
    {
        get
        {
            return _Meshfilter;
        }
        set
        {
            _Meshfilter = value;
        }
    }
    public List<MeshFilter> MeshfilterPathOriginales = new List<MeshFilter>();
    public ColliderControllerLODs Lods;
    public GameObject gameObject;
    public GameObject gameObjectLod;
    public Transform transform;
    public MeshFiltersLODPTW(MeshFilter MF)
    {
        // GetComponentInParent checks MF's own object first and then its ancestors. It can return
        // null, and init accepts a null controller.
        ColliderControllerLODs CCLods = MF.GetComponentInParent<ColliderControllerLODs>();
        init(MF.gameObject, CCLods);
    }


    public MeshFiltersLODPTW(GameObject Lod, ColliderControllerLODs CCLods)
    {
        init(Lod, CCLods);
    }
    void init(GameObject GameObject, ColliderControllerLODs CCLods)
    {
        Lods = CCLods;
        gameObject = GameObject;
        // A null controller and an empty LODs list both leave gameObjectLod null. Otherwise the
        // Padre of entry 0 is taken.
        if (Lods != null && Lods.LODs.Count > 0)
        {
            gameObjectLod = Lods.LODs[0].Padre;
        }
        else
        {
            gameObjectLod = null;
        }
        transform = GameObject.transform;
        // With a LODGroup, each renderer of each level contributes its MeshFilter if it has one.
        // Add does not check for duplicates, so a renderer listed in two levels is wrapped twice.
        if (!LOD.IsNull())
        {
            LOD[] arrayLODs = LOD.GetLODs(); 
            for (int i = 0; i < arrayLODs.Length; i++)
            {
                for (int j = 0; j < arrayLODs[i].renderers.Length; j++)
                {
                    
                    MeshFilter mf = arrayLODs[i].renderers[j].gameObject.GetComponent<MeshFilter>();
                    if (!mf.IsNull())
                    {
                        MeshFilerWithPath m = new MeshFilerWithPath(mf);
                        Meshfilter.Add(m);
                    }
                }
            }
        }
        else
        {
            // Without a LODGroup only the object's own filter is used. An object with no
            // MeshFilter leaves the list empty.
            MeshFilter MF = gameObject.GetComponent<MeshFilter>();
            if (!MF.IsNull())
            {
                MeshFilerWithPath m = new MeshFilerWithPath(MF);
                Meshfilter.AddIfnoExist(m);
            }
        }
    }
    /// <summary>
    /// Both this property and MF below read element 0. An empty list throws
    /// ArgumentOutOfRangeException, so callers need at least one wrapped filter. With LODs, element
    /// 0 is the first filtered renderer of level 0.
    /// </summary>
    public Mesh sharedMesh
    {
        get
        {
            
            return Meshfilter[0].sharedMesh;            
        }
    }
    public MeshFilter MF
    {
        get
        {

            return Meshfilter[0].MF;
        }
    }
}


/// <summary>
/// Scene component that instantiates assets from XML. Its Start must run before other code reads
/// helperPTW.CintaMain or the terrain layer values.
/// </summary>
public class CintaMain : MonoBehaviour
{
    public PanelCineMachineDebug_Controller PanelCineMachineDebug_Controller;
    public ContentPackManager_Controller ContentPackManager;
    public FuncionesLUAPTW FuncionesLuaPTWCargadas;
    public Transform TransformObjetosSacadosBundleMM;
    public TextAsset AssetCarpetaXMLAssetDB;
    public TextAsset AssetCotaXMLAssetDB;
    public TextAsset AssetDiapositivaXMLAssetDB;
    public Material EmisionMaterial;
    public EscenaMM EscenaMM;
    public InventarioController Inventario;
    /// <summary>
    /// Both terrain values are overwritten in Start. terrainMask is a bit mask for physics queries,
    /// and TerrainMaskID is the layer index.
    /// </summary>
    public LayerMask terrainMask;
    public int TerrainMaskID;
    public GameObject ToolTipEditor;
    public LuaPTW_EditorController LuaPTW_EditorController;
    public bool RotacionesCatmullRom;
    public Material OutLineMaterial;
    public GameObject SonidoPosicionalGizmo;
    public GameObject SistemaParticulasGizmo;
    public Material Blend2Textures;
    public Material EmisionMaterial_Transparente;


    // Start is called before the first frame update
    public void Start()
    {
        helperPTW.CintaMain = this;
        // Example: if "Terrain" is layer 8, terrainMask becomes 1 << 8 = 256 and TerrainMaskID
        // becomes 8.
        terrainMask = (1 << LayerMask.NameToLayer("Terrain"));
        TerrainMaskID = LayerMask.NameToLayer("Terrain");

        helperPTW.TransformObjetosSacadosBundleMM = TransformObjetosSacadosBundleMM;
    }
    public void PreClonarRename(ref StringBuilder XMLAssetDB, bool Clonado)
    {
        StringBuilder SBTmp = new StringBuilder(XMLAssetDB.ToString());
        // The copy made above is replaced at once by the result of RenombrarAssest.
        SBTmp = helperPTW.escenaMM.RenombrarAssest(XMLAssetDB);
        
        // When Clonado is true, PathID renaming for PIDG runs and then AssetID renaming for
        // PadreAssetID. Both calls take XMLAssetDB as input, and the caller gets back the result
        // of the AssetID call. Otherwise the caller gets RenombrarAssest's result.
        if (Clonado)
        {
            List<String> ListaRenombrar= new List<String>();
            ListaRenombrar.Add("PIDG");
            SBTmp = EscenaMM.Renombrar(XMLAssetDB, "PathID", ListaRenombrar);
            ListaRenombrar.Clear();
            ListaRenombrar.Add("PadreAssetID");
            SBTmp = EscenaMM.Renombrar(XMLAssetDB, "AssetID", ListaRenombrar);

        }
        XMLAssetDB = SBTmp;
    }
    internal void addLog(string v)
    {
    }

    /// <summary>
    /// MEC coroutine; run and wait on it through Timing before reading helperPTW.AssetInstanciado.
    /// That value ends as Assets[0] on the XML path. On the store path it is the new AssetMMLoad
    /// when FromInventario is set, and null otherwise.
    /// </summary>
    public IEnumerator<float> InstanciarAsset(System.Text.StringBuilder XMLAssetDB, ProgresoPTW Progreso, ProgresoPTW Progreso2, ProgresoPTW Progreso3, bool Clonando, PathGameObject PathObjetoClonado, bool FromInventario = false, bool Instanciar = true, bool FromStore = false)
    {
        // The finally block runs when the iterator finishes, hits yield break, or is disposed.
        // This keeps InstanciandoAsset from staying true.
        try
        {
            // Cleared first, so a failed or partial load leaves null rather than the previous
            // asset.
            helperPTW.AssetInstanciado = null;
            if (FromStore)
                UpdateXMLAssetDB_Version(ref XMLAssetDB);
            
            EscenaMM.InstanciandoAsset = true;


            // --- 1. Añadir al inventario ---
            Inventario.AssetInventario AssetInventario = helperPTW.CintaMain.Inventario.AddAssetInventario(XMLAssetDB);

            // Only bundles whose mm is 0 are built from the XML here. Any other value goes to the
            // store path below, which dereferences AssetInventario, so a null inventario entry
            // loads nothing.
            if (AssetInventario != null && AssetInventario.AssetDB.Bundle.mm == 0)
            {
                // One frame passes after the inventory entry is added, before any XML is parsed.
                yield return Timing.WaitForOneFrame;

                // --- 2. Preparar XMLs ---
                PTW_XML XMLSinMensajesTransformacion = new PTW_XML();
                XMLSinMensajesTransformacion.XML = XMLAssetDB;
                PTW_XML SinDatosAsociacionPadreHijo = new PTW_XML();
                // Clones keep the full XML. Other loads use the Assets node as rebuilt by
                // NodotoStringBuilder, and fall back to the full XML below when that yields null
                // or an empty string.
                if (!Clonando)
                {
                    SinDatosAsociacionPadreHijo.XML = XMLSinMensajesTransformacion.NodotoStringBuilder("Assets", "", "", true, false, false);
                }
                else
                {
                    SinDatosAsociacionPadreHijo.XML = XMLAssetDB;

                }

                if (SinDatosAsociacionPadreHijo.XML == null || SinDatosAsociacionPadreHijo.XML.ToString() == "")
                {
                    SinDatosAsociacionPadreHijo.XML = XMLAssetDB;
                }

                // --- 3. Crear los GameObjects y la estructura en RAM ---
                List<AssetMMLoad> Assets = helperPTW.CargarListaLinealAssest(SinDatosAsociacionPadreHijo.XML, helperPTW.escenaMM.DiapositivaROOT._GameObject.transform);


                // --- Bucle Principal de Carga ---
                EscenaMM.InstanciandoAssetsProgreso = 0f;
                if (Assets != null)
                {
                    int NumAssets = Assets.Count;

                    for (int i = 0; i < NumAssets; i++)
                    {
                        
                        // Sub-assets get no PostCarga, placement or registration of their own
                        // here. They still count in NumAssets.
                        if (!Assets[i].EsSubAsset)
                        {
                                // Example: with 4 assets, i = 1 sets progress to 0.5.
                                EscenaMM.InstanciandoAssetsProgreso = (1f / NumAssets) * (i + 1);
                                // --- 4. Post-Carga ---
                                CoroutineHandle CH = Timing.RunCoroutine(Assets[i].PostCarga(Progreso));
                                yield return Timing.WaitUntilDone(CH);
                                // After the PostCarga coroutine ends, this still yields frame by
                                // frame until the asset sets PostCarga_Completado.
                                while (!Assets[i].PostCarga_Completado)
                                {
                                    yield return 0f;
                                }

                                // --- 5. Colocar en la escena y finalizar ---
                                Assets[i].Instanciar = Instanciar;
                                if (Instanciar)
                                {
                                    // The clone path is cleared before the call, so
                                    // ColocarenlaEscena receives null on this path.
                                    PathObjetoClonado = null;
                                    Assets[i].ColocarenlaEscena(Clonando, PathObjetoClonado, FromInventario);
                                    PathObjetoClonado = null;
                                }
                                else
                                {
                                    // Assets that are not instanced are hidden, but are still
                                    // marked visible in the panel and added to the active slide.
                                    Assets[i]._GameObject.SetActive(false);
                                }

                                Assets[i].VisibleenPanel = true;
                                // --- 6. Guardar en la estructura de datos de la escena ---
                                helperPTW.escenaMM.AddAsset(helperPTW.escenaMM.DiapositivaActiva, Assets[i]);
                                if (i < NumAssets)
                                {
                                    yield return 0f; // Ceder el control entre assets
                                }
                            
                        }
                    }
                }

                // The loop can stop below 1 when sub-assets are skipped. For example, 3 assets
                // with the last one a sub-asset end at 2/3.
                helperPTW.escenaMM.InstanciandoAssetsProgreso = 1f;
                yield return Timing.WaitForOneFrame;

                // If CargarListaLinealAssest returns null or an empty list, nothing is instanced
                // and the finally block still clears InstanciandoAsset.
                if (Assets == null || Assets.Count == 0)
                {
                    DebugPTW.LogError("Asset Null: " + SinDatosAsociacionPadreHijo.XML?.ToString());
                    yield break;
                }
                // Only the first asset keeps the XML it was built from, and it becomes the
                // published result.
                Assets[0].XMLAssetDB = XMLAssetDB;
                helperPTW.AssetInstanciado = Assets[0];

                for(int h = 0; h < Assets.Count; h++)
                {
                    // A PadreAssetID other than -1 means a parent was expected. If no PadreAsset
                    // object was linked, the asset is logged and loading continues.
                    if(Assets[h].PadreAssetID != -1 && Assets[h].PadreAsset == null)
                    {
                        DebugPTW.LogError("Asset sin Padre: "+Assets[h].NombreAssetPublico);
                    }
                }
                
                // Every non-null GameObject, sub-assets included, goes to
                // CargarMaterialesReferenciados. Materials are loaded only after all assets are
                // placed.
                List<GameObject> ListaMesh = new List<GameObject>();
                for (int i=0; i< Assets.Count; i++)
                {
                    if (Assets[i]._GameObject != null)
                    {
                        ListaMesh.Add(Assets[i]._GameObject);
                    }
                }
                yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.escenaMM.CargarMaterialesReferenciados(Progreso2, Progreso3, ListaMesh)));
                EscenaMM.InstanciandoAsset = false;

            }
            else if (AssetInventario != null)
            {
                // Fills helperPTW.Objetoinstanciado, either from the bundle's cache or by loading
                // the file.
                CoroutineHandle CH = Timing.RunCoroutine(CargarAssetMMFromAssetStore(AssetInventario, Progreso, Progreso3, Progreso2));
                yield return Timing.WaitUntilDone(CH);
                if (FromInventario)
                {

                    // Only inventory loads wrap the loaded object in a scene asset. Otherwise the
                    // object is left in helperPTW.Objetoinstanciado, and AssetInstanciado stays
                    // null.
                    AssetMMLoad Asset = new AssetMMLoad();
                    Asset.FromXML(XMLAssetDB, helperPTW.escenaMM.DiapositivaROOT._GameObject.transform,false);
                    // The bundle parsed from XML is replaced by the scene's bundle with the same
                    // IDBundle.
                    Bundle bundle = helperPTW.escenaMM.DameAssetBundle(Asset.AssetDB.Bundle.IDBundle);
                    Asset.AssetDB.Bundle = bundle;
                    Asset.XMLAssetDB = XMLAssetDB;

                    Asset.SetGameObject(helperPTW.Objetoinstanciado);
                    helperPTW.escenaMM.AddAsset(helperPTW.escenaMM.DiapositivaActiva, Asset);
                    Asset.VisibleenPanel = true;
                    Asset._GameObject.SetActive(true);
                    Asset._GameObject.transform.SetParent(helperPTW.escenaMM.DiapositivaROOT._GameObject.transform);
                    helperPTW.AssetInstanciado = Asset;
                    Asset.ColocarenlaEscena(Clonando, PathObjetoClonado, FromInventario);
                    EscenaMM.InstanciandoAsset = false;
                }

            }
        }
        finally
        {
            EscenaMM.InstanciandoAsset = false;
        }
    }

    /// <summary>
    /// Sets helperPTW.Objetoinstanciado for the asset. AssetInventario must be non-null, because
    /// its AssetDB is read at once.
    /// </summary>
    public IEnumerator<float> CargarAssetMMFromAssetStore(Inventario.AssetInventario AssetInventario, ProgresoPTW Progreso1, ProgresoPTW Progreso3, ProgresoPTW Progreso2)
    {
        
        Bundle Bundle = helperPTW.escenaMM.DameBundlebyID(AssetInventario.AssetDB.Bundle.IDBundle);
        // The asset ID string is parsed to Int64 to look up an object already taken from this
        // bundle.
        helperPTW.Objetoinstanciado = Bundle.DameCopiaObjetoMMSacadodelBundle(StringExtensions.ToInt64(AssetInventario.AssetDB.IDAssetDB));

        // Si el objeto no está en la caché de instancias, lo cargamos y creamos.
        if (helperPTW.Objetoinstanciado == null)
        {
            AssetInventario.AssetDB.Bundle = Bundle;
            // Builds a parent named after the asset, holding a child with an AssetMM component.
            // The file loads into that child.
            GameObject Padre = new GameObject();
            Padre.name = AssetInventario.AssetDB.AssetName;
            GameObject AssetMM = new GameObject();
            AssetMM.AddComponent<AssetMM>();
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(helperPTW.CintaMain_MeshEditor.CargarFichero_FromAssetStore(AssetInventario.AssetDB.Bundle.FicheroMM, Progreso1, Progreso3, Progreso2, true, AssetMM)));
            // The parent is moved under the mesh editor root only after the file load finishes.
            Padre.transform.SetParent(helperPTW.CintaMain_MeshEditor.RootObject.transform);
            AssetMM.transform.SetParent(Padre.transform);
            ObjetoInstanciado objeto =new ObjetoInstanciado(AssetInventario.AssetDB.IDAssetDB);
            objeto.AssetBundleDescargado = Bundle;
            objeto.Objeto = Padre;

            LoadMeshMakerFile lmmf = new LoadMeshMakerFile();
            lmmf.ObjetoInstanciado = objeto;
            // RehacerJerarquia runs on the wrapped parent before the result is published.
            lmmf.RehacerJerarquia(objeto);

            helperPTW.Objetoinstanciado = lmmf.ObjetoInstanciado;
            // Cached in the bundle, so the next request for the same asset ID takes the lookup
            // branch above.
            Bundle.AddObjetoMMSacadodelBundle(lmmf.ObjetoInstanciado);
        }

    }
    /// <summary>
    /// Synchronous counterpart of InstanciarAsset. It always builds from the XML, whatever the
    /// bundle's mm value, and it calls no ColocarenlaEscena.
    /// </summary>
    public void InstanciarAsset_Sync(System.Text.StringBuilder XMLAssetDB, ProgresoPTW Progreso, bool Clonando, PathGameObject PathObjetoClonado, bool FromInventario = false, bool Instanciar = true, bool FromCargaFichero = false)
    {
        try
        {

            // A body of exactly "0" is rejected before any state changes, so AssetInstanciado
            // keeps its previous value.
            if (XMLAssetDB != null && XMLAssetDB.ToString() == "0")
            {
                DebugPTW.LogError("XMLAssetDB = '0'", this);
                return;
            }
            // XML loaded from a file skips tag shortening.
            if(!FromCargaFichero) UpdateXMLAssetDB_Version(ref XMLAssetDB);
            EscenaMM.InstanciandoAsset = true;


            Inventario.AssetInventario AssetInventario = helperPTW.CintaMain.Inventario.AddAssetInventario(XMLAssetDB);


            PTW_XML XMLSinMensajesTransformacion = new PTW_XML();
            XMLSinMensajesTransformacion.XML = XMLAssetDB;
            PTW_XML SinDatosAsociacionPadreHijo = new PTW_XML();
            if (!Clonando)
            {
                SinDatosAsociacionPadreHijo.XML = XMLSinMensajesTransformacion.NodotoStringBuilder("Assets", "", "", true, false, false);
            }
            else
            {
                SinDatosAsociacionPadreHijo.XML = XMLAssetDB;

            }

            if (SinDatosAsociacionPadreHijo.XML == null || SinDatosAsociacionPadreHijo.XML.ToString() == "")
            {
                SinDatosAsociacionPadreHijo.XML = XMLAssetDB;
            }

            List<AssetMMLoad> Assets = helperPTW.CargarListaLinealAssest(SinDatosAsociacionPadreHijo.XML, helperPTW.escenaMM.DiapositivaROOT._GameObject.transform);

            EscenaMM.InstanciandoAssetsProgreso = 0f;
            if (Assets != null)
            {
                int NumAssets = Assets.Count;

                for (int i = 0; i < NumAssets; i++)
                {
                    if (!Assets[i].EsSubAsset)
                    {
                        EscenaMM.InstanciandoAssetsProgreso = (1f / NumAssets) * (i + 1);
                        // PostCarga_Sync runs without yielding, so each asset is fully processed
                        // before the next.
                        Assets[i].PostCarga_Sync(Progreso);

                        Assets[i].Instanciar = Instanciar;
                        if (Instanciar)
                        {
                            PathObjetoClonado = null;
                            PathObjetoClonado = null;
                        }
                        else
                        {
                            // As in the coroutine, hidden assets are still registered on the
                            // active slide.
                            Assets[i]._GameObject.SetActive(false);
                        }

                        Assets[i].VisibleenPanel = true;
                        helperPTW.escenaMM.AddAsset(helperPTW.escenaMM.DiapositivaActiva, Assets[i]);
                    }
                }
            }
            helperPTW.escenaMM.InstanciandoAssetsProgreso = 1f;
            // Cleared here and again in finally, so the flag is false whichever path returns.
            EscenaMM.InstanciandoAsset = false;
            // A null or empty asset list is logged and publishes null. Otherwise the first asset
            // is published with its XML, and orphans are logged.
            if (Assets != null && Assets.Count > 0)
            {
                Assets[0].XMLAssetDB = XMLAssetDB;
                helperPTW.AssetInstanciado = Assets[0];
                for (int h = 0; h < Assets.Count; h++)
                {
                    if (Assets[h].PadreAssetID != -1 && Assets[h].PadreAsset == null)
                    {
                        DebugPTW.LogError("Asset sin Padre: " + Assets[h].NombreAssetPublico);
                    }
                }
            }
            else
            {
                DebugPTW.LogError("Asset Null: " + SinDatosAsociacionPadreHijo.XML?.ToString());
                helperPTW.AssetInstanciado = null;
            }

            return;
        }
        catch (Exception e)
        {
            // Any exception is logged with its message, and the result is reset to null instead of
            // being rethrown.
            DebugPTW.LogError("Asset Null: " + e.Message);
            helperPTW.AssetInstanciado = null;
            return;
        }
        finally
        {
            EscenaMM.InstanciandoAsset = false;
        }

    }


    /// <summary>
    /// StringBuilder.Replace edits the builder in place and returns the same instance. The caller's
    /// builder is changed directly, and the assignments keep the same reference.
    /// </summary>
    public void UpdateXMLAssetDB_Version(ref StringBuilder XMLAssetDB)
    {

        // Only XML that contains "Especifico" is rewritten. Each long node name is replaced by its
        // short form in its opening and closing tags only, so names, values and other nodes that
        // merely contain one of these words (an asset named "Humanoid robot", an "Enabled" node)
        // are kept.
        if (XMLAssetDB.ToString().IndexOf("Especifico") != -1)
        {

            // Example: "<Enable>true</Enable>" becomes "<E>true</E>". Only bare tags are matched,
            // so an opening tag that carries attributes, such as <Enable a="1">, stays unchanged.
            XMLAssetDB = XMLAssetDB.Replace("<InstanciarPosicionLibre>", "<IPS>").Replace("</InstanciarPosicionLibre>", "</IPS>");
            XMLAssetDB = XMLAssetDB.Replace("<NombreAssetenEscena>", "<NAE>").Replace("</NombreAssetenEscena>", "</NAE>");
            XMLAssetDB = XMLAssetDB.Replace("<NombreAssetPublico>", "<NAP>").Replace("</NombreAssetPublico>", "</NAP>");
            XMLAssetDB = XMLAssetDB.Replace("<Enable>", "<E>").Replace("</Enable>", "</E>");
            XMLAssetDB = XMLAssetDB.Replace("<TieneHijos>", "<TH>").Replace("</TieneHijos>", "</TH>");
            XMLAssetDB = XMLAssetDB.Replace("<VisibleenPanel>", "<VeP>").Replace("</VisibleenPanel>", "</VeP>");
            XMLAssetDB = XMLAssetDB.Replace("<Modificable>", "<M>").Replace("</Modificable>", "</M>");
            XMLAssetDB = XMLAssetDB.Replace("<MinimizadoenPanel>", "<MeP>").Replace("</MinimizadoenPanel>", "</MeP>");
            
            XMLAssetDB = XMLAssetDB.Replace("<Humanoid>", "<H>").Replace("</Humanoid>", "</H>");
            XMLAssetDB = XMLAssetDB.Replace("<TipoGameObject>", "<TGO>").Replace("</TipoGameObject>", "</TGO>");
            XMLAssetDB = XMLAssetDB.Replace("<Objeto2D>", "<i2d>").Replace("</Objeto2D>", "</i2d>");
            XMLAssetDB = XMLAssetDB.Replace("<EsTexto>", "<ET>").Replace("</EsTexto>", "</ET>");
            
            XMLAssetDB = XMLAssetDB.Replace("<Zorder>", "<Zo>").Replace("</Zorder>", "</Zo>");
            XMLAssetDB = XMLAssetDB.Replace("<EsSubAsset>", "<ESA>").Replace("</EsSubAsset>", "</ESA>");
            XMLAssetDB = XMLAssetDB.Replace("<PivotInicial>", "<Pvi>").Replace("</PivotInicial>", "</Pvi>");
            XMLAssetDB = XMLAssetDB.Replace("<AsociacionPadreHijo>", "<APH>").Replace("</AsociacionPadreHijo>", "</APH>");

        }
    }

    /// <summary>
    /// Builds an ObjetoInstanciado keyed by the AssetDB's IDAssetDB and initialises it with the
    /// given bundle and XML.
    /// </summary>
    internal ObjetoInstanciado ObjetoInstanciado_Init(Bundle assetBundle, string XML, AssetDB AD)
    {
        ObjetoInstanciado objeto = new ObjetoInstanciado(AD.IDAssetDB);
        objeto.Init(assetBundle, XML);
        return objeto;

    }
}
