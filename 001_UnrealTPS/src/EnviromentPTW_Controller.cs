/*
 * Central scene component for the environment. It registers itself and the Voxeland terrain in the
 * static EnviromentPTW, then initialises water, sky, rain, horizon and wind. Saving runs through
 * ToXML, which gathers each subsystem's XML plus terrain block types and tree properties; ToByte
 * packs that XML with the compressed voxel data into one buffer. Loading runs through
 * LoadFromByteArray, which restores voxel data, applies FromXML and optionally rebuilds. While
 * ThreadWorker has queued jobs, FixedUpdate runs the RegenerandoUpdate coroutine, which reports
 * progress and raises completion events once the queue empties. AwakeInt must run before the rest;
 * Start calls it if nothing else has.
 */
using LuxWater;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Voxeland5;

public class EnviromentPTW_Controller : MonoBehaviour
{
    #region Eventos

    /// <summary>
    /// Raised by LoadFromByteArray before any data is applied.
    /// </summary>
    public event CargadoyRegeneradoEviroment InicioCargaEscena;
    /// <summary>
    /// Raised only for the first regeneration that completes while CargandoEscena is set, that is
    /// after Start or a load.
    /// </summary>
    public event CargadoyRegeneradoEviroment CargadoyRegeneradoEviromentEvent;
    /// <summary>
    /// Raised every time a regeneration pass finishes, loading or not.
    /// </summary>
    public event CargadoyRegeneradoEviroment FinalizadoEnviroment;
    

    #endregion

    #region Variables públicas

    public float RadioAccionMultiplicador = 0.5f;

    public GameObject SueloLava;
    public LuxWater_PlanarReflection LuxWater_PlanarReflection;
    public GPUInstancePrefabManagerPTW GPUInstancePrefabManagerPTW;
    public GameObject EnviromentCore;
    public GameObject EnviromentCoreNoResize;
    public List<AssetsPrefabsProperties> AssetsPrefabsProperties = new List<AssetsPrefabsProperties>();
    public List<ObjectPool.Instance> PrefabsCreados = new List<ObjectPool.Instance>();
    public List<Camera> Camaras = new List<Camera>();
    public BrujulaCamara PanelBrujula;
    public CamaraUnderWaterPTW CamaraInicial;
    public Light MoonLight;
    public AguasPTW Aguas;
    public CieloMassiveCloudsController CieloMassivecloudsController;
    public CieloPTW Cielo;
    public HorizonController Horizon;
    public LluviaController Lluvia;
    public SunMoonController SunMoon;
    public WindZone VientoPrincipal;
    public NM_Wind VientoPrincipal1;
    public VientoPTW Viento;
    public int BytesMaximosMatriz = 100000;
    public byte VoxelandErrorAreaType = 5; 
    public ObjectPool Objectpool;
    public Voxeland Voxeland;
    /// <summary>
    /// Keeps FixedUpdate from starting a second RegenerandoUpdate coroutine while one is still
    /// polling.
    /// </summary>
    bool RegenerandoUpdateEjecutandose;

    /// <summary>
    /// Set by RegenerandoUpdate while jobs remain. RegenerandoPorcentaje is forced to 100 and
    /// Regenerando to false once the queue drains.
    /// </summary>
    public bool Regenerando;
    public float RegenerandoPorcentaje;
    public float ThreadWorkerqueueCount;
    public LeanTweenType IluminacionLeanTween = LeanTweenType.linear;

    public float IluminacinoTiempo = 1.5f;

    /// <summary>
    /// Malla vacia para aplicar a los colliders de los chunks que crea el voxeland
    /// </summary>
    public Mesh chunkEmptyColliderMesh;

    public bool Arreglartypescount;
    /// <summary>
    /// Set by Start and LoadFromByteArray; cleared only when CargadoyRegeneradoEviromentEvent is
    /// raised.
    /// </summary>
    bool CargandoEscena;
    public Transform AssetsParaSplineArrays;
    public animatedCookie animatedCookie;

    /// <summary>
    /// Makes AwakeInt a one-time setup, which also keeps CargarAssetsPrefabs from adding duplicate
    /// entries.
    /// </summary>
    bool Inicializado;
    bool _ModificadasPropiedadesEnviroment;
    public bool ModificadasPropiedadesEnviroment
    {
        get => _ModificadasPropiedadesEnviroment;
        set => _ModificadasPropiedadesEnviroment = value;
    }

