/*
 * Static facade over the environment controller and the Voxeland terrain; most members forward to
 * EnviromentPTW_Controller, so Init must store that controller, the Voxeland reference and its
 * transform before the rest is used. Terrain edits in play mode go through a byte snapshot:
 * EnterPlayMode saves the voxel data, ExplotarChunk digs spheres into it, ExitPlayMode raises
 * PreguntarGuardar if anything was dug, and RestuarardespuesdePlayMode reloads the snapshot. Water
 * bodies are made by duplicating a round or box template, optionally configured from XML, and
 * registered cameras share one far-clip distance. Integrity helpers check and pad area column,
 * type and level lists, and VientoPTW maps one wind speed and rotation onto wind zones and wind
 * materials.
 */
using PorralCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SpatialTracking;
using Voxeland5;

public static class EnviromentPTW
{
    /// <summary>
    /// Upper speed used by VientoPTW to scale NM_Wind turbulence; at this value the turbulence
    /// reaches 2.
    /// </summary>
    public static float VelocidadMaximaViento = 50;
    public static WaterSystemKriptoManager WaterSystemKriptoManager;
    private static CamaraUnderWaterPTW _CamaraUnderWaterActiva;
    public static GPUInstancePrefabManagerPTW GPUInstancePrefabManagerPTW;
    /// <summary>
    /// Voxel data snapshot taken by EnterPlayMode and reloaded by RestuarardespuesdePlayMode.
    /// </summary>
    public static byte[] Bytes;
    /// <summary>
    /// Set by ExplotarChunk and reset by EnterPlayMode; ExitPlayMode raises PreguntarGuardar only
    /// when it is true.
    /// </summary>
    static bool TerrenoModificadoEnPlayMode;
    /// <summary>
    /// Voxeland.Modificado as it was on entering play mode, put back after the snapshot is
    /// restored.
    /// </summary>
    static bool TerrenoModificadoAntesPlayMode;
    public static VoxelandController EnviromentPTWEdit;
    /// <summary>
    /// Default sea settings captured when Mar is assigned; ResetMarWater reads it, so Mar must have
    /// been set first or the ToString call throws.
    /// </summary>
    private static System.Text.StringBuilder MarDefaultXML;
    public static VientoPTW Viento = new VientoPTW();
    public static EnviromentPTW_Controller EnviromentPTW_Controller;
    public static Transform Voxelandtransform;
    public static Voxeland5.Voxeland Voxeland;
    public static bool Dia;
    /// <summary>
    /// Raw file contents read by LoadFromBytesFichero; when it is null that method returns null and
    /// loads nothing.
    /// </summary>
    public static byte[] bytesFichero;
    public static SystemGameObjectsPTW SystemGameObjectsPTW;
    /// <summary>
    /// Cameras that receive the shared far-clip distance whenever it changes or a camera is added.
    /// </summary>
    static List<Camera> _Camaras = new List<Camera>();
    /// <summary> La multiplicación del gameobject donde cuelga todo el Voxelan e hijos. También la columna Size que es donde se guarda el tamaño en el mapa </summary>
    public static int MultiplicadorSize
    {
        // The value is stored in the Voxeland5 side of the environment, so both layers read the
        // same multiplier.
        get
        {
            return Voxeland5.EnviromentPTW.MultiplicadorSize;
        }
        set
        {
            // Only the transform is rescaled here; UpdateMultiplicadorSize also rebuilds the
            // terrain.
            Voxeland5.EnviromentPTW.MultiplicadorSize = value;
            EnviromentPTW_Controller.EnviromentCore.transform.localScale = Vector3.one * value;
        }
    }
    /// <summary>
    /// The setter also makes the new camera the active one in SystemGameObjectsPTW, so assigning
    /// null throws on the Cam access.
    /// </summary>
    public static CamaraUnderWaterPTW CamaraUnderWaterActiva { get { return _CamaraUnderWaterActiva; } set { _CamaraUnderWaterActiva = value; SystemGameObjectsPTW.CamaraActiva = _CamaraUnderWaterActiva.Cam; } }
    public static AguaVolumetricaPTW DameAgua(long AssetID) { return Aguas.DameAgua(AssetID); }
    public static event EnviromentPTW.Preguntardelegate PreguntarGuardar;
    public static List<Camera> Camaras { get { return _Camaras; } }
    /// <summary>
    /// Assigning the sea initialises it, snapshots its XML as the default that ResetMarWater
    /// restores, and refreshes the water materials.
    /// </summary>
    public static AguaVolumetricaPTW Mar { get { return EnviromentPTW_Controller.Aguas._Mar; } set { EnviromentPTW_Controller.Aguas._Mar = value; EnviromentPTW_Controller.Aguas._Mar.AwakeInt(); MarDefaultXML = EnviromentPTW_Controller.Aguas._Mar.ToXML(); EnviromentPTW_Controller.UpdateWaterMaterials(); } }
    internal static Texture2D DameTexturaEnviroment(int textureNum)
    {
        // Extracts one slice of the land texture array and names it after the matching land type.
        Texture2D texArray = TextureArrayTools.GetTexture(Voxeland.landTypes.mainTexArray, textureNum, true);
        texArray.name = Voxeland.landTypes.array[textureNum].name;
        return texArray;
    }

