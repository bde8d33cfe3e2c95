/*
 * Wraps a child WaterSystem: it switches the kind of water mesh, copies settings between the water
 * and a WaterSystemKiptoFXData object in both directions, and while diving in the infinite ocean
 * it shrinks and recenters a parent transform around each camera render. On enable, and again
 * whenever it is lost, a coroutine polls the children every frame for a transform named
 * "TemporaryWaterResources", then loads a cached flow map and raises WaterSystemCreado. Flow maps
 * are written to and read from local files, and can be uploaded to or downloaded from a server
 * through HTTPPTW. The caller's callbacks are kept in fields, and public flags report how each
 * transfer went.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using KWS;
using PorralCore;
using UnityEngine;
using UnityEngine.Rendering;

public class WaterSystemKiptoFX_PTW : MonoBehaviour
{
    public delegate void WaterSystemKiptoFXDeletate_PTW(WaterSystemKiptoFX_PTW WaterSystem);

    public delegate void WaterSystemKiptoFXDeletateVector3_PTW(ref Vector3 LocalScaleActual);

    /// <summary>
    /// Set by SaveFlowMapToCache; SendFlowMapToServer posts anything only while this is true,
    /// otherwise it just clears Enviando.
    /// </summary>
    public bool DirtyFlowMap;

    /// <summary>
    /// When true and the mesh type is InfiniteBox, the two camera render callbacks resize and move
    /// PadreLocalScale around each render.
    /// </summary>
    public bool Buceando;

    public Vector3 PosicionActualWaterMeshTransform;
    public WaterSystem WaterSystem;

    public Transform TemporaryWaterResources;

    public KWS_CameraReflection KWS_CameraReflection;

    public Transform PadreLocalScale;

    public WaterSystemKiptoFXData Data;

    /// <summary>
    /// Upload callbacks stored by SendFlowMapToServer and forwarded by OnOK, OnError and
    /// OnProgress. Each call overwrites them, so only the most recent request's callbacks are
    /// reached.
    /// </summary>
    private HTTPPTW.DelegadoOK OnOK1;

    private HTTPPTW.DelegadoError OnError1;

    private HTTPPTW.ProgresoDelegado OnProgress1;

    /// <summary>
    /// Enviando is true from a dirty upload until its reply or an error; ErrorEnvio records whether
    /// that reply failed.
    /// </summary>
    public bool Enviando;
    public bool ErrorEnvio;

    public string ErrorMensaje = "";

    /// <summary>
    /// Download callbacks stored by LoadFlowMapFromServer; the caller's OK is reached only after
    /// the second (.txt) file has been written.
    /// </summary>
    private HTTPPTW.DelegadoOK Load_OnOK1;

    private HTTPPTW.DelegadoError Load_OnError1;

    private HTTPPTW.ProgresoDelegado Load_OnProgress1;

    public bool Recibiendo;
    public bool ErrorRecibido;

    public string ErrorRecibidoMensaje = "";

    /// <summary>
    /// Passed by ref to the BeforeInfineteOceanSelected and BeforeChangeFromInfiniteOcean handlers,
    /// so they can store a scale here or read one back around the mode change.
    /// </summary>
    public Vector3 LocalScaleBeforeInifineteOcean;

    private TipoMeshKriptoFX _TipoMeshKriptoFX;

    private Vector3 _localScale = Vector3.one;

    /// <summary>
    /// Scale and position saved by the before-render callback and put back by the after-render
    /// callback.
    /// </summary>
    public Vector3 LocalScaleTMP;

    public Vector3 PositionTMP;

    /// <summary>
    /// Keeps CargarTemporaryWaterResources from running twice at once; Update and OnEnable both
    /// start it, and OnDisable clears it so a later enable can search again.
    /// </summary>
    private bool Cargando_CargarTemporaryWaterResources;

    private bool PendientedeCargaFlowMap;

    /// <summary>
    /// Read by the search coroutine: when false after the cache load, the water's flow map is
    /// cleared.
    /// </summary>
    private bool TieneFlowMAP;

    /// <summary>
    /// Guards InitCausticEffect so the off/on toggle sequence is not started again while one is
    /// still running.
    /// </summary>
    private bool InicializandoCausticEffect;

    /// <summary>
    /// The setter acts only when the value changes, so assigning the current type again does not
    /// rebuild the mesh. Example: going from Box to InfiniteBox while the water is Projected_Grid
    /// fires BeforeInfineteOceanSelected, switches to Infinite_Ocean, then calls
    /// InitializeOrUpdateMesh.
    /// </summary>
    public TipoMeshKriptoFX TipoMeshKriptoFX
    {
        get => _TipoMeshKriptoFX;
        set
        {
            if (_TipoMeshKriptoFX != value)
            {
                _TipoMeshKriptoFX = value;
                switch (_TipoMeshKriptoFX)
                {
                    case TipoMeshKriptoFX.InfiniteBox:
                    {
                        // The guard tests the water's actual mesh type, not the previous enum
                        // value, so the event fires only when the water really enters
                        // Infinite_Ocean.
                        if (WaterSystem.WaterMeshType != WaterSystem.WaterMeshTypeEnum.Infinite_Ocean) BeforeInfineteOceanSelected?.Invoke(ref LocalScaleBeforeInifineteOcean);

                        WaterSystem.WaterMeshType = WaterSystem.WaterMeshTypeEnum.Infinite_Ocean;
                        break;
                    }
                    case TipoMeshKriptoFX.Box:
                    {
                        // Leaving the infinite ocean fires BeforeChangeFromInfiniteOcean; this is
                        // repeated for each non-infinite type.
                        if (WaterSystem.WaterMeshType == WaterSystem.WaterMeshTypeEnum.Infinite_Ocean) BeforeChangeFromInfiniteOcean?.Invoke(ref LocalScaleBeforeInifineteOcean);

                        WaterSystem.WaterMeshType = WaterSystem.WaterMeshTypeEnum.Projected_Grid;

                        break;
                    }
                    case TipoMeshKriptoFX.Cilindro:
                    {
                        if (WaterSystem.WaterMeshType == WaterSystem.WaterMeshTypeEnum.Infinite_Ocean) BeforeChangeFromInfiniteOcean?.Invoke(ref LocalScaleBeforeInifineteOcean);

                        WaterSystem.CustomMesh = WaterSystemKriptoManager.Instancia.Cilindro;
                        WaterSystem.WaterMeshType = WaterSystem.WaterMeshTypeEnum.Custom;
                        break;
                    }
                    case TipoMeshKriptoFX.Pb_Object:
                    {
                        if (WaterSystem.WaterMeshType == WaterSystem.WaterMeshTypeEnum.Infinite_Ocean) BeforeChangeFromInfiniteOcean?.Invoke(ref LocalScaleBeforeInifineteOcean);

                        // The custom mesh is looked up from the manager by the asset id held in
                        // Data.
                        WaterSystem.CustomMesh = WaterSystemKriptoManager.DameMeshObjetoRaiseEvent(Data.IDAsset);
                        WaterSystem.WaterMeshType = WaterSystem.WaterMeshTypeEnum.Custom;
                        break;
                    }
                }

                // Runs after every change, including values that no case handles.
                WaterSystem.InitializeOrUpdateMesh();
            }
        }
    }

    /// <summary>
    /// The value is always kept in the backing field but reaches the transform only once
    /// TemporaryWaterResources exists; the search coroutine later resets that transform to one
    /// rather than applying this value.
    /// </summary>
    public Vector3 LocalScale
    {
        get => _localScale;
        set
        {
            _localScale = value;

            if (TemporaryWaterResources != null) TemporaryWaterResources.localScale = value;
        }
    }

    public event WaterSystemKiptoFXDeletate_PTW WaterSystemCreado;

    public event WaterSystemKiptoFXDeletateVector3_PTW BeforeInfineteOceanSelected;

    public event WaterSystemKiptoFXDeletateVector3_PTW BeforeChangeFromInfiniteOcean;

    /// <summary>
    /// Takes the WaterSystem from children, inactive ones included; with none present the next line
    /// throws. It hooks the render callbacks and fills a new Data from the water's current state.
    /// </summary>
    private void Awake()
    {
        WaterSystem = GetComponentInChildren<WaterSystem>(true);
        WaterSystem.UseDynamicWaves = true;
        WaterSystem.OnBeforeCameraRenderingEventPTW += WaterSystem_OnBeforeCameraRenderingEvent;
        WaterSystem.OnAfterCameraRenderingEventPTW += WaterSystem_OnAfterCameraRenderingEvent;
        Data = new WaterSystemKiptoFXData();
        FromWaterSystem();
    }

    public void FromWaterSystem()
    {
        Data.FromWaterSystem(this);
    }

    public void FromWaterSystem(WaterSystemKiptoFXData data)
    {
        Data = data;
        FromWaterSystem();
    }

    /// <summary>
    /// Data is replaced before it is applied, so it stays replaced even when applying throws; the
    /// exception goes no further than this method.
    /// </summary>
    public void ToWatersystem(WaterSystemKiptoFXData data)
    {
        try
        {
            Data = data;
            Data.ToWatersystem(this);
        }
        catch (Exception e)
        {
        }
    }

    public void ToWatersystem()
    {
        Data.ToWatersystem(this);
    }

    /// <summary>
    /// Undoes the before-render change with the values saved there; the two callbacks must run as a
    /// pair for each camera, or the parent keeps the clamped scale.
    /// </summary>
    private void WaterSystem_OnAfterCameraRenderingEvent(Camera cam)
    {
        if (Buceando)
            if (TipoMeshKriptoFX == TipoMeshKriptoFX.InfiniteBox)
            {
                PadreLocalScale.transform.localScale = LocalScaleTMP;
                PadreLocalScale.transform.position = PositionTMP;
            }
    }

    /// <summary>
    /// Clamps the x and z scale to the camera's far clip plane and centers the parent on the
    /// camera, leaving y as it is. Example: scale (5000, 10, 5000) with far plane 1000 becomes
    /// (1000, 10, 1000) at the camera position, and is restored to (5000, 10, 5000) after
    /// rendering.
    /// </summary>
    private void WaterSystem_OnBeforeCameraRenderingEvent(Camera cam)
    {
        if (Buceando)
            if (TipoMeshKriptoFX == TipoMeshKriptoFX.InfiniteBox)
            {
                LocalScaleTMP = PadreLocalScale.transform.localScale;
                PositionTMP = PadreLocalScale.transform.position;
                PadreLocalScale.transform.localScale = new Vector3(
                    LocalScaleTMP.x > cam.farClipPlane ? cam.farClipPlane : LocalScaleTMP.x,
                    LocalScaleTMP.y,
                    LocalScaleTMP.z > cam.farClipPlane ? cam.farClipPlane : LocalScaleTMP.z);
                PadreLocalScale.transform.position = cam.transform.position;
            }
    }

    public void EnterPlayMode(bool vRPTWActiva)
    {
        // Third-person-only reflections are used only when VR is active and Data.ShowInVR is
        // false; every other case gets HighQuality.
        WaterSystem.ReflectionMode = vRPTWActiva && !Data.ShowInVR ? WaterSystem.ReflectionModeEnum.HighQuality_3rdPersonOnly : WaterSystem.ReflectionModeEnum.HighQuality;
    }

    public void ExitPlayMode()
    {
        WaterSystem.ReflectionMode = WaterSystem.ReflectionModeEnum.HighQuality;
    }

    private void OnDisable()
    {
        //Actualizamos el LocalScale para que cuando el seis se muestre no se vea raro, su altura sea lógica!
        LocalScale = TemporaryWaterResources != null ? TemporaryWaterResources.localScale : Vector3.one;
        // Clearing the guard lets the next OnEnable or Update start a fresh search.
        Cargando_CargarTemporaryWaterResources = false;
    }

    private void OnEnable()
    {
        StartCoroutine(CargarTemporaryWaterResources());
        
    }

    /// <summary>
    /// Waits one frame before searching, then polls every frame until a child named exactly
    /// "TemporaryWaterResources" appears. The loop has no break, so with several matches the last
    /// one found is used.
    /// </summary>
    private IEnumerator CargarTemporaryWaterResources()
    {
        if (!Cargando_CargarTemporaryWaterResources)
        {
            Cargando_CargarTemporaryWaterResources = true;
            yield return new WaitForEndOfFrame();

            TemporaryWaterResources = null;

            while (TemporaryWaterResources == null)
            {
                var TemporaryWaterResourcesTMP = GetComponentsInChildren<Transform>();
                var count = TemporaryWaterResourcesTMP.Length;
                for (var i = 0; i < count; i++)
                    if (TemporaryWaterResourcesTMP[i].name == "TemporaryWaterResources")
                        TemporaryWaterResources = TemporaryWaterResourcesTMP[i];

                yield return new WaitForEndOfFrame();
            }

            // KWS_CameraReflection is only looked up here; Update uses it without a null check
            // once TemporaryWaterResources is set.
            KWS_CameraReflection = TemporaryWaterResources.GetComponentInChildren<KWS_CameraReflection>(true);

            TemporaryWaterResources.localScale = Vector3.one;

            // When either cache file is missing, TieneFlowMAP is already false by the time the
            // next line runs.
            LoadFlowMapFromCache();

            if (!TieneFlowMAP)
                try
                {
                    WaterSystem.ClearFlowMap();
                }
                catch (Exception e)
                {
                }

            WaterSystemCreado?.Invoke(this);

            Cargando_CargarTemporaryWaterResources = false;
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void InitCaustic()
    {
        if (WaterSystem.UseCausticEffect)
        {
            StartCoroutine(InitCausticEffect());
        }
    }

    /// <summary>
    /// Turns caustics off and back on, two frames apart each way. A call made while a toggle is
    /// running only sets caustics on.
    /// </summary>
    private IEnumerator InitCausticEffect()
    {
        if (!InicializandoCausticEffect)
        {
            InicializandoCausticEffect = true;

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            WaterSystem.UseCausticEffect = false;
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            WaterSystem.UseCausticEffect = true;
            InicializandoCausticEffect = false;
        }
        else
        {
            WaterSystem.UseCausticEffect = true;
        }
    }

    public void LoadFlowMapFromServer(string ServerURL, string IDUsuario, string IDSix, HTTPPTW.DelegadoOK OnOK1, HTTPPTW.DelegadoError OnError1, HTTPPTW.ProgresoDelegado OnProgress1)
    {
        Load_OnError1 = OnError1;
        Load_OnOK1 = OnOK1;
        Load_OnProgress1 = OnProgress1;
        var http = new HTTPPTW(ServerURL + "/SIX/presentaciones/" + IDUsuario + "/Sixs/" + IDSix + "/" + Data.NombreCompletoFicheroFluidTextureSinExtension + ".gz");
        http.Send(false, LoadgZ_OnOK, Load_OnError, Load_OnProgress, false);
        Recibiendo = true;
    }

    /// <summary>
    /// First step of the download: writes the .gz next to the local texture path, then fetches the
    /// same URL with ".gz" replaced by ".txt". Recibiendo stays true until that second reply or an
    /// error.
    /// </summary>
    private void LoadgZ_OnOK(string result, HTTPPTW HTTPPTW)
    {
        File.WriteAllBytes(Data.NombreCompletoFicheroFluidTexture_PathCompleto + ".gz", HTTPPTW.FileFromServer);

        var ficherotxt = HTTPPTW.url.Replace(".gz", ".txt");
        var http2 = new HTTPPTW(ficherotxt);
        http2.Send(false, Load_OnOK, Load_OnError, Load_OnProgress, false);
    }

    private void Load_OnProgress(float progreso, float Deltabytes, float TotalBytes, HTTPPTW HTTPPTW)
    {
        Load_OnProgress1?.Invoke(progreso, Deltabytes, TotalBytes, HTTPPTW);
    }

    /// <summary>
    /// An error in either download step sets both the send and the receive flags to failed.
    /// </summary>
    private void Load_OnError(string result, HTTPPTW HTTPPTW)
    {
        Load_OnError1?.Invoke(result, HTTPPTW);
        Enviando = false;
        ErrorEnvio = true;
        Recibiendo = false;
        ErrorRecibido = true;
    }

    private void Load_OnOK(string result, HTTPPTW HTTPPTW)
    {
        Recibiendo = false;
        ErrorRecibido = false;
        File.WriteAllBytes(Data.NombreCompletoFicheroFluidTexture_PathCompleto + ".txt", HTTPPTW.FileFromServer);
        Load_OnOK1?.Invoke(result, HTTPPTW);
    }

    /// <summary>
    /// Posts the user id, the six id, Data.Sector and two files. The files are read at the
    /// manager's paths, not Data's; a missing file throws before Enviando is set.
    /// </summary>
    public void SendFlowMapToServer(string ServerURL, string IDUsuario, string IDSix, HTTPPTW.DelegadoOK OnOK1, HTTPPTW.DelegadoError OnError1, HTTPPTW.ProgresoDelegado OnProgress1)
    {
        if (DirtyFlowMap)
        {
            this.OnError1 = OnError1;
            this.OnOK1 = OnOK1;
            this.OnProgress1 = OnProgress1;
            var http = new HTTPPTW(ServerURL + "/formularios/account/planos/GuardarFluidMap.aspx");
            http.AddField("IDU", IDUsuario);
            http.AddField("IDSix", IDSix);
            http.AddField("SX", Data.Sector.x);
            http.AddField("SY", Data.Sector.y);

            var fileByteTMP = File.ReadAllBytes(WaterSystemKriptoManager.NombreCompletoFicheroFluidTexture_PathCompleto + ".gz");
            http.AddFileData("File1", fileByteTMP);

            fileByteTMP = File.ReadAllBytes(WaterSystemKriptoManager.NombreCompletoFicheroMapaData_PathCompleto + ".txt");
            http.AddFileData("File2", fileByteTMP);

            http.Send(true, OnOK, OnError, OnProgress);
            Enviando = true;
        }
        else
        {
            Enviando = false;
        }
    }

    /// <summary>
    /// Restarts the search if the resources transform has gone, for example after it is destroyed.
    /// </summary>
    private void Update()
    {
        //Comprobamos que no nos hemos quedad sin temporalWaterResources        
        if (!Cargando_CargarTemporaryWaterResources && TemporaryWaterResources == null)
        {
            StartCoroutine(CargarTemporaryWaterResources());
        }

        if (!Cargando_CargarTemporaryWaterResources && TemporaryWaterResources != null && WaterSystem != null && Camera.main != null)
        {
            // Both the water and its reflection get the same Lejos value from DistanciaFast
            // against the main camera, using the threshold 500.
            if (WaterSystem.transform.position.DistanciaFast(Camera.main.transform.position, 500))
            {
                WaterSystem.Lejos = true;
                KWS_CameraReflection.Lejos = true;
            }
            else
            {
                WaterSystem.Lejos = false;
                KWS_CameraReflection.Lejos = false;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        
    }

    private void OnCollisionExit(Collision collision)
    {
        
    }

    private void OnProgress(float progreso, float Deltabytes, float TotalBytes, HTTPPTW HTTPPTW)
    {
        OnProgress1?.Invoke(progreso, Deltabytes, TotalBytes, HTTPPTW);
    }

    /// <summary>
    /// Clears the water's flow map; any exception from that is ignored, and Data.TieneFlowMap is
    /// set to false either way.
    /// </summary>
    internal void EraseFlowData()
    {
        try
        {
            var w = WaterSystem.flowMap;
            WaterSystem.ClearFlowMap();
        }
        catch (Exception e)
        {
        }

        Data.TieneFlowMap = false;
    }


    private void OnError(string result, HTTPPTW HTTPPTW)
    {
        OnError1?.Invoke(result, HTTPPTW);
        Enviando = false;
        ErrorEnvio = true;
        Recibiendo = false;
        ErrorRecibido = true;
    }

    /// <summary>
    /// The reply is split on "#". A first segment of "OK" means success; otherwise the second
    /// segment goes through Decode64toString into ErrorMensaje, so a failure reply needs a "#" for
    /// that index to exist.
    /// </summary>
    private void OnOK(string result, HTTPPTW HTTPPTW)
    {
        OnOK1?.Invoke(result, HTTPPTW);
        // Enviando is set to false once a reply arrives, as in the error handlers and the
        // not-dirty case.
        Enviando = false;
        var Tramos = result.Split("#");

        if (Tramos[0] == "OK")
        {
            ErrorEnvio = false;
        }
        else
        {
            ErrorEnvio = true;
            ErrorMensaje = Tramos[1].Decode64toString();
        }
    }

    /// <summary>
    /// Writes the current flow map to Data's cache paths and marks it for the next upload.
    /// </summary>
    public void SaveFlowMapToCache()
    {
        var flowMap = WaterSystem.flowMap;
        SaveFlowMap(flowMap, WaterSystem.FlowMapAreaSize, Data.NombreCompletoFicheroFluidTexture_PathCompleto, Data.NombreCompletoFicheroMapaData_PathCompleto);
        DirtyFlowMap = true;
    }

    /// <summary>
    /// When no flow map data exists yet, one is created holding only the given area size, so the
    /// data file can still be written. The texture is saved as BC5 and the data is serialized next
    /// to it.
    /// </summary>
    public void SaveFlowMap(KW_FlowMap flowMap, int areasize, string NombreCompletoFicheroFluidTexture, string NombreCompletoFicheroMapaData)
    {
        if (flowMap._currentFlowmapData == null)
            flowMap._currentFlowmapData = new KW_FlowMap.FlowMapData
            {
                AreaSize = areasize
            };

        var assetsPath = KW_Extensions.GetPathToStreamingAssetsFolder();
        flowMap._flowmapRT.rt.SaveRenderTextureToFilePTW(NombreCompletoFicheroFluidTexture, TextureFormat.BC5);
        KW_Extensions.SerializeToFile(NombreCompletoFicheroMapaData, flowMap._currentFlowmapData);
    }

    /// <summary>
    /// Loads only when both the .txt and the .gz exist beside the fluid texture path. The status is
    /// Initialized only when the texture read succeeds and data comes back from
    /// GetFlowMapDataFromFile; resolution and area size are then taken from that data. Any
    /// exception marks the flow map as present but still pending a load.
    /// </summary>
    public async void LoadFlowMapFromCache()
    {
        try
        {
            if (File.Exists(Data.NombreCompletoFicheroFluidTexture_PathCompleto + ".txt") &&
                File.Exists(Data.NombreCompletoFicheroFluidTexture_PathCompleto + ".gz"))
            {
                var flowMap = WaterSystem.flowMap;
                var readFlowmapTexture = await ReadFlowMap(flowMap, Data.NombreCompletoFicheroFluidTexture_PathCompleto, Data.NombreCompletoFicheroMapaData_PathCompleto);

                var FlowMapData = flowMap.GetFlowMapDataFromFile();
                WaterSystem.flowmapInitializingStatus = readFlowmapTexture && FlowMapData != null
                    ? KW_Extensions.AsyncInitializingStatusEnum.Initialized
                    : KW_Extensions.AsyncInitializingStatusEnum.Failed;

                if (FlowMapData == null) return;

                WaterSystem.FlowMapTextureResolution = (WaterSystem.FlowmapTextureResolutionEnum)FlowMapData.TextureSize;
                WaterSystem.FlowMapAreaSize = FlowMapData.AreaSize;
                Data.TieneFlowMap = true;
                PendientedeCargaFlowMap = false;
                TieneFlowMAP = true;
            }
            else
            {
                TieneFlowMAP = false;
            }
        }
        catch (Exception e)
        {
            TieneFlowMAP = true;
            PendientedeCargaFlowMap = true;
        }
    }

    /// <summary>
    /// Reads the data file first: null data, or an area size of 0, binds a grayscale texture and
    /// returns false. Otherwise the old Texture2D is destroyed before the new one is read, and it
    /// is bound to the KW_FlowMapTex slot. Any exception returns false.
    /// </summary>
    public async Task<bool> ReadFlowMap(KW_FlowMap flowMap, string NombreCompletoFicheroFluidTexture, string NombreCompletoFicheroMapaData)
    {
        try
        {
            var fullPathTmp = NombreCompletoFicheroMapaData;
            var loadedFlowMapData = await KW_Extensions.DeserializeFromFile<KW_FlowMap.FlowMapData>(fullPathTmp);
            flowMap._loadedFlowmapData = loadedFlowMapData;

            if (flowMap._loadedFlowmapData == null || flowMap._loadedFlowmapData.AreaSize == 0)
            {
                KWS_CoreUtils.SetTextures(flowMap.WaterInstance, (KWS_ShaderConstants.FlowmapID.KW_FlowMapTex, flowMap.GrayScaleTexture()));
                return false;
            }

            flowMap._currentFlowmapData = flowMap._loadedFlowmapData;

            if (flowMap._flowMapTex2D != null) KW_Extensions.SafeDestroy(flowMap._flowMapTex2D);

            fullPathTmp = NombreCompletoFicheroFluidTexture;
            var t2D = await KW_Extensions.ReadTextureFromFileAsync(fullPathTmp, true, FilterMode.Bilinear, TextureWrapMode.Clamp);
            flowMap._flowMapTex2D = t2D;
            if (flowMap._flowMapTex2D == null) return false;

            KWS_CoreUtils.SetTextures(flowMap.WaterInstance, (KWS_ShaderConstants.FlowmapID.KW_FlowMapTex, flowMap._flowMapTex2D));

            return true;
        }
        catch (Exception e)
        {
            return false;
        }
    }
}
public static class Texturas_Extensions
{
    /// <summary>
    /// ReadPixels reads from RenderTexture.active, so the target is made active for the copy and
    /// the previous one is restored afterwards. The copy is a linear RGBAFloat texture, compressed
    /// at high quality, saved, then destroyed.
    /// </summary>
    public static void SaveRenderTextureToFilePTW(this RenderTexture rt, string pathToFileWithoutExtension, TextureFormat targetFormat, bool useBestQuality = true)
    {
        if (rt == null) return;

        var previousActive = RenderTexture.active;
        RenderTexture.active = rt;

        var tex = new Texture2D(rt.width, rt.height, TextureFormat.RGBAFloat, false, true);
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);

        tex.Apply();
        tex.Compress(true);

        tex.SaveTextureToFile(pathToFileWithoutExtension);

        RenderTexture.active = previousActive;

        KW_Extensions.SafeDestroy(tex);
    }
}
