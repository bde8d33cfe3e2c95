/*
 * Handles whole-object selection and deselection, material assignment to faces or submesh slots,
 * center and height-bounds computation, vertex split, merge and weld, and forwarding of drag
 * events for one editable mesh object. Selection runs through
 * SeleccionaroDesSeleccionar_ObjetoEntero, which flips its branch on the current Seleccionado
 * value. Callers therefore set Seleccionado to the opposite of the result they want before calling
 * it. The selection lists, gizmo colours, collider flags and the ControllerAssets notifications
 * all follow that one branch. Hierarchy walks use AssetMesh.Hijos, Descendencia and PadreAsset,
 * recursing into each related controller.
 */
using System;
using System.Collections.Generic;
using ProBuilder2.Common;
using System.Linq;
using UnityEngine;
using UnityEngine.SpatialTracking;
using ProBuilder2.MeshOperations;
using PorralCore;
using System.Linq.Expressions;
using UnityEngine.UI;
using System.Runtime.CompilerServices;
using GPUInstancer;
using VacuumShaders.TextureAdjustments;

public partial class DrawPoligonPTW_Controller : MonoBehaviour {

    /// <summary>
    /// When no whole-object vertex gizmo exists, Objeto is pointed at the CScape component's
    /// GameObject; otherwise nothing changes.
    /// </summary>
    internal void CrearCity() {

        if (VerticeGizmoObjetoEntero == null) {
            Objeto = CScape.gameObject;
        }
    }

    /// <summary>
    /// Finishes a drawn primitive by moving Objeto to the origin with identity rotation and giving
    /// its old world position to ObjectOffset. It then clears the drawn polygon vertices, leaves
    /// primitive editing and loads the Poligono element type. It returns true on success; on any
    /// exception it returns false, and the steps that already ran stay applied.
    /// </summary>
    internal bool CrearPrimitiva() {

        try {

            int VerticesCount = VerticesGizmoDrawPoligon.Count;
            
            m_Mesh.RefreshAll();
            // The position is read before it is zeroed, because ObjectOffset receives the old
            // value a few lines below.
            Vector3 PositionObjeto = Objeto.transform.position;
            Objeto.transform.position = Vector3.zero;
            Objeto.transform.rotation = Quaternion.identity;
            VerticesPivot.rotation = Quaternion.identity;
            VerticePivot0.rotation = Quaternion.identity;
            ObjectOffset.transform.position = PositionObjeto;
            VerticesGizmoDrawPoligon.Clear();
            VerticesDrawPoligon?.DestroyAll();
            EditandoPrimitiva = false;
            CargarTipoElemento(TipodeMayaMeshMaker.Poligono);
            return true;

        } catch (Exception) {
            return false;
        }
    }

    public void DividirCaras() {
    }

    internal void AddVetexSelectedEdges() { AddVetexSelectedEdges(EdgesSeleccionados); }
    /// <summary>
    /// Does nothing on an empty list. Otherwise it records a full undo and appends vertices to the
    /// face that owns the edges, then rebuilds the mesh and the vertex gizmos, because vertex
    /// indices change. The parameterless overload passes the EdgesSeleccionados field, which this
    /// parameter shadows.
    /// </summary>
    internal void AddVetexSelectedEdges(List<pb_Edge> EdgesSeleccionados) {

        if (EdgesSeleccionados.Count == 0) { return; }
        RegitrarUndo(TipoUndoMesh.Completo);
        pb_Face cara = null;
        List<pb_Edge> edgesresultado = new List<pb_Edge>();
        edgesresultado = m_Mesh.AppendVerticesToFace(EdgesSeleccionados, ref cara);
        List<int> indicesEdgesSeleccionados = new List<int>();
        int count = edgesresultado.Count;
        for (int i = 0; i < count; i++) {
            indicesEdgesSeleccionados.Add(edgesresultado[i].x);
            indicesEdgesSeleccionados.Add(edgesresultado[i].y);
        }
        RefreshNew();
        Refresh_VerticesRealesGizmos();
    }

    /// <summary>
    /// Appends the given entries as they are, with no duplicate check.
    /// </summary>
    public void ClonadosDataAddRange(List<ClonadoDataBase> rango) {
        ClonadosData.AddRange(rango);
    }
    /// <summary>
    /// Records an old-to-new asset pair as an Asset-type clone entry. If either side is null, an
    /// error is logged and nothing is recorded.
    /// </summary>
    public void ClonadosDataAdd(Asset AssetSource, Asset AssetTarget) {
        if (AssetSource == null || AssetTarget == null) {
            DebugPTW.LogError("Error en ClonadosDataAdd!!!");
            return;
        }
        ClonadoDataAsset ClonadoAssetSource = new ClonadoDataAsset(ClonadoDataBase.ClonadoDataType.Asset);
        ClonadoAssetSource.Old = AssetSource;
        ClonadoAssetSource.New = AssetTarget;
        ClonadosData.Add(ClonadoAssetSource);
    }