    internal static int LayerAgua = 4;
    static List<Texture2D> TexturasEnviroment = new List<Texture2D>();

    /// <summary>
    /// Icons are built lazily on the first call; an index outside the list returns null instead of
    /// throwing.
    /// </summary>
    internal static Texture2D DameTexturaEnviromentIcon(int textureNum)
    {
        if (TexturasEnviroment.Count == 0) { CrearTexturasEnviromentIcons(); }
        if (textureNum >= 0 && textureNum < TexturasEnviroment.Count) { return TexturasEnviroment[textureNum]; }
        return null;
    }

    /// <summary>
    /// Incremented by each GetHashCodeFast call, so every call in a run gets a new value.
    /// </summary>
    public static long hascodecounter = 1;
    /// <summary>
    /// Passed to the Voxeland5 environment in Init.
    /// </summary>
    internal static Vector3 OffsetArboles = new Vector3(0, 0.5f, 0);
    /// <summary>
    /// True when the name contains "Chunk" anywhere, compared case-sensitively.
    /// </summary>
    public static bool EsChunk(string nombre) { return !(nombre.IndexOf("Chunk") == -1); }
    public static bool EditandoMundo = false;
    public static HorizonController Horizon { get { return EnviromentPTW_Controller.Horizon; } }
    internal static Texture DameTexturaNormalEnviroment(int textureNum)
    {
        // Same slice extraction as DameTexturaEnviroment but from the normal-map array, and the
        // slice keeps its own name.
        Texture2D texArray = TextureArrayTools.GetTexture(Voxeland.landTypes.bumpMapArray, textureNum, true);
        return texArray;
    }


    /// <summary>
    /// Kept here so the distance can be set before any camera exists and applied when cameras
    /// register.
    /// </summary>
    private static float _CamarasFarView = 750;
    public static float CamarasFarView { get { return _CamarasFarView; } set { _CamarasFarView = value; UpdateCamarasFarView(); } }


    internal static void ResetMarWater()
    {
        // Restores the sea from the XML captured when Mar was last assigned.
        EnviromentPTW_Controller.Aguas._Mar.FromXML(MarDefaultXML.ToString());
    }

    public static int WaterLayerMask = 4;
    public static int WaterLayer = 4;


    /// <summary>
    /// Pushes the stored far-clip distance to each registered camera, then resizes the moon.
    /// </summary>
    public static void UpdateCamarasFarView()
    {

        // Any exception ends the update silently, so cameras after the failing one and the moon
        // size are left unchanged.
        try
        {
            int count = Camaras.Count;

            for (int i = 0; i < count; i++)
            {
                Camaras[i].farClipPlane = _CamarasFarView;
            }

            EnviromentPTW_Controller.SunMoon.UpdateMoonSize();
        }
        catch (System.Exception) { return; }
    }

    public static AguaVolumetricaPTW BoxWater
    {
        get
        {
            return EnviromentPTW_Controller.Aguas.BoxWater;
        }
    }
    public static AguaVolumetricaPTW AguaRedondaItem
    {
        get
        {
            return EnviromentPTW_Controller.Aguas.AguaRedondaItem;
        }

    }

    /// <summary>
    /// Ground-zero height from the terrain's vertical offset; for example a local y of -11 gives
    /// 10.
    /// </summary>
    public static float AlturaTierraCero
    {
        get
        {
            return -(Voxeland.transform.localPosition.y + 1);
        }
    }
    /// <summary>
    /// Highest terrain height depends on the generator: a planar level of 50 gives 100, noise uses
    /// heightFactor directly, and any other generator logs and returns -1.
    /// </summary>
    public static float AlturaMaximaTerreno
    {
        get
        {
            switch (Voxeland.data.generator.generatorType)
            {
                case Voxeland5.Generator.GeneratorType.Planar:
                    return Voxeland.data.generator.planarGen.level * 2;
                case Voxeland5.Generator.GeneratorType.Noise:
                    return Voxeland.data.generator.heightFactor;
                default:
                    DebugPTW.Log("Error el Generador debe ser Noise o planar!!!");
                    return -1;
            }
        }
    }




    /// <summary>
    /// Reading returns null while the controller is unset, but writing needs the controller.
    /// </summary>
    public static ClimaPTW Clima { get { if (EnviromentPTW_Controller == null) { return null; } return EnviromentPTW_Controller.Lluvia.Clima; } set { EnviromentPTW_Controller.Lluvia.Clima = value; } }
    internal static void SetClima(TipoEventoAtmosferico EventoAtmosferico) { EnviromentPTW_Controller.Lluvia.SetClima(EventoAtmosferico); }
    public static LluviaController LluviaController { get { return EnviromentPTW_Controller.Lluvia; } }
    public static CieloPTW Cielo
    {
        get
        {
            // Returns null before Init has stored the controller.
            if (EnviromentPTW_Controller == null) { return null; }
            return EnviromentPTW_Controller.Cielo;
        }
        set { EnviromentPTW_Controller.Cielo = value; }
    }