    #endregion

    #region Variables privadas

    /// <summary>
    /// Handle of the running lighting tween, so a new call cancels it instead of leaving two tweens
    /// writing the intensity.
    /// </summary>
    private LTDescr IluminacionAnim;

    #endregion

    #region Metodos

    /// <summary>
    /// Tweens the sky's ambient intensity from Cielo's current value to the indoor value when value
    /// is true, or to the outdoor value otherwise. The tween lasts IluminacinoTiempo seconds with
    /// IluminacionLeanTween easing, and each step goes to Cielo.UpdateSunMoonIntensity. For
    /// example, a linear tween from 1 to 0.4 over 1.5 s passes 0.7 at 0.75 s.
    /// </summary>
    public void IluminacionInteriorAnim(bool value, float ambientSkyColorIntensity_Indoor, float ambientSkyColorIntensity_Outdoor)
    {
        if (value)
        {
            if (IluminacionAnim != null)
                LeanTween.cancel(gameObject,IluminacionAnim.uniqueId);
            float Desde = Cielo._ambientSkyColorIntensity;
            float Hasta = ambientSkyColorIntensity_Indoor;

            IluminacionAnim = LeanTween.value(gameObject, 
                    UpdateIluminacion, Desde,Hasta , IluminacinoTiempo)
                    .setEase(IluminacionLeanTween)
                    .setOnComplete(FinUpdateIluminacion);
        }
        else
        {
            if (IluminacionAnim != null)
                LeanTween.cancel(gameObject, IluminacionAnim.uniqueId);
            float Desde = Cielo._ambientSkyColorIntensity;
            float Hasta = ambientSkyColorIntensity_Outdoor;
            IluminacionAnim = LeanTween.value(gameObject, 
                UpdateIluminacion, Desde, Hasta,  IluminacinoTiempo)
                .setEase(IluminacionLeanTween)
                .setOnComplete(FinUpdateIluminacion);
        }
    }

    private void FinUpdateIluminacion()
    {
        
    }

    private void UpdateIluminacion(float obj)
    {
        Cielo.UpdateSunMoonIntensity(obj);
    }

    /// <summary>
    /// Ground block type index of Voxeland's planar generator, read and written directly on the
    /// generator; it is saved as TierraPrincipal.
    /// </summary>
    public int TierraPricipal
    {
        get => Voxeland.data.generator.planarGen.blockType;
        set => Voxeland.data.generator.planarGen.blockType = value;
    }

    #region public void Events

    public delegate void CargadoyRegeneradoEviroment();

    #endregion


    #region Hierva1

    /// <summary>
    /// Concatenates each entry's XML, where non-tree entries add nothing, and wraps it all in one
    /// AssetsPrefabsProperties element.
    /// </summary>
    public StringBuilder AssetsPrefabsProperties_ToXML()
    {
        StringBuilder XML = new StringBuilder("");
        int count = AssetsPrefabsProperties.Count;
        for (int i = 0; i < count; i++)
        {
            XML.Append(AssetsPrefabsProperties[i].ToXML());
        }

        PTW_XML PTW_XML = new PTW_XML();
        return PTW_XML.CrearNodoFinal("AssetsPrefabsProperties", XML);
    }

    #endregion

    /// <summary>
    /// Shows or hides both core objects and the grass together; it needs a VoxelGrassPTW component
    /// on the Voxeland object.
    /// </summary>
    public void EnviromentCoreVisible(bool Valor)
    {
        if (Valor)
        {
            EnviromentCoreNoResize.SetActive(true);
            Voxeland.gameObject.GetComponent<VoxelGrassPTW>().Visible(true);
        }
        else
        {
            EnviromentCoreNoResize.SetActive(false);
            Voxeland.gameObject.GetComponent<VoxelGrassPTW>().Visible(false);
        }
        EnviromentCore.SetActive(Valor);
    }