    /// <summary>
    /// Has two paths. With faces selected, each face gets either the element group returned by
    /// PaintUVID or, when that is -1, the material itself, followed by a refresh and a UV refresh
    /// of those faces. With no faces selected, a selected PB or rokuro/boolean object has the
    /// material slot at SubmeshIndexSeleccionado replaced or removed instead. In every case except
    /// the early returns, the whole object ends up selected.
    /// </summary>
    public void AplicarMaterial(MaterialItemData MaterialData, int SubmeshIndexSeleccionado)
    {
        // Work goes ahead when the object is selected or at least one face is selected; folder
        // objects are always left unchanged.
        if (!Seleccionado && CarasSeleccionadas.Count == 0) { return; }
        if (EsCarpetaGameObject) { return; }
        RegitrarUndo(TipoUndoMesh.Completo);
        // Reset to -1 so an index left over from an earlier call cannot be read; only the
        // duplicate branch below sets it again.
        helperPTW.MaterialSeleccionadoDuplicadoIndex = -1;
        int elementGroup = m_Mesh.PaintUVID(MaterialData.material);
        int CarasSeleccionadasCount = CarasSeleccionadas.Count;        
        if (CarasSeleccionadasCount > 0) {
            for (int i = 0; i < CarasSeleccionadasCount; i++) {
                if (elementGroup == -1) {
                    CarasSeleccionadas[i].material = MaterialData.material;
                } else {
                    CarasSeleccionadas[i].elementGroup = elementGroup;
                }
            }
            MeshRenderer MR = m_Mesh.GetComponent<MeshRenderer>();
            m_Mesh.RefreshAll(RefreshMask.All, true, false, true);
            RefreshUV_CarasConMateriales(CarasSeleccionadas);
        } else {
            if (Seleccionado) {
                if (esPBObject || esRokuro_o_Boolean) {
                    // The name of the material currently in the selected slot is read before that
                    // slot changes, because CambiarMaterialEnCaras uses it to find the faces to
                    // repaint. The name is empty when the list is empty or the slot has no
                    // MaterialData.
                    string MaterialNombreCarasaCambiar = AssetMesh.MaterialesItemsData.Count > 0 && AssetMesh.MaterialesItemsData[SubmeshIndexSeleccionado].MaterialData != null ? AssetMesh.MaterialesItemsData[SubmeshIndexSeleccionado].MaterialData.Name : "";
                    MaterialesMeshPTW MID = new MaterialesMeshPTW(MaterialData);
                    if (AssetMesh.MaterialesItemsData.Count == 0) {
                        AssetMesh.MaterialesItemsData.Add(MID);
                    } else {                        
                        // If the new material is already in another slot, the selected slot is
                        // removed instead of replaced, and the existing index is recorded for later
                        // use. If it is not found, or is the selected slot, that slot is overwritten.
                        int index = AssetMesh.MaterialesItemsData.FindIndex(q => q.MaterialData.IDMaterial == MID.MaterialData.IDMaterial);
                        
                        // For example, with slots [A, B, C], selected slot 1 and new material A,
                        // the index found is 0, which is not 1. Slot 1 is removed, giving [A, C],
                        // and 0 is stored as the duplicate index. With a new material D, the index
                        // is -1 and slot 1 becomes D.
                        if (index == -1 || index == SubmeshIndexSeleccionado) {
                            AssetMesh.MaterialesItemsData[SubmeshIndexSeleccionado] = MID;
                        } else {
                            AssetMesh.MaterialesItemsData.RemoveAt(SubmeshIndexSeleccionado);
                            helperPTW.MaterialSeleccionadoDuplicadoIndex = index;
                            DebugPTW.LogWarning("Material ya existente en AssetMeshMaterial, elimino el material seleccionado");
                        }
                    }
                    MeshRenderer renderer = Objeto.GetComponent<MeshRenderer>();
                    if (renderer != null)
                    {
                        if (esPBObject) {
                            // Both branches replace the renderer's shared materials from
                            // AssetMesh; only PB objects also remap their faces from the old
                            // material name to the new one.
                            renderer.SetsharedMaterials(AssetMesh.sharedMaterials);
                            m_Mesh.CambiarMaterialEnCaras(MaterialNombreCarasaCambiar, MID.MaterialTMP, false);
                            // The mesh is rebuilt only when a slot was removed rather than
                            // overwritten.
                            if (helperPTW.MaterialSeleccionadoDuplicadoIndex != -1) {
                                RefreshNew();
                            }
                        } else {
                            renderer.SetsharedMaterials(AssetMesh.sharedMaterials);
                        }
                        AssetMesh.MR = renderer;
                    }
                }
            }
        }        
        // For non-asset objects, the renderer is cached on AssetMesh the first time it is missing.
        if (!esAsset) {
            if (AssetMesh.MR == null) {
                MeshRenderer renderer = Objeto.GetComponent<MeshRenderer>();
                AssetMesh.MR = renderer;
            }            
            
        }
        // SeleccionarObjetoEntero forces the select branch, so the object ends selected whatever
        // its state was before.
        SeleccionarObjetoEntero();
    }
    public bool UpdateCenter(bool MovidoslosVertices) {
        return UpdateCenter(MovidoslosVertices,false);
    }
    /// <summary>
    /// Skips the work while a file is loading, unless obligar is true, and then returns false. The
    /// dirty flag follows MovidoslosVertices. For the Road type, MeshPTW is reinitialised from the
    /// road's current MeshFilter before the center is measured with a zero offset.
    /// </summary>
    public bool UpdateCenter(bool MovidoslosVertices,bool obligar) {
        if (helperPTW.CargandoFichero && !obligar) { return false; }

        MeshPTW.dirty = MovidoslosVertices;
        if (MeshPTW.dirty) {
            switch (MeshPTW.TipodeMayaMeshMaker) {
                case TipodeMayaMeshMaker.Road:
                    MeshFilter CurrentMesh = Road.Road.GetComponent<MeshFilter>();
                    MeshPTW.MeshInit(CurrentMesh,TipodeMayaMeshMaker.Road);
                    break;
            }
        }

        return UpdateCenter(Vector3.zero, MovidoslosVertices);
    }
    /// <summary>
    /// Computes theCenter as an average truncated by TruncarVector(3), theCenterUp and
    /// theCenterDown as the highest and lowest y, and the pivot-to-center deltas. A folder averages
    /// its children's centers with equal weight, so children centered at (0,0,0) and (2,4,0) give
    /// (1,2,0) whatever their vertex counts. It returns false when the mesh has no vertices or an
    /// exception occurs.
    /// </summary>
    public bool UpdateCenter(Vector3 offset, bool MovidoslosVertices) {
        // The parent is read outside the try block so that the catch block can reattach Objeto.
        Transform Padre = Objeto.transform.parent;
        try {
            // The local scale, rotation and position are saved so they can be written back after
            // re-parenting, leaving the local values exactly as they were.
            Vector3 currentScale = Objeto.transform.localScale;
            Quaternion currentRotation = Objeto.transform.localRotation;
            Vector3 currentPosition = Objeto.transform.localPosition;
            theCenter = Vector3.zero;
            // These sentinels are replaced by the first vertex or child. If nothing replaces them,
            // as with a folder that has no children, they are turned back into 0 further down.
            theCenterUp = float.MinValue;
            theCenterDown = float.MaxValue;
            if (AssetMesh.IsGameFolder) {
                int HijosCount = AssetMesh.Hijos.Count;
                if (HijosCount != 0) {
                    for (int i = 0; i < HijosCount; i++) {
                        // Each child is recomputed first, so the parent reads fresh values; nested
                        // folders recurse the same way.
                        AssetMesh.Hijos[i].Controller.UpdateCenter(MovidoslosVertices);
                        theCenter += AssetMesh.Hijos[i].Controller.theCenter;
                        if (AssetMesh.Hijos[i].Controller.theCenterDown < theCenterDown) {
                            theCenterDown = AssetMesh.Hijos[i].Controller.theCenterDown;
                        }
                        if (AssetMesh.Hijos[i].Controller.theCenterUp > theCenterUp) {
                            theCenterUp = AssetMesh.Hijos[i].Controller.theCenterUp;
                        }
                    }
                    theCenter /= HijosCount;
                    theCenter = theCenter.TruncarVector(3);
                } else {
                    theCenter = Vector3.zero;
                }
                VerticesPivotposition = theCenter;

            } else {
                // Objeto is detached while the vertices are read, and every exit path below
                // reattaches it to Padre.
                Objeto.transform.SetParent(null);

                Vector3[] verticesRealworld = MeshPTW.verticesRealworld();
                if (verticesRealworld.Length > 0) {
                    Vector3 newCenter = new Vector3(0, 0, 0);
                    float NumVertices = 0;
                    for (int i = 0; i < verticesRealworld.Length; i++) {
                        // The offset shifts every vertex before it is summed, so the center and
                        // the up and down heights all include it; the bool overloads pass zero.
                        Vector3 vertice = verticesRealworld[i] + offset;
                        newCenter += vertice;
                        if (vertice.y > theCenterUp) {
                            theCenterUp = vertice.y;
                        }
                        if (vertice.y < theCenterDown) {
                            theCenterDown = vertice.y;
                        }
                        NumVertices++;
                    }
                    // For example, vertices (0,0,0), (2,0,0) and (1,3,0) give a center of (1,1,0),
                    // theCenterUp 3 and theCenterDown 0.
                    theCenter = newCenter / NumVertices;
                    theCenter = theCenter.TruncarVector(3);
                } else {
                    // For an empty mesh, the center falls back to the object's world position,
                    // both heights become 0, and the pivot deltas are not updated.
                    DebugPTW.Log("Atencion: Malla con 0 vertices");
                    Objeto.transform.SetParent(Padre);
                    theCenterUp = 0;
                    theCenterDown = 0;
                    theCenter = Objeto.transform.position;
                    return false;
                }
            }

            // A near-zero bottom such as -0.00005 is snapped to exactly 0.
            if (theCenterDown > -0.0001f && theCenterDown < 0.0001f) {
                theCenterDown = 0;
            }
            theCenterDown = theCenterDown == float.MaxValue ? 0f : theCenterDown;
            theCenterUp = theCenterUp == float.MinValue ? 0f : theCenterUp;
            // The deltas are measured from Objeto's world position to the computed center and
            // bottom height.
            Pivot2CenterDelta = Objeto.transform.position - theCenter;
            Pivot2CenterDistance = Vector3.Distance(Objeto.transform.position, theCenter);
            Pivot2CenterDownDelta = Objeto.transform.position.y - theCenterDown;
            Objeto.transform.SetParent(Padre);
            // Only non-folders get their local position written back; rotation and scale are
            // restored for both kinds.
            if (!AssetMesh.IsGameFolder) {
                Objeto.transform.localPosition = currentPosition;
            }
            Objeto.transform.localRotation = currentRotation;
            Objeto.transform.localScale = currentScale;
            return true;
        } catch (Exception) {
            Objeto.transform.SetParent(Padre);
            theCenterUp = 0;
            theCenterDown = 0;
            theCenter = Objeto.transform.position;
            return false;
        }
    }