    /// <summary>
    /// Order matters: the controller is stored first because the far-view setter and every
    /// forwarding member read it.
    /// </summary>
    internal static void Init(EnviromentPTW_Controller EC)
    {
        EnviromentPTW_Controller = EC;
        EC.Cielo.ResetDay();
        // Assigning the property to itself runs its setter, applying the stored far view to the
        // registered cameras and the moon.
        EnviromentPTW.CamarasFarView = CamarasFarView;// Que haga efecto!!

        // Voxeland must be set before the Voxeland5 Init call, because AlturaTierraCero and
        // AlturaMaximaTerreno read it to build that call's arguments.
        Voxeland = EC.Voxeland;
        Voxelandtransform = Voxeland.transform;

        Voxeland5.EnviromentPTW.Init(EC.Arreglartypescount, OffsetArboles, AlturaTierraCero, AlturaMaximaTerreno, EC.VoxelandErrorAreaType, EC.BytesMaximosMatriz, MultiplicadorSize);

        GPUInstancePrefabManagerPTW = EC.GPUInstancePrefabManagerPTW;
    }
    /// <summary>
    /// Rebuilds the icon list from scratch with one named texture per land type, in land-type
    /// order, so icon index equals land-type index.
    /// </summary>
    private static void CrearTexturasEnviromentIcons()
    {
        TexturasEnviroment.Clear();
        for (int i = 0; i < Voxeland.landTypes.array.Length; i++)
        {
            Texture2D texArray = TextureArrayTools.GetTexture(Voxeland.landTypes.mainTexArray, i, true);
            texArray.name = Voxeland.landTypes.array[i].name;
            texArray.ResizedClone(128, 128);
            TexturasEnviroment.Add(texArray);
        }
    }

    public static AguasPTW Aguas
    { get { return EnviromentPTW_Controller.Aguas; } }
    public static int LagunasCount
    {
        get { return EnviromentPTW_Controller.Aguas.LagunasCount; }
    }

    /// <summary>
    /// Returns 5161 XORed with the running counter: the first call gives 5160, the second 5163. XOR
    /// with a fixed number never maps two counters to one result, so values differ until the
    /// counter wraps.
    /// </summary>
    public static long GetHashCodeFast()
    {
        unchecked // Overflow is fine, just wrap
        {
            long hash = 13 * 397;
            hash = hash ^ hascodecounter;
            hascodecounter++;
            return hash;
        }
    }

    /// <summary>
    /// Hour text and value come from the sky's SunMoon.
    /// </summary>
    public static string HoraString { get { return Cielo.SunMoon.HoraString; } }
    public static float Hora
    {
        get { return Cielo.SunMoon.Hora; }
        set
        {
            // Skips the write when the hour is unchanged.
            if (Cielo.Hora == value) { return; }
            Cielo.Hora = value;
        }
    }
    /// <summary>
    /// Unlike the Hora setter, this path also marks the environment as modified so it counts as
    /// unsaved.
    /// </summary>
    public static void SetHora(float Hora24)
    {
        Cielo.SetHora(Hora24);
        ModificadasPropiedadesEnviroment = true;
    }

    /// <summary>
    /// Digs a sphere into the terrain at the aimed voxel during play; only the ray, the chunk's
    /// collider map and aimCoord decide whether anything happens.
    /// </summary>
    internal static void ExplotarChunk(float explosionDeformation, float radioAccion, Vector3 posicion, GameObject ChunkGameObject, Ray aimRay, CoordDir aimCoord, Transform bala)
    {
        // A ray with a zero origin or zero direction is taken as no aim, and nothing is dug.
        if (aimRay.origin != Vector3.zero && aimRay.direction != Vector3.zero)
        {
            Chunk CHUNK = ChunkGameObject.GetComponent<Chunk>();
            // Chunks without a collider-to-coordinate map cannot resolve the aim, so they are
            // skipped.
            if (CHUNK.colliderIndexToCoord != null && CHUNK.colliderIndexToCoord.Length > 0)
            {
                if (aimCoord.exists)//Tengo un poil en medio!!
                {
                    Brush.round = true;
                    Brush.form = Voxeland5.BrushPTW.Form.volume;
                    // The extent is the radius times the controller multiplier; a radius of 2 with
                    // multiplier 1.5 gives (3, 3, 3).
                    Brush.ExtentVectorPTW = Vector3.one * (radioAccion) * RadioAccionMultiplicador;

                    // Digs with the shared brush up to AlturaMaximaEdicion, passing type 0.
                    Voxeland.Alter(aimCoord, Brush, AlturaMaximaEdicion, Voxeland5.Voxeland.EditMode.dig, new int[1] { 0 });

                    TerrenoModificadoEnPlayMode = true;
                }
            }
        }
    }

    /// <summary>
    /// One brush shared by every explosion; ExplotarChunk rewrites its shape and extent on each
    /// call.
    /// </summary>
    static Voxeland5.BrushPTW Brush = new Voxeland5.BrushPTW();
    public static int AlturaMaximaEdicion = 260;