    /// <summary>
    /// Walks the ObjectTypeProperties children until the reader reports EOF. Each child is applied
    /// to every entry whose ObjectType.name equals its Name; children with no match are ignored.
    /// </summary>
    public void AssetsPrefabsProperties_FromXML(string xml)
    {
        PTW_XML PTW_XML = new PTW_XML(xml);
        string L_XML = PTW_XML.Nodo("ObjectTypeProperties");
        while (!PTW_XML.EOF)
        {
            PTW_XML X_XML = new PTW_XML(L_XML);
            string name = X_XML.Nodo("Name");
            int count = AssetsPrefabsProperties.Count;
            for (int i = 0; i < count; i++)
            {
                if (AssetsPrefabsProperties[i].ObjectType.name == name)
                {
                    AssetsPrefabsProperties[i].FromXML(L_XML);
                }
            }
            L_XML = PTW_XML.Nodo("ObjectTypeProperties");
        }
    }
    #region update init

    /// <summary>
    /// Aguas, Cielo, Lluvia and Horizon must emit root elements named Aguas, CieloPTW, ClimaPTW and
    /// Horizon, because those are the names FromXML looks up.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.XML.Append(Aguas.ToXML());
        PTW_XML.XML.Append(Cielo.ToXML());
        PTW_XML.XML.Append(Lluvia.ToXML());
        PTW_XML.XML.Append(Horizon.ToXML());
        PTW_XML.CrearNodo("TierraPrincipal", TierraPricipal, true);
        PTW_XML.XML.Append(AssetsPrefabsProperties_ToXML());
        PTW_XML.XML.Append(PropiedadesTerrain_ToXML());
        // Stores EnviromentPTW.MultiplicadorSize; FromXML defaults it to 1 when the node is
        // missing.
        PTW_XML.CrearNodo("MS", EnviromentPTW.MultiplicadorSize, true);
        PTW_XML.XML.Append(Voxeland.VoxelGrassPTW.ToXML());