    internal void DesSeleccionarObjetoEntero() { DesSeleccionarObjetoEntero(false); }
    /// <summary>
    /// The toggle deselects only when Seleccionado is true, so it is forced true first. A fully
    /// selected object is deselected. Otherwise the collider flags are cleared, and PB objects
    /// still go through the deselect branch. When desSeleccionarHerederos is true, the children are
    /// deselected recursively as well.
    /// </summary>
    internal void DesSeleccionarObjetoEntero(bool desSeleccionarHerederos) {
        if (SeleccionadoEntero) {
            Seleccionado = true;//Tengo que forzar a true por obligación
            SeleccionaroDesSeleccionar_ObjetoEntero();
            if (desSeleccionarHerederos) {
                this.desSeleccionarHerederos();
            }
        } else {
            UpdateCCSeleccionados(false);
            if (esPBObject) {
                Seleccionado = true;//Tengo que forzar a true por obligación
                SeleccionaroDesSeleccionar_ObjetoEntero();
                if (desSeleccionarHerederos) {
                    this.desSeleccionarHerederos();
                }
            }
        }
    }
    /// <summary>
    /// Recurses through every child with the flag set, so the whole subtree is deselected, and then
    /// clears this object's own collider flags.
    /// </summary>
    internal void desSeleccionarHerederos() {
        int HijosCount = AssetMesh.Hijos.Count;
        for (int i = 0; i < HijosCount; i++) {
            AssetMesh.Hijos[i].Controller.DesSeleccionarObjetoEntero(true);
        }

        UpdateCCSeleccionados(false);
    }