    /// <summary>
    /// Must run before RestuarardespuesdePlayMode, which reloads the bytes saved here.
    /// </summary>
    public static void EnterPlayMode()
    {
        Bytes = Voxeland.data.ToByteArray(false);
        TerrenoModificadoEnPlayMode = false;
        TerrenoModificadoAntesPlayMode = Voxeland.Modificado;
        CamaraUnderWaterActiva.EnterPlayMode();
    }
    /// <summary>
    /// The save prompt is raised only when the terrain was dug during play and someone subscribed.
    /// </summary>
    public static void ExitPlayMode()
    {
        CamaraUnderWaterActiva.ExitPlayMode();
        if (TerrenoModificadoEnPlayMode)
        {
            if (PreguntarGuardar != null) { PreguntarGuardar(); }
        }
    }
    /// <summary>
    /// Loads the snapshot, rebuilds the meshes, then puts back the pre-play modified flag so
    /// play-mode digging does not count as an unsaved edit.
    /// </summary>
    public static void RestuarardespuesdePlayMode()
    {
        Voxeland.data.FromByteArray(Bytes);
        Voxeland.Rebuild();
        Voxeland.Modificado = TerrenoModificadoAntesPlayMode;
    }

    public static Transform CamaraActivaTransform
    {
        get
        {
            // Uses Unity's object truth test, so a destroyed camera component falls back to
            // Camera.main; any exception, such as having no main camera, yields null.
            try { return (_CamaraUnderWaterActiva) ? _CamaraUnderWaterActiva.Cam.transform : (Camera.main).transform; }
            catch (Exception) { return null; }
        }
    }
    public static Camera CamaraActiva
    {
        get
        {
            // Returns null when no underwater camera is set or it has been destroyed.
            if (!_CamaraUnderWaterActiva) { return null; }
            return _CamaraUnderWaterActiva.Cam;
        }
    }

    public static float RadioAccionMultiplicador
    {
        get { return EnviromentPTW_Controller.RadioAccionMultiplicador; }
    }
    public static bool ModificadasPropiedadesEnviroment
    {
        get { return EnviromentPTW_Controller.ModificadasPropiedadesEnviroment; }
        set { EnviromentPTW_Controller.ModificadasPropiedadesEnviroment = value; }
    }
    public static bool Modificado
    {
        // Modified if either the terrain or the environment properties changed.
        get
        {
            return Voxeland.Modificado || EnviromentPTW_Controller.ModificadasPropiedadesEnviroment;
        }
        set
        {
            // Only clearing is acted on: setting true is ignored, and false resets both flags.
            if (value == false)
            {
                Voxeland.Modificado = false;
                EnviromentPTW_Controller.ModificadasPropiedadesEnviroment = false;
            }
        }
    }

    /// <summary>
    /// Each lagoon change refreshes the water materials so they cover the current set.
    /// </summary>
    public static void AddLaguna(AguaVolumetricaPTW AguaMeshCollider)
    {
        EnviromentPTW_Controller.Aguas.LagunasAdd(AguaMeshCollider);
        EnviromentPTW_Controller.UpdateWaterMaterials();
    }

    public static void RemoveLaguna(AguaVolumetricaPTW AguaMeshCollider)
    {
        // Failures while removing are swallowed and the material refresh is then skipped.
        try
        {
            EnviromentPTW_Controller.Aguas.LagunasRemove(AguaMeshCollider);
            EnviromentPTW_Controller.UpdateWaterMaterials();
        }
        catch (Exception) { return; }
    }

    internal static void AddObjetoFlotante(Buoyancy buoyancy)
    {
        EnviromentPTW_Controller.AddObjetoFlotante(buoyancy);
    }

    public static void CamarasAdd(Camera camera)
    {
        // After adding, the shared far view is reapplied, so the new camera gets the current
        // distance.
        _Camaras.AddIfnoExist(camera);
        UpdateCamarasFarView();
    }

    internal static void RemoveObjetoFlotante(Buoyancy buoyancy)
    {
        EnviromentPTW_Controller.RemoveObjetoFlotante(buoyancy);
    }

    /// <summary>
    /// Builds the HQ water cube from the water system manager.
    /// </summary>
    public static GameObject CrearAguaHQ(Vector3 Position, Vector3 Size, long AssetID)
    {
        return WaterSystemKriptoManager.DameCuboAgua(true).gameObject;
    }
    public static GameObject CrearOlasHQ()
    {
        return WaterSystemKriptoManager.DameOlas(true);
    }
    /// <summary>
    /// Unlike CrearAguaCuadrada, the duplicate is returned without being activated.
    /// </summary>
    public static GameObject CrearAgua(Vector3 Posicion, Vector3 Size, long AssetID)
    {
        return BoxWater.Duplicar(Posicion, Size, AssetID);
    }
    /// <summary>
    /// Overload without position: places the copy at the origin with size 2 on each axis and
    /// activates it.
    /// </summary>
    public static GameObject CrearAguaRedonda(long AssetID)
    {
        GameObject NuevaAgua = AguaRedondaItem.Duplicar(Vector3.zero, Vector3.one * 2, AssetID);
        NuevaAgua.SetActive(true);
        return NuevaAgua;
    }
    public static GameObject CrearAguaRedonda(Vector3 Posicion, Vector3 Size, long AssetID)
    {
        GameObject NuevaAgua = AguaRedondaItem.Duplicar(Posicion, Size, AssetID);
        NuevaAgua.SetActive(true);
        return NuevaAgua;
    }

