/*
 * Singleton that owns the water system: it pools water and foam-particle objects, keeps static
 * registries of water and wave controllers, and each frame updates wave LODs and drives the
 * flow-map editor for the selected water. Flow maps are stored in local files named from the
 * creator ID and IDSIX, uploaded and downloaded through each water controller, and erased through
 * a request to ServerULR. Events let other components supply meshes and names for asset ids and
 * react before an erase. Inicializar, run from Awake, sets Instancia, and the static methods
 * depend on it being set.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using KWS;
using UnityEngine.EventSystems;
using PorralCore;


/// <summary>
/// A low execution order makes this Awake run ahead of default-order scripts, so Instancia is
/// normally set before their Awake and OnEnable use it.
/// </summary>
[DefaultExecutionOrder(-666)]
public class WaterSystemKriptoManager : MonoBehaviour
{
    public static WaterSystemKriptoManager Instancia;
    /// <summary>
    /// Base address for uploads, downloads and the erase request.
    /// </summary>
    public  string ServerULR = "http://www.waterflowserver.example";

    public KWS_EditorFlowmapPTW KWS_EditorFlowmapPTW = new KWS_EditorFlowmapPTW();
    public Shader WaterTesellater;
    public GameObject WaterKriptoFoamPrefab;
    public GameObject WaterKriptoPrefab;
    public GameObject WaterInstancia;
    public GameObject Foamparticles;
    public Mesh Cilindro;
    public Transform Content;
    public bool Ready;


    /// <summary>
    /// IDSIX and IDUsuarioCreador together name the local flow-map files and are sent with every
    /// server request; with the defaults the base name is "3_1".
    /// </summary>
    public string IDSIX = "1";
    public string IDUsuarioCreador = "3";
    /// <summary>
    /// Static registries shared by every instance: AguasControllers is filled by DameCuboAgua and
    /// OlasControllers by AddFoamParticlesControllerPTW.
    /// </summary>
    public static List<FoamParticlesControllerPTW> OlasControllers = new List<FoamParticlesControllerPTW>();
    public static List<WaterSystemKiptoFX_PTW> AguasControllers = new List<WaterSystemKiptoFX_PTW>();
    /// <summary>
    /// Index into AguasControllers of the water being edited; -1 means none, and Update skips the
    /// editor logic in that case.
    /// </summary>
    public       int                           AguaControllerSeleccionada = -1;

    /// <summary>
    /// Sectors in use; Inicializar seeds Vector2.zero and DameCuboAgua adds new sectors without
    /// duplicates.
    /// </summary>
    public static List<Vector2> SectoresFlowMap = new List<Vector2>();

    public static List2_GameObjects_PollingPTW Aguas;
    public static List2_GameObjects_PollingPTW Olas;
    public static WaterEditorModeEnumPTW WaterEditorMode = WaterEditorModeEnumPTW.Default;
    public static bool ErasingFlow = false;
    public static float BurshSizeFlow = 0.5f;

    public static string FluidPath;
    public static string NombreFicheroFluidTextureSinExtension;
    public static string NombreCompletoFicheroFluidTexture_PathCompleto;
    public static string NombreFicheroMapDataSinExtension;
    public static string NombreCompletoFicheroMapaData_PathCompleto;


    public Texture2D VAT_Position;

    private         WaterEditorModeEnumPTW _waterEditorModeLast;
    /// <summary>
    /// Static, so once set it outlives the instance: a second manager's Inicializar does nothing
    /// and Instancia keeps pointing at the first one.
    /// </summary>
    private static  bool                   Inicializado = false;
    private         GameObject             WaterInstanciaBorrame;
    /// <summary>
    /// Written by BeforeEraseAllFluidMapRaiseEvent and read by EraseAllFlowData, so the raise has
    /// to come first for the erase to target the right sector.
    /// </summary>
    private static  Vector2                SectorSeleccionado;
    /// <summary>
    /// Update dereferences it every frame, so it must be assigned before the first Update.
    /// </summary>
    public static   Camera                 MainCamera;

    public delegate void BoolDeletgate();
    public event BoolDeletgate BeforeEraseAllFluidMap;

    public delegate void NoArgumentsDelegate(DelegateLong SeleccionadoAssetID);
    /// <summary>
    /// Subscribers receive a callback they can later invoke with the chosen asset id.
    /// </summary>
    public event NoArgumentsDelegate SeleccionarAssetParaCustomMesh;

    public delegate string DelegateLong(long idasset);
    /// <summary>
    /// With several subscribers a value-returning multicast delegate yields only the last handler's
    /// result, as does DameMeshObjeto below.
    /// </summary>
    public static event DelegateLong DameMeshObjetoName;

    public delegate Mesh DelegateLongMesh(long idasset);
    public static event DelegateLongMesh DameMeshObjeto;

    public delegate void WaterSystemKiptoFX_PTWDelegate(WaterSystemKiptoFX_PTW watersystem);
    public static event WaterSystemKiptoFX_PTWDelegate CrearOlasclick;


    /// <summary>
    /// Matches by reference; if the water is not registered the selection becomes -1 and false is
    /// returned.
    /// </summary>
    internal static bool SeleccionarAgua(WaterSystemKiptoFX_PTW tMP)
    {
        Instancia.AguaControllerSeleccionada = WaterSystemKriptoManager.AguasControllers.FindIndex(q => q == tMP);
        return Instancia.AguaControllerSeleccionada != -1;
    }

    
    
    public static void UpdateInfiniteWaterMeshPosition(WaterSystem Water)
    {
        
        Water.UpdateInfiniteWaterMeshPosition(MainCamera,  Water.WaterMeshTransform );
    }

    /// <summary>
    /// Fire-and-forget: the upload runs as a coroutine on the singleton and this call returns at
    /// once.
    /// </summary>
    internal static void MandarFlowMapsToServer(HTTPPTW.DelegadoOK OnOK1 = null , HTTPPTW.DelegadoError OnError1 = null , HTTPPTW.ProgresoDelegado OnProgress1 = null) 
    {
        Instancia.StartCoroutine(Instancia.MandarFlowMapsCorrutina(OnOK1, OnError1, OnProgress1));
    }

    /// <summary>
    /// Uploads run one water at a time: after starting each send, it polls Enviando at the end of
    /// every frame and moves on only once it clears.
    /// </summary>
    IEnumerator MandarFlowMapsCorrutina(HTTPPTW.DelegadoOK OnOK1 = null, HTTPPTW.DelegadoError OnError1 = null, HTTPPTW.ProgresoDelegado OnProgress1 = null)
    {
        int length = WaterSystemKriptoManager.AguasControllers.Count;
        for (int i = 0; i < length; i++)
        {
            WaterSystemKriptoManager.AguasControllers[i].SendFlowMapToServer(Instancia.ServerULR, IDUsuarioCreador , IDSIX , OnOK1, OnError1, OnProgress1);
            while (WaterSystemKriptoManager.AguasControllers[i].Enviando) yield return new WaitForEndOfFrame();
        }

    }

    public static void SeleccionarAssetParaCustomMeshRaiseEvent(WaterSystemKriptoManager.DelegateLong SeleccionadoAssetID)
    {
        Instancia.SeleccionarAssetParaCustomMesh?.Invoke(SeleccionadoAssetID);
    }


    /// <summary>
    /// An id of -1 means no asset, so it returns an empty name instead of raising the event.
    /// </summary>
    public static string DameMeshObjetoNameRaiseEvent(long IDAsset)
    {
        if (DameMeshObjetoName != null && IDAsset != -1)
        {
            return DameMeshObjetoName?.Invoke(IDAsset);
        }
        return "";
    }

    /// <summary>
    /// Same guard as the name lookup, returning null when there is no subscriber or the id is -1.
    /// </summary>
    public static Mesh DameMeshObjetoRaiseEvent(long IDAsset)
    {
        if (DameMeshObjeto != null && IDAsset != -1)
        {
            return DameMeshObjeto?.Invoke(IDAsset);
        }
        return null;
    }

    public static void CrearOlas_RaiseEvent(WaterSystemKiptoFX_PTW watersystem)
    {
        WaterSystemKriptoManager.CrearOlasclick?.Invoke(watersystem);
    }

    /// <summary>
    /// Clears every water's flow data, then switches IDs, which rebuilds the file paths and reloads
    /// from cache under the new names, and only then asks the server.
    /// </summary>
    public static void CargarFlowMapsFromServer(string IDSIX,string IDCredor,HTTPPTW.DelegadoOK OnOK1 = null, HTTPPTW.DelegadoError OnError1 = null, HTTPPTW.ProgresoDelegado OnProgress1 = null)
    {
        int length = WaterSystemKriptoManager.AguasControllers.Count;
        for (int i = 0; i < length; i++)
        {
            WaterSystemKriptoManager.AguasControllers[i].EraseFlowData();
        }
        
        Instancia.SetIDSIX(IDSIX,IDCredor);

        Instancia.CargarFlowMapsCorrutina(OnOK1, OnError1, OnProgress1);
    }

    internal static void CargarFlowMapsFromServer(HTTPPTW.DelegadoOK OnOK1 = null, HTTPPTW.DelegadoError OnError1 = null, HTTPPTW.ProgresoDelegado OnProgress1 = null)
    {
        Instancia.CargarFlowMapsCorrutina(OnOK1, OnError1, OnProgress1);
    }

    /// <summary>
    /// Not a coroutine; it keeps the caller's callbacks in fields so the private handlers can
    /// forward them, and a second load before the first finishes overwrites them. Only the first
    /// water issues the request, and with no waters registered nothing happens and no callback
    /// fires.
    /// </summary>
    private void CargarFlowMapsCorrutina(HTTPPTW.DelegadoOK OnOK1 = null, HTTPPTW.DelegadoError OnError1 = null, HTTPPTW.ProgresoDelegado OnProgress1 = null)
    {
        this.CargarFlowMaps_OnOK1    = OnOK1;
        this.CargarFlowMaps_OnError1 = OnError1;

        if (WaterSystemKriptoManager.AguasControllers.Count > 0)
        {
            WaterSystemKriptoManager.AguasControllers[0].LoadFlowMapFromServer(Instancia.ServerULR, IDUsuarioCreador, IDSIX, CargarFlowMaps_OnOK, CargarFlowMaps_OnError, OnProgress);
        }
    }

    HTTPPTW.DelegadoOK    CargarFlowMaps_OnOK1    = null;
    HTTPPTW.DelegadoError CargarFlowMaps_OnError1 = null;

    /// <summary>
    /// Clears the first water's receiving flag before passing the failure on.
    /// </summary>
    private void CargarFlowMaps_OnError(string result, HTTPPTW HTTPPTW)
    {
        WaterSystemKriptoManager.AguasControllers[0].Recibiendo = false;
        CargarFlowMaps_OnError1?.Invoke(result, HTTPPTW);
    }

    /// <summary>
    /// After the single request through the first water succeeds, every registered water, that one
    /// included, reloads its flow map from cache.
    /// </summary>
    private void CargarFlowMaps_OnOK(string result, HTTPPTW HTTPPTW)
    {
        int Aguacount = WaterSystemKriptoManager.AguasControllers.Count;
        WaterSystemKriptoManager.AguasControllers[0].Recibiendo = false;
        CargarFlowMaps_OnOK1?.Invoke(result, HTTPPTW);
        for (int i = 0; i < Aguacount; i++)
        {
            WaterSystemKriptoManager.AguasControllers[i].LoadFlowMapFromCache();
        }
    }

    void Awake()
    {
        this.Inicializar();
    }


    /// <summary>
    /// The instantiated water prefab becomes the template for the Aguas pool, while the foam pool
    /// is built later by CargardaslasFoamParticles once its child object is found.
    /// </summary>
    public void Inicializar()
    {
        if (!Inicializado)
        {
            WaterInstanciaBorrame = Instantiate(WaterKriptoFoamPrefab, Content);
            WaterInstancia        = Instantiate(WaterKriptoPrefab, Content);
            Aguas                 = new List2_GameObjects_PollingPTW(WaterInstancia);
            WaterSystemKriptoManager.Instancia = this;
            StartCoroutine(CargardaslasFoamParticles());
            FluidPath                                                              = System.IO.Path.Combine(Application.persistentDataPath, "FluidMaps");
            WaterSystemKriptoManager.SectoresFlowMap.Add(Vector2.zero);
            UpdateFluidPath();
            Inicializado = true;
        }


    }


    /// <summary>
    /// Keeps waters that share a sector in step: every other water in the modified water's sector
    /// reloads from cache, and the modified one is skipped.
    /// </summary>
    internal static void RecargarFluidMaps(WaterSystemKiptoFX_PTW waterModificado)
    {
        int length = WaterSystemKriptoManager.AguasControllers.Count;
        for (int i = 0; i < length; i++)
        {
            if (WaterSystemKriptoManager.AguasControllers[i] != waterModificado)
            {
                if (WaterSystemKriptoManager.AguasControllers[i].Data.Sector == waterModificado.Data.Sector)
                {
                    WaterSystemKriptoManager.AguasControllers[i].LoadFlowMapFromCache();
                }
            }
        }
    }

    /// <summary>
    /// Erase comes before load so no water keeps data from the previous file after the reload.
    /// </summary>
    internal static void RecargarFluidMaps()
    {
        int length = WaterSystemKriptoManager.AguasControllers.Count;
        for (int i = 0; i < length; i++)
        {
            WaterSystemKriptoManager.AguasControllers[i].EraseFlowData();
            WaterSystemKriptoManager.AguasControllers[i].LoadFlowMapFromCache();
        }
    }

    /// <summary>
    /// Both file base names come out the same; with creator "3" and IDSIX "1" they are
    /// FluidPath/3_1, and EraseAllFlowData appends ".gz" for the texture and ".txt" for the map
    /// data.
    /// </summary>
    public void UpdateFluidPath()
    {
        FluidPath = System.IO.Path.Combine(Application.persistentDataPath, "FluidMaps");
        if (!System.IO.Directory.Exists(FluidPath))
        {
            System.IO.Directory.CreateDirectory(FluidPath);
        }
        NombreFicheroFluidTextureSinExtension      = IDUsuarioCreador + "_" + IDSIX;
        NombreCompletoFicheroFluidTexture_PathCompleto = System.IO.Path.Combine(FluidPath, NombreFicheroFluidTextureSinExtension);
        NombreFicheroMapDataSinExtension       = IDUsuarioCreador + "_" + IDSIX;
        NombreCompletoFicheroMapaData_PathCompleto             = System.IO.Path.Combine(FluidPath, NombreFicheroMapDataSinExtension);

    }


    /// <summary>
    /// Each registered wave controller picks its LOD from the camera position; only the selected
    /// water is drawn in the flow-map editor, and leaving FlowmapEditor mode turns its edit flag
    /// off again.
    /// </summary>
    void Update()
    {
        var posicionCamara = MainCamera.transform.position;
        int length = WaterSystemKriptoManager.OlasControllers.Count;
        for (int i = 0; i < length; i++)
        {
            WaterSystemKriptoManager.OlasControllers[i].UpdateLOD(posicionCamara);
        }

        
        if (AguaControllerSeleccionada!=-1)
        {
            if (WaterSystemKriptoManager.WaterEditorMode == WaterEditorModeEnumPTW.FlowmapEditor && AguasControllers.Count > 0)
            {
                this.KWS_EditorFlowmapPTW.DrawFlowMapEditor(WaterSystemKriptoManager.AguasControllers[AguaControllerSeleccionada].WaterSystem);
                WaterSystemKriptoManager.AguasControllers[AguaControllerSeleccionada].WaterSystem.FlowMapInEditMode = true;
            }
            else
            {
                WaterSystemKriptoManager.AguasControllers[AguaControllerSeleccionada].WaterSystem.FlowMapInEditMode = false;
            }

            if (WaterSystemKriptoManager.WaterEditorMode != WaterEditorModeEnumPTW.Default || this._waterEditorModeLast != WaterSystemKriptoManager.WaterEditorMode)
            {
                this._waterEditorModeLast = WaterSystemKriptoManager.WaterEditorMode;
            }
        }




    }

    /// <summary>
    /// Polls the manager's active children every half second until one named "FoamParticles"
    /// appears, then adds a wave controller to it, builds the Olas pool from it and copies the
    /// shoreline-wave position texture. Every child is checked on each pass, so if several share
    /// that name the last one wins.
    /// </summary>
    IEnumerator CargardaslasFoamParticles()
    {
        while (!this.Ready)
        {
            Transform[] Hijos = this.GetComponentsInChildren<Transform>();
            int         length = Hijos.Length;
            for (int i = 0; i < length; i++)
            {
                if (Hijos[i].name == "FoamParticles")
                {
                    WaterSystemKriptoManager.Instancia.Foamparticles = Hijos[i].gameObject;
                    WaterSystemKriptoManager.Instancia.Foamparticles.AddComponent<FoamParticlesControllerPTW>();
                    WaterSystemKriptoManager.Instancia.Ready         = true;
                    WaterSystemKriptoManager.Olas                    = new List2_GameObjects_PollingPTW(WaterSystemKriptoManager.Instancia.Foamparticles);
                    var kwsShorelineWaves = WaterSystemKriptoManager.Instancia.Foamparticles.GetComponentInParent<KWS.KW_ShorelineWaves>();
                    WaterSystemKriptoManager.Instancia.VAT_Position = KW_ShorelineWaves.VAT_Position;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }

    }

    /// <summary>
    /// If nothing is subscribed, only the sector is stored and nothing gets erased.
    /// </summary>
    internal static void BeforeEraseAllFluidMapRaiseEvent(Vector2 Sector)
    {
        WaterSystemKriptoManager.SectorSeleccionado = Sector;
        Instancia.BeforeEraseAllFluidMap?.Invoke();
    }


    /// <summary>
    /// Only waters in the selected sector lose their in-memory data, but the local files are named
    /// by creator and IDSIX alone, so both are deleted whole. The server request names the sector
    /// explicitly through SX and SY.
    /// </summary>
    public static void EraseAllFlowData()
    {
        int length = WaterSystemKriptoManager.AguasControllers.Count;
        for (int i = 0; i < length; i++)
        {
            if (WaterSystemKriptoManager.AguasControllers[i].Data.Sector == WaterSystemKriptoManager.SectorSeleccionado)
            {
                WaterSystemKriptoManager.AguasControllers[i].EraseFlowData();
            }
        }

        if (System.IO.File.Exists(WaterSystemKriptoManager.NombreCompletoFicheroFluidTexture_PathCompleto+".gz"))
        {
            System.IO.File.Delete(WaterSystemKriptoManager.NombreCompletoFicheroFluidTexture_PathCompleto+".gz");   
        }
        if (System.IO.File.Exists(WaterSystemKriptoManager.NombreCompletoFicheroMapaData_PathCompleto+".txt"))
        {
            System.IO.File.Delete(WaterSystemKriptoManager.NombreCompletoFicheroMapaData_PathCompleto+".txt");
        }
        //
        //                                                         Borrar FlowMaps del server
        //

        
        HTTPPTW Envio = new HTTPPTW(                 WaterSystemKriptoManager.Instancia.ServerULR + "/formularios/account/planos/EliminarFluidMap.aspx");

        Envio.AddField("IDU",WaterSystemKriptoManager.Instancia.IDUsuarioCreador );
        Envio.AddField("IDSix",WaterSystemKriptoManager.Instancia.IDSIX );
        Envio.AddField("SX",WaterSystemKriptoManager.SectorSeleccionado.x);
        Envio.AddField("SY",WaterSystemKriptoManager.SectorSeleccionado.y);

        Envio.Send(true, OnOK, OnError, OnProgress);    
        
    }

    /// <summary>
    /// These static handlers do nothing; the erase request and the flow-map download's progress
    /// both use them, so those results are not acted on.
    /// </summary>
    private static void OnProgress(float progreso, float Deltabytes, float TotalBytes, HTTPPTW HTTPPTW)
    {

    }

    private static void OnError(string result, HTTPPTW HTTPPTW)
    {

    }

    private static void OnOK(string result, HTTPPTW HTTPPTW)
    {

    }

    /// <summary>
    /// Takes a free object from the water pool and finds its controller even when inactive,
    /// registers the sector, then appends the controller to AguasControllers.
    /// </summary>
    internal static WaterSystemKiptoFX_PTW DameCuboAgua(bool Activar, Transform Parent = null,Vector2 Sector = default)
    {
        WaterSystemKiptoFX_PTW Agua = WaterSystemKriptoManager.Aguas.DameObjetoLibre(false).GetComponentInChildren<WaterSystemKiptoFX_PTW>(true);
        ListExtensions.AddIfnoExist(WaterSystemKriptoManager.SectoresFlowMap,Sector);
        
        Agua.Data.Sector = Sector;
        AguasControllers.Add(Agua);
        return Agua;

    }

    /// <summary>
    /// Returns null until the foam pool exists, which happens only once Ready is set.
    /// </summary>
    public static GameObject DameOlas(bool Activar, Transform Parent = null)
    {
        if (Instancia.Ready)
        {
            return WaterSystemKriptoManager.Olas.DameObjetoLibre(false);
        }

        return null;
    }

    /// <summary>
    /// Resetting the selection keeps Update from indexing into the cleared AguasControllers list.
    /// </summary>
    public static void Dispose()
    {
        WaterSystemKriptoManager.Olas?.Dispose();
        WaterSystemKriptoManager.OlasControllers?.Clear();
        
        WaterSystemKriptoManager.Aguas?.Dispose();
        WaterSystemKriptoManager.AguasControllers?.Clear();
        if (Instancia != null)
        {
            Instancia.AguaControllerSeleccionada = -1;
        }
    }

    /// <summary>
    /// The paths are rebuilt before the reload, so every water reads the files that belong to the
    /// new IDs.
    /// </summary>
    public void SetIDSIX(string IDSIX,string IDCredor)
    {
        this.IDSIX = IDSIX;
        this.IDUsuarioCreador = IDCredor;
        UpdateFluidPath();
        WaterSystemKriptoManager.RecargarFluidMaps();
    }

    /// <summary>
    /// Registered controllers get UpdateLOD called every frame from Update.
    /// </summary>
    internal static void AddFoamParticlesControllerPTW(FoamParticlesControllerPTW foamParticlesControllerPTW)
    {
        WaterSystemKriptoManager.OlasControllers.Add(foamParticlesControllerPTW);
    }

}