    /// <summary>
    /// Writes the whole-object flag to every collider. Silueta is only ever cleared here, never set
    /// to true.
    /// </summary>
    public void UpdateCCSeleccionados(bool valor) {
        int CollidersCount = this.AssetMesh.Colliders.Count;
        for (int i = 0; i < CollidersCount; i++)
        {
            this.AssetMesh.Colliders[i].SeleccionadoEntero = valor;
            if (!valor)
                this.AssetMesh.Colliders[i].Silueta = valor;
        }
    }

    public void UpdateMaterialesOriginales()
    {        
        int CollidersCount = this.AssetMesh.Colliders.Count;
        for (int i = 0; i < CollidersCount; i++)
        {            
            this.AssetMesh.Colliders[i].UpdateMaterialesOriginales();            
        }
    }

    public void UpdateDisolverEstado()
    {
        this.AssetMesh.PropiedadesAssetMesh.UpdateDisolverEstado();
    }


    /// <summary>
    /// Builds the vertex gizmos if there are none, so the select branch has vertices to mark. It
    /// then forces Seleccionado to false so the toggle selects. Any exception is caught and
    /// ignored, so the selection may be left half applied.
    /// </summary>
    public void SeleccionarObjetoEntero() {
        try {
            if (VerticesGizmo == null || VerticesGizmo.Count == 0) {
                Refresh_VerticesRealesGizmos();
            }
            Seleccionado = false;
            SeleccionaroDesSeleccionar_ObjetoEntero();
            UpdateCCSeleccionados(true);
        } catch (Exception) {


        }

    }

    /// <summary>
    /// Both the component's enabled state and the collider's own Colliderenabled flag get the same
    /// value.
    /// </summary>
    internal void CollidersEnabled(bool v) {
        int CollidersCount = this.AssetMesh.Colliders.Count;
        for (int i = 0; i < CollidersCount; i++) {
            this.AssetMesh.Colliders[i].enabled = v;
            this.AssetMesh.Colliders[i].Colliderenabled = v;
        }
    }

    /// <summary>
    /// Selects only when the object is not already fully selected, so repeated calls do not toggle
    /// it back off. Children are selected only in that case, but gizmo drawing is enabled every
    /// time.
    /// </summary>
    internal void SeleccionarObjetoEntero(bool SeleccionarHerederos) {
        if (!SeleccionadoEntero) {
            SeleccionarObjetoEntero();
            if (SeleccionarHerederos) {
                this.SeleccionarHerederos();
            }
        }
        if (Asset != null) {
            Asset.DrawGizmosEnabled = true;
        }

    }

    /// <summary>
    /// Recursive: each child also selects its own children.
    /// </summary>
    internal void SeleccionarHerederos() {
        int HijosCount = AssetMesh.Hijos.Count;
        for (int i = 0; i < HijosCount; i++) {
            AssetMesh.Hijos[i].Controller.SeleccionarObjetoEntero(true);
        }
    }

