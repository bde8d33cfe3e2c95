/*
 * Manages the mesh and vertex side of an editable polygon object. It swaps in a new mesh from a
 * boolean result, a serialized MeshPTW or a pb_Object, builds vertex gizmos from pooled objects,
 * tracks selected vertices, faces and edges, and draws highlight lines on each render. Selection
 * state lives in shared lists (VerticesSeleccionados, CarasSeleccionadas, EdgesSeleccionados) and
 * in nearest_Face and nearest_Edge. OnRenderObjectPTW reads that state and draws lines from the
 * cached world-space array verticesRealWorld. Adding a selected vertex first clones the mesh once
 * through ClonarMallaParaEdicion, then pushes colours down to each
 * DrawPoligonoPTWObjeto_Controller in ObjetosController. Undo, logging and locking are forwarded
 * to helperPTW.CintaMain_MeshEditor, to the asset's controller assets and to its children.
 */
using System.Collections.Generic;
using UnityEngine;
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;


public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    /// <summary>
    /// Handles mouse-up from a collider controller. In sub-asset selection mode, the first mouse-up
    /// on an attached collider detaches its mesh filter into a separate object through
    /// DameObjetoDesatado, passing the mesh's vertex count and name and a transform captured from
    /// the filter. Later mouse-ups on the same collider do nothing in that mode. Outside that mode,
    /// enabled chooses between a normal click and a log message saying the object is blocked.
    /// </summary>
    public void CC_MouseUp_EventThis(ColliderControllerPTW CCGameobject, bool enabled)
    {
        if (HelperCache.SeleccionandoSubAssets)
        {
            if (CCGameobject.Desatado == false)
            {
                TransformPTW T = new TransformPTW(CCGameobject.MF.transform);
                // T is passed by reference, so whatever this call writes into it is what
                // DameObjetoDesatado receives below.
                CCGameobject.MF.gameObject.AssetLocalPositionOriginal(ref T);
                DrawPoligonPTW_Controller Objeto = helperPTW.CintaMain_MeshEditor.DameObjetoDesatado(AssetMMLoad, CCGameobject.MF.sharedMesh.vertexCount, CCGameobject.MF.sharedMesh.name, this, true, null, T, AssetMMLoad.TipoGameObjectSeparable.MeshFiler, T);
                // A pivot still at the world origin is treated as not yet set, so the detached
                // object's pivot is recomputed.
                if (Objeto.VerticesPivot.position == Vector3.zero)
                {
                    Objeto.UpdateVerticePivot();
                }

                // Set before returning so that a second mouse-up on this collider fails the
                // Desatado check and falls through without detaching again.
                CCGameobject.Desatado = true;
                return;
            }
        }
        else
        {
            if (enabled)
            {
                OnMouseClick();
            }
            else
            {
                helperPTW.CintaMain_MeshEditor.AddLog("Object can´t be selected!!!. It´s blocked by the user...", TipodeLog.Log);
            }
        }
    }

    /// <summary>
    /// The pivot takes PositionTransformada's rotation before UpdateVerticePivot0 runs, so that
    /// call works from the transformed rotation.
    /// </summary>
    internal void UpdateVerticesPivotFromPositionTransformada()
    {
        VerticesPivot.rotation = PositionTransformada.rotation;
        UpdateVerticePivot0();
    }

    /// <summary>
    /// Copies vertex positions, tangents and UV channels 1 to 3 from the MeshFilter's shared mesh
    /// on m_Mesh's object into m_Mesh. Channel 0 is not copied here. Each channel goes through its
    /// own list, which GetUVs fills with that channel's coordinates before SetUVs writes it to the
    /// same index.
    /// </summary>
    public void UVsFromMesh()
    {
        Mesh mesh = m_Mesh.GetComponent<MeshFilter>().sharedMesh;
        m_Mesh.SetVertices(mesh.vertices);
        m_Mesh.SetTangents(mesh.tangents);
        List<Vector4> UV2 = new List<Vector4>();
        List<Vector4> UV3 = new List<Vector4>();
        List<Vector4> UV4 = new List<Vector4>();
        mesh.GetUVs(1, UV2);
        m_Mesh.SetUVs(1, UV2);
        mesh.GetUVs(2, UV3);
        m_Mesh.SetUVs(2, UV3);
        mesh.GetUVs(3, UV4);
        m_Mesh.SetUVs(3, UV4);
    }

    /// <summary>
    /// Replaces the object's mesh with the mesh of a boolean-result GameObject. A full undo step is
    /// recorded first, and the new mesh is renamed with a numeric scene key. The old m_Mesh and the
    /// MeshFilter are destroyed, and a new MeshFilter is added holding the new mesh, which is then
    /// initialised as PBO type. MeshFilters is re-read, material data is rebuilt from the renderer,
    /// and every object controller is re-initialised with its index. The return value is false in
    /// every path.
    /// </summary>
    public bool FromBolean(GameObject BoleanObject)
    {
        // Recorded before anything is destroyed, so the previous complete mesh state is what undo
        // restores.
        helperPTW.CintaMain_MeshEditor.AddUndo(this, true, TipoUndoMesh.Completo, true);
        Mesh NuevaMesh = BoleanObject.GetComponent<MeshFilter>().sharedMesh;
        NuevaMesh.name = NuevaMesh.name = helperPTW.NombreAssetEscena(NuevaMesh.name, PTW_XML.DameKeyNumerica_SuperFast_Int64());
        // The materials are read before BoleanObject is destroyed further down, because its
        // renderer is removed with it.
        Material[] Materiales = BoleanObject.GetComponent<MeshRenderer>().sharedMaterials;
        DestroyImmediate(m_Mesh);
        m_Mesh = null;
        MeshFilter oldMF = Objeto.GetComponentInChildren<MeshFilter>();
        // DestroyImmediate removes the filter at once rather than at the end of the frame, so
        // AddComponent on the next line is not blocked by the old MeshFilter still being present.
        DestroyImmediate(oldMF);
        oldMF = Objeto.AddComponent<MeshFilter>();
        oldMF.sharedMesh = NuevaMesh;
        MeshRenderer MRF = Objeto.GetComponentInChildren<MeshRenderer>();
        MRF.sharedMaterials = Materiales;
        MeshPTW.MeshInit(oldMF, TipodeMayaMeshMaker.PBO);
        AssetMesh.TipoMaya = TipodeMayaMeshMaker.PBO;
        Objeto.SetActive(true);
        DestroyImmediate(BoleanObject);
        MeshFilters = null;
        // Rebuilt from this object's children because the previous array referenced the filter
        // destroyed above.
        MeshFilters = this.GetComponentsInChildren<MeshFilter>();

        AssetMesh.MaterialItemDataFromMeshRenderer(MRF);
        int MFCount = ObjetosController.Count;
        for (int i = 0; i < MFCount; i++)
        {
            ObjetosController[i].Init(this, i, true);
        }
        helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.Refresh();
        // Vertex colour is reset to fully transparent black.
        ColorVerticesNormales = new Color(0,0,0,0);
        return false;
    }

    /// <summary>
    /// Rebuilds m_Mesh from a serialized MeshPTW. Vertex positions and UV channel 0 come from its
    /// Mesh, channels 2 and 3 are set from an empty list, and shared indices and faces are restored
    /// from byte arrays. The asset's material item list is then resized to the sub-mesh count. Any
    /// exception is logged and the method returns, leaving m_Mesh with whatever steps had already
    /// run.
    /// </summary>
    public void FromMesh(MeshPTW MeshPTW)
    {
        try
        {
            Mesh mesh = MeshPTW.Mesh;
            m_Mesh.SetVertices(mesh.vertices);
            List<Vector4> uv = new List<Vector4>();
            m_Mesh.SetUVs(2, uv);
            m_Mesh.SetUVs(3, uv);

            m_Mesh.SetUV(mesh.uv);
            m_Mesh.SharedIndicesFromBytes(MeshPTW.SharedIndices);
            m_Mesh.FacesFromBytes(MeshPTW.FacesBytes);
            // Keeps one material item per sub-mesh. With 2 sub-meshes and 4 items, RemoveRange(2,
            // 2) drops items 2 and 3. With 5 sub-meshes and 3 items, two default-material items
            // are appended.
            if (m_Mesh.msh.subMeshCount != Asset.AssetMesh.MaterialesItemsData.Count)
            {
                if (m_Mesh.msh.subMeshCount < Asset.AssetMesh.MaterialesItemsData.Count)
                {
                    Asset.AssetMesh.MaterialesItemsData.RemoveRange(m_Mesh.msh.subMeshCount, Asset.AssetMesh.MaterialesItemsData.Count - m_Mesh.msh.subMeshCount);
                }
                else
                {
                    int number = m_Mesh.msh.subMeshCount - Asset.AssetMesh.MaterialesItemsData.Count;
                    for (int i = 0; i < number; i++)
                    {
                        Asset.AssetMesh.MaterialesitemsDataADD(helperPTW.MaterialesyShadersController.MaterialDefault);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            DebugPTW.LogError("From Mesh Error: " + ex.Message);
            return;
        }
    }

    /// <summary>
    /// Imports MeshPTW.Mesh into m_Mesh through pb_MeshImporter, with quads on, smoothing off and
    /// no materials. It then keeps the imported faces, resets the object from its MeshFilter and
    /// sets those faces back. Afterwards it empties UV channels 2 and 3, switches manualUV off on
    /// each face, and finally loads shared indices and faces from MeshPTW's byte arrays.
    /// </summary>
    public void FromMesh_old(MeshPTW MeshPTW)
    {
        Mesh mesh = MeshPTW.Mesh;
        Material[] Materiales = new Material[0];

        ProBuilder2.MeshOperations.pb_MeshImporter.Settings Settings = new ProBuilder2.MeshOperations.pb_MeshImporter.Settings();
        Settings.quads = true;
        Settings.smoothing = false;

        pb_MeshImporter MeshImporter = new pb_MeshImporter(m_Mesh);
        MeshImporter.Import(mesh, Materiales, Settings);

        // Faces are cloned before ResetPbObjectWithMeshFilter so they survive the reset and can be
        // set back on the next line.
        pb_Face[] quads = m_Mesh.CloneFaces();
        m_Mesh.ResetPbObjectWithMeshFilter(true);
        m_Mesh.SetFaces(quads);

        List<Vector4> uv = new List<Vector4>();
        m_Mesh.SetUVs(2, uv);
        m_Mesh.SetUVs(3, uv);


        int numberOfFaces = m_Mesh.faceCount;
        for (int i = 0; i < numberOfFaces; i++)
            quads[i].manualUV = false;

        m_Mesh.SharedIndicesFromBytes(MeshPTW.SharedIndices);
        m_Mesh.FacesFromBytes(MeshPTW.FacesBytes);
    }

    /// <summary>
    /// Returns the vertex count this object contributes. A hidden object gives 0. When the asset
    /// may have LODs and the LOD group is initialised, the result is the vertex count of LOD 0.
    /// Otherwise it is the sum of shared-mesh vertex counts over MeshFilters. LODGroup is set to
    /// null whenever LODs are not allowed, the group is not initialised, or reading LOD 0 throws.
    /// Example: filters of 24 and 8 vertices plus a child named "CarasSeleccionadas" give 32.
    /// </summary>
    internal int UpdateVerticesTotales()
    {
        int vertices = 0;
        if (Visible == false)
        {
            return 0;
        }

        if (AssetMesh.Asset.PuedeTenerLOD == false)
        {
            LODGroup = null;
        }

        if (LODGroup != null && LODGroup.Inicializado)
        {
            LODGroup.Lods.ToArray();
            try
            {                
                vertices = LODGroup.Lods[0].VertextCount;
            }
            catch (System.Exception e)
            {
                LODGroup = null;
                DebugPTW.LogError("Error en UpdateVerticesTotales: ", e);
                return 0;
            }
        }
        else
        {
            LODGroup = null;
            if (MeshFilters == null)
            {
                // A null array is replaced with an empty one, so later calls run the loop with
                // zero iterations and also return 0.
                MeshFilters = new List<MeshFilter>().ToArray();
                return 0;
            }
            for (int i = 0, nMF = MeshFilters.Length; i < nMF; i++)
            {
                // An exception on one filter only skips that filter; the sum over the remaining
                // filters continues.
                try
                {
                    //Controla que no se incremente los vertices por las caras seleccionadas
                    if (MeshFilters[i].gameObject.name != "CarasSeleccionadas" && MeshFilters[i].sharedMesh != null)
                    {
                        vertices += MeshFilters[i].sharedMesh.vertexCount;
                    }
                }
                catch (System.Exception)
                {

                }
            }
        }

        return vertices;
    }

    /// <summary>
    /// Adopts a pb_Object as this controller's mesh. It marks the asset as being created, clears
    /// vertex gizmos and releases pooled vertex objects. It destroys the previous Objeto and
    /// m_Mesh, keeping Objeto's world pose, and parents the new object under NewGameObjectPivot
    /// with that pose. It then removes any MeshCollider, sets the object controller, layer,
    /// colliders, name and default material, recentres the pivot, limits MeshFilters to meshFilter
    /// and creates vertex gizmos. Asset.Creandose stays true until the very last line.
    /// </summary>
    internal void fromPb_objet(pb_Object objeto, bool convexCollider = true,bool CrearVerticesEditables=true)
    {
        Asset.Creandose = true;
        MeshFilters = objeto.gameObject.GetComponentsInChildren<MeshFilter>();    
        CintaMain_MeshEditor.UpdateVerticesTotales();
        helperPTW.CintaMain_MeshEditor.GizmoVisible(false);
        EditandoPrimitiva = true;
        VerticesGizmoDrawPoligon.Clear();
        VerticesDrawPoligon.ReleaseObjects(true);
        VerticesObjectoReales.ReleaseObjects(true);
        Vector3 Position = Vector3.zero;
        Quaternion Rotation = Quaternion.identity;

        // The pose is saved before Objeto is destroyed, so the replacement appears where the old
        // object was. With no previous object it lands at the origin with identity rotation.
        if (Objeto != null)
        {
            Position = Objeto.transform.position;
            Rotation = Objeto.transform.rotation;
            DestroyImmediate(Objeto, true);
        }       
        if (m_Mesh != null)
        {
            DestroyImmediate(m_Mesh, true);
        }


        Objeto = objeto.gameObject;
        objeto.RefreshAll(RefreshMask.Collisions, false, true, false);
        m_Mesh = objeto;
        Objeto = m_Mesh.gameObject;
        if(VerticeGizmoObjetoEntero!=null)
            Objeto.GetComponent<VerticeGizmoObjetoEntero>().Init(AssetMesh, -1, true, helperPTW.CintaMain_MeshEditor, this);
        AssetMesh.PoligonoExtrude = true;
        m_Mesh = objeto;
        ResetFacesPaintUV();
        Objeto = m_Mesh.gameObject;
        Objeto.transform.SetParent(NewGameObjectPivot.transform);
        Objeto.transform.localEulerAngles = new Vector3(NewGameObjectPivot.transform.eulerAngles.x, 0, 0);
        Objeto.transform.localPosition = Vector3.zero;
        Objeto.transform.SetParent(NewGameObjectPivot.transform);
        Objeto.transform.localEulerAngles = new Vector3(NewGameObjectPivot.transform.eulerAngles.x, 0, 0);
        Objeto.transform.localPosition = Vector3.zero;
        // The pivot is moved to height 0, keeping its x and z.
        NewGameObjectPivot.transform.position = new Vector3(NewGameObjectPivot.transform.position.x, 0, NewGameObjectPivot.transform.position.z);
        // The world pose is applied after parenting, so the saved position and rotation override
        // the local values set above.
        Objeto.transform.position = Position;
        Objeto.transform.rotation = Rotation;
        if (Objeto.GetComponent<MeshCollider>())
        {
            DestroyImmediate(Objeto.GetComponent<MeshCollider>());
        }
        // ObjetosController gets an entry below only when the controller component is newly added
        // to Objeto.
        ObjetosController.Clear();
        if (Objeto.GetComponent<DrawPoligonoPTWObjeto_Controller>() == null)
        {
            Objeto.AddComponent<DrawPoligonoPTWObjeto_Controller>().Init(this, 0, false);
            ObjetosController.Add(Objeto.GetComponent<DrawPoligonoPTWObjeto_Controller>());
        }
        Objeto.layer = LayerMaskObjeto;
        InitColliders();
        Objeto.name = helperPTW.NombreAssetEscenaSinID(this.gameObject.name);
        helperPTW.CintaMain_MeshEditor.SetObjectVisibilityDirty();
        MeshRenderer MeshRendererPerfil = Objeto.GetComponentInChildren<MeshRenderer>();

        RefreshNew();

        m_Mesh.AplicarDefaultMaterial(helperPTW.CintaMain_MeshEditor.DefaultMaterial);
        AsociarPosicionRotacionyEscala();
        SetPivotToCenterofMass(AlingType.button);
        helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
        // After the pivot is recentred, MeshFilters holds only meshFilter, replacing the children
        // array read at the start.
        List<MeshFilter> MF = new List<MeshFilter>();
        MF.Add(meshFilter);
        MeshFilters = MF.ToArray();


        CrearVerticesPB_Object(CrearVerticesEditables);
        Asset.Creandose = false;
    }

    /// <summary>
    /// For each vertex of m_Mesh, takes a free object from the VerticesDrawPoligon pool and
    /// initialises its VerticeGizmoPTW with the pool's last index. The gizmo is parented to the
    /// mesh, placed at the vertex's local position and added to VerticesGizmoDrawPoligon. Gizmos
    /// end active but with Enabled false. When CrearVerticesEditables is false, no gizmo is
    /// created.
    /// </summary>
    internal void CrearVerticesPB_Object(bool CrearVerticesEditables)
    {
        Vector3[] vertices = m_Mesh.vertices;
        int variosPBObjectVertices = vertices.Length;
        if (CrearVerticesEditables)
        {
            for (int i = 0; i < variosPBObjectVertices; i++)
            {
                VerticeGizmoPTW vertice = VerticesDrawPoligon.DameObjetoLibre().GetComponent<VerticeGizmoPTW>();
                vertice.Init(AssetMesh, VerticesDrawPoligon.UltimoObjeto, false, helperPTW.CintaMain_MeshEditor,this);
                // Parenting comes before localPosition because mesh vertices are in the mesh's
                // local space. Setting it under the mesh transform puts each gizmo on its vertex.
                vertice.transform.SetParent(m_Mesh.transform);
                vertice.transform.localPosition = vertices[i];
                vertice.gameObject.SetActive(true);
                vertice.Enabled = false;
                vertice.gameObject.SetActive(true);
                VerticesGizmoDrawPoligon.Add(vertice);
            }
        }
    }

    /// <summary>
    /// Registers the controller asset on Asset only once, through AddIfnoExist. The back-references
    /// to this asset and this controller are assigned even when it was already registered.
    /// </summary>
    internal void ControllerAssetADD<T>(T ControllerAsset)where T:ControllerAssets
    {
        Asset.ControllerAssets.AddIfnoExist(ControllerAsset);
        ControllerAsset.Asset = Asset;
        ControllerAsset.DrawPoligonPTW_Controller = this;
    }

    /// <summary>
    /// With a mesh and SeleccionarEntero set, selection goes through SeleccionarObjetoEntero; in
    /// every other case only Seleccionado is set. DibujarWireFrame is turned on in all cases.
    /// </summary>
    internal void Seleccionar(bool SeleccionarEntero)
    {
        if (m_Mesh != null)
        {
            if (SeleccionarEntero)
            {
                SeleccionarObjetoEntero();

            }
            else
            {
                Seleccionado = true;
            }
        }
        else
        {
            Seleccionado = true;
        }
        DibujarWireFrame = true;
    }

    internal void RemoveAllPaths()
    {
        AssetMesh.Asset.Paths.RemoveAllPaths();
        AssetMesh.Asset.EliminarPathCero();
    }

    /// <summary>
    /// With a mesh, deselects the whole object and fills every null renderer material slot with the
    /// editor's default material, writing the array back. Without a mesh, only the two selection
    /// flags are cleared.
    /// </summary>
    internal void Desseleccionar(bool DesSeleccionarEntero)
    {
        if (m_Mesh != null)
        {
            DesSeleccionarObjetoEntero();
            Renderer Renderer = Objeto.GetComponent<Renderer>();
            if (Renderer != null)
            {
                // The array is edited locally and written back through SetsharedMaterials below.
                Material[] Materiales = Renderer.sharedMaterials;
                int numberOfMaterials = Materiales.Length;
                for (int i = 0; i < numberOfMaterials; i++)
                {
                    if (Materiales[i] == null)
                    {
                        Materiales[i] = helperPTW.CintaMain_MeshEditor.DefaultMaterial;
                    }
                }
                Renderer.SetsharedMaterials(Materiales);
            }
        }
        else
        {
            Seleccionado = false;
            SeleccionadoEntero = false;
        }
    }

    /// <summary>
    /// Hands the mesh to the editor's temporary pb_Object by assigning its msh.
    /// </summary>
    public void MeshShapeAddToPoligonData(Mesh mesh)
    {
        helperPTW.CintaMain_MeshEditor.PB_ObjectTMP.msh = mesh;
    }

    /// <summary>
    /// Adds a point to the polygon being drawn. The point is stored in the polygon data, and a
    /// pooled gizmo is taken under NewGameObjectPivot and placed at the point's world position. The
    /// flag set at the end makes OnRenderObjectPTW draw the outline.
    /// </summary>
    public void AddVerticeToPoligonData(Vector3 Posicion)
    {
        AssetMesh.PoligonDataPTW.AddVertice(Posicion);
        VerticesDrawPoligon.SetPadre(NewGameObjectPivot.transform);
        VerticeGizmoPTW Vertice = VerticesDrawPoligon.DameObjetoLibre().GetComponent<VerticeGizmoPTW>();
        Vertice.Init(AssetMesh, VerticesDrawPoligon.UltimoObjeto, false, helperPTW.CintaMain_MeshEditor, this);
        Vertice.gameObject.transform.position = Posicion;
        VerticesGizmoDrawPoligon.Add(Vertice);        
        DibujandorVerticesPoligono = true;
    }

    /// <summary>
    /// Copies each stored polygon point into the gizmo at the same index. VerticesGizmoDrawPoligon
    /// must hold at least as many entries as the polygon data.
    /// </summary>
    public void RefreshVerticesPoligon()
    {
        int number = AssetMesh.PoligonDataPTW.Vertices.Count;
        for (int i = 0; i < number; i++)
        {
            VerticesGizmoDrawPoligon[i].localPosicion = AssetMesh.PoligonDataPTW.Vertices[i];
        }
    }

    /// <summary>
    /// First runs the render hook of each controller asset. It then stops unless the object is
    /// editable, no file is loading, it is a pb_Object and it has a mesh. Next it draws the polygon
    /// being drawn, the hovered face, the selected faces, the hovered edge and the selected edges.
    /// Every edge is drawn only when both of its indices are below the cached vertex count, so
    /// stale indices never read past verticesRealWorld.
    /// </summary>
    public void OnRenderObjectPTW()
    {
        if (Asset != null)
        {
            if (Asset.ControllerAssets.Count > 0)
            {
                int RenderersCount = Asset.ControllerAssets.Count;
                for (int j = 0; j < RenderersCount; j++)
                {
                    Asset.ControllerAssets[j].OnRenderObjectPTW();
                }
            }
        }
        if (EnabledToModify == false || helperPTW.CargandoFichero || esPBObject == false)
        {
            return;
        }

        if (MeshPTW.Mesh() == null)
        {
            return;
        }

        // World-space vertices are recomputed only when missing or when MeshPTW is dirty
        // (Update_DrawWireFrameAndVertex sets dirty); most frames reuse the cache.
        if (verticesRealWorld == null || verticesRealWorld.Length == 0 || MeshPTW.dirty)
        {
            verticesRealWorld = MeshPTW.verticesRealworld(false);
        }

        int vertices0 = verticesRealWorld.Length;
        //Poligon mode draw                        

        if (DibujandorVerticesPoligono && AssetMesh.PoligonDataPTW.Vertices.Count > 1)
        {
            PTWGizmos.AplicarMaterial();
            // Draws the open chain between consecutive points. With 3 or more points the closing
            // segment is added, so 4 points give 0-1, 1-2, 2-3 and 3-0.
            for (int i = 0; i < AssetMesh.PoligonDataPTW.Vertices.Count - 1; i++)
            {
                PTWGizmos.DrawLine(AssetMesh.PoligonDataPTW.Vertices[i], AssetMesh.PoligonDataPTW.Vertices[i + 1], Color.red, 1);
            }
            if (AssetMesh.PoligonDataPTW.Vertices.Count > 2)
            {
                PTWGizmos.DrawLine(AssetMesh.PoligonDataPTW.Vertices[AssetMesh.PoligonDataPTW.Vertices.Count - 1], AssetMesh.PoligonDataPTW.Vertices[0], Color.red, 1);
            }
        }

        // Hovered-face highlight. A face without edges, or any exception while drawing, sets
        // nearest_Face to null, so the face is not tried again on later frames.
        if (ResaltarCaras == true && nearest_Face != null)
        {
            pb_Face face = nearest_Face;
            if (face.edges != null)
            {
                try
                {
                    int LenghtFaceEdges = face.edges.Length;
                    PTWGizmos.AplicarMaterial();
                    for (int i = 0; i < LenghtFaceEdges; i++)
                    {
                        pb_Edge edge = face.edges[i];
                        if (edge.x < vertices0 && edge.y < vertices0)
                        {
                            PTWGizmos.DrawLine(verticesRealWorld[edge.x], verticesRealWorld[edge.y], ColorResaltarCaras, 1);
                        }
                    }
                }
                catch (System.Exception)
                {
                    nearest_Face = null;
                }
            }
            else
            {
                nearest_Face = null;
            }
        }

        // Null faces and faces without edges are skipped but stay in CarasSeleccionadas.
        for (int i = 0; i < CarasSeleccionadas.Count; i++)
        {
            pb_Face face = CarasSeleccionadas[i];
            if (face != null && face.edges != null)
            {
                int LenghtFaceEdges = face.edges.Length;
                for (int j = 0; j < LenghtFaceEdges; j++)
                {
                    pb_Edge edge = face.edges[j];
                    if (edge.x < vertices0 && edge.y < vertices0)
                    {
                        PTWGizmos.DrawLine(verticesRealWorld[edge.x], verticesRealWorld[edge.y], ColorCaraSeleccionada, 1);
                    }
                }
            }
        }

        // An x of -1 means no hovered edge. NearestedegeClear and the catch below both reset to
        // that value.
        if (nearest_Edge.x != -1 && ResaltarAristas)
        {
            try
            {
                pb_Edge edgeCercano = nearest_Edge;
                if (edgeCercano.x < vertices0 && edgeCercano.y < vertices0)
                {
                    PTWGizmos.DrawLine(verticesRealWorld[edgeCercano.x], verticesRealWorld[edgeCercano.y], ColorResaltarCaras, 1);
                }
            }
            catch (System.Exception)
            {
                nearest_Edge.x = -1;
                nearest_Edge.y = -1;
            }
        }

        for (int i = 0; i < EdgesSeleccionados.Count; i++)
        {
            pb_Edge edge = EdgesSeleccionados[i];
            if (edge.x < vertices0 && edge.y < vertices0)
            {
                PTWGizmos.DrawLine(verticesRealWorld[edge.x], verticesRealWorld[edge.y], ColorCaraSeleccionada, 1);
            }
        }
    }

    internal void VertexLookAtSelected(Vector3 posicion)
    {
        helperPTW.CintaMain_MeshEditor.VertexLookAtSelected(posicion);
    }

    /// <summary>
    /// Turns look-at selection mode on or off on every vertex gizmo.
    /// </summary>
    internal void VertexSelectLookAtMode(bool activar)
    {
        for (int i = 0, n = VerticesGizmo.Count; i < n; i++)
        {
            VerticesGizmo[i].VertexSelectLookAtMode(activar);
        }
    }

    public void NearestedegeClear()
    {
        nearest_Edge.x = -1;
        nearest_Edge.y = -1;
    }

    /// <summary>
    /// No vertex is removed; the call only logs a message pointing the user to merge instead.
    /// </summary>
    internal void EliminarVertices(List<int> verticesEliminados, List<Vector3> Posiciones)
    {
        helperPTW.CintaMain_MeshEditor.AddLog("you can't delete vertex, use merge instead!!!");
    }

    internal void RefreshPath()
    {
        AssetMesh.Refresh();
    }

    /// <summary>
    /// Starting a multi-selection without Control held clears the running set of selected vertices;
    /// with Control held, the new selection adds to it.
    /// </summary>
    internal void EditorObjectSelection_MultiSelectionStartPTWEvent()
    {
        if (InputPTW.Control == false)
        {
            VerticesSeleccionadosTotales.Clear();
        }
    }

    internal void EditorObjectSelection_MultiSelectionEndPTW_Event()
    {

    }

    /// <summary>
    /// Records an undo step for this object, a complete one unless another type is given.
    /// </summary>
    public void RegitrarUndo(TipoUndoMesh TipoUndoMesh= TipoUndoMesh.Completo)
    {
        helperPTW.CintaMain_MeshEditor.AddUndo(this, true, TipoUndoMesh, true);
    }

    public void QuitarUltimoUndo()
    {
        helperPTW.CintaMain_MeshEditor.QuitarUltimoUndo();
    }

    /// <summary>
    /// Passes the camera-moved flag to every vertex gizmo.
    /// </summary>
    internal void OnRenderObjectPTW(bool MovidaCamara)
    {
        for (int i = 0, n = VerticesGizmo.Count; i < n; i++)
        {
            VerticesGizmo[i].MovidaCamara = MovidaCamara;
        }
    }

    /// <summary>
    /// Stores the lock flag and applies it down the hierarchy. Children with a controller are
    /// locked recursively, and every collider and the whole-object gizmo are disabled while locked
    /// (enabled is the negation of valor). Each controller asset receives the same value.
    /// </summary>
    internal void BloquearObjetoSeleccion(bool valor)
    {
        BloquearObjetoSeleccionValor = valor;
        int NumerodeHijos = this.AssetMesh.Hijos.Count;
        for (int i = 0; i < NumerodeHijos; i++)
        {
            if (AssetMesh.Hijos[i].Controller != null)
            {
                AssetMesh.Hijos[i].Controller.BloquearObjetoSeleccion(valor);
            }
        }
        NumerodeHijos = this.AssetMesh.Colliders.Count;

        for (int i = 0; i < NumerodeHijos; i++)
        {
            AssetMesh.Colliders[i].enabled = !valor;
        }
        if (this.VerticeGizmoObjetoEntero != null)
            this.VerticeGizmoObjetoEntero.enabled = !valor;

        NumerodeHijos= Asset.ControllerAssets.Count;
        for (int i = 0; i < NumerodeHijos; i++)
        {
            Asset.ControllerAssets[i].BloquearObjetoSeleccion(valor);
        }
    }

    internal void EliminarPathCero()
    {
        if (Asset != null)
        {
            Asset.EliminarPathCero();
        }
    }

    /// <summary>
    /// Gives each selected face a new pb_UV built from its current UV with the rotation set to
    /// Rotacion, switches manualUV off, then refreshes the mesh so the change shows.
    /// </summary>
    internal void UpdateUVS(float Rotacion)
    {        
        for (int i = 0; i < CarasSeleccionadas.Count; i++)
        {
            pb_UV UV = new pb_UV(CarasSeleccionadas[i].uv);
            UV.rotation = Rotacion;
            CarasSeleccionadas[i].uv = UV;
            CarasSeleccionadas[i].manualUV = false;
        }
        RefreshAll(true, RefreshMask.Collisions, true, false);
    }

    /// <summary>
    /// Clears Seleccionado on each selected gizmo before emptying the list. The game-object list is
    /// emptied only when the argument is true, which is the default.
    /// </summary>
    internal void ClearVerticesSeleccionados(bool ClearVerticesSeleccionadosGameObjects = true)
    {
        int verticesSeleccionadosCount = VerticesSeleccionados.Count;
        for (int i = 0; i < verticesSeleccionadosCount; i++)
        {            
            VerticesSeleccionados[i].Seleccionado = false;
        }
        VerticesSeleccionados.Clear();
        if (ClearVerticesSeleccionadosGameObjects)
            VerticesSeleccionadosGameObjects.Clear();
    }
    
    /// <summary>
    /// Matches by VerticeDataIndex rather than by reference. A new index makes the mesh get cloned
    /// for editing, adds the gizmo, marks it selected and returns true. A known index only re-marks
    /// the stored entry and returns false. Colours are refreshed only when UpdateColorVertices is
    /// set.
    /// </summary>
    internal bool VerticesSeleccionadosAdd(VerticeGizmoPTW verticeGizmoPTW, bool UpdateColorVertices)
    {
        int IndexVertextoPTW = VerticesSeleccionados.FindIndex(q => q.VerticeDataIndex == verticeGizmoPTW.VerticeDataIndex);
        if (IndexVertextoPTW == -1)
        {
            ClonarMallaParaEdicion();
            VerticesSeleccionados.Add(verticeGizmoPTW);
            verticeGizmoPTW.Seleccionado = true;
            if (UpdateColorVertices)
            {
                UpdateColorVerticesSeleccionados();
            }
            return true;
        }
        else
        {
            VerticesSeleccionados[IndexVertextoPTW].Seleccionado = true;
            if (UpdateColorVertices)
            {
                UpdateColorVerticesSeleccionados();
            }
        }
        return false;
    }
    /// <summary>
    /// Clones a pb_Object's mesh at most once. The current mesh is queued for removal in the scene,
    /// replaced by a clone, and the clone is recorded in MallasClonadas, so later calls find it
    /// there and skip. When esPBObject is true, m_Mesh must not be null.
    /// </summary>
    public void ClonarMallaParaEdicion()
    {
        if (esPBObject && !helperPTW.CintaMain_MeshEditor.MallasClonadas.Contains(m_Mesh.msh))
        {
            helperPTW.escenaMM.AddMeshEliminar(m_Mesh.msh);
            m_Mesh.msh = m_Mesh.msh.Clone(true);
            helperPTW.CintaMain_MeshEditor.MallasClonadas.Add(m_Mesh.msh);
        }
    }
    /// <summary>
    /// Collects the VerticeDataIndex of every selected gizmo and sends them, with the normal and
    /// selected colours, to the object controllers; nothing is sent when the selection is empty. A
    /// gizmo not yet flagged ActualizadoColor is flagged and appended to
    /// VerticesSeleccionadosTotales. It is appended again only after removal resets that flag.
    /// </summary>
    public void UpdateColorVerticesSeleccionados()
    {
        if (EnabledToModify == false)
            return;
        List<Vector3> diffColor = new List<Vector3>();        
        List<int>     IndexDiffColor=new List<int>();
        int VerticesSeleccionadosCount = VerticesSeleccionados.Count;
        for (int i = 0; i < VerticesSeleccionadosCount; i++)
        {
            if (VerticesSeleccionados[i].ActualizadoColor == false)
            {                
                diffColor.Add(VerticesSeleccionados[i].transform.position);
                VerticesSeleccionados[i].ActualizadoColor = true;
                VerticesSeleccionadosTotales.Add(VerticesSeleccionados[i]);                
            }
            IndexDiffColor.Add(VerticesSeleccionados[i].VerticeDataIndex);            
        }
        if (VerticesSeleccionadosCount > 0)
        {
            DrawWireFrameAndVertexSetVertexSelected(IndexDiffColor, ColorVerticesNormales, ColorVerticesSeleccionado, true);
        }         
    }

    /// <summary>
    /// Objects that are not players are moved under the editor's root object.
    /// </summary>
    internal void BeforeRelease()
    {
        if (EsPlayer == false)
        {
            gameObject.transform.SetParent(helperPTW.CintaMain_MeshEditor.RootObject.transform);
        }
    }

    /// <summary>
    /// Sends the selected indices and colours to each object controller in ObjetosController.
    /// </summary>
    private void DrawWireFrameAndVertexSetVertexSelected(List<int> vIndex, Color colorVerticesNormales, Color colorVerticesSeleccionado, bool v)
    {
        int numero = ObjetosController.Count;
        for (int i = 0; i < numero; i++)
        {
            ObjetosController[i].DrawWireFrameAndVertexSetVertexSelected(vIndex, colorVerticesNormales, colorVerticesSeleccionado, v);
        }
    }

    /// <summary>
    /// Removes the entry with the same VerticeDataIndex. Whether or not one is found, the passed
    /// gizmo has both flags cleared and vertex colours are redrawn. Only an actual removal returns
    /// true. Clearing ActualizadoColor lets a later re-selection add the gizmo to
    /// VerticesSeleccionadosTotales again.
    /// </summary>
    internal bool VerticesSeleccionadosRemove(VerticeGizmoPTW verticeGizmoPTW, bool UpdateColorVertices)
    {
        int IndexVertextoPTW = VerticesSeleccionados.FindIndex(q => q.VerticeDataIndex == verticeGizmoPTW.VerticeDataIndex);
        if (IndexVertextoPTW != -1)
        {
            VerticesSeleccionados.RemoveAt(IndexVertextoPTW);
            verticeGizmoPTW.ActualizadoColor = false;
            verticeGizmoPTW.Seleccionado = false;
            Update_DrawWireFrameAndVertex(true);
            if (UpdateColorVertices)
            {
                UpdateColorVerticesSeleccionados();
            }
            return true;
        }
        else
        {
            verticeGizmoPTW.ActualizadoColor = false;
            verticeGizmoPTW.Seleccionado = false;
            Update_DrawWireFrameAndVertex(true);
            if (UpdateColorVertices)
            {
                UpdateColorVerticesSeleccionados();
            }
        }        
        return false;
    }

    /// <summary>
    /// Each object controller is redrawn with its index, and MeshPTW is marked dirty so the next
    /// render recomputes world-space vertices.
    /// </summary>
    private void Update_DrawWireFrameAndVertex(bool ResetVertexColor = true)
    {
            int numero= ObjetosController.Count;
        for (int i = 0; i < numero; i++)
        {
            ObjetosController[i].Update_DrawWireFrameAndVertex(ResetVertexColor,i);
        }
        MeshPTW.dirty = true;
    }

    internal void UpdateNearVertex(Vector3 PositionPuntero, float RadioVisionVertices, out bool AlgunoCambiado)
    {
        AlgunoCambiado = false;
    }

    /// <summary>
    /// Convenience overload that discards the mesh filter, vertex index and mesh index outputs.
    /// </summary>
    internal Vector3 SelectNearVertex(Vector3 PositionPuntero, bool SoloMarcarVertice, bool VectorMasCercanoSeleccionadoA, DrawPoligonoPTWObjeto_Controller Llamador, bool SeleccionandoMultivertices = false)
    {
        MeshFilter MeshFiltercercana;
        int indice;
        int indexmesh;
        return SelectNearVertex(PositionPuntero, SoloMarcarVertice, VectorMasCercanoSeleccionadoA, Llamador, out MeshFiltercercana, out indice, out indexmesh, SeleccionandoMultivertices);
    }

    /// <summary>
    /// Outside multi-selection, a caller different from the one stored in helperPTW_SA.LLamador0
    /// triggers a colour swap. The previous caller's parent gets its normal wireframe back, with
    /// clear vertices unless it is a pb_Object. This object gets the wireframe colour with
    /// half-transparent red vertices, and the caller is stored. The search itself is
    /// MeshPTW.SelectNearVertexPosition. When SoloMarcarVertice is false, the result is also stored
    /// in VectorMasCercanoSeleccionado or in VectorMasCercanoSeleccionadoB, depending on
    /// VectorMasCercanoSeleccionadoA.
    /// </summary>
    internal Vector3 SelectNearVertex(Vector3 PositionPuntero, bool SoloMarcarVertice, bool VectorMasCercanoSeleccionadoA, DrawPoligonoPTWObjeto_Controller Llamador,out MeshFilter MeshBuscada,out int VertexIndex,out int indexmesh,bool SeleccionandoMultivertices)
    {
        if (!SeleccionandoMultivertices)
        {
            if (helperPTW_SA.LLamador0 != Llamador)
            {
                if (helperPTW_SA.LLamador0 != null)
                {
                    bool PBObject = helperPTW_SA.LLamador0.Padre.esPBObject;
                    helperPTW_SA.LLamador0.Padre.DrawWireFrameAndVertexSetALLColors(helperPTW.CintaMain_MeshEditor.WireFrimeColor(PBObject), PBObject ? helperPTW.CintaMain_MeshEditor.VertexColor(PBObject) : Color.clear);
                }
                helperPTW_SA.LLamador0 = Llamador;
                DrawWireFrameAndVertexSetALLColors(helperPTW.CintaMain_MeshEditor.WireFrimeColor(esPBObject), new Color(1, 0, 0, 0.5f));
            }
        }
        if (SoloMarcarVertice == false)
        {
            if (VectorMasCercanoSeleccionadoA)
            {
                VectorMasCercanoSeleccionado = MeshPTW.SelectNearVertexPosition(PositionPuntero, Llamador, out MeshBuscada, out VertexIndex);
                indexmesh = Llamador.indexMesh;
                return VectorMasCercanoSeleccionado;
            }
            else
            {
                VectorMasCercanoSeleccionadoB = MeshPTW.SelectNearVertexPosition(PositionPuntero, Llamador, out MeshBuscada, out VertexIndex);
                indexmesh = Llamador.indexMesh; 
                return VectorMasCercanoSeleccionadoB;
            }
        }
        indexmesh = Llamador.indexMesh;
        return MeshPTW.SelectNearVertexPosition(PositionPuntero, Llamador, out MeshBuscada, out VertexIndex);
    }

    /// <summary>
    /// Disposes each collider controller and the vertex pool, then destroys this GameObject. Any
    /// exception is swallowed, so a failure partway through skips the remaining steps, the destroy
    /// included.
    /// </summary>
    internal void Dispose()
    {
        try
        {
            int numColliders = ColliderControllerPTW.Count;
            for (int i = 0; i < numColliders; i++)
            {
                ColliderControllerPTW[i].Dispose();
            }
            if (VerticesDrawPoligon != null)
                VerticesDrawPoligon.Dispose();
            DestroyImmediate(this.gameObject);
        }
        catch (System.Exception)
        {
        }
    }
}