    public static GameObject CrearAguaCuadrada(Vector3 Posicion, Vector3 Size, long AssetID)
    {
        GameObject NuevaAgua = BoxWater.Duplicar(Posicion, Size, AssetID);
        NuevaAgua.SetActive(true);
        return NuevaAgua;
    }

    public static GameObject CrearAguaCuadrada(long AssetID)
    {
        GameObject NuevaAgua = BoxWater.Duplicar(Vector3.zero, Vector3.one * 2, AssetID);
        NuevaAgua.SetActive(true);
        return NuevaAgua;
    }
    /// <summary>
    /// multiplica las types con cero, Anti-Crash!!
    /// </summary>
    /// <param name="types"></param>
    internal static void RepararTypes(List<byte> types)
    {
        // Pads the list with zeros up to 1024 entries; 1000 entries gain 24 zeros, and a list
        // already at 1024 or more is left as is.
        int a = 1024 - types.Count;
        int Cuenta = types.Count;
        for (int i = Cuenta; i < Cuenta + a; i++)
        {
            types.Add(0);
        }
    }

    /// <summary>
    /// Repara luego RepararTypes
    /// </summary>
    /// <param name="level"></param>
    internal static void RepararLevels(List<byte> level)
    {
        // Pads the list to 1024 entries with alternating 244 and 12; the first padded value
        // depends on the current count's parity.
        int countLevels = level.Count;
        int Impar = countLevels % 2;
        // Even count starts with 244: 1022 entries gain 244, 12. Odd count starts with 12: 1021
        // gain 12, 244, 12. The breaks stop exactly at 1024.
        if (Impar != 1)
        {
            for (int i = countLevels; i < 1024; i++)
            {
                level.Add(244);
                if (level.Count >= 1024) { break; }
                level.Add(12);
                if (level.Count >= 1024) { break; }
            }
        }
        else
        {
            for (int i = countLevels; i < 1024; i++)
            {
                level.Add(12);
                if (level.Count >= 1024) { break; }
                level.Add(244);
                if (level.Count >= 1024) { break; }
            }
        }
    }

    /// <summary>
    /// Validates one area and logs the first problem found, returning false on it: line count must
    /// match rect size.x, each line needs size.z columns and equal type and level counts.
    /// </summary>
    public static bool Check(Voxeland5.Data.Area area)
    {
        Voxeland5.Data.Area.Line[] lines = area.lines;
        Voxeland5.CoordRect size = area.rect;

        if (lines.Length != size.size.x) { DebugPTW.LogError("Num Lines is not equal to rect size: " + lines.Length + ", " + size.size.x); return false; }
        for (int z = 0; z < size.size.x; z++)
        {
            Voxeland5.Data.Area.Line line = lines[z];
            int columnCount = line.columns.Length;
            int typesCount = line.types.Count;
            if (columnCount != size.size.z) { DebugPTW.LogError("Num Columns is not equal to rect size: " + line.columns.Length + ", " + size.size.z); return false; }
            if (typesCount != line.level.Count) { DebugPTW.LogError("Type and Level count differ: " + line.types.Count + ", " + line.level.Count); return false; }

            int sum = 0;
            for (int x = 0; x < columnCount; x++)
            {
                Voxeland5.Data.Area.Line.Column column = line.columns[x];
                int columnStart = column.start;
                byte columnCount2 = column.count;
                // Columns must be packed back to back: with counts 3 and 2 the starts must be 0
                // and 3, and the running total 5 may not exceed the types count.
                if (columnStart != sum) { DebugPTW.LogError("Columns start is not equal sum: " + columnStart + ", " + sum); return false; }
                sum += columnCount2;
                if (sum > typesCount) { DebugPTW.LogError("Columns start+count is larger than list: " + sum + ", " + line.types.Count); return false; }

                int topLevel = 0;
                byte topType = Voxeland5.Data.emptyByte;
                // Sums the levels in the column's range and keeps the last type; a zero level is
                // invalid.
                for (int j = columnStart; j < columnStart + columnCount2; j++)
                {
                    byte lev = line.level[j];
                    byte col = line.types[j];
                    if (lev == 0) { DebugPTW.LogError("Levels contain zero"); return false; }
                    topLevel += lev;
                    topType = col;
                }
                if (column.topType != topType) { { DebugPTW.LogError("Top Type error:" + line.columns[x].topType + ", " + topType); return false; } }
                // The stored top level is compared with the sum cut to ushort.
                if (column.topLevel != (ushort)topLevel)
                {
                    { DebugPTW.LogError("Top Level error:" + line.columns[x].topLevel + ", " + topLevel); return false; }
                }
                // An empty top type must come with a zero height; an empty column passes, since it
                // leaves type empty and level 0.
                if (topType == Voxeland5.Data.emptyByte && topLevel != 0) { DebugPTW.LogError("Top Type zero"); return false; }
            }
        }
        return true;
    }