    /// <summary>
    /// Chooses its branch from Seleccionado. The select branch copies every vertex gizmo into the
    /// selection lists with the whole-object colour, marks the vertices of this object and its
    /// descendants, sets the collider flags and notifies each controller asset. The deselect branch
    /// clears the face, edge and vertex selections, restores the gizmo colours, unmarks the
    /// vertices and sends the deselected notification.
    /// </summary>
    internal void SeleccionaroDesSeleccionar_ObjetoEntero() {
        if (!Seleccionado)
        {
            HelperCache.Cambiado_o_NuevoMaterialenPbObject = false;

            // The controller cache is rebuilt from all children, inactive ones included, whenever
            // its count no longer matches the number of mesh filters.
            if (MeshFilters.Length != ObjetosController.Count) {
                ObjetosController = new List<DrawPoligonoPTWObjeto_Controller>(GetComponentsInChildren<DrawPoligonoPTWObjeto_Controller>(true));
            }
            Seleccionado = true;
            SeleccionadoEntero = true;
            
            if (Asset != null) {
                Asset.DrawGizmosEnabled = true;
            }
            int VerticesGizmoCount = VerticesGizmo.Count;                        
            Seleccionado = true;
            SeleccionadoEntero = true;
            for (int i = 0; i < VerticesGizmoCount; i++) {
                VerticesSeleccionados.Add(VerticesGizmo[i]);
                VerticesSeleccionadosGameObjects.Add(VerticesGizmo[i].gameObject);
                VerticesGizmo[i].ColorNormal(ColorVerticesSeleccionObjetoEntero);
                VerticesGizmo[i].Seleccionado = true;
            }
            MarcarVertices(true, false);
            Seleccionado = true;
            SeleccionadoEntero = true;
            UpdateCCSeleccionados(true);
            if (Asset != null) {
                if (Asset.ControllerAssets.Count > 0) {
                    int assetcontrollerassetscount = Asset.ControllerAssets.Count;
                    for (int i = 0; i < assetcontrollerassetscount; i++) {
                        Asset.ControllerAssets[i].AssetSeleccionado();
                    }
                }
            }
        }
        else
        {//Aqio entra al desseleccionar
            if (Asset != null)
            {
                Asset.DrawGizmosEnabled = false;
            }
            

            Seleccionado = false;
            SeleccionadoEntero = false;

            // Face, edge and vertex selections are cleared before the gizmos are reset to their
            // normal colour.
            ClearAllSelected();
            int VerticesGizmoCount = VerticesGizmo.Count;            
            for (int i = 0; i < VerticesGizmoCount; i++) {
                VerticesGizmo[i].PonerColorNormal();
                VerticesGizmo[i].Seleccionado = false;
                VerticesGizmo[i].ActualizadoColor = false;
            }
            Seleccionado = false;
            SeleccionadoEntero = false;
            MarcarVertices(false, false);
            UpdateCCSeleccionados(false);
            if (Asset != null) {
                if (Asset.ControllerAssets.Count > 0) {
                    int assetcontrollerassetscount = Asset.ControllerAssets.Count;
                    for (int i = 0; i < assetcontrollerassetscount; i++) {
                        Asset.ControllerAssets[i].AssetDeseleccionado();
                    }
                }
            }
        }

    }

    /// <summary>
    /// Marks or unmarks every child object controller, passing its list index. The call then
    /// recurses into each descendant with MarcarComoDescendiente set to true, so descendant
    /// vertices take ColorVerticesDescendencia instead of the default colour.
    /// </summary>
    public void MarcarVertices(bool valor, bool MarcarComoDescendiente) {
        int ObjetosControllerCount = ObjetosController.Count;
        for (int i = 0; i < ObjetosControllerCount; i++) {
            if (valor)
            {
                if (!MarcarComoDescendiente)
                    ObjetosController[i].MarcarTodosLosvertices(i);
                else
                    ObjetosController[i].MarcarTodosLosvertices(i, ColorVerticesDescendencia);
            }
            else
            {
                ObjetosController[i].DesmarcarTodosLosvertices();
            }
        }

        List<AssetMesh> Descendencia = AssetMesh.Descendencia;
        if (Descendencia != null) {
            ObjetosControllerCount = Descendencia.Count;

            for (int i = 0; i < ObjetosControllerCount; i++) {
                Descendencia[i].Controller.MarcarVertices(valor, true);
            }
        }
    }

