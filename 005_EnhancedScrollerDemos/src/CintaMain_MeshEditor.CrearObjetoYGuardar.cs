/*
 * Rebuilds editable scene objects from loaded file data, turns the whole scene into one compressed
 * binary file, reads and writes camera state as XML, and passes vertex-editing commands to every
 * object. CrearObjeto takes one ObjetoFicheroMeshPTW, reuses or instantiates a
 * DrawPoligonPTW_Controller, builds a GameObject for the stored mesh kind, then applies the stored
 * transforms, layers and materials. SaveAll runs as a coroutine over 3D and sound-layer objects
 * and removes duplicate mesh byte blocks through ExisteMalla. It builds an XML document holding
 * the scene settings, compresses it with QuickLZ, appends the mesh bytes, writes a backup and
 * hands off to FinCrearFichero. The vertex handlers loop over Objetos and call the matching
 * operation on each object.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using ProBuilder2.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using MoonSharp.Interpreter;
using Voxeland5;
using RTEditor_V12;
using TMPro;
using I2.Loc;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    /// <summary>
    /// When a controller is passed in, it is reused and NoCrear becomes true. Init, the
    /// MeshCollider, the object controller and the MeshFilters cache are then all skipped. Any
    /// exception is logged as "Error in Clone" and null is returned.
    /// </summary>
    internal DrawPoligonPTW_Controller CrearObjeto(ObjetoFicheroMeshPTW ObjetoFichero, DrawPoligonPTW_Controller DrawPoligonPTW_Activo = null)
    {
        try
        {
            // Only the first MeshPTW entry of the file object is read.
            MeshPTW mesh = ObjetoFichero.MeshPTW[0];
            // This stays at zero and is later used as the world position of VerticesPivot.
            Vector3 VerticesPivotPosition = Vector3.zero;
            bool NoCrear = false;
            //Poligono
            if (DrawPoligonPTW_Activo.IsNull())
            {
                // Files loaded with a version below 1 use the Version0 prefab. Either prefab is
                // created under RootObjecttransform, and the controller is searched for among
                // inactive children as well.
                if (VersionFicheroXMLCargado < 1)
                {
                    DrawPoligonPTW_Activo =
                        ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM_Version0.gameObject, RootObjecttransform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
                }
                else
                {
                    DrawPoligonPTW_Activo =
                        ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, RootObjecttransform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
                }
            }
            else
            { 
                NoCrear = true;
            }
            AssetMesh AssetItemNuevo = new AssetMesh(ObjetoFichero);
            AssetItemNuevo.Asset.Creandose = true;
            AssetItemNuevo.Nombre = mesh.Nombre;
            AssetItemNuevo.IDAsset = ObjetoFichero.IDAsset;
            AssetItemNuevo.IDPadre = ObjetoFichero.IDPadre;
            // The welded-vertex data and FromShape are copied onto the controller's MeshPTW before
            // Init runs.
            DrawPoligonPTW_Activo.MeshPTW.VerticesSoldados = mesh.VerticesSoldados;
            DrawPoligonPTW_Activo.MeshPTW.FromShape = mesh.FromShape;
            AssetItemNuevo.PoligonoExtrude = true;
            if (!NoCrear)
            {
                // Init only runs for a controller that was just created here.
                DrawPoligonPTW_Activo.Init(this, AssetItemNuevo);
            }
            GameObject GameObjectNew;
            MeshFilter filter;
            // The nulo kind takes the else branch: an empty GameObject, a MeshRenderer asset type
            // and no filter.
            if (mesh.TipodeMayaMeshMaker != TipodeMayaMeshMaker.nulo)
            {
                switch (mesh.TipodeMayaMeshMaker)
                {
                    case TipodeMayaMeshMaker.VideoPlayer:
                        // The video cases rebind AssetItemNuevo to the controller's own AssetMesh,
                        // so the settings that follow land on that object. VideoPlayer passes true
                        // to CrearVideoPlayer and VideoExtendible passes false.
                        DrawPoligonPTW_Activo.CrearVideoPlayer(true);
                        GameObjectNew = DrawPoligonPTW_Activo.Objeto;
                        AssetItemNuevo = DrawPoligonPTW_Activo.AssetMesh;
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.VideoPlayer;
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.VideoPlayer;
                        GameObjectNew.SetActive(true);
                        filter = GameObjectNew.GetComponent<MeshFilter>();
                        break;
                    case TipodeMayaMeshMaker.SoundElement:
                        DrawPoligonPTW_Activo.CrearSonidoPosicionalElement();
                        GameObjectNew = DrawPoligonPTW_Activo.Objeto;
                        AssetItemNuevo = DrawPoligonPTW_Activo.AssetMesh;
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.SoundElement;
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.AudioSource;
                        GameObjectNew.SetActive(true);
                        filter = null;
                        break;
                    case TipodeMayaMeshMaker.VideoExtendible:
                        DrawPoligonPTW_Activo.CrearVideoPlayer(false);
                        GameObjectNew = DrawPoligonPTW_Activo.Objeto;
                        AssetItemNuevo = DrawPoligonPTW_Activo.AssetMesh;
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.VideoExtendible;
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.VideoPlayerExtendible;
                        GameObjectNew.SetActive(true);
                        filter = GameObjectNew.GetComponent<MeshFilter>();
                        break;
                    // Collider reuses the controller's existing Objeto and keeps the AssetMesh
                    // built from the file.
                    case TipodeMayaMeshMaker.Collider:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        GameObjectNew = DrawPoligonPTW_Activo.Objeto;
                        filter = null;
                        break;
                    // Pozo uses the laser-pointer prefab with its LaserCotasController removed.
                    // When mesh.Nombre is null the name becomes "luz_" plus the ID, so IDAsset 12
                    // gives "luz_12".
                    case TipodeMayaMeshMaker.Pozo:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        GameObjectNew = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.PuntaLaserPunteroLaser);
                        filter = GameObjectNew.GetComponentInChildren<MeshFilter>();
                        GameObjectNew.name = mesh.Nombre != null ? mesh.Nombre : "luz_" + AssetItemNuevo.IDAsset.ToString();
                        LaserCotasController laser = GameObjectNew.GetComponentInChildren<LaserCotasController>(true);
                        if (laser != null)
                        {
                            // DestroyImmediate removes the component within this frame, so later
                            // component lookups in this method no longer find it.
                            DestroyImmediate(laser);
                        }
                        break;
                    // Laser makes sure a LaserCotasController exists, adding one when the prefab
                    // has none, and sets its LayerMask from InstanciarFromInventario.
                    case TipodeMayaMeshMaker.Laser:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        GameObjectNew = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.PuntaLaserPunteroLaser);
                        filter = GameObjectNew.GetComponentInChildren<MeshFilter>();
                        GameObjectNew.name = mesh.Nombre;
                        laser = GameObjectNew.GetComponentInChildren<LaserCotasController>(true);
                        if (laser == null)
                        {
                            laser = GameObjectNew.AddComponent<LaserCotasController>();
                        }
                        laser.LayerMask = InstanciarFromInventario;
                        break;
                    // These kinds share one path: an empty GameObject with a MeshFilter that holds
                    // the stored mesh. The inner switch has no Carpeta case, so Carpeta keeps
                    // whatever TipoGameObject a new Asset starts with, unless the game-folder
                    // branch overrides it.
                    case TipodeMayaMeshMaker.Pb_object:
                    case TipodeMayaMeshMaker.Terrain:
                    case TipodeMayaMeshMaker.Carpeta:
                    case TipodeMayaMeshMaker.MeshRendererImportado:
                    case TipodeMayaMeshMaker.MeshBooleana:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        GameObjectNew = new GameObject();
                        AssetItemNuevo.Asset = new Asset();
                        switch (mesh.TipodeMayaMeshMaker)
                        {
                            case TipodeMayaMeshMaker.nulo:
                                AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.MeshRenderer;
                                break;
                            case TipodeMayaMeshMaker.Pb_object:
                                AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.MeshPTW;
                                break;
                            case TipodeMayaMeshMaker.Terrain:
                                AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.TriggerTerrain;
                                break;
                            case TipodeMayaMeshMaker.MeshRendererImportado:
                                AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.MeshRendererImportado;
                                break;
                            case TipodeMayaMeshMaker.MeshBooleana:
                                AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.MeshBooleana;
                                break;
                        }
                        filter = GameObjectNew.AddComponent<MeshFilter>();
                        filter.sharedMesh = mesh.Mesh;
                        GameObjectNew.name = mesh.Nombre;
                        if (!ObjetoFichero.IsGameFolder)
                        {
                            GameObjectNew.AddComponent<MeshRenderer>();
                        }
                        else
                        {
                            AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.MeshRenderer;
                            var meshFilterCarpeta = GameObjectNew.GetAddComponent<MeshFilter>();
                            meshFilterCarpeta.mesh = new Mesh();
                            mesh.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Carpeta;
                        }
                        break;
                    // Road instantiates the road prefab and loads its spline from XMLEspecifico.
                    // It stores the spline on the controller for later use and adds a MeshFilter
                    // to the new object.
                    case TipodeMayaMeshMaker.Road:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.Road;
                        GameObjectNew = ObjectPTW.Instantiate(helperPTW.MaterialesyShaders.RoadItem);
                        GameObjectNew.SetActive(true);
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.Road;
                        RoadSplinePTW Road = GameObjectNew.GetComponentInChildren<RoadSplinePTW>(true);
                        Road.FromXML(mesh.XMLEspecifico, true, false);
                        DrawPoligonPTW_Activo.Road = Road;
                        filter = GameObjectNew.AddComponent<MeshFilter>();
                        break;
                    // Water builds an empty parent that holds the water object created from
                    // XMLEspecifico. The whole water hierarchy is put on the water layer and
                    // placed at the parent's origin. The parent has only a Transform, so
                    // GetComponent<MeshFilter> yields null and MeshInit is skipped.
                    case TipodeMayaMeshMaker.Water:
                        GameObjectNew = new GameObject();
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.Water;
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.Water;
                        GameObject waterGameObject = EnviromentPTW.CrearAguaFromXML(mesh.XMLEspecifico, AssetItemNuevo.Asset.IDAsset);
                        waterGameObject.SetLayerForEntireHierarchy(EnviromentPTW.WaterLayer);
                        waterGameObject.transform.SetParent(GameObjectNew.transform);
                        waterGameObject.transform.localPosition = Vector3.zero;
                        GameObjectNew.SetActive(true);
                        filter = GameObjectNew.GetComponent<MeshFilter>();
                        break;
                    // CrearCity prepares the controller, the stored XML is handed to
                    // CScape.XMLLoad, and the controller's own Objeto becomes the new object.
                    case TipodeMayaMeshMaker.City:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.City;
                        CrearCity(DrawPoligonPTW_Activo);
                        DrawPoligonPTW_Activo.CScape.XMLLoad = mesh.XMLEspecifico;
                        GameObjectNew = DrawPoligonPTW_Activo.Objeto;
                        filter = null;
                        break;
                    // Both high-quality water kinds let the controller build the object from
                    // AssetItemNuevo, and they leave no filter.
                    case TipodeMayaMeshMaker.WaterHighQualityV2:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.WaterHighQualityV2;
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.AguaHQV2;
                        GameObjectNew = DrawPoligonPTW_Activo.CrearAguaHQ(AssetItemNuevo);
                        filter = null;
                        break;
                    case TipodeMayaMeshMaker.OlasHQ:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.OlasHQ;
                        AssetItemNuevo.Asset = new Asset();
                        AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.OlasHQ;
                        GameObjectNew = DrawPoligonPTW_Activo.CrearOlasHQ(AssetItemNuevo);
                        filter = null;
                        break;
                    // Any other kind gets a plain mesh object. Materials are copied from the
                    // stored MeshRenderer only when its sharedMaterials array is not null.
                    default:
                        AssetItemNuevo.TipoLayer = TipoTreeViewLayerMesh._3D;
                        GameObjectNew = new GameObject();
                        filter = GameObjectNew.AddComponent<MeshFilter>();
                        filter.sharedMesh = mesh.Mesh;
                        GameObjectNew.name = mesh.Nombre;
                        if (mesh.MeshRenderer.sharedMaterials != null)
                        {
                            GameObjectNew.AddComponent<MeshRenderer>().materials = mesh.MeshRenderer.sharedMaterials;
                        }
                        break;
                }
            }
            else
            {
                GameObjectNew = new GameObject();
                AssetItemNuevo.Asset = new Asset();
                AssetItemNuevo.TipoMaya = TipodeMayaMeshMaker.nulo;
                AssetItemNuevo.Asset.TipoGameObject = TipoGameObject.MeshRenderer;
                filter = null;
            }
            // The new object is parented under NewGameObjectPivot and placed at the world origin
            // with no rotation.
            GameObjectNew.transform.SetParent(DrawPoligonPTW_Activo.NewGameObjectPivot.transform);
            GameObjectNew.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
            // This receives the mesh kind as it stands now, which is Carpeta for game folders.
            DrawPoligonPTW_Activo.CargarTipoElemento(mesh.TipodeMayaMeshMaker);
            // When no material names are stored, they are taken from the asset's shared materials
            // and written back to the mesh. Each name is then resolved to a Material, and the
            // default material is used when the list ends up empty.
            if (mesh.TipodeMayaMeshMaker == TipodeMayaMeshMaker.Pb_object)
            {
                pb_Object Pb = GameObjectNew.AddComponent<pb_Object>();
                List<Material> materiales = new List<Material>();
                if (mesh.MaterialsName.Length == 0)
                {
                    List<string> nmateriales = new List<string>();
                    int cantidadMateriales = AssetItemNuevo.sharedMaterials.Length;
                    for (int j = 0; j < cantidadMateriales; j++)
                    {
                        nmateriales.Add(AssetItemNuevo.sharedMaterials[j].name);
                    }
                    mesh.MaterialsName = nmateriales.ToArray();
                }
                int cantidadNombres = mesh._MaterialsName.Length;
                for (int jj = 0; jj < cantidadNombres; jj++)
                {
                    Material MaterialEconTemp = helperPTW.MaterialesyShadersController.DameMaterial(mesh._MaterialsName[jj]);
                    materiales.Add(MaterialEconTemp);
                }
                if (materiales.Count == 0)
                {
                    materiales.Add(helperPTW.MaterialesyShadersController.MaterialDefault.Material);
                }
                Pb.GetComponent<MeshRenderer>().sharedMaterials = materiales.ToArray();
                // The controller keeps the pb_Object as m_Mesh before FromMesh rebuilds the
                // geometry from the stored mesh.
                DrawPoligonPTW_Activo.m_Mesh = Pb;
                DrawPoligonPTW_Activo.FromMesh(mesh);
            }
            else
            {
                if (filter != null)
                {
                    DrawPoligonPTW_Activo.MeshPTW.MeshInit(filter, mesh.TipodeMayaMeshMaker);
                }
            }

            // FromXML gets the new object explicitly. Objeto is assigned before FromXML_Especifico
            // runs, so that loader sees the new object.
            DrawPoligonPTW_Activo.FromXML(ObjetoFichero, GameObjectNew);
            DrawPoligonPTW_Activo.Objeto = GameObjectNew;
            DrawPoligonPTW_Activo.FromXML_Especifico(ObjetoFichero);
            // After the loaders, the object is re-parented and zeroed again. The pivot's Y is
            // forced to 0 and X and Z are kept, so (3, 2, 5) becomes (3, 0, 5).
            DrawPoligonPTW_Activo.Objeto.transform.SetParent(DrawPoligonPTW_Activo.NewGameObjectPivot.transform);
            DrawPoligonPTW_Activo.Objeto.transform.localEulerAngles = Vector3.zero;
            DrawPoligonPTW_Activo.Objeto.transform.localPosition = Vector3.zero;
            DrawPoligonPTW_Activo.NewGameObjectPivot.transform.position = new Vector3(DrawPoligonPTW_Activo.NewGameObjectPivot.transform.position.x,
                                                                                         0f,
                                                                                         DrawPoligonPTW_Activo.NewGameObjectPivot.transform.position.z);

            // ObjectOffset takes its local position and scale from the file, but its world
            // rotation is reset to zero.
            DrawPoligonPTW_Activo.ObjectOffset.localPosition = ObjetoFichero.ObjectOffsetLocalposition;
            DrawPoligonPTW_Activo.ObjectOffset.eulerAngles = Vector3.zero;
            DrawPoligonPTW_Activo.ObjectOffset.localScale = ObjetoFichero.ObjectOffsetLocalScale;

            // Only files of version below 1, loaded while a file is being read, restore
            // RotacionObject from the stored gameobject transform.
            if (helperPTW.CargandoFichero && VersionFicheroXMLCargado < 1)
            {
                DrawPoligonPTW_Activo.RotacionObject.localPosition = ObjetoFichero.gameobjectLocalPosition;
                DrawPoligonPTW_Activo.RotacionObject.localEulerAngles = ObjetoFichero.gameobjectLocalRotation;
            }

            DrawPoligonPTW_Activo.Objetotransform.localPosition = ObjetoFichero.ObjetoLocalPosition;
            DrawPoligonPTW_Activo.Objetotransform.localEulerAngles = ObjetoFichero.ObjetoLocalRotation;
            DrawPoligonPTW_Activo.Objetotransform.localScale = ObjetoFichero.ObjetoLocalScale;
            // Only new controllers get a MeshCollider, and only when the controller's asset is not
            // MeshPTW. They also get a DrawPoligonoPTWObjeto_Controller, set up with index 0 and
            // false, and added to ObjetosController.
            if (!NoCrear)
            {
                if (DrawPoligonPTW_Activo.Asset.TipoGameObject != TipoGameObject.MeshPTW)
                {
                    DrawPoligonPTW_Activo.Objeto.AddComponent<MeshCollider>();
                }
                DrawPoligonPTW_Activo.Objeto.AddComponent<DrawPoligonoPTWObjeto_Controller>().Init(DrawPoligonPTW_Activo, 0, false);
                DrawPoligonPTW_Activo.ObjetosController.Add(DrawPoligonPTW_Activo.Objeto.GetComponent<DrawPoligonoPTWObjeto_Controller>());
            }

            // The LayersPTW value stored as a mask is also used directly as the GameObject layer
            // index.
            DrawPoligonPTW_Activo.LayerMaskObjeto = LayersPTW.LayerMaskObjeto;
            DrawPoligonPTW_Activo.LayerMaskIgnoreSelection = LayersPTW.LayerMaskIgnoreSelection;
            DrawPoligonPTW_Activo.Objeto.layer = LayersPTW.LayerMaskObjeto;

            // InitColliders runs after the collider is added and the layers are set.
            DrawPoligonPTW_Activo.InitColliders();
            // The public asset name replaces any name set earlier from mesh.Nombre.
            GameObjectNew.name = ObjetoFichero.NombreAssetPublico;
            // The controller root goes to the world origin and VerticesPivot to the zero position.
            // The stored local offset of the pivot is then applied.
            DrawPoligonPTW_Activo.transform.position = Vector3.zero;
            DrawPoligonPTW_Activo.VerticesPivot.transform.position = VerticesPivotPosition;
            DrawPoligonPTW_Activo.GenerarUVpintarRealTime = mesh.GenerarUVpintarRealTime;
            DrawPoligonPTW_Activo.VerticesPivotLocalPosition = ObjetoFichero.VerticePivotLocalPosition;

            // For these kinds, each MaterialesItemsData entry gets MaterialTMP resolved from its
            // name, and then the renderer takes the asset's shared materials. A first name of
            // "TriggerMaterial" leaves both untouched; an empty name list lets them apply.
            if (mesh.TipodeMayaMeshMaker == TipodeMayaMeshMaker.Pb_object
                || mesh.TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshRendererImportado
                || mesh.TipodeMayaMeshMaker == TipodeMayaMeshMaker.MeshBooleana)
            {
                MeshRenderer MRTemp = GameObjectNew.GetComponent<MeshRenderer>();
                int count = AssetItemNuevo.MaterialesItemsData.Count;
                for (int i = 0; i < count; i++)
                {
                    // An empty material name list is treated as a non-trigger mesh. Trigger
                    // meshes keep their own material and are not given the asset's materials.
                    if (MRTemp != null && (mesh.MaterialsName.Length == 0 || mesh.MaterialsName[0] != "TriggerMaterial"))
                    {
                        AssetItemNuevo.MR = MRTemp;
                        Material MaterialEconTemp_ = helperPTW.MaterialesyShaders.DameMaterial(AssetItemNuevo.MaterialesItemsData[i].MaterialData.Name);
                        AssetItemNuevo.MaterialesItemsData[i].MaterialTMP = MaterialEconTemp_;
                    }
                }
                if (MRTemp != null && (mesh.MaterialsName.Length == 0 || mesh.MaterialsName[0] != "TriggerMaterial"))
                {
                    MRTemp.sharedMaterials = AssetItemNuevo.sharedMaterials;
                }
            }

            // The mesh is marked dirty and the scale permission is recomputed for the new state.
            DrawPoligonPTW_Activo.MeshPTW.dirty = true;
            DrawPoligonPTW_Activo.AssetMesh.UpdateSepuedeEscalar();
            if (!NoCrear)
            {
                // The MeshFilters cache includes inactive children and is only refreshed for new
                // controllers.
                DrawPoligonPTW_Activo.MeshFilters = DrawPoligonPTW_Activo.GetComponentsInChildren<MeshFilter>(true);

            }
            AssetItemNuevo.Asset.Creandose = false;
            return DrawPoligonPTW_Activo;
        }
        catch (Exception e)
        {
            // Objects already instantiated before the failure are not destroyed here, and the
            // caller must handle the null result.
            AddLog("Error in Clone: " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// Opens the save dialog with the capture camera's texture and the SaveAs flag, and does not
    /// start SaveAll itself.
    /// </summary>
    public void SaveAll_Click(bool SaveAs)
    {
        Guardando.Show(CamaraSaveTargetTexture, SaveAs);
    }

    /// <summary>
    /// The output is a 4-byte length, the QuickLZ-compressed XML, then every unique mesh byte block
    /// in Mallas order. Each object's XML refers to its block by position in that order. The
    /// coroutine yields every 100 objects so the progress UI can redraw.
    /// </summary>
    public IEnumerator SaveAll(bool GuardarCarasParaCargardeNuevoenSixMeshMaker, Slider Progreso, Text ProgresoLabel, bool SaveAs, bool AutoGuardado)
    {
        // Every object in the field list gets BeforeSaveAll, including those on layers that are
        // not saved below.
        int count = this.Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            this.Objetos[i].BeforeSaveAll();
        }
        List<MallaToSave> Mallas = new List<MallaToSave>();

        StringBuilder xmltotal = new StringBuilder("");
        StringBuilder xmlObjetos = new StringBuilder("");
        StringBuilder XMLMallas = new StringBuilder("");
        // This local list hides the field and holds only _3D objects followed by Sounds objects.
        List<DrawPoligonPTW_Controller> Objetos = DameObjetosLayer(TipoTreeViewLayerMesh._3D);
        Objetos.AddRange(DameObjetosLayer(TipoTreeViewLayerMesh.Sounds));
        int CountObjetos = Objetos.Count;
        int TotalSize = 0;
        PTW_XML XML = new PTW_XML();
        Progreso.maxValue = CountObjetos;
        Progreso.value = 0;
        // The global percentage is set to 0 during the loop and restored afterwards.
        float Porcentaje0 = helperPTW.Porcentaje;
        helperPTW.Porcentaje = 0;
        helperPTW.Refresh();
        for (int i = 0; i < CountObjetos; i++)
        {
            Progreso.value++;
            ProgresoLabel.text = "Making MeshMaker File... (" + Progreso.value + "/" + Progreso.maxValue + ")";
            string xml = "";
            int size = 0;
            int indexmalla = 0;
            // Unlinked objects, old-style folders and game folders write no mesh and are stored
            // with index -1.
            if (!Objetos[i].EsDesatadoReal && !Objetos[i].AssetMesh.EsCarpeta_OLD && !Objetos[i].AssetMesh.IsGameFolder)
            {
                List<MallaToSave> bytes = new List<MallaToSave>();
                try
                {
                    // ToBytes fills the object's XML, size and mesh blocks. A block that is not
                    // already in Mallas is appended, its XML is appended (its own xmlTotal when
                    // not empty, else the object's xml), and size is added to TotalSize. A block
                    // equal to an existing one only takes that block's index.
                    Objetos[i].ToBytes(out xml, out size, GuardarCarasParaCargardeNuevoenSixMeshMaker, ref bytes);
                    int count_ = bytes.Count;
                    for (int j = 0; j < count_; j++)
                    {
                        if (!ExisteMalla(bytes[j], Mallas, out indexmalla))
                        {
                            Mallas.Add(bytes[j]);
                            indexmalla = Mallas.Count - 1;
                            TotalSize += size;
                            if (bytes[j].xmlTotal != "")
                            {
                                XMLMallas.Append(bytes[j].xmlTotal);
                            }
                            else
                            {
                                XMLMallas.Append(xml);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // A failed object is logged and the loop goes on, and its XML is still written
                    // with whatever indexmalla holds.
                    DebugPTW.LogError("Error Guardando Objeto!!!");
                }
            }
            else
            {
                indexmalla = -1;
            }
            // indexmalla is the index of the last block handled for this object, 0 if ToBytes
            // returned no blocks, or -1 for the skipped types.
            xmlObjetos.Append(Objetos[i].ToXML(indexmalla));
            // With this test a frame is yielded at i = 0, 100, 200 and so on.
            if (i % 100 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        xmltotal = XML.CrearNodo("Objetos", xmlObjetos, false);
        helperPTW.Porcentaje = Porcentaje0;
        helperPTW.Refresh();
        yield return new WaitForEndOfFrame();

        RenderesParaGuardar();
        // The mesh XML is prefixed with a num node holding the number of unique blocks.
        XMLMallas = XML.CrearNodo("num", Mallas.Count, false).Append(XMLMallas);
        xmltotal.Append(XML.CrearNodo("Mallas", XMLMallas, false));

        xmltotal.Append(XML.CrearNodo("AssetsDBMM", helperPTW.escenaMM.AssetDBTOXML, false));
        TotalSize = TotalSize;
        // The sizebytes node is placed before the Objetos, Mallas and AssetsDBMM nodes.
        xmltotal = XML.CrearNodo("sizebytes", TotalSize.ToString(), false).Append(xmltotal);
        StringBuilder sb = new StringBuilder("");
        // The header nodes are written in a fixed order before the scene body, and loading code
        // reading this file depends on that layout.
        sb.Append(XML.CrearNodo("Ver", VersionFicheroXML_ToSave, false));
        sb.Append(LUAPTW_Interprete.BasixProgram.ToXML());
        sb.Append(XML.CrearNodo("IDU", Ologin.IDUsuario, false));
        sb.Append(CotasVerticesPTWController.ToXML());
        // ESTO SE QUEDA SIEMPRE AQUI !!!!!
        sb.Append(helperPTW.escenaMM.InfoBundleAssetStore.ToXML());
        sb.Append(CamaraEdicionToXML(Camara));
        sb.Append(XML.CrearNodo("Sol", SolValue.Value, false));
        sb.Append(XML.CrearNodo("PXZ", HidePLanesXZ.isOn, false));
        sb.Append(XML.CrearNodo("OEnv", OcultarEnviroment.isOn, false));
        sb.Append(XML.CrearNodo("OSky", OcultarSky.isOn, false));
        sb.Append(XML.CrearNodo("VolG", HelperCache.VolumenGeneral, false));
        sb.Append(CamarasToXML());
        sb.Append(PanelOpcionesLayerController.ToXML());

        sb.Append(new StringBuilder("<Enviroment>").Append(DrawpoligonoEnviroment.Asset.ToXML()).Append("</Enviroment>"));
        sb.Append(xmltotal);
        // escenaMM.ToXML receives all the text built so far and appends its result after it.
        sb.Append(helperPTW.escenaMM.ToXML(sb.ToString()));
        // The whole content is wrapped in a Fichero node and then passed through
        // PostProcesarFichero before compression.
        XMLFichero = XML.CrearNodoFinal("Fichero", sb).ToString();

        XMLFichero = helperPTW.escenaMM.PostProcesarFichero(XMLFichero);
        List<byte> bytesfinal = new List<byte>();
        // The compressed length is written with BitConverter as a 4-byte int in machine byte
        // order. For example, 1000 compressed bytes give a 4-byte prefix, then those 1000 bytes,
        // then the mesh blocks.
        byte[] xml_ = QuickLZ.compress(XMLFichero, 3);
        byte[] sizexml = BitConverter.GetBytes(xml_.Length);
        bytesfinal.AddRange(sizexml);
        bytesfinal.AddRange(xml_);
        List<byte> Temp = new List<byte>();
        CountObjetos = Mallas.Count;
        for (int i = 0; i < CountObjetos; i++)
        {
            Temp.AddRange(Mallas[i].bytes);
        }
        bytesfinal.AddRange(Temp);
        BytesFichero = bytesfinal.ToArray();

        // Environment bytes are only produced when the environment changed or for Save As, and a
        // failure leaves them null. Modificado is only cleared when this is not an autosave.
        byte[] bytes_Enviroment = null;
        try
        {
            if (EnviromentPTW.Modificado || SaveAs)
            {
                bytes_Enviroment = EnviromentPTW.EnviromentPTW_Controller.ToByte("");
                if (!AutoGuardado)
                {
                    EnviromentPTW.Modificado = false;
                }
            }
        }
        catch (Exception)
        {
        }
        CountObjetos = Objetos.Count;
        helperPTW.escenaMM.RecienteItemData.SaveAs = SaveAs;
        // The backup is written under the target file name with "_BackUp" appended.
        HelperCache.GuardaFicheroSixMM(helperPTW.escenaMM.RecienteItemData.NombreFicheroSIXGuardar + "_BackUp", helperPTW.escenaMM.RecienteItemData.IDusuario, BytesFichero);
        // After a manual save clears Modificado, this takes the else branch and serializes the
        // environment a second time for the backup.
        if (EnviromentPTW.Modificado)
        {
            HelperCache.GuardaFicheroSixEnviroment(helperPTW.escenaMM.RecienteItemData.NombreFicheroSIXGuardar + "_BackUp", helperPTW.escenaMM.RecienteItemData.IDusuario, bytes_Enviroment);
        }
        else
        {
            HelperCache.GuardaFicheroSixEnviroment(helperPTW.escenaMM.RecienteItemData.NombreFicheroSIXGuardar + "_BackUp", helperPTW.escenaMM.RecienteItemData.IDusuario, EnviromentPTW.EnviromentPTW_Controller.ToByte(""));
        }
        // bytes_Enviroment can be null here when the environment did not change and this is not
        // Save As.
        FinCrearFichero(BytesFichero, bytes_Enviroment, AutoGuardado, SaveAs);
    }

    /// <summary>
    /// Writes the camera transform and then its post-process settings into one Cam node. The camera
    /// needs a PostProcessVolumePTW in its children, or the ToXML call throws.
    /// </summary>
    public StringBuilder CamaraEdicionToXML(Camera Cam)
    {
        PTW_XML XML = new PTW_XML();

        TransformPTW TransformPTWItem = new TransformPTW(Cam.transform);
        XML.XML.Append(TransformPTWItem.ToXML());

        PostProcessVolumePTW PostProcessVolumePTWLocal = Cam.GetComponentInChildren<PostProcessVolumePTW>();
        XML.XML.Append(PostProcessVolumePTWLocal.ToXML());

        return XML.CrearNodoFinal("Cam", XML.XML);
    }

    /// <summary>
    /// Reads the Tr and PostPPTW nodes. The transform is applied to the Camara field, while the
    /// post-process settings go to the child of the Cam argument.
    /// </summary>
    public void CamaraEdicionFromXML(Camera Cam, string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        TransformPTW TransformPTWCamara = XML.XML2TransformPTW(XML.Nodo("Tr", "", "0", true));
        TransformPTWCamara.ToTransform(Camara.transform);
        PostProcessVolumePTW PostProcessVolumePTWLocal = Cam.GetComponentInChildren<PostProcessVolumePTW>();
        PostProcessVolumePTWLocal.FromXML(XML.Nodo("PostPPTW", "", "0", true));
    }

    /// <summary>
    /// Writes the far-view distance first and then each camera's XML inside a Cams node, matching
    /// the order CamarasFromXML reads.
    /// </summary>
    StringBuilder CamarasToXML()
    {
        PTW_XML Xml = new PTW_XML();
        Xml.CrearNodo("CamarasFarView", EnviromentPTW.CamarasFarView, true);
        List<DrawCamara_Controller> ListaCamaras = DameCamaras();
        int count = ListaCamaras.Count;
        for (int i = 0; i < count; i++)
        {
            Xml.XML.Append(ListaCamaras[i].ToXML());
        }
        return Xml.CrearNodoFinal("Cams", Xml.XML);
    }

    /// <summary>
    /// Reads Cam nodes one after another until the parser reports EOF, and the first camera created
    /// becomes helperPTW.Camara1. A distance of 0 keeps the current CamarasFarView.
    /// </summary>
    void CamarasFromXML(string xml)
    {
        int Camaranum = 1;
        PTW_XML Xml = new PTW_XML(xml);
        float distance = StringExtensions.ToFloat(Xml.Nodo("CamarasFarView", "", "0", true));
        string node = Xml.Nodo("Cam", "", "0", true);
        while (!Xml.EOF)
        {
            DrawCamara_Controller camara = CrearCamaraFromXML(node);
            if (Camaranum == 1)
            {
                helperPTW.Camara1 = camara;
                Camaranum++;
            }
            node = Xml.Nodo("Cam", "", "0", true);
        }
        if (distance != 0)
        {
            EnviromentPTW.CamarasFarView = distance;
        }
    }

    /// <summary>
    /// Creates the camera from its N--T node and loads its Asset with -1. It then gets the virtual
    /// camera for that asset before loading its CMPTW settings.
    /// </summary>
    public DrawCamara_Controller CrearCamaraFromXML(string xml)
    {
        PTW_XML Xml3 = new PTW_XML(xml);
        DrawCamara_Controller camara = CrearCamara(Xml3.Nodo("N--T", "", "0", true), false);
        camara.Asset.FromXML(Xml3.Nodo("Asset", "", "0", true), -1);
        helperPTW.CineMachineCorePTW.DameVCam(camara.Asset);
        camara.Asset.VirtualCamara .FromXML(Xml3.NodotoStringBuilder("CMPTW", "", "", true));
        return camara;
    }

    /// <summary>
    /// Returns a new list of objects whose AssetMesh.TipoLayer matches, so adding to the result
    /// does not change Objetos.
    /// </summary>
    public List<DrawPoligonPTW_Controller> DameObjetosLayer(TipoTreeViewLayerMesh Tipo)
    {
        List<DrawPoligonPTW_Controller> Objetos2 = Objetos.FindAll(e => e.AssetMesh.TipoLayer == Tipo);
        if (Objetos2 == null)
        {
            Objetos2 =  new List<DrawPoligonPTW_Controller>();
        }
        return Objetos2;
    }

    /// <summary>
    /// Linear search using EsIgual in which the first match wins. It gives -1 and false when no
    /// stored block is equal.
    /// </summary>
    bool ExisteMalla(MallaToSave bytesMalla, List<MallaToSave> mallas, out int indexmalla)
    {
        indexmalla = -1;
        bool encontrado = false;
        int count = mallas.Count;
        for (int i = 0; i < count; i++)
        {
            if (mallas[i].EsIgual(bytesMalla))
            {
                indexmalla = i;
                encontrado = true;
                break;
            }
        }
        return encontrado;
    }

    /// <summary>
    /// Collects the renderers each object reports for saving, and returns null instead of an empty
    /// list when there are none.
    /// </summary>
    public List<Renderer> RenderesParaGuardar()
    {
        List<Renderer> RR = new List<Renderer>();
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            List<Renderer> R1 = Objetos[i].RenderesToSave();
            if (R1 != null)
            {
                RR.AddRange(R1);
            }
        }
        if (RR.Count != 0)
        {
            return RR;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Each vertex command is passed to every object, and each object acts on its own selection.
    /// </summary>
    public void CreateFaceFromVertex_Click()
    {
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            Objetos[i].CrearFaceFromSelectedVertex();
        }
    }

    public void ConnectVertex_Click()
    {
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            Objetos[i].ConectSelectedVertex();
        }
    }

    public void SplitVertex_Click()
    {
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            Objetos[i].SplitSelectedVertex();
        }
    }

    /// <summary>
    /// Asks for confirmation first. WeldVertex_OK or WeldVertex_Cancel is named as the callback on
    /// this GameObject for the chosen button.
    /// </summary>
    public void WeldVertex_Click()
    {
        HelperCache.MsgBox_Iniciar(false, "", gameObject, "Weld Vertex", "When you weld the vertex, you cant not extrude faces of the object. Do you want Weld Vertex?", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "WeldVertex_OK", "WeldVertex_Cancel");
    }

    public void WeldVertex_OK()
    {
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            Objetos[i].WeldSelectedVertex();
        }
    }

    /// <summary>
    /// After vertices move, the active gizmo position and the vertex measurements are refreshed so
    /// they follow the new positions.
    /// </summary>
    public void SnapVertex_Click()
    {
        int count = Objetos.Count;
        for (int i = 0; i < count; i++)
        {
            Objetos[i].SnapVertex();
        }
        EditorGizmoSystem.EstablishActiveGizmoPosition();
        CotasVerticesPTWController.Refresh();
    }
}