    /// <summary>
    /// Runs Check on each area, then logs per-line count mismatches and, when the controller's
    /// Arreglartypescount is on, pads lists and repairs columns in place.
    /// </summary>
    public static bool ContolarIntegridad(Voxeland5.ChunkGrid<Voxeland5.Data.Area> areas)
    {
        bool AllCorrect = true;
        IEnumerable<Voxeland5.Data.Area> arears = areas.All();

        foreach (Voxeland5.Data.Area AreaSingle in arears)
        {
            // Because && short-circuits, once one area fails Check is no longer called for the
            // later areas; the per-line pass below still runs for all of them.
            AllCorrect = AllCorrect && Check(AreaSingle);
            int Lineas = AreaSingle.lines.Length;
            for (int Linea = 0; Linea < Lineas; Linea++)
            {
                ///Analizar si hay ALgun problema
                ///Comprabando si las types son = a las colunnas

                int count = AreaSingle.lines[Linea].columns.Length;
                int Contador = 0;
                List<int> DesdeWhereTypesSonMenoresquelevel = new List<int>();
                for (int i = 0; i < count; i++)
                {
                    Contador += AreaSingle.lines[Linea].columns[i].count;
                    // Columns whose top level exceeds 10000 are collected for RepairColumn further
                    // down.
                    if (AreaSingle.lines[Linea].columns[i].topLevel > 10000)
                    {
                        DesdeWhereTypesSonMenoresquelevel.Add(i);
                        DebugPTW.Log("Top level>300");
                    }
                }

                // When the columns claim more cells than the types list holds, the list is padded
                // with zeros up to the column total.
                if (Contador > AreaSingle.lines[Linea].types.Count)
                {
                    DebugPTW.LogError("Columns Count != lines.types");
                    if (EnviromentPTW_Controller.Arreglartypescount)
                    {

                        int ContadorTypes = AreaSingle.lines[Linea].types.Count;
                        //Repara para que no haya Crash!
                        for (int i = 0; i < Contador - ContadorTypes; i++)
                        {
                            AreaSingle.lines[Linea].types.Add(0);
                        }
                    }
                }


                int LevelCount = AreaSingle.lines[Linea].level.Count;
                int TypesCount = AreaSingle.lines[Linea].types.Count;
                if (LevelCount != TypesCount)
                {
                    // Levels are padded with alternating 244 and 12 until they match the types
                    // count; an excess of levels is only logged.
                    if (LevelCount < TypesCount)
                    {
                        DebugPTW.LogError("levelCount <   typesCount");
                        if (EnviromentPTW_Controller.Arreglartypescount)
                        {
                            while (AreaSingle.lines[Linea].level.Count < AreaSingle.lines[Linea].types.Count)
                            {
                                AreaSingle.lines[Linea].level.Add(244);
                                if (AreaSingle.lines[Linea].level.Count < AreaSingle.lines[Linea].types.Count) { AreaSingle.lines[Linea].level.Add(12); }
                            }
                        }
                    }
                    else
                    {
                        DebugPTW.LogError("levelCount >  typesCount");
                    }
                }

                // Flagged columns are repaired after the padding, so their lines already have
                // matching list lengths.
                if (EnviromentPTW_Controller.Arreglartypescount)
                {
                    if (DesdeWhereTypesSonMenoresquelevel.Count != 0)
                    {
                        count = DesdeWhereTypesSonMenoresquelevel.Count;
                        for (int i = 0; i < count; i++)
                        {
                            AreaSingle.RepairColumn(Linea, DesdeWhereTypesSonMenoresquelevel[i]);
                        }
                    }
                }
            }


        }
        // With repair on, the terrain is rebuilt once after all areas are processed; the result
        // reflects only the Check calls.
        if (EnviromentPTW_Controller.Arreglartypescount) { RefreshLand(); }
        return AllCorrect;
    }

    private static void RefreshLand()
    {
        Voxeland.Rebuild();
    }