    /// <summary>
    /// Walks up the PadreAsset chain and returns the ancestors nearest first. A parent is added
    /// when it is a folder or when TambienPadreNormales is true, and the walk continues past
    /// parents that are left out. For example, for the chain P1 (folder), P2 (normal), P3 (folder)
    /// with false, the result is [P1, P3].
    /// </summary>
    public List<DrawPoligonPTW_Controller> DamePadresFolder(bool TambienPadreNormales) {

        List<DrawPoligonPTW_Controller> Resultado = new List<DrawPoligonPTW_Controller>();
        if (AssetMesh.PadreAsset != null) {
            if (AssetMesh.PadreAsset.EsCarpeta_OLD || TambienPadreNormales) {
                Resultado.Add(AssetMesh.PadreAsset.Controller);
            }
            Resultado.AddRange(AssetMesh.PadreAsset.Controller.DamePadresFolder(TambienPadreNormales));
            return Resultado;
        }
        return Resultado;
    }
    /// <summary>
    /// Uses the chain of the Objeto parameter, not of this instance, and includes all parents. With
    /// Control held, it returns the nearest ancestor marked Link; otherwise it returns the farthest
    /// one. For ancestors [A (link), B, C (link)], Control gives A and no Control gives C. It
    /// returns null when no ancestor is linked.
    /// </summary>
    public DrawPoligonPTW_Controller AncestroLink(DrawPoligonPTW_Controller Objeto){

        List<DrawPoligonPTW_Controller> ResultadoPadres = new List<DrawPoligonPTW_Controller>();
        bool TambienPadreNormales = true;
        ResultadoPadres.AddRange(Objeto.DamePadresFolder(TambienPadreNormales));
        int ResultadoPadresCount = ResultadoPadres.Count;

        if (InputPTW.Control) {
            for (int i = 0; i < ResultadoPadresCount; i++) {
                if (ResultadoPadres[i].AssetMesh.Link) {
                    return ResultadoPadres[i];
                }
            }
        } else {            
            for (int i = ResultadoPadresCount - 1; i >= 0 ; i--) {
                if (ResultadoPadres[i].AssetMesh.Link) {
                    return ResultadoPadres[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Ignores the click while any placement, environment, drawing, vertex-alignment, GUI or handle
    /// interaction is in progress. In object selection mode, a linked ancestor takes over the
    /// active object, the tree selection and the gizmo position. Otherwise this object becomes
    /// active. While a primitive is being edited, only the already active object responds.
    /// </summary>
    public void OnMouseClick() {
        if (helperPTW.CintaMain_MeshEditor.ColocandoCota) { return; }
        if (helperPTW.CintaMain_MeshEditor.ColocandoAsset) { return; }
        if (helperPTW.CintaMain_MeshEditor.CreandoEnviroment) { return; }
        // The cancel flag lasts for one click: it is cleared here, so only this click is ignored.
        if (helperPTW.CintaMain_MeshEditor.OnMouseClickNextCancel) { helperPTW.CintaMain_MeshEditor.OnMouseClickNextCancel = false;return; }
        if (helperPTW.CintaMain_MeshEditor.TipoEdicionActiva == TipodeEdicion.DrawPoligono) { return; }
        if (helperPTW.CintaMain_MeshEditor.AlineandooRotandobyVertex) { return; }
        if (OverGUI.NewUIPointerOver || helperPTW.CintaMain_MeshEditor.RuntimeEditorMoviendoHandle) { return; }
        if (!helperPTW.CintaMain_MeshEditor.EditandoPrimitiva) {
            if (HelperCache.ModoSeleccionActivaObjeto)
            {
                DrawPoligonPTW_Controller AncestroLink  = this.AncestroLink(this);
                if (AncestroLink)
                {
                    helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = AncestroLink;
                    AncestroLink.SeleccionarObjetoEntero(true);
                    helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.SeleccionarenTreeview(AncestroLink.AssetMesh, false, false, true);
                    helperPTW.CintaMain_MeshEditor.EstablecerPosicionGizmo(AncestroLink.AssetMesh, AncestroLink.AssetMesh);
                    return;
                }
                ComprobarRotacionObject(false);
                helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = this;
            } else {
                if (helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva == HelperCache.TipoModoSeleccion.Pintura) {
                    helperPTW.CintaMain_MeshEditor.AddLog("Press Escape Key for exit of 'Enviromet Options'", TipodeLog.Warning);
                }
            }
        } else {
            if (helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo == this) {
                ComprobarRotacionObject(false);
                helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = this;                
            }
        }
    }    

    /// <summary>
    /// Returns the gizmos for the edge's two vertices; if both indices belong to one gizmo, it
    /// appears once. Passing true to DameVerticeGizmo also detaches each found index from its
    /// gizmo.
    /// </summary>
    internal List<VerticeGizmoPTW> VerticesEdge(pb_Edge Edge) {
        List<VerticeGizmoPTW> resultado = new List<VerticeGizmoPTW>();

        VerticeGizmoPTW Anterior = DameVerticeGizmo(Edge.x, true);
        if (Anterior != null) {
            resultado.AddIfnoExist(Anterior);
        }
        Anterior = DameVerticeGizmo(Edge.y, true);
        if (Anterior != null) {
            resultado.AddIfnoExist(Anterior);
        }
        return resultado;
    }

    /// <summary>
    /// An even numero selects edge.x and an odd one selects edge.y, and superadoVerticeFinal is
    /// true from 2 upward. For example, 3 gives edge.y with the flag true. numero must not be
    /// negative, because a negative remainder would index outside the two-element array.
    /// </summary>
    internal Vector3 PosicionVertice(pb_Edge edge, int numero,out bool superadoVerticeFinal,out int VerticeNumeroSeleccionado) {
        Vector3[] vertices = m_Mesh.VerticesInWorldSpace(new int[] { edge.x, edge.y });
        superadoVerticeFinal = (numero >= 2) ? true : false;
        VerticeNumeroSeleccionado = numero % 2;
        return vertices[VerticeNumeroSeleccionado];
    }

    /// <summary>
    /// Collects the distinct gizmos for the face's distinct vertex indices, and detaches each found
    /// index from its gizmo as a side effect.
    /// </summary>
    internal List<VerticeGizmoPTW> VerticesCara(pb_Face face) {
        List<VerticeGizmoPTW> resultado = new List<VerticeGizmoPTW>();

        int[] DistinctIndices = face.distinctIndices;
        int Count = DistinctIndices.Length;
        for (int i = 0; i < Count; i++) {
            VerticeGizmoPTW Anterior = DameVerticeGizmo(DistinctIndices[i], true);
            if (Anterior != null) {
                resultado.AddIfnoExist(Anterior);
            }
        }
        return resultado;
    }

    /// <summary>
    /// Deselects every gizmo found for the face; the lookup also detaches those indices from their
    /// gizmos.
    /// </summary>
    internal void DeseleccionarVerticesdelaCara(pb_Face face) {
        List<VerticeGizmoPTW> ResultadoVertices = VerticesCara(face);
        int count = ResultadoVertices.Count;
        for (int i = 0; i < count; i++) {
            ResultadoVertices[i].DesseleccionarObjeto();
        }
    }

    /// <summary>
    /// Clears faces, then edges, then vertices.
    /// </summary>
    internal void ClearAllSelected() {
        ClearSelectedCaras();
        ClearSelectedEdges();
        ClearVerticesSeleccionados();
    }

    /// <summary>
    /// Copies EnabledToModify onto the toggle of this object's tree view item, when that item
    /// exists.
    /// </summary>
    internal void UpdateLayers() {
        if (TreeViewAssetMeshData != null) {
            TreeViewAssetMeshData.TreeViewItem.GetComponent<Treeview_AssetsMeshItemController>().EnabledToModify.isOn = EnabledToModify;
        }
    }
   
    /// <summary>
    /// Performs a linear search and returns the first gizmo that holds the real vertex index, or
    /// null if none does. When the flag is true, the index is removed from that gizmo before it is
    /// returned.
    /// </summary>
    public VerticeGizmoPTW DameVerticeGizmo(int verticereal, bool DesAsociarVerticedellaListaIndex) {
        int VerticesGizmocount = VerticesGizmo.Count;
        for (int i = 0; i < VerticesGizmocount; i++) {
            if (VerticesGizmo[i].ContieneElVerciteReal(verticereal)) {
                if (DesAsociarVerticedellaListaIndex) {
                    VerticesGizmo[i].DesasociarVerticedeIndex(verticereal);
                }
                return VerticesGizmo[i];
            }
        }
        return null;
    }

    internal void DragEndVertices() {
    }

    /// <summary>
    /// A gizmo can hold several real vertex indices, so every index of every selected gizmo is
    /// gathered once before the split. Collisions are refreshed afterwards. Nothing happens when no
    /// vertex is selected.
    /// </summary>
    internal void SplitSelectedVertex() {
        if (VerticesSeleccionados.Count > 0) {
            List<int> indices = new List<int>();
            int VerticesSeleccionadosCount = VerticesSeleccionados.Count;
            for (int i = 0; i < VerticesSeleccionadosCount; i++) {
                int[] vi = VerticesSeleccionados[i].Indexs();
                int Rcount = vi.Length;
                for (int j = 0; j < Rcount; j++) {
                    indices.AddIfnoExist(vi[j]);
                }
            }

            pbVertexOps.SplitVertices(m_Mesh, indices);
            RefreshAll(true, RefreshMask.Collisions, true, false);
        }
    }
    /// <summary>
    /// Records an undo and merges the distinct indices of the selected gizmos. On success, it welds
    /// the whole mesh at a distance of 0.001, logs the result with the count of unchanged indices,
    /// clears the selection on every object and rebuilds.
    /// </summary>
    internal void MergeSelectedVertex() {
        RegitrarUndo(TipoUndoMesh.Completo);
        if (VerticesSeleccionados.Count == 0) { return; }
        List<int> indices = new List<int>();
        int VerticesSeleccionadosCount = VerticesSeleccionados.Count;
        for (int i = 0; i < VerticesSeleccionadosCount; i++) {
            int[] vi = VerticesSeleccionados[i].Indexs();
            int Rcount = vi.Length;
            for (int j = 0; j < Rcount; j++) {
                indices.AddIfnoExist(vi[j]);
            }
        }
        if (pbVertexOps.MergeVertices(m_Mesh, indices.ToArray(), out int result1, false)) {

            RefreshAll(true, RefreshMask.Collisions, true, false);
            int[] indicesnocambiado;
            // The weld runs over every index of the mesh, not only the merged ones.
            pb_ActionResult Resultado = pb_WeldVertices.WeldVertices(m_Mesh, m_Mesh.Indices(), .001f, out indicesnocambiado);
            MeshPTW.VerticesSoldados = true;
            helperPTW.CintaMain_MeshEditor.AddLog(Resultado.notification + " " + indicesnocambiado.Length);
            VerticesSeleccionados.Clear();
            helperPTW.CintaMain_MeshEditor.DesseleccionarTodoslosObjetos();
            RefreshNew(true);
        }
    }

    /// <summary>
    /// Runs only for meshes not built from a shape. Unlike split and merge, the indices are passed
    /// without removing duplicates, and they are welded at a distance of 0.001.
    /// </summary>
    public void WeldSelectedVertex() {
        if (!MeshPTW.FromShape) {
            RegitrarUndo(TipoUndoMesh.Completo);
            if (VerticesSeleccionados.Count == 0) { return; }
            List<int> indices = new List<int>();
            int VerticesSeleccionadosCount = VerticesSeleccionados.Count;
            for (int i = 0; i < VerticesSeleccionadosCount; i++) {
                int[] vi = VerticesSeleccionados[i].Indexs();
                int Rcount = vi.Length;
                for (int j = 0; j < Rcount; j++) {
                    indices.Add(vi[j]);
                }
            }

            int[] indicesnocambiado;
            pb_ActionResult Resultado = pb_WeldVertices.WeldVertices(m_Mesh, indices.ToArray(), .001f, out indicesnocambiado);
            MeshPTW.VerticesSoldados = true;
            helperPTW.CintaMain_MeshEditor.AddLog(Resultado.notification + " " + indicesnocambiado.Length);
            RefreshAll(true, RefreshMask.Collisions, true, false);
        }
    }

    internal void VerticesVisibles(bool valor) {
        int VerticesGizmoCount = VerticesGizmo.Count;
        for (int i = 0; i < VerticesGizmoCount; i++) {
            VerticesGizmo[i].Visible = valor;
        }
    }
    /// <summary>
    /// Non-folders only repair a zero X scale to one and return. Folders store the gizmo's starting
    /// position, move their vertex gizmos under the hidden pivot and put Objeto under
    /// VerticesPivot, so transforming the pivot carries the object with it.
    /// </summary>
    internal void ColocarVerticesEnVerticesPivot(Vector3 GizmoPosition) {
        if (!EsCarpeta) {
            if (ObjectOffset.transform.localScale.x == 0) {
                ObjectOffset.transform.localScale = Vector3.one;
            }
            return;
        }
        GizmoPositionInicial = GizmoPosition;
        int VerticesGizmocount = VerticesGizmo.Count;
        for (int i = 0; i < VerticesGizmocount; i++) {
            VerticesGizmo[i].transform.SetParent(VerticesPivot_Oculto.transform);
        }
        Objeto.transform.SetParent(VerticesPivot.transform);
    }
    /// <summary>
    /// Writes each gizmo's transform into the mesh data first, then rebuilds the mesh once at the
    /// end.
    /// </summary>
    public void UpdateMeshFromVerticesGizmo() {
        int VerticesGizmoCount = VerticesGizmo.Count;
        for (int i = 0; i < VerticesGizmoCount; i++) {
            UpdateVerticeFromTransformada(VerticesGizmo[i]);
        }
        RefreshMayaFromData();
    }

    /// <summary>
    /// Hides the selected-face overlay during the drag, forwards the start to the asset, stores the
    /// pivot baseline and prepares the gravity step.
    /// </summary>
    public virtual void DragStart() {
        if (MeshfilterCarasSeleccionadas != null) {
            MeshfilterCarasSeleccionadas.gameObject.SetActive(false);
        }
        if (AssetMesh.Asset != null) {
            AssetMesh.Asset.DragStart();
        }
        UpdateVerticePivot0();
        BeforeUpdateGravity();
    }

    public virtual void DragTranslationStart() {

        // Transparent meshes have their original colliders switched back on for the translation.
        if (MallaTransparente) {
            int CollidersOriginalesCount = CollidersOriginales.Count;
            for (int i = 0; i < CollidersOriginalesCount; i++) {
                CollidersOriginales[i].enabled = true;
            }
        }
        UpdateVerticePivot0();
    }
    /// <summary>
    /// Forwards the update to the asset, then moves the vertex pivot to follow it.
    /// </summary>
    internal virtual void DragTranslationUpdate() {
        if (AssetMesh.Asset != null) {
            AssetMesh.Asset.DragTranslationUpdate();
        }
        UpdateVerticePivot();
    }

    public virtual void DragTranslationEnd() {
        UpdateVerticePivot();
        if (Asset != null) {
            Asset.DragTranslationEnd();
        }
    }
    /// <summary>
    /// Marks the mesh dirty and rebuilds the selected-face mesh when faces are selected, replacing
    /// the overlay that was hidden at drag start.
    /// </summary>
    public virtual void DragEnd() {
        if (CarasSeleccionadas != null && CarasSeleccionadas.Count > 0) {
            MeshPTW.dirty = true;
            MakeSelectedMesh(CarasSeleccionadas);
        }
    }
    /// <summary>
    /// A global rotation turns the stored transform around the gizmo by the change from the old
    /// rotation to the new one. A local rotation applies the new rotation around the gizmo instead.
    /// The properties form is refreshed when property tab 0 is selected.
    /// </summary>
    internal void DragRotation_AntesdeRotarObjetos(Quaternion antiguaRotacion, Quaternion nuevaRotacion, Vector3 positionGizmo, Vector3 RotationAxis, float Rotationangle, bool LocalRotation) {
        if(!LocalRotation)PositionTransformada.RotateAroundPivotFromGlobalGizmo(positionGizmo, antiguaRotacion, nuevaRotacion);
        else PositionTransformada.RotateAroundPivot(positionGizmo, nuevaRotacion, LocalRotation);
        if (helperPTW.CintaMain_MeshEditor.FormularioPropiedadesController.TipoPropiedadSeleccionada == 0) {
            helperPTW.CintaMain_MeshEditor.FormularioPropiedadesController.FormularioActivo.ToForm();
        }
    }
    /// <summary>
    /// Passes the active gizmo position to the asset as the rotation pivot before storing the pivot
    /// baseline.
    /// </summary>
    public void DragRotationStart() {
        AssetMesh.Asset.DragRotationStart(helperPTW.CintaMain_MeshEditor.ActiveGizmoPosition);
        UpdateVerticePivot0();
    }
    internal void DragRotationUpdate(Vector3 PivotRotacionPosition) {
        if (AssetMesh.Asset != null){
            AssetMesh.Asset.DragRotationUpdate( PivotRotacionPosition);
        }

        if (helperPTW.EditandoMeshMaker) {
            UpdateVerticePivot();
        }
    }
    /// <summary>
    /// The vertex pivot is updated only while editing in MeshMaker.
    /// </summary>
    internal void DragRotationEnd(RefreshMask RefreshMask, bool ReestablecerDimBox) {
        if (Asset != null) {
            AssetMesh.Asset.DragRotationEnd();

        }

        if (helperPTW.EditandoMeshMaker) {
            UpdateVerticePivot();
        }
    }

    /// <summary>
    /// Stores the pivot baseline and the object's world position at the start of scaling, then
    /// informs the asset.
    /// </summary>
    internal void DragScale_Start() {
        UpdateVerticePivot0();
        PosicionDragScale0 = Objetotransform.position;
        if(AssetMesh.Asset != null) {
            Asset.DragScaleStart();
        }        
    }

    /// <summary>
    /// Forwards the update to the asset, then moves the vertex pivot to follow it.
    /// </summary>
    internal void DragScale_Update() {
        if (AssetMesh.Asset != null) {
            AssetMesh.Asset.DragScaleUpdate();
        }
        UpdateVerticePivot();
    }
}
