/*
 * Builds and manages a spline road: it picks the road material by road type, generates thickened
 * side segments, places decorative assets along left, center and right edge paths, and turns those
 * assets on or off by camera distance on a timer. Loading starts in FromXML, which rebuilds Road's
 * control points and properties and, when repainting, refreshes the road, calls CrearTierras and
 * then RefreshAssetsSpline. RefreshAssetsSpline rebuilds the three point lists in
 * CalcularAssetPoints, then calls InstanciarAssetsSpline for each AssetSplineData, which uses
 * ColocarAssets to reuse pooled objects or create new ones. The three point lists are indexed in
 * step with Road.FinalPoints, so they must be rebuilt from the current FinalPoints before any
 * placement. The class also serializes itself back to XML, builds colliders for play mode and
 * draws highlight splines for the selected segment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.TextureAdjustments;

public class RoadSplinePTW : MonoBehaviour
{
    public TipoControllerPlayer TipoControllerPlayerActivo;
    /// <summary>
    /// Update polls this timer and runs the far-view culling only when it reports Terminado, so
    /// culling does not run every frame.
    /// </summary>
    private TimerPTW Timer = new TimerPTW(50, true, true, false);
    public ShaderOffsetController AnimateOffset;
    public Material MaterialCarretera;
    public Material MaterialRio;
    public Material MaterialLava;
    public Material MaterialTerrain;
    public GPUInstancePrefabManagerPTW GPUInstancePrefabManagerPTW;

    public GameObject AssetsPivot;
    /// <summary>
    /// Rebuilt by CalcularAssetPoints with one entry per Road.FinalPoints entry, so index i in the
    /// center, left and right lists always refers to the same final point.
    /// </summary>
    public List<AssetSplinePoint> AssetSplinePointsCenter = new List<AssetSplinePoint>();
    public List<AssetSplinePoint> AssetSplinePointsLeft = new List<AssetSplinePoint>();
    public List<AssetSplinePoint> AssetSplinePointsRight = new List<AssetSplinePoint>();

    public MeshFilter AguaFlow;
    public MeshCollider MC;
    public MeshFilter MF;
    public EVP.GroundMaterialManager GroundMaterialManager;
    public TipoRoad TipoRoad = TipoRoad.Carretera;

    /// <summary>
    /// Each entry owns its pooled placed objects, and every per-asset pass in this class (culling,
    /// placement, play mode, destroy) loops over this list.
    /// </summary>
    public List<AssetSplineData> AssetsSpline = new List<AssetSplineData>();
    public string NombreSpline = "New Road";

    public SplineStudio Road;
    public SplineStudio TierraItem;
    private SplineStudio _TrackActivo = null;
    /// <summary>
    /// Copied into Road.DibujarCarretera when FromXML repaints, and written as the "DC" node.
    /// </summary>
    internal bool DibujarCarretera = true;
    public GameObject RoadDirection = null;
    public SplineStudio TrackActivoAnterior;
    public Material MaterialTrackActivo;

    public Material MaterialTrackActivoAnterior;
    public Material MaterialRoadDirection;

    /// <summary>
    /// Passed to GroundMaterialManager.DameGroundMaterial in Awake to choose which ground material
    /// backs Grip and Drag.
    /// </summary>
    public byte PhysicMaterialIndex = 5;

    public EVP.GroundMaterial GroundMaterial;

    /// <summary>
    /// Filled by CrearTierras with one spawned spline per thick segment. Each is released and its
    /// GameObject destroyed on the next rebuild.
    /// </summary>
    public List<SplineStudio> Tierras = new List<SplineStudio>();

    public int TotalObjects = 0;

    public int TotalVertexs = 0;

    /// <summary>
    /// Squared before use in UpdateFarView, so the default 250 is passed on as 62500.
    /// </summary>
    public float FarViewCamera = 250f;
    private MaterialItemData _MaterialSeleccionado;

    internal BezierCurveController CurvaActiva;
    internal bool CancelFromXML;

    public SplineStudio TrackActivo
    {
        get { return _TrackActivo; }
        set { _TrackActivo = value; }
    }

    public void UpdatePhysicsMaterial()
    {
        GroundMaterial.grip = Grip;
        GroundMaterial.drag = Drag;
    }

    /// <summary>
    /// Writing zero is ignored, so a missing "Grip" node (read with default "0") leaves the current
    /// grip as it was.
    /// </summary>
    public float Grip
    {
        get { return GroundMaterial.grip; }
        set { if (value != 0) GroundMaterial.grip = value; }
    }

    /// <summary>
    /// Zero is ignored here too, as with Grip.
    /// </summary>
    public float Drag
    {
        get { return GroundMaterial.drag; }
        set { if (value != 0)GroundMaterial.drag = value; }
    }

    /// <summary>
    /// Uses the manager assigned in the Inspector when there is one, otherwise finds one in the
    /// scene. FromXML calls this again when GroundMaterial is still null, which also re-applies the
    /// materials.
    /// </summary>
    void Awake()
    {
        if (GroundMaterialManager == null)
        {
            GroundMaterialManager = FindObjectOfType<EVP.GroundMaterialManager>();
        }
        GroundMaterial = GroundMaterialManager.DameGroundMaterial(PhysicMaterialIndex, true);
        AplicarMateriales();
    }

    void Update()
    {
        if (Timer.Terminado)
        {
            UpdateFarView();
        }
    }

    /// <summary>
    /// For rivers, the flow overlay takes the road's current mesh first. Each AssetSplineData then
    /// gets the camera position, the squared far distance, the frame count and the active
    /// controller type. An exception from any entry ends the pass without propagating.
    /// </summary>
    public void UpdateFarView()
    {
        try
        {
            if (Camera.main != null)
            {
                if (TipoRoad == TipoRoad.Rio)
                {
                    AguaFlow.sharedMesh = Road.mMeshFilter.sharedMesh;
                }
                Vector3 CameraPosition = Camera.main.transform.position;
                float FarViewCameraCuadrado = FarViewCamera * FarViewCamera;
                int Tiempo = Time.frameCount;
                int Total = AssetsSpline.Count;
                for (int I = 0; I < Total; I++)
                {
                    AssetsSpline[I].UpdateCameraPosition( CameraPosition, FarViewCameraCuadrado, Tiempo, TipoControllerPlayerActivo, this);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Returns 0 when the highlight spline has not been created yet or is inactive in the
    /// hierarchy.
    /// </summary>
    public float TrackActivoLongitud
    {
        get
        {
            if (TrackActivo != null && TrackActivo.gameObject.activeInHierarchy)
            {
                return TrackActivo.TotalLength;
            }
            return 0;
        }
    }

    /// <summary>
    /// Same rule as TrackActivoLongitud, for the previous-segment highlight.
    /// </summary>
    public float TrackActivoAnteriorLongitud
    {
        get
        {
            if (TrackActivoAnterior != null && TrackActivoAnterior.gameObject.activeInHierarchy)
            {
                return TrackActivoAnterior.TotalLength;
            }
            return 0;
        }
    }

    public int VerticesAssetsTotales = 0;
    public int AssetsTotales = 0;
    public float TotalAssetsMen = 0;
    public bool InstanciarGPU = false;

    /// <summary>
    /// The edge point lists are rebuilt only when at least one entry is Visible. Placement and the
    /// totals still cover every entry. With ForzarDirty false, entries that are not dirty return
    /// straight away from InstanciarAssetsSpline but still add their counts.
    /// </summary>
    internal void RefreshAssetsSpline(bool ForzarDirty)
    {
        VerticesAssetsTotales = 0;
        AssetsTotales = 0;
        TotalAssetsMen = 0;

        int Total = AssetsSpline.Count;

        bool HayQueActualizar = false;
        for (int I = 0; I < Total; I++)
        {
            if (AssetsSpline[I].Visible)
            {
                HayQueActualizar = true;
                break;
            }
        }
        if (HayQueActualizar)
        {
            CalcularAssetPoints();    
        }        
        
        for (int I = 0; I < Total; I++)
        {
            if (ForzarDirty)
                AssetsSpline[I].dirty = true;
            InstanciarAssetsSpline(AssetsSpline[I]);
            VerticesAssetsTotales += AssetsSpline[I].VertexTotales;
            AssetsTotales += AssetsSpline[I].ObjetosTotales;
            TotalAssetsMen += AssetsSpline[I].MemoriaTotal;
        }
    }

    /// <summary>
    /// The center point copies the final point's position and distance. Left and right points are
    /// offset by half the road width through GetOffsetPointLand, so a width of 10 puts them 5 units
    /// to each side. Their DistanceFromOrigin is summed from their own segment lengths, because
    /// edge paths are longer or shorter than the center on curves.
    /// </summary>
    private void CalcularAssetPoints()
    {
        AssetSplinePointsCenter.Clear();
        AssetSplinePointsLeft.Clear();
        AssetSplinePointsRight.Clear();
        int TotalPuntos = Road.FinalPoints.Count;
        float DistanceFromOrigin_Izquierda = 0;
        float DistanceFromOrigin_Derecha = 0;

        for (int I = 0; I < TotalPuntos; I++)
        {
            AssetSplinePoint SPPC = new AssetSplinePoint();
            SPPC.LocalPosition = Road.FinalPoints[I].Position;
            SPPC.DistanceFromOrigin = Road.FinalPoints[I].DistanceFromOrigin;
            if (I != 0)
            {
                // The previous element is read, changed and stored back, so the next-point link
                // lands in the list even when the element is a value type. The last point of each
                // list never gets a next point.
                var LLT = AssetSplinePointsCenter[I - 1];
                LLT.LocalPositionNextPoint = SPPC.LocalPosition;
                AssetSplinePointsCenter[I - 1] = LLT;
            } 

            AssetSplinePointsCenter.Add(SPPC);
            AssetSplinePoint SPPI = new AssetSplinePoint();
            SPPI.LocalPosition = (Road.FinalPoints[I].GetOffsetPointLand(Vector3.left * Road.Width * 0.5f, true, false, false));
            if (I != 0)
            {
                var LLT = AssetSplinePointsLeft[I - 1];
                LLT.LocalPositionNextPoint = SPPI.LocalPosition;
                AssetSplinePointsLeft[I - 1] = LLT;
                // The first edge point keeps the DistanceFromOrigin it was built with, and each
                // later one adds the straight-line distance from its predecessor.
                DistanceFromOrigin_Izquierda += Vector3.Distance(AssetSplinePointsLeft[I-1].LocalPosition, SPPI.LocalPosition);
                SPPI.DistanceFromOrigin = DistanceFromOrigin_Izquierda;
            }
            // Edge points take their rotation toward the center position, and the center point
            // takes its rotation toward the right edge point further down.
            SPPI.UpdateRotacion(Road.FinalPoints[I].Position);
            AssetSplinePointsLeft.Add(SPPI);
            AssetSplinePoint SPPD = new AssetSplinePoint();
            SPPD.LocalPosition = Road.FinalPoints[I].GetOffsetPointLand(Vector3.right * Road.Width * 0.5f, true, false, false);
            if (I != 0)
            {
                var LLT = AssetSplinePointsRight[I - 1];
                LLT.LocalPositionNextPoint = SPPD.LocalPosition;
                AssetSplinePointsRight[I - 1] = LLT;
                DistanceFromOrigin_Derecha += Vector3.Distance(AssetSplinePointsRight[I - 1].LocalPosition, SPPD.LocalPosition);
                SPPD.DistanceFromOrigin = DistanceFromOrigin_Derecha;
            }
            SPPD.UpdateRotacion(Road.FinalPoints[I].Position);
            AssetSplinePointsRight.Add(SPPD);

            SPPC.UpdateRotacion(SPPD.LocalPosition);

            // SPPC was added to the list before its rotation was updated, so the updated copy is
            // written back into the last slot.
            AssetSplinePointsCenter[AssetSplinePointsCenter.Count - 1] = SPPC;
        }
    }

    /// <summary>
    /// Terrain leaves the road material unchanged. Carretera prefers the selected material over
    /// MaterialCarretera and points AnimateOffset at the result. Rio and Carretera also switch the
    /// flow overlay on or off, and Lava hides it.
    /// </summary>
    internal void AplicarMateriales()
    {
        switch (TipoRoad)
        {
            case TipoRoad.Terrain:
                break;
            case TipoRoad.Carretera:
                if (MaterialSeleccionado != null)
                    Road.Material = MaterialSeleccionado.material;
                else
                    Road.Material = MaterialCarretera;

                AnimateOffset.Material = Road.Material;
                AguaFlow.gameObject.SetActive(false);
                break;
            case TipoRoad.Rio:
                Road.Material = MaterialRio;
                AguaFlow.sharedMesh = MF.sharedMesh;
                AguaFlow.gameObject.SetActive(true);
                CrearWaterVolumeMesh();
                break;
            case TipoRoad.Lava:
                Road.Material = MaterialLava;
                AguaFlow.gameObject.SetActive(false);
                break;
        }
    }

    public bool TrackActivoSeleccionado;
    public bool TrackActivoAnteriorSeleccionado;

    /// <summary>
    /// Only final points whose distance lies between From and To times the road length are used.
    /// For example, a length of 200 with From 0.25 and To 0.75 gives 50 to 150. On each enabled
    /// side, an object is placed when the offset candidate position is at least that side's
    /// component of distanciaSeparacion (x left, y center, z right) away from the last placed
    /// object.
    /// </summary>
    public void ColocarAssets(Vector3 distanciaSeparacion, AssetSplineData AssetSplineData)
    {
        InstanciarGPU = GPUInstancePrefabManagerPTW.enabled;

        List<GPUInstancer.GPUInstancerPrefab> GPUInstanceList = new List<GPUInstancer.GPUInstancerPrefab>();
        // The float.MaxValue start makes the first distance overflow to infinity, so the first
        // eligible point on each side always gets an object.
        Vector3 vLuchaLeft = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        Vector3 vLuchaRight = vLuchaLeft, vLuchaCenter = vLuchaLeft;
        int IndexLeft = 0;
        int IndexRight = 0;
        int IndexCenter = 0;

        int totalPuntos = Road.FinalPoints.Count;

        float DistanciaBusquedaMinima = Road.TotalLength * AssetSplineData.From;
        float DistanciaBusquedaMaxima = Road.TotalLength * AssetSplineData.To;

        if (AssetSplineData.Visible)
        {
            for (int i = 0; i < totalPuntos; i++)
            {
                // Stops at the first point past the upper bound, which relies on
                // DistanceFromOrigin increasing along FinalPoints.
                if (Road.FinalPoints[i].DistanceFromOrigin > DistanciaBusquedaMaxima)
                    break;

                if (Road.FinalPoints[i].DistanceFromOrigin >= DistanciaBusquedaMinima && Road.FinalPoints[i].DistanceFromOrigin <= DistanciaBusquedaMaxima)
                {
                    GameObject go;
                    if (AssetSplineData.Izquierda)
                    {
                        if (Vector3.Distance(vLuchaLeft, AssetSplinePointsLeft[i].PosicionTrasOffsetPosition(AssetSplineData, AssetSplinePositionType.Izquierda)) >= distanciaSeparacion.x)
                        {
                            vLuchaLeft = AssetSplinePointsLeft[i].LocalPosition;
                            // Pooled objects are reused by running index. A new one is created
                            // under AssetsPivot only once the index reaches the pool size, so
                            // repeated placements do not grow the pool.
                            if (IndexLeft >= AssetSplineData.AssetsLeftCount)
                            {
                                go = AssetSplineData.AssetInventario.AssetInstanciado.InstanciarPivotSplineArray(AssetsPivot.transform);
                                go.name = go.name + "_Left";
                                if (InstanciarGPU)
                                {
                                    GPUInstanceList.Add(go.GetComponentInChildren<GPUInstancer.GPUInstancerPrefab>(true));
                                }
                                AssetSplineData.AssetsLeftAdd(go);
                            }
                            else
                            {
                                go = AssetSplineData.DameAssetsLeft(IndexLeft);
                            }

                            IndexLeft++;
                            // The running index is stored as the count of used left objects, which
                            // the later unused-object pass can work from.
                            AssetSplineData.CountIzquierda = IndexLeft;
                            AssetSplinePointsLeft[i].ColorcarTransform(go.transform, AssetSplineData, AssetSplinePositionType.Izquierda);
                            // The next spacing check measures from where ColorcarTransform
                            // actually put the object, after its offsets, not from the raw edge
                            // point.
                            vLuchaLeft = go.transform.localPosition;                            
                        }
                    }
                    if (AssetSplineData.Centro)
                    {
                        if (Vector3.Distance(vLuchaCenter, AssetSplinePointsCenter[i].PosicionTrasOffsetPosition(AssetSplineData, AssetSplinePositionType.Centro)) >= distanciaSeparacion.y)
                        {
                            if (IndexCenter >= AssetSplineData.AssetsCenterCount)
                            {
                                go = AssetSplineData.AssetInventario.AssetInstanciado.InstanciarPivotSplineArray(AssetsPivot.transform);
                                go.name = go.name + "_Center";
                                AssetSplineData.AssetsCenterAdd(go);
                                if (InstanciarGPU)
                                {
                                    GPUInstanceList.Add(go.GetComponentInChildren<GPUInstancer.GPUInstancerPrefab>(true));
                                }
                            }
                            else
                            {
                                go = AssetSplineData.DameAssetsCenter(IndexCenter);
                            }
                            IndexCenter++;
                            AssetSplineData.CountCentro = IndexCenter;
                            AssetSplinePointsCenter[i].ColorcarTransform(go.transform, AssetSplineData, AssetSplinePositionType.Centro);
                            vLuchaCenter = go.transform.localPosition;                            
                        }
                    }
                    if (AssetSplineData.Derecha)
                    {
                        if (Vector3.Distance(vLuchaRight, AssetSplinePointsRight[i].PosicionTrasOffsetPosition(AssetSplineData, AssetSplinePositionType.Derecha)) >= distanciaSeparacion.z)
                        {
                            if (IndexRight >= AssetSplineData.AssetsRightCount)
                            {
                                go = AssetSplineData.AssetInventario.AssetInstanciado.InstanciarPivotSplineArray(AssetsPivot.transform);
                                go.name = go.name + "_Rigth";
                                AssetSplineData.AssetsRightAdd(go);
                                if (InstanciarGPU)
                                {
                                    GPUInstanceList.Add(go.GetComponentInChildren<GPUInstancer.GPUInstancerPrefab>(true));
                                }
                            }
                            else
                            {
                                go = AssetSplineData.DameAssetsRigth(IndexRight);
                            }
                            IndexRight++;
                            AssetSplineData.CountDerecha = IndexRight;
                            AssetSplinePointsRight[i].ColorcarTransform(go.transform, AssetSplineData, AssetSplinePositionType.Derecha);

                            vLuchaRight = go.transform.localPosition;                            
                        }
                    }
                }
            }
        }

        // Runs for every entry in AssetsSpline, not only the one just placed. Culling runs right
        // after, so visibility is correct without waiting for the timer.
        disbledSplineAssetsNoUSados();

        UpdateTransformPosition();
        UpdateFarView();
    }


    void disbledSplineAssetsNoUSados()
    {
        int Total = AssetsSpline.Count;

        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].disbledSplineAssetsNoUSados(this);
        }
    }

    private void UpdateTransformPosition()
    {
        int Total = AssetsSpline.Count;

        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].UpdateTransformPosition();
        }
    }

    /// <summary>
    /// The manager is not called when the list is empty.
    /// </summary>
    private void RegistrarPrefabsGPUInstance(GPUInstancer.GPUInstancerPrefabPrototype prototype, List<GPUInstancer.GPUInstancerPrefab> instanceList)
    {
        if (instanceList.Count > 0)
            GPUInstancePrefabManagerPTW.AddInstancesToPrefabPrototypeAtRuntime(prototype, instanceList);
    }

    /// <summary>
    /// The dirty flag is cleared before the work, so a second call does nothing until something
    /// marks the entry dirty again. Separacion uses spacing x on all sides, so x = 0 puts an object
    /// at every point in range.
    /// </summary>
    public void InstanciarAssetsSpline(AssetSplineData AssetSplineData)
    {        
        if (!AssetSplineData.dirty)
            return;

        AssetSplineData.dirty = false;

        AssetSplineData.ClearCounts();
        AssetSplineData.OcultarAssets();

        int Index = 0;
        int TotalPuntos = 0;
        Vector3 distanciaSeparacion;
        switch (AssetSplineData.AssetSplineGenerationType)
        {
            case AssetSplineGenerationType.Separacion:
                distanciaSeparacion = Vector3.one * AssetSplineData.x;
                ColocarAssets(distanciaSeparacion, AssetSplineData);

                break;
            case AssetSplineGenerationType.NumeroFijo:
                // NumeroFijo sums each side's path length and divides by x, so a 100-unit center
                // path with x = 5 gives a center spacing of 20. With x = 0 a non-empty path gets
                // infinite spacing, and only the first eligible point on each side is used.
                distanciaSeparacion = Vector3.zero;
                TotalPuntos = AssetSplinePointsCenter.Count;
                for (int I = 0; I < TotalPuntos - 1; I++)
                {
                    distanciaSeparacion += new Vector3(
                        Vector3.Distance(AssetSplinePointsLeft[I].LocalPosition, AssetSplinePointsLeft[I + 1].LocalPosition),
                        Vector3.Distance(AssetSplinePointsCenter[I].LocalPosition, AssetSplinePointsCenter[I + 1].LocalPosition),
                        Vector3.Distance(AssetSplinePointsRight[I].LocalPosition, AssetSplinePointsRight[I + 1].LocalPosition));
                }

                distanciaSeparacion /= AssetSplineData.x;
                ColocarAssets(distanciaSeparacion, AssetSplineData);

                break;
            case AssetSplineGenerationType.Mano:
                break;
            default:
                break;
        }

        // ColocarAssets skips disabled sides, so objects pooled on a side that was turned off are
        // deactivated here one by one.
        if (AssetSplineData.Derecha == false)
        {
            Index = AssetSplineData.AssetsRightCount;
            for (int I = 0; I < Index; I++)
            {
                GameObject go = AssetSplineData.DameAssetsRigth(I);
                go.SetActive(false);
            }
        }
        if (AssetSplineData.Izquierda == false)
        {
            Index = AssetSplineData.AssetsLeftCount;
            for (int I = 0; I < Index; I++)
            {
                GameObject go = AssetSplineData.DameAssetsLeft(I);
                go.SetActive(false);
            }
        }
        if (AssetSplineData.Centro == false)
        {
            Index = AssetSplineData.AssetsCenterCount;
            for (int I = 0; I < Index; I++)
            {
                GameObject go = AssetSplineData.DameAssetsCenter(I);
                go.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removed from the list before being destroyed, so later passes over AssetsSpline no longer
    /// reach it.
    /// </summary>
    internal void RemoveAssetSpline(AssetSplineData assetSplineData)
    {
        AssetsSpline.Remove(assetSplineData);
        assetSplineData.destroy();
    }

    internal void AddAssetSpline(AssetSplineData assetSplineData)
    {
        AssetsSpline.AddIfnoExist(assetSplineData);
    }

    public Vector3 OffsetRoad => Road.transform.localPosition;
    /// <summary>
    /// The setter reads value.material straight away, so a null value is not accepted. The new
    /// material also becomes the one AnimateOffset scrolls, and the road's renderers are refreshed.
    /// </summary>
    public MaterialItemData MaterialSeleccionado
    {
        get => _MaterialSeleccionado;
        set
        {
            _MaterialSeleccionado = value;
            Road.Material = MaterialSeleccionado.material;
            AnimateOffset.Material = Road.Material;
            Road.RefreshRenderObjs();
        }
    }

    /// <summary>
    /// Control points go under "Puntos", followed by the scalar nodes, the asset list ("SPlA") and
    /// the road properties ("RP"), all wrapped in "Curva". FromXML and CargarFromSplineXML read
    /// these same tag names back, so renaming a tag on one side breaks loading.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        int puntosCount = Road.ControlPoints.Count;
        System.Text.StringBuilder Puntos = new System.Text.StringBuilder("");
        for (int I = 0; I < puntosCount; I++)
        {
            Puntos.Append(Road.ControlPoints[I].ToXML());
        }
        XML.CrearNodo("Puntos", Puntos, true);

        XML.CrearNodo("Tipo", 1, true);
        XML.CrearNodo("N--T", NombreSpline, true);
        XML.CrearNodo("XY", false, true);
        XML.CrearNodo("Ancho", Road.Width, true);

        XML.CrearNodo("Grip", Grip, true);
        XML.CrearNodo("Drag", Drag, true);
        XML.CrearNodo("DC", DibujarCarretera, true);
        XML.CrearNodo("WS", Road.InterpolationWorldStep, true);

        XML.XML.Append(SplineAssetsToXML());
        XML.CrearNodo("TR", (int)TipoRoad, true);
        XML.XML.Append(RoadPropertiesToXML());


        return XML.CrearNodoFinal("Curva", XML.XML);
    }

    /// <summary>
    /// Material id (empty when none is selected), _MainTex offset and scale, animation flag and
    /// step, metallic and glossiness. RoadPropertiesFromXML reads these back.
    /// </summary>
    System.Text.StringBuilder RoadPropertiesToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("MS", MaterialSeleccionado != null ? MaterialSeleccionado.IDMaterial.ToString() : "", true);
        XML.CrearNodo("O", Road.Material.GetTextureOffset("_MainTex"), true);
        XML.CrearNodo("T", Road.Material.GetTextureScale("_MainTex"), true);
        XML.CrearNodo("A", AnimateOffset.enabled, true);
        XML.CrearNodo("OA", AnimateOffset.OffsetAdd, true);
        XML.CrearNodo("_M", Road.Material.GetFloat("_Metallic"), true);
        XML.CrearNodo("_G", Road.Material.GetFloat("_Glossiness"), true);
        return XML.CrearNodoFinal("RP", XML.XML);
    }

    void RoadPropertiesFromXML(string xml)
    {
        // A material id of "0", which is also the default when the node is missing, keeps the
        // current material.
        PTW_XML XML = new PTW_XML(xml);

        string IDMaterial = XML.Nodo("MS", "", "0", true, false, false);
        if (IDMaterial != "0")
        {
            // Assigning MaterialSeleccionado replaces Road.Material, so this has to happen before
            // the offset, scale and float values below are written to it.
            MaterialSeleccionado = MaterialesyShadersController.DameMaterialesMeshPTWFromID(IDMaterial);
        }

        // Missing nodes fall back to a zero offset, unit scale, animation off and zero metallic
        // and glossiness.
        Road.Material.SetTextureOffset("_MainTex", XML.Nodo("O", "", "0,0", true, false, false).toVector2());
        Road.Material.SetTextureScale("_MainTex", XML.Nodo("T", "", "1,1", true, false, false).toVector2());

        AnimateOffset.enabled = XML.Nodo("A", "", "0", true, false, false).toBool();
        AnimateOffset.OffsetAdd = XML.Nodo("OA", "", "0,0", true, false, false).toVector2();

        Road.Material.SetFloat("_Metallic", XML.Nodo("_M", "", "0", true, false, false).ToFloat());
        Road.Material.SetFloat("_Glossiness", XML.Nodo("_G", "", "0", true, false, false).ToFloat());
    }



    /// <summary>
    /// Concatenates each entry's own XML inside one "SPlA" node, which CargarSplinesAssets and
    /// CargarSplinesAssets_Sync unwrap.
    /// </summary>
    public System.Text.StringBuilder SplineAssetsToXML()
    {
        PTW_XML XML = new PTW_XML();
        int total = AssetsSpline.Count;
        for (int I = 0; I < total; I++)
        {
            XML.XML.Append(AssetsSpline[I].ToXML());
        }
        return XML.CrearNodoFinal("SPlA", XML.XML);
    }

    /// <summary>
    /// Does nothing while CancelFromXML is set. Repeated "point" nodes are read until the reader
    /// reports EOF, then the read position is reset so the named scalar nodes can be found anywhere
    /// in the text.
    /// </summary>
    public void FromXML(string xml, bool RepaintCurve, bool FromCurveXML)
    {
        if (CancelFromXML)
            return;

        if (GroundMaterial == null)
        {
            Awake();
        }

        Road.Clear();

        PTW_XML XML = new PTW_XML(xml);
        System.Text.StringBuilder Punto = XML.NodotoStringBuilder("point", "", "0", true, false, false);
        while (!XML.EOF)
        {
            ControlPoint Puntos = new ControlPoint();
            Puntos.FromXML(Punto);
            Road.AddPoint(Puntos);
            Punto = XML.NodotoStringBuilder("point", "", "0", true, false, false);
        }

        XML.InitReadPosition();

        // Files loaded with a version below 1 store the name under "Nombre", and later ones under
        // "N--T".
        if (HelperCache.VersionFicheroXMLCargado < 1)
        {
            NombreSpline = XML.Nodo("Nombre", "", "New Spline", true, false, false);
        }
        else
        {
            NombreSpline = XML.Nodo("N--T", "", "New Spline", true, false, false);
        }


        Road.Width = XML.Nodo("Ancho", "", "0", true, false, false).ToFloat();

        // Missing Grip or Drag read as 0, which the property setters ignore, so the current values
        // remain.
        Grip = XML.Nodo("Grip", "", "0", true, false, false).ToFloat();
        Drag = XML.Nodo("Drag", "", "0", true, false, false).ToFloat();
        DibujarCarretera = XML.Nodo("DC", "", "1", true, false, false).toBool();
        Road.InterpolationWorldStep = XML.Nodo("WS", "", "0.5", true, false, false).ToFloat();


        UpdatePhysicsMaterial();

        TipoRoad = (TipoRoad)XML.Nodo("TR", "", "0", true, false, false).ToINT();

        // The transform matrices are copied before Road.Refresh so the rebuilt mesh uses the
        // current placement. Side segments and assets are rebuilt afterwards, with assets forced
        // dirty.
        if (RepaintCurve)
        {
            Road.MatrizlocalToWorld = Road.transform.localToWorldMatrix;
            Road.MatrizWorldToLocal = Road.transform.worldToLocalMatrix;
            Road.DibujarCarretera = DibujarCarretera;

            Road.Refresh();

            CrearTierras();
            RefreshAssetsSpline(true);


        }
    }

    /// <summary>
    /// Each entry is disposed and then the list is emptied. Both asset loaders call this before
    /// reading a new set.
    /// </summary>
    public void DisposeSplinesAssets()
    {
        int Total = AssetsSpline.Count;

        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].Dispose();
        }

        AssetsSpline.Clear();
    }

    private void CrearWaterVolumeMesh()
    {
    }

    /// <summary>
    /// MF and the road's MeshCollider are resolved or created on demand, and the direction overlay
    /// is re-pointed at the current road mesh. Every old side segment is destroyed, then one new
    /// spline is spawned for each pair of neighbouring control points whose first point has
    /// non-zero Thickness, so 4 control points give at most 3.
    /// </summary>
    private void CrearTierras()
    {
        if (MF.IsNull())
            MF = Road.gameObject.GetComponentInChildren<MeshFilter>();

        if (MC.IsNull())
        {
            MC = Road.gameObject.AddComponent<MeshCollider>();
            MC.sharedMaterial = GroundMaterial.physicMaterial;
        }

        if (RoadDirectionMF)
            RoadDirectionMF.sharedMesh = MF.sharedMesh;
        int total = Tierras.Count;
        for (int I = 0; I < total; I++)
        {
            Tierras[I].Release();

            Destroy(Tierras[I].gameObject);
        }
        Tierras.Clear();


        total = Road.ControlPoints.Count;
        for (int I = 0; I < total - 1; I++)
        {
            if (Road.ControlPoints[I].Thickness != 0)
            {
                SplineStudio RoadItem = Instantiate(TierraItem.gameObject, transform).GetComponentInChildren<SplineStudio>(true);
                RoadItem.ControlPoints.Clear();
                RoadItem.AddPoint(Road.ControlPoints[I]);
                RoadItem.AddPoint(Road.ControlPoints[I + 1]);
                RoadItem.Width = Road.Width;
                // Side segments sit 0.4 above the road pivot. Road types without a case here
                // (Terrain) keep the material from the TierraItem template.
                RoadItem.transform.localPosition = Vector3.up * 0.4f;
                RoadItem.Thickness = Road.ControlPoints[I].Thickness;
                RoadItem.gameObject.SetActive(true);

                switch (TipoRoad)
                {
                    case TipoRoad.Carretera:
                        RoadItem.Material = MaterialTerrain;
                        break;
                    case TipoRoad.Lava:
                        RoadItem.Material = MaterialLava;
                        break;
                    case TipoRoad.Rio:
                        RoadItem.Material = MaterialRio;
                        break;
                    default:
                        break;
                }
                RoadItem.Refresh();
                Tierras.Add(RoadItem);
            }
        }
    }

    /// <summary>
    /// The active controller type is reset to -1 after each entry has left play mode.
    /// </summary>
    public void ExitPlayMode()
    {
        int Total = AssetsSpline.Count;
        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].ExitPlayMode(this);
        }
        TipoControllerPlayerActivo = (TipoControllerPlayer)(-1);
    }

    public void InicializarColliderControllers()
    {
        int Total = AssetsSpline.Count;
        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].InicializarColliderControllers(this);
        }
    }
    /// <summary>
    /// The controller type is stored and colliders are built before the entries are told play mode
    /// has started.
    /// </summary>
    public void EnterPlayMode(TipoControllerPlayer TipoControllerPlayer)
    {
        TipoControllerPlayerActivo = TipoControllerPlayer;
        CrearColliders();
        int Total = AssetsSpline.Count;
        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].EnterPlayMode(TipoControllerPlayer);
        }
    }

    void OnDestroy()
    {
        int Total = AssetsSpline.Count;
        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].OnDestroy(this);
        }
    }

    /// <summary>
    /// The road's own collider is only set up when the width is non-zero, and it is created on
    /// first use with the ground physic material. Every side segment gets a collider fed from its
    /// own mesh.
    /// </summary>
    public void CrearColliders()
    {
        if (Road.Width != 0)
        {
            if (this.MC == null)
            {
                MC = Road.gameObject.AddComponent<MeshCollider>();
                MC.sharedMaterial = GroundMaterial.physicMaterial;
            }
            MC.sharedMesh = MF.sharedMesh;
        }
        int Total = Tierras.Count;
        for (int I = 0; I < Total; I++)
        {
            MeshCollider MR = Tierras[I].gameObject.GetComponent<MeshCollider>();
            if (MR == null)
                MR = Tierras[I].gameObject.AddComponent<MeshCollider>();
            MR.sharedMesh = Tierras[I].mMeshFilter.sharedMesh;
        }
    }

    /// <summary>
    /// The overlay is created on first use, so it can be shown before any segment has been
    /// selected.
    /// </summary>
    public void RoadDirectionVisible(bool visible)
    {
        if (RoadDirection == null)
            CrearRoadDirection();
        
        RoadDirection.SetActive(visible);
    }

    /// <summary>
    /// Set by CrearRoadDirection. CrearTierras keeps its mesh in step with the road mesh after a
    /// rebuild.
    /// </summary>
    MeshFilter RoadDirectionMF;
    ShaderOffsetController SOCRoadDirection;
    ShaderOffsetController SOCTrackActivo;
    /// <summary>
    /// The first call clones TierraItem twice, once for the current segment and once for the
    /// previous one, and creates the direction overlay. For index i, the current highlight spans
    /// control points i to i+1 and the previous one spans i-1 to i, both at 85% of road width (10
    /// becomes 8.5). With 5 control points and index 4, only the previous highlight is shown.
    /// </summary>
    internal void SetTrackActivo(int index)
    {
        TrackActivoSeleccionado = true;
        TrackActivoAnteriorSeleccionado = true;
        if (TrackActivo == null)
        {
            TrackActivo = Instantiate(TierraItem.gameObject, transform).GetComponentInChildren<SplineStudio>(true);
            TrackActivo.gameObject.name = "SelectedTrack";
            TrackActivo.GenerateSidesGeometry = false;
            TrackActivo.CustomMeshOffset = Vector3.zero;
            SOCTrackActivo = TrackActivo.gameObject.AddComponent<ShaderOffsetController>();
            SOCTrackActivo.OffsetAdd = new Vector2(0, -0.5f);
            TrackActivoAnterior = Instantiate(TierraItem.gameObject, transform).GetComponentInChildren<SplineStudio>(true);
            TrackActivoAnterior.gameObject.name = "SelectedTrack0";
            TrackActivoAnterior.GenerateSidesGeometry = false;
            TrackActivoAnterior.CustomMeshOffset = Vector3.zero;

            CrearRoadDirection();
        }

        if (index >= 0 && index + 1 < Road.ControlPoints.Count)
        {
            TrackActivo.ControlPoints.Clear();
            TrackActivo.AddPoint(Road.ControlPoints[index]);
            TrackActivo.AddPoint(Road.ControlPoints[index + 1]);
            TrackActivo.Width = Road.Width * 0.85f;
            TrackActivo.transform.localPosition = Vector3.up * 0.05f;
            TrackActivo.Thickness = 0;
            TrackActivo.Material = MaterialTrackActivo;
            TrackActivo.gameObject.SetActive(true);
            TrackActivo.Refresh();
            // Only called once both the road-direction controller and the highlight controller
            // exist.
            if (SOCRoadDirection != null && SOCTrackActivo != null)
            {
                SOCTrackActivo.SincronizarCon(SOCRoadDirection);
            }
        }
        else
        {
            TrackActivoSeleccionado = false;
            TrackActivo.gameObject.SetActive(false);
        }

        if (index > 0)
        {
            TrackActivoAnterior.ControlPoints.Clear();
            TrackActivoAnterior.AddPoint(Road.ControlPoints[index - 1]);
            TrackActivoAnterior.AddPoint(Road.ControlPoints[index]);
            TrackActivoAnterior.Width = Road.Width * 0.85f;
            TrackActivoAnterior.transform.localPosition = Vector3.up * 0.05f;
            TrackActivoAnterior.Thickness = 0;
            TrackActivoAnterior.Material = MaterialTrackActivoAnterior;
            TrackActivoAnterior.gameObject.SetActive(true);
            TrackActivoAnterior.Refresh();
        }
        else
        {
            TrackActivoAnteriorSeleccionado = false;
            TrackActivoAnterior.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A child of Road raised 0.01 that reuses the road's mesh with MaterialRoadDirection. Its
    /// offset controller uses the same (0, -0.5) step as the selected-segment highlight.
    /// </summary>
    void CrearRoadDirection()
    {
        if (RoadDirection == null)
        {
            RoadDirection = new GameObject();
            RoadDirection.name = "RoadDirection";
            RoadDirection.transform.SetParent(Road.gameObject.transform);
            RoadDirection.transform.localPosition = new Vector3(0, 0.01f, 0);
            RoadDirection.transform.localRotation = Quaternion.identity;
            RoadDirectionMF = RoadDirection.AddComponent<MeshFilter>();
            RoadDirectionMF.sharedMesh = Road.GetComponent<MeshFilter>().sharedMesh;
            RoadDirection.AddComponent<MeshRenderer>().sharedMaterial = MaterialRoadDirection;
            SOCRoadDirection = RoadDirection.AddComponent<ShaderOffsetController>();
            SOCRoadDirection.OffsetAdd = new Vector2(0, -0.5f);
            RoadDirection.SetActive(true);
        }
    }

    /// <summary>
    /// Only the side segments are toggled, not the road itself.
    /// </summary>
    internal void Visible(bool value)
    {
        int Count = Tierras.Count;
        for (int I = 0; I < Count; I++)
        {
            Tierras[I].gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Adds one MallaToSave per asset entry, with its asset DB, type and a copy of its asset XML.
    /// It then fills xmlTotal with a "mesh" node whose "sizebytes" is written as "0".
    /// </summary>
    internal void Tobytes(ref List<MallaToSave> mallaToSave)
    {
        int Total = AssetsSpline.Count;

        for (int I = 0; I < Total; I++)
        {
            MallaToSave Mallas = new MallaToSave();
            Mallas.AssetDB = AssetsSpline[I].AssetInventario.AssetDB;
            Mallas.Tipo = AssetsSpline[I].AssetInventario.Tipo;

            Mallas.xml = new System.Text.StringBuilder(AssetsSpline[I].AssetInventario.XMLAssetDB);

            mallaToSave.Add(Mallas);

            PTW_XML XML = new PTW_XML();
            XML.CrearNodo("sizebytes", "0", true);

            XML.CrearNodo("n", AssetsSpline[I].AssetInventario.NombreAssetPublico, true);

            XML.CrearNodo("T", (int)Mallas.Tipo, true);
            XML.CrearNodo("XMLAssetDB", Mallas.xml, true);
            Mallas.xmlTotal = XML.CrearNodoFinal("mesh", XML.XML).ToString();
        }
    }

    /// <summary>
    /// Unwraps the "SPlA" node and throws away the current entries. Each "ASD" node is registered
    /// with the inventory, and its asset is instantiated synchronously when the inventory has no
    /// instance yet, before the entry is initialised and added.
    /// </summary>
    internal void CargarSplinesAssets_Sync(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        XML = new PTW_XML(XML.Nodo("SPlA", "", "0", true, false, false));
        DisposeSplinesAssets();
        string Si = XML.Nodo("ASD", "", "0", true, false, false);
        while (!XML.EOF)
        {
            AssetSplineData ASD = new AssetSplineData(null);
            ASD.FromXML(Si);
            Inventario.AssetInventario AI = helperPTW.CintaMain.Inventario.AddAssetInventario(ASD.XMLAssetDB);
            if (AI.AssetInstanciado == null)
            {
                helperPTW.CintaMain.Inventario.InstanciarAsset_Sync(AI, false);
            }
            ASD.Init(AI);
            AddAssetSpline(ASD);
            Si = XML.Nodo("ASD", "", "0", true, false, false);
        }
    }
    /// <summary>
    /// Same steps as CargarSplinesAssets_Sync, but a missing instance is created by a
    /// MovementEffects coroutine, and this coroutine waits for it to finish before going on.
    /// </summary>
    internal System.Collections.Generic.IEnumerator<float> CargarSplinesAssets(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        XML = new PTW_XML(XML.Nodo("SPlA", "", "0", true, false, false));
        DisposeSplinesAssets();
        string Si = XML.Nodo("ASD", "", "0", true, false, false);
        while (!XML.EOF)
        {
            AssetSplineData ASD = new AssetSplineData(null);
            ASD.FromXML(Si);
            Inventario.AssetInventario AI = helperPTW.CintaMain.Inventario.AddAssetInventario(ASD.XMLAssetDB);
            if (AI.AssetInstanciado == null)
            {
                yield return MovementEffects.Timing.WaitUntilDone(MovementEffects.Timing.RunCoroutine(helperPTW.CintaMain.Inventario.InstanciarAsset(AI, false)));
            }
            ASD.Init(AI);
            AddAssetSpline(ASD);
            Si = XML.Nodo("ASD", "", "0", true, false, false);
        }
    }

    internal void CargarPropiedadesMeshDeformers()
    {
        int Total = AssetsSpline.Count;

        for (int I = 0; I < Total; I++)
        {
            AssetsSpline[I].CargarProiedadesMeshDeformers();
        }
    }

    /// <summary>
    /// Placement runs first with every entry forced dirty, so the collider, deformer and
    /// collider-controller steps that follow see the current set of placed objects.
    /// </summary>
    internal void FinCargaRoad(DrawPoligonPTW_Controller DPC)
    {
        RefreshAssetsSpline(true);
        DPC.InitColliders();
        CargarPropiedadesMeshDeformers();
        InicializarColliderControllers();
    }

    /// <summary>
    /// Road properties are applied only when the "RP" node text is not empty.
    /// </summary>
    internal void CargarFromSplineXML(string splineXML)
    {
        PTW_XML XML = new PTW_XML(splineXML);
        string RoadPropertiesXML = XML.Nodo("RP", "", "0", true, false, false);
        if (RoadPropertiesXML != "")
        {
            RoadPropertiesFromXML(RoadPropertiesXML);
        }
    }

    public event ColliderControllerPTW_MouseUp MouseUp_Event;
    public delegate void ColliderControllerPTW_MouseUp();


    /// <summary>
    /// When disabled, no handlers run and an error is logged instead.
    /// </summary>
    internal void MouseUpEvent(bool enabled)
    {
        if (enabled)
        {
            if (MouseUp_Event != null)
            {
                MouseUp_Event();
            }
        }
        else
        {
            helperPTW.CintaMain_MeshEditor.AddLog("Object can´t be selected!!!. It´s blocked by the user...", TipodeLog.Error);
        }
    }
}