    /// <summary>
    /// File layout: a 4-byte length N read with BitConverter in the machine's byte order, then N
    /// compressed bytes of terrain data, then compressed XML filling the rest.
    /// </summary>
    public static byte[] LoadFromBytesFichero()
    {
        if (bytesFichero != null)
        {
            try
            {
                byte[] Datos;
                string XML = "";
                byte[] bytes;

                //Lo hago aqui para leer rapido el fichero
                byte[] LongBytes = bytesFichero;
                int xmlLength = System.BitConverter.ToInt32(new byte[] { LongBytes[0], LongBytes[1], LongBytes[2], LongBytes[3] }, 0);

                int i = 4;
                // The XML block is what remains after header and data; a 154-byte file with N =
                // 100 leaves 50 bytes.
                Datos = new byte[LongBytes.Length - xmlLength - 4];
                byte[] xmlbytes = new byte[xmlLength];

                System.Array.ConstrainedCopy(LongBytes, i, xmlbytes, 0, xmlLength);
                i += xmlLength;
                System.Array.ConstrainedCopy(LongBytes, i, Datos, 0, Datos.Length);
                // The first block is decompressed to bytes and the second to a string, and both go
                // to the controller's loader.
                bytes = QuickLZ.decompress(xmlbytes);
                XML = QuickLZ.descompressToString(Datos);
                EnviromentPTW_Controller.LoadFromByteArray(bytes, XML, false);

                return bytes;
            }
            catch (System.Exception e)
            {
                DebugPTW.LogError("Error en Land!!!: " + e.Message);
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Reapplies the current multiplier to the environment transform and rebuilds the terrain.
    /// </summary>
    internal static void UpdateMultiplicadorSize()
    {
        EnviromentPTW_Controller.EnviromentCore.transform.localScale = Vector3.one * MultiplicadorSize;
        Voxeland.Rebuild();
    }

    internal static void PrefabsInstanciadosVoxelland_Clear()
    {
        Voxeland5.EnviromentPTW.PrefabsInstanciadosVoxelland_Clear();
    }

    /// <summary>
    /// Clears the instanced prefabs, regenerates and rebuilds the land, and disposes the grass; it
    /// is marked modified so the cleared state counts as unsaved.
    /// </summary>
    public static void ClearLand()
    {
        //Me cargo los Prefabs
        PrefabsInstanciadosVoxelland_Clear();
        Voxeland.Modificado = true;
        Voxeland.Generate(true);
        Voxeland.Rebuild();
        Voxeland.gameObject.GetComponent<VoxelGrassPTW>().Dispose();
    }

    /// <summary>
    /// Reduces the XML to its AguaVolumetricaPTW node, uses EsAguaRedonda to pick the round or box
    /// template, and applies the node to the copy's water component.
    /// </summary>
    public static GameObject CrearAguaHQFromXML(string XMLEspecifico, long AssetID)
    {
        PTW_XML XML = new PTW_XML(XMLEspecifico);
        XML.XML = XML.NodotoStringBuilder("AguaVolumetricaPTW", "", "0", true, false, false);
        XML.InitReadPosition();
        GameObject Otra;
        if (XML.Nodo("EsAguaRedonda", "", "0", true, false, false).toBool())
        {
            Otra = EnviromentPTW.CrearAguaRedonda(AssetID);
        }
        else
        {
            Otra = EnviromentPTW.CrearAguaCuadrada(AssetID);
        }

        AguaVolumetricaPTW AguaHija = Otra.GetComponentInChildren<AguaVolumetricaPTW>();
        AguaHija.FromXML(XML.XML.ToString());
        // Assigned after FromXML, so the passed ID is the final value whatever the XML held.
        AguaHija.AssetID = AssetID;
        return Otra;
    }

    /// <summary>
    /// Same steps as CrearAguaHQFromXML: pick the template from EsAguaRedonda, apply the XML, then
    /// set the ID.
    /// </summary>
    public static GameObject CrearAguaFromXML(string xMLEspecifico, long AssetID)
    {
        PTW_XML XML = new PTW_XML(xMLEspecifico);
        XML.XML = XML.NodotoStringBuilder("AguaVolumetricaPTW", "", "0", true, false, false);
        XML.InitReadPosition();
        GameObject Otra;
        if (XML.Nodo("EsAguaRedonda", "", "0", true, false, false).toBool())
        {
            Otra = EnviromentPTW.CrearAguaRedonda(AssetID);
        }
        else
        {
            Otra = EnviromentPTW.CrearAguaCuadrada(AssetID);
        }

        AguaVolumetricaPTW AguaHija = Otra.GetComponentInChildren<AguaVolumetricaPTW>();
        AguaHija.FromXML(XML.XML.ToString());
        AguaHija.AssetID = AssetID;
        return Otra;
    }

    /// <summary>
    /// Signature of PreguntarGuardar, raised by ExitPlayMode.
    /// </summary>
    public delegate void Preguntardelegate();
}
/// <summary>
/// Wind settings: one speed and one rotation drive the WindZone, the NM_Wind and every registered
/// wind material.
/// </summary>
[Serializable]
public class VientoPTW
{
    public WindZone VientoPrincipal;
    /// <summary> Donde c1-9 a1-9 c0-1 a0-1 </summary>
    [SerializeField] private float _velociad = 1;
    public Vector3 DireccionViento;
    private float globalRotation = 0;

    /// <summary>
    /// Sends the current speed to each registered wind material.
    /// </summary>
    public void UpdateVientoEnVegetacion()
    {

        int count = WindMaterials.Count;
        for (int i = 0; i < count; i++)
        {
            WindMaterials[i].SetWind(_velociad);
        }
    }

    public List<WindMaterial> WindMaterials = new List<WindMaterial>();



    /// <summary>
    /// Not normalised: a diagonal direction such as (1, 0, -1) makes the result about 1.41 times
    /// the speed.
    /// </summary>
    public Vector3 DireccionYVelocidad
    {
        get
        {
            return DireccionViento * VelocidadViento;
        }
    }
    public float VelocidadViento
    {
        get { return _velociad; }
        // For a speed of 10: windMain 0.1, WindZone turbulence 5.1, NM_Wind speed 10 and
        // turbulence 10 / 50 * 2 = 0.4. Materials are updated even without a WindZone.
        set
        {
            _velociad = value;
            // VientoPrincipal1 is only touched when VientoPrincipal exists, so both must be
            // assigned together.
            if (VientoPrincipal != null)
            {
                VientoPrincipal.windMain = _velociad * 0.01f;
                VientoPrincipal.windTurbulence = _velociad * 0.5f + 0.1f;

                VientoPrincipal1.WindSpeed = value;
                VientoPrincipal1.Turbulence = _velociad / EnviromentPTW.VelocidadMaximaViento * 2;
            }
            UpdateVientoEnVegetacion();
        }
    }

    internal NM_Wind VientoPrincipal1;

    /// <summary>
    /// A material already in the list is not added again.
    /// </summary>
    public void AddWindMaterial(WindMaterial material)
    {
        WindMaterial I = WindMaterials.Find(e => (e == material));
        if (I == null)
        {
            WindMaterials.Add(material);
        }
    }
    public float Rotacion
    {
        get { return globalRotation; }
        set
        {
            // With zero offsets all four rotations are equal and only the third is used; its x and
            // z signs become the direction, so 0 degrees gives (1, 0, 0) and 45 gives (1, 0, -1).
            globalRotation = value;

            float velociadviento = VelocidadViento;

            Vector4 offs = Vector4.zero;
            Quaternion c1 = Quaternion.AngleAxis(offs.x + globalRotation, Vector3.up);
            Vector3 a1 = c1 * new Vector3(1, 0, 0);
            Quaternion c2 = Quaternion.AngleAxis(offs.y + globalRotation, Vector3.up);
            Vector3 a2 = c2 * new Vector3(1, 0, 0);
            Quaternion c3 = Quaternion.AngleAxis(offs.z + globalRotation, Vector3.up);
            Vector3 a3 = c3 * new Vector3(1, 0, 0);
            Quaternion c4 = Quaternion.AngleAxis(offs.w + globalRotation, Vector3.up);
            Vector3 a4 = c4 * new Vector3(1, 0, 0);
            Vector4 Dir = new Vector4(a3.x, a3.z, a4.x, a4.z);

            DireccionViento = new Vector3(Dir.x > 0 ? 1 : (Dir.x < 0 ? -1 : 0), 0, Dir.y > 0 ? 1 : (Dir.y < 0 ? -1 : 0));

            if (VientoPrincipal != null)
            {
                // Both wind objects are yawed to the rotation minus 107 degrees; a rotation of 0
                // gives -107.
                VientoPrincipal.transform.eulerAngles = new Vector3(0, globalRotation - 107, 0);
                VientoPrincipal1.transform.eulerAngles = new Vector3(0, globalRotation - 107, 0);
            }
        }
    }

    /// <summary>
    /// Copies only speed and rotation; wind objects and materials stay behind, and the setters are
    /// not run.
    /// </summary>
    public VientoPTW Clone()
    {
        VientoPTW Clon = new VientoPTW();
        Clon._velociad = _velociad;
        Clon.globalRotation = globalRotation;
        return Clon;
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("_velociad", _velociad, true);
        XML.CrearNodo("globalRotation", globalRotation, true);
        return XML.CrearNodoFinal("VientoPTW", XML.XML);
    }

    /// <summary>
    /// Goes through the setters, so loading also updates the wind objects and materials; speed is
    /// set before rotation.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        VelocidadViento = XML.Nodo("_velociad", "", "0", true, false, false).ToFloat();
        Rotacion = XML.Nodo("globalRotation", "", "0", true, false, false).ToFloat();
    }

    /// <summary>
    /// Blends speed and rotation through the Lerp extension with the given ease, writing the fields
    /// directly without running the setters.
    /// </summary>
    public VientoPTW Interpolar(VientoPTW to1, float porcentajeSegmento, EaseType tweenType)
    {
        VientoPTW Nuevo = new VientoPTW();
        Nuevo._velociad = _velociad.Lerp(to1._velociad, porcentajeSegmento, tweenType);
        Nuevo.globalRotation = globalRotation.Lerp(to1.globalRotation, porcentajeSegmento, tweenType);
        return Nuevo;
    }
}

public static class ListExtension
{
    /// <summary>
    /// Linear search for a worker with the given HashCodePTW, over an array copy of the list.
    /// </summary>
    public static bool Contains(this List<Voxeland5.ThreadWorker> Lista, long HashCodePTW)
    {
        int count = Lista.Count;
        Voxeland5.ThreadWorker[] THreaAs = Lista.ToArray();
        for (int i = 0; i < count; i++)
        {
            if (THreaAs[i].HashCodePTW == HashCodePTW) { return true; }
        }
        return false;
    }
}