        return PTW_XML.CrearNodoFinal("EnviromentPTW", PTW_XML.XML); ;
    }

    /// <summary>
    /// One BT element per landTypes entry, each tagged with its array index.
    /// </summary>
    StringBuilder PropiedadesTerrain_ToXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        int count = Voxeland.landTypes.array.Length;
        for (int i = 0; i < count; i++)
        {
            PTW_XML.XML.Append(Voxeland.landTypes.array[i].ToXML(i));
        }

        return PTW_XML.CrearNodoFinal("BTs", PTW_XML.XML);
    }

    /// <summary>
    /// An empty string skips parsing, and a lighting and climate refresh still follows. Any
    /// exception stops the remaining sections without a message: sections applied before it keep
    /// their new values, the rest keep their old ones, and UpdateFromXML(true) still runs.
    /// </summary>
    public void FromXML(string xml)
    {
        try
        {
            if (xml != "")
            {
                PTW_XML PTW_XML = new PTW_XML(xml);
                Aguas.FromXML(PTW_XML.Nodo("Aguas"));
                Cielo.FromXML(PTW_XML.Nodo("CieloPTW"));
                Lluvia.FromXML(PTW_XML.Nodo("ClimaPTW"));
                Horizon.FromXML(PTW_XML.Nodo("Horizon"));
                TierraPricipal = PTW_XML.Nodo("TierraPrincipal").ToINT();
                AssetsPrefabsProperties_FromXML(PTW_XML.Nodo("AssetsPrefabsProperties"));
                PropiedadesTerrain_FromXML(PTW_XML.Nodo("BTs"));
                // The "1" fallback lets files without MS load with a size multiplier of 1.
                EnviromentPTW.MultiplicadorSize = PTW_XML.Nodo("MS", "", "1").ToINT();
                // VoxelGrassPTW.FromXML receives the VLGrass node, with "0" as the fallback when
                // the node is missing.
                Voxeland.VoxelGrassPTW.FromXML(PTW_XML.Nodo("VLGrass", "", "0"));
            }
        }
        catch
        {
        }
        UpdateFromXML(true);
    }

    void PropiedadesTerrain_FromXML(string v)
    {
        PTW_XML PTW_XML = new PTW_XML(v);
        string L_XML = PTW_XML.Nodo("BT");
        while (!PTW_XML.EOF)
        {
            PTW_XML X_XML = new PTW_XML(L_XML);
            int index = X_XML.Nodo("index").ToINT();
            // The index comes from the file; if it lies outside landTypes.array, the
            // IndexOutOfRangeException is caught by FromXML and every later section is skipped.
            Voxeland.landTypes.array[index].FromXML(X_XML);
            L_XML = PTW_XML.Nodo("BT");
        }
    }

    #region Privados

    /// <summary>
    /// Builds the save buffer from a 4-byte Int32 length, then the compressed voxel data, then the
    /// compressed XML. For example, with voxel data compressed to 1000 bytes and XML to 200, the
    /// buffer is 1204 bytes: voxels at 4..1003 and XML at 1004..1203. Null is returned when the
    /// compare with EnviromentPTW.bytesFichero finds them equal.
    /// </summary>
    public byte[] ToByte(string FicheroLocal)
    {
        EnviromentPTW.EnviromentPTW_Controller.ComprobarIntegridad();
        var byteArray = Voxeland.data.ToByteArray(false);

        if (byteArray != EnviromentPTW.bytesFichero)
        {
            string XML = EnviromentPTW.EnviromentPTW_Controller.ToXML().ToString();

            // QuickLZ level 1 is used for both parts.
            byte[] VoxelandData = QuickLZ.compress(byteArray, 1);
            byte[] XMLData = QuickLZ.compress(XML, 1);

            // The extra 4 bytes hold the voxel length from BitConverter, in machine byte order.
            // The XML length is not stored, so the XML is whatever follows the voxel block.
            byte[] FinalData = new byte[VoxelandData.Length + XMLData.Length + 4];
            byte[] VXDataLength = System.BitConverter.GetBytes(VoxelandData.Length);
            int DestinationIndex = 0;
            System.Array.ConstrainedCopy(VXDataLength, 0, FinalData, DestinationIndex, VXDataLength.Length);

            DestinationIndex += VXDataLength.Length;
            System.Array.ConstrainedCopy(VoxelandData, 0, FinalData, DestinationIndex, VoxelandData.Length);

            DestinationIndex += VoxelandData.Length;
            System.Array.ConstrainedCopy(XMLData, 0, FinalData, DestinationIndex, XMLData.Length);

            if (FicheroLocal != null)
            {
                // Written under the persistent data path with a ".SixLandZ" extension, joined with
                // a backslash; a null FicheroLocal skips the file but still returns the buffer.
                File.WriteAllBytes(
                    Application.persistentDataPath
                    +"\\" + FicheroLocal + ".SixLandZ", FinalData);
            }

            return FinalData;
        }

        return null;
    }

    #endregion

    public void ComprobarIntegridad_click()
    {
        DebugPTW.Log("Integirdad: " + ComprobarIntegridad());
    }
    public bool ComprobarIntegridad()
    {
        return EnviromentPTW.ContolarIntegridad(Voxeland.data.areas);
    }

    /// <summary>
    /// Rebuilds PrefabsCreados from the pool's serialized instances, skipping those whose transform
    /// is null, then reapplies wind to the vegetation so the new list is used.
    /// </summary>
    public void UpdatePrefabsCreados()
    {
        PrefabsCreados.Clear();

        int Teste = Voxeland.objectsPool.serializedInstances.Length;
        for (int idx = 0; idx < Teste; idx++)
        {
            int QuantityInCell = Voxeland.objectsPool.serializedInstances[idx].list.Length;
            for (int i = 0; i < QuantityInCell; i++)
            {
                if (Voxeland.objectsPool.serializedInstances[idx].list[i].transform != null)
                {
                    PrefabsCreados.Add(Voxeland.objectsPool.serializedInstances[idx].list[i]);
                }
            }
        }
        EnviromentPTW.Viento.UpdateVientoEnVegetacion();
    }

    /// <summary>
    /// Builds a flat 30×30 quad on the XZ plane with one corner at the origin, made of triangles
    /// (0,2,1) and (2,3,1), with UVs running 0..1 across the corners.
    /// </summary>
    public void CrearChunkEmptyColliderMesh()
    {
        Vector3[] vertices = new Vector3[4]
        {
            new Vector3(0, 0, 0),
            new Vector3(30, 0, 0),
            new Vector3(0, 0, 30),
            new Vector3(30, 0, 30),
        };
        chunkEmptyColliderMesh = new Mesh();
        chunkEmptyColliderMesh.vertices = vertices;

        int[] triangulos = new int[6]
        {
            0, 2, 1, 2,
            3, 1
        };
        chunkEmptyColliderMesh.triangles = triangulos;
        Vector3[] normals = new Vector3[4]
        {
            Vector3.forward,
            Vector3.forward,
            Vector3.forward,
            Vector3.forward,
        };
        chunkEmptyColliderMesh.normals = normals;
        Vector2[] uv1s = new Vector2[4]
        {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
        };
        chunkEmptyColliderMesh.uv = uv1s;
    }

    #endregion

    /// <summary>
    /// The sea material comes first, then each lagoon in index order; the reflection array is
    /// replaced on every call.
    /// </summary>
    internal void UpdateWaterMaterials()
    {
        List<Material> mats = new List<Material>();
        mats.Add(Aguas._Mar.MaterialAgua);
        for (int i = 0; i < Aguas.LagunasCount; i++)
        {
            mats.Add(Aguas.Lagunas(i).MaterialAgua);
        }
        LuxWater_PlanarReflection.WaterMaterials = mats.ToArray();
    }

    /// <summary>
    /// Disposes WaterSystemKriptoManager; CloseEscena handles the water, the sky and the reflection
    /// materials separately.
    /// </summary>
    public void BeforeCloseEscena()
    {
        WaterSystemKriptoManager.Dispose();
    }
    public void CloseEscena()
    {
        Aguas.CloseEscena();
        Cielo.CloseEscena();
        LuxWater_PlanarReflection.WaterMaterials = null;
    }
    /// <summary>
    /// Registers this component and the Voxeland found among the children, including inactive ones,
    /// in the static EnviromentPTW. It also sets ThreadWorker.maxApplyTime to 80.
    /// </summary>
    public void Awake()
    {
       
        EnviromentPTW.Viento.VientoPrincipal = VientoPrincipal;
        EnviromentPTW.Viento.VientoPrincipal1 = VientoPrincipal1;

        EnviromentPTW.EnviromentPTW_Controller = this;
        Voxeland = GetComponentInChildren<Voxeland>(true);
        ThreadWorker.maxApplyTime = 80;
        EnviromentPTW.Voxeland = Voxeland;
    }

    /// <summary>
    /// One-time setup. It repeats Awake's registration only when no controller is registered yet.
    /// It resets the water, initialises the sky before loading it from its material, initialises
    /// EnviromentPTW, hooks Voxeland's events and builds the tree-properties list.
    /// </summary>
    public void AwakeInt()
    {
        if (Inicializado)
        {
            return;
        }
        Inicializado = true;
        CrearChunkEmptyColliderMesh();
        if (EnviromentPTW.EnviromentPTW_Controller == null)
        {
            EnviromentPTW.Viento.VientoPrincipal = VientoPrincipal;
            EnviromentPTW.Viento.VientoPrincipal1 = VientoPrincipal1;

            EnviromentPTW.EnviromentPTW_Controller = this;
            Voxeland = GetComponentInChildren<Voxeland>(true);
            ThreadWorker.maxApplyTime = 80;
            EnviromentPTW.Voxeland = Voxeland;
        }
        Objectpool = Voxeland.objectsPool;
        try
        {
            // The try only logs a null Aguas; the Aguas.CloseEscena call after it would then throw
            // NullReferenceException.
            if (Aguas == null)
            {
                DebugPTW.LogError("Aguas Null!!");
            }
        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error en awake::" + e.Message);
            throw;
        }
        Aguas.CloseEscena();
        if (Aguas.LuxWater_UnderWaterRenderingPTW == null)
            Aguas.LuxWater_UnderWaterRenderingPTW = GetComponentInChildren<LuxWater_UnderWaterRenderingPTW>();
        Cielo.Init(SunMoon, MoonLight, CieloMassivecloudsController);
        
        Cielo.FromMaterial();

        EnviromentPTW.Init(this);
        // Replaces the skybox with a copy, so runtime sky changes don't alter the shared material
        // asset.
        RenderSettings.skybox = new Material(RenderSettings.skybox);

        Voxeland.OnAreaGeneratedEvent += Voxeland_OnAreaGeneratedEvent;
        Voxeland.OnGenerateEvent += Voxeland_OnGenerateEvent;
        Voxeland.OnRebuildEvent += Voxeland_OnRebuildEvent;
        Viento = EnviromentPTW.Viento;

        CargarAssetsPrefabs();
    }

    /// <summary>
    /// Creates one properties object per Voxeland object type, in array order; assigning ObjectType
    /// triggers tree detection for each.
    /// </summary>
    void CargarAssetsPrefabs()
    {
        for (int i = 0; i < Voxeland.objectsTypes.array.Length; i++)
        {
            AssetsPrefabsProperties T = new AssetsPrefabsProperties();

            T.ObjectType = Voxeland.objectsTypes.array[i];
            AssetsPrefabsProperties.Add(T);
        }
    }

    void Voxeland_OnRebuildEvent()
    {
    }

    void Voxeland_OnGenerateEvent()
    {
    }

    void Voxeland_OnAreaGeneratedEvent(Generator generator, Data.Area area)
    {
    }

    internal void AddObjetoFlotante(Buoyancy buoyancy)
    {
        Aguas.ObjetosFlotantes.Add(buoyancy);
    }

    internal void RemoveObjetoFlotante(Buoyancy buoyancy)
    {
        Aguas.ObjetosFlotantes.Remove(buoyancy);
    }

    /// <summary>
    /// Sets CargandoEscena so that the first regeneration after scene start raises
    /// CargadoyRegeneradoEviromentEvent; the missing-camera case is only logged.
    /// </summary>
    void Start()
    {
        if (!Inicializado)
        {
            AwakeInt();
        }
        if (CamaraInicial == null)
        {
            DebugPTW.LogError("No se ha establecido una camara inicial para renderizar el UnderWater!!!");
        }
        else
        {
            Aguas.SetCamUnderWaterActiva(CamaraInicial);
        }

        CargandoEscena = true;
    }

    /// <summary>
    /// forzarclima is passed to Lluvia.UpdateClima; FromXML passes true, UpdateAll passes false.
    /// </summary>
    public void UpdateFromXML(bool forzarclima)
    {
        Cielo.UpdateAll();
        Aguas.Refresh();
        Lluvia.UpdateClima(forzarclima);

        Viento.UpdateVientoEnVegetacion();
    }

    public void UpdateAll()
    {
        UpdateFromXML(false);
    }

    /// <summary>
    /// Polls every 0.5 s of scaled time until ThreadWorker's queue is empty, and sets the
    /// percentage as completed over count times 100. If the queue is already empty, it skips
    /// straight to the completion steps.
    /// </summary>
    public IEnumerator RegenerandoUpdate()
    {
        RegenerandoUpdateEjecutandose = true;
        ThreadWorkerqueueCount = ThreadWorker.queue.Count;
        while (ThreadWorkerqueueCount != 0)
        {
            ThreadWorker.GetProgresByTag("", out var progres, out var queeCount, out var queeCompleted);
            Regenerando = true;
            RegenerandoPorcentaje = ((queeCompleted / queeCount) * 100);
            yield return new WaitForSeconds(0.5f);
            ThreadWorkerqueueCount = ThreadWorker.queue.Count;
        }
        UpdatePrefabsCreados();
        RegenerandoPorcentaje = 100;
        Regenerando = false;
        RegenerandoUpdateEjecutandose = false;
        // If nobody is subscribed, CargandoEscena stays true and the next completion tries again.
        if (CargandoEscena && CargadoyRegeneradoEviromentEvent != null)
        {
            CargandoEscena = false;
            CargadoyRegeneradoEviromentEvent();
        }
        FinalizadoEnviroment?.Invoke();
    }

    /// <summary>
    /// Starting the coroutine here is how a rebuild or load finishes: the completion events and the
    /// PrefabsCreados refresh depend on it.
    /// </summary>
    void FixedUpdate()
    {
        if (ThreadWorker.queue.Count != 0 && !RegenerandoUpdateEjecutandose)
            StartCoroutine(RegenerandoUpdate());
        
        ThreadWorkerqueueCount = ThreadWorker.queue.Count;

        if(Aguas!=null)
            Aguas.FixedUpdate();
    }

    void OnRenderObject()
    {
        if(Aguas!=null)
        Aguas.OnRenderObject();
    }

    /// <summary>
    /// CargandoEscena is set before anything else, so the load's regeneration raises
    /// CargadoyRegeneradoEviromentEvent. With reconstruir false, no rebuild is started here.
    /// </summary>
    internal void LoadFromByteArray(byte[] byteArray, string XML, bool reconstruir = true)
    {
        CargandoEscena = true;
        InicioCargaEscena?.Invoke();
        Voxeland.data.FromByteArray(byteArray);
        FromXML(XML);
        if (reconstruir)
        {
            Voxeland.Rebuild();
        }
    }

    #endregion
}
