/*
 * Handles the controller's work once an edit finishes: ending drags, placing objects on the
 * ground, connecting and selecting mesh elements, animated alignment, undo snapshots and cloning.
 * VerticesPivot is the live pivot and VerticePivot0 is its saved pose; UpdateVerticePivot0 stores
 * the pose and UpdateVerticePivot puts it back, so a pivot change only lasts if it is stored
 * first. Vertex edits are written into AssetMesh.MeshPTWData.VerticesMalla, and
 * RefreshMayaFromData pushes that array into the ProBuilder mesh or the plain MeshFilter. For
 * undo, MakeShotState captures selection, transforms and paths into DrawPoligonPTW_ControllerData,
 * and MakeUndo applies them back with HaciendoUndo set. Cloning clears ClonadosData, fills it
 * through CloneINT and then runs the post-clone pass over every recorded entry.
 */
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using System;
using System.Collections.Generic;
using System.Linq;
using EnhancedUI.EnhancedScroller;
using LuxWater;
using UnityEngine;
using UnityEngine.SpatialTracking;
using UnityEngine.UI;
using UnityEngine.Events;
using Random = UnityEngine.Random;
using static helperPTW;

public partial class DrawPoligonPTW_Controller : MonoBehaviour{

    /// <summary>
    /// Ends a drag-scale: the pivot goes back under this controller, the asset is told the drag
    /// ended, and the pivot is reset to the pose saved in VerticePivot0.
    /// </summary>
    internal void DragScale_End(RefreshMask RefreshMask,bool ReestablecerDimBox){
        // SetParent with one argument keeps the world pose; UpdateVerticePivot below overwrites
        // position and rotation from the saved pose anyway.
        VerticesPivot.transform.SetParent(this.gameObject.transform);
        Vector3 Offset = Objetotransform.position - PosicionDragScale0;
        if (Asset != null) {
            Asset.DragScaleEnd();
        }

        UpdateVerticePivot();
    }

    /// <summary>
    /// Selects every world-space vertex whose height is within 0.05 of theCenterUp. Example: with
    /// theCenterUp 2.0, a vertex at y 2.03 is selected and one at y 2.06 is not.
    /// </summary>
    internal void SeleccionarVerticesSuperiores(){
        if (this.m_Mesh == null) {
            return;
        }

        var vertices = pb_Object_Utility.VerticesInWorldSpace(this.m_Mesh);
        for (var i = 0; i < vertices.Length; i++) {
            if (Math.Abs(vertices[i].y - this.theCenterUp) < 0.05) {
                this.SeleccionarVertice(vertices[i]);
            }
        }
    }

    /// <summary>
    /// Stores the live pivot pose as the one UpdateVerticePivot returns to. Callers run this after
    /// a pivot move they want to keep, as EndDragObjetoEntero, PostCrearPrimitiva, AlingToAsync and
    /// MakeUndo do.
    /// </summary>
    public void UpdateVerticePivot0() {

        VerticePivot0.position = VerticesPivot.position;
        VerticePivot0.rotation = VerticesPivot.rotation;


    }

    /// <summary>
    /// Reverse of UpdateVerticePivot0: puts the pivot back to the stored pose and, while the mesh
    /// maker is editing, redraws the default path so it follows the pivot.
    /// </summary>
    public void UpdateVerticePivot() {
        VerticesPivot.position = VerticePivot0.position;
        VerticesPivot.rotation = VerticePivot0.rotation;
        if (helperPTW.EditandoMeshMaker) {
            DrawDefaultPath(true);
        }
    }

    /// <summary>
    /// Only for folders is the pivot moved to the gizmo position and stored as the new saved pose.
    /// The asset is notified whether or not this is a folder.
    /// </summary>
    internal void EndDragObjetoEntero(RefreshMask RefreshMask,bool ReestablecerDimBox,Vector3 PosicionGizmo){
        if (EsCarpeta) {
            VerticesPivot.transform.position= PosicionGizmo;
            UpdateVerticePivot0();
        }
        if (AssetMesh.Asset!=null) {

            AssetMesh.Asset.EndDragPosition();
        }
    }

    /// <summary>
    /// Passes the colour down to every child controller in ObjetosController; the recursion stops
    /// at controllers with no children.
    /// </summary>
    internal void SetVertexMeshColors(Color ColorVertices) {
        int nDrawPoligon = this.ObjetosController.Count;
        for (int iDrawPoligon = 0; iDrawPoligon < nDrawPoligon; iDrawPoligon++) {
            this.ObjetosController[iDrawPoligon].SetVertexMeshColors(ColorVertices);
        }
    }

    /// <summary>
    /// Moves the object's world offset off Objeto and onto the pivot, so the mesh data ends up
    /// relative to the origin. Example: with Objeto at (3,0,5), Objeto is moved to zero and the
    /// pivot and ObjectOffset are placed at (3,0,5).
    /// </summary>
    internal void PostCrearPrimitiva(RefreshMask RefreshMask){
        //Desplazamos el objeto a la posicion en la que esta 

        int nVerticesGizmo = VerticesGizmo.Count;
        Vector3 Desplazamiento = Objeto.transform.position;
        Objeto.transform.position = Vector3.zero;
        VerticesPivot.transform.position = Desplazamiento;
        
        for (int iVerticesGizmo = 0; iVerticesGizmo < nVerticesGizmo; iVerticesGizmo++) {
            VerticesGizmo[iVerticesGizmo].transform.SetParent(NewGameObjectPivot.transform);
            // The one-argument overload passes LocalPosition false, so each gizmo's world position
            // is written into the vertex data before its rotation and scale are reset.
            this.UpdateVerticeFromTransformada(VerticesGizmo[iVerticesGizmo]);
            VerticesGizmo[iVerticesGizmo].transform.rotation=Quaternion.identity;
            VerticesGizmo[iVerticesGizmo].transform.localScale=Vector3.one;
            VerticesGizmo[iVerticesGizmo].Visible = false;
        }

        Objeto.transform.SetParent(NewGameObjectPivot.transform);
        Objeto.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        Objeto.transform.localScale = Vector3.one;

        // The pivot is reapplied after the refresh and only then stored with UpdateVerticePivot0,
        // so the saved pose is the final one.
        RefreshAll(true, RefreshMask, true, false);
        
        this.VerticesPivot.transform.position=Desplazamiento;
        this.ObjectOffset.transform.position=Desplazamiento;
        VerticesPivot.transform.localScale = Vector3.one;
        VerticesPivot.transform.rotation = Quaternion.identity;
        this.UpdateVerticePivot0(); 
        Update_DrawWireFrameAndVertex(false);
    }

    public void BeforeUpdateGravity() {
        bool Gravity = helperPTW.CintaMain_MeshEditor.Gravity;

    }

    /// <summary>
    /// Places the object on the ground and, if asked, tilts it toward the ground normal, then
    /// repeats the same pass for each child asset. kSoftnessRotation is the Lerp factor: 0 keeps
    /// the current tilt, 1 aligns fully, and 0.2 moves a fifth of the way on each call. Returns at
    /// once when DesatadoElementoEditable is set.
    /// </summary>
    internal void UpdateGravity(bool UpdateRotation, float kSoftnessRotation) {
        if (DesatadoElementoEditable) {
            return;
        }
        RaycastHit MasCercano;
        UpdateColocandoAseet(out MasCercano);

        if (UpdateRotation) {
            Vector3 newPosition = new Vector3(
                        Objeto.transform.position.x - Pivot2CenterDelta.x,
                        MasCercano.point.y + Pivot2CenterDownDelta,
                        Objeto.transform.position.z - Pivot2CenterDelta.z);

            Quaternion QactualRotation = Objeto.transform.rotation;
            // Yaw is saved here and written back after the Lerp, so aligning to the surface only
            // changes pitch and roll. Example: an object at yaw 90 stays at yaw 90 on a slope.
            float YRotation = Objeto.transform.eulerAngles.y;

            // FromToRotation maps world up onto the hit normal; on flat ground the normal is up
            // and this gives the identity.
            Quaternion Qempuje = Quaternion.FromToRotation(Vector3.up, MasCercano.normal);
            Objeto.transform.rotation = Quaternion.Lerp(QactualRotation, Qempuje, kSoftnessRotation);
            Objeto.transform.eulerAngles = new Vector3(Objeto.transform.eulerAngles.x,YRotation,Objeto.transform.eulerAngles.z);
        }

        // A child is skipped if it is null or has no Controller; every other child runs its own
        // gravity pass with the same arguments.
        int nhijos = this.AssetMesh.Hijos.Count;
        for (int ihijo = 0; ihijo < nhijos; ihijo++) {
            AssetMesh AssetMeshHijo = this.AssetMesh.Hijos[ihijo];
            if (AssetMeshHijo!=null && AssetMeshHijo.Controller != null) {

                AssetMeshHijo.Controller.UpdateGravity(UpdateRotation, kSoftnessRotation);
            }
        }
    }

    /// <summary>
    /// Runs PegadoAlSuelo.Calcular first, then casts down from the pivot and sets the height to the
    /// hit point plus Pivot2CenterDownDelta plus 0.01. Example: a hit at y 1.0 with a delta of 0.5
    /// gives y 1.51. On a miss the point is zero, so y becomes delta plus 0.01.
    /// </summary>
    private void UpdateColocandoAseet(out RaycastHit MasCercano) {
        Objeto.transform.position = PegadoAlSuelo.Calcular(Objeto.transform.position);   

        var terrainMask = helperPTW.CintaMain_MeshEditor.InstanciarFromInventario;
        IMDraw.WireDisc3D(puntoColision(helperPTW.CamaraPrincipal_3D, null, terrainMask, out MasCercano),
            Quaternion.identity, 0.25f, IMDrawAxis.Y, Color.green);
        Objeto.transform.position =new Vector3(Objeto.transform.position.x,MasCercano.point.y+Pivot2CenterDownDelta+0.01f,Objeto.transform.position.z);
    }

    /// <summary>
    /// Objeto is deactivated during the ray cast so its own colliders cannot be hit, and it is
    /// reactivated on both return paths. The ray starts 0.1 above the pivot, points straight down,
    /// reaches 10000 units and uses terrainMask.
    /// </summary>
    public Vector3 puntoColision(Camera cam, GameObject itemObject, LayerMask terrainMask,
        out RaycastHit MasCercano) {
        Objeto.SetActive(false);
        var ray = new Ray(VerticesPivot.transform.position + Vector3.up * 0.1f, -Vector3.up);
        if (Physics.Raycast(ray, out var hit, 10000, terrainMask)) {
            //Chequeamos que no sea la lava
            if (hit.collider.gameObject != EnviromentPTW.EnviromentPTW_Controller.SueloLava) {
                Objeto.SetActive(true);
                MasCercano = hit;
                return hit.point;
            }

        }

        // Fallback point: 1.5 times Bounds.size.z along the ray when itemObject is given,
        // otherwise 1.5 units. Example: with no itemObject this is 1.5 below the ray start, or 1.4
        // below the pivot.
        float maxDistance = itemObject != null ? this.Bounds.size.z : 1;
        MasCercano = new RaycastHit();
        MasCercano.point = Vector3.zero;
        Objeto.SetActive(true);
        return ray.GetPoint(maxDistance * 1.5f);
    }

    /// <summary>
    /// With an empty selection nothing happens and no undo is recorded. Otherwise every mesh index
    /// behind every selected vertex gizmo is gathered without duplicates, and the mesh is refreshed
    /// only if ProBuilder reports the connection succeeded.
    /// </summary>
    internal void ConectSelectedVertex(){
        int nvertex = this.VerticesSeleccionados.Count;
        if (nvertex > 0) {

            this.RegitrarUndo(TipoUndoMesh.Completo);
            List<int> Indices = new List<int>();
            for (int ivertex = 0; ivertex < nvertex; ivertex++) {
                
                int[] Indexs = this.VerticesSeleccionados[ivertex].Indexs();
                int nIndexs = Indexs.Length;
                for (int iIndex = 0; iIndex < nIndexs; iIndex++) {
                    Indices.AddIfnoExist(Indexs[iIndex]);
                }
            }
            int[] resultado;

            if (pb_ConnectVertices.Connect(m_Mesh, Indices.ToArray(), out resultado)) {
               
                this.RefreshAll(false, RefreshMask.Collisions, true, false);
            }
        }
    }

    internal void UpdateVerticeFromTransformada(VerticeGizmoPTW VerticePTW){
        UpdateVerticeFromTransformada(VerticePTW, false);
    }

    /// <summary>
    /// For a real mesh vertex, the gizmo position is written into every mesh index it stands for;
    /// holding Left Alt uses VerticesDesasociadosIndex instead. For a polygon-data vertex, the
    /// world position is always used, whatever LocalPosition says.
    /// </summary>
    internal void UpdateVerticeFromTransformada(VerticeGizmoPTW VerticePTW, bool LocalPosition) {
        if (VerticePTW == null) {
            return;
        }

        if (VerticePTW.VerticeReal) {
            int[] Index = Input.GetKey(KeyCode.LeftAlt) ? VerticePTW.VerticesDesasociadosIndex.ToArray() : VerticePTW.Indexs();

            int nIndex = Index.Length;
            for (int iIndex = 0; iIndex < nIndex; iIndex++) {
                if (!LocalPosition) {
                    this.AssetMesh.MeshPTWData.VerticesMalla[Index[iIndex]] = VerticePTW.transform.position;
                }
                else {
                    this.AssetMesh.MeshPTWData.VerticesMalla[Index[iIndex]] = VerticePTW.transform.localPosition;
                }
            }
        } else {
            this.AssetMesh.PoligonDataPTW.Vertices[VerticePTW.VerticeDataIndex]= VerticePTW.transform.position;
        }
    }

    /// <summary>
    /// Marks MeshPTW dirty when it has a mesh, and rebuilds the dimension labels from the
    /// ProBuilder mesh when there is one.
    /// </summary>
    internal void GizmoModificado(){
        if (MeshPTW.Mesh() != null) {
            MeshPTW.dirty = true;
        }

        if (m_Mesh != null) {
            helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.UpdateMeshDataCotas(m_Mesh.msh, m_Mesh.transform, this.AssetMesh.IDAsset, 0);
        }
    }

    public void RefreshMayaFromData(){
        RefreshMayaFromData(Vector3.zero);
    }

    /// <summary>
    /// Pushes VerticesMalla into whichever mesh exists, after optionally shifting the stored data
    /// itself. Example: offset (0,1,0) turns a vertex at (2,0,0) into (2,1,0) in VerticesMalla, so
    /// the shift lasts. Any exception is caught and logged with the asset name, so callers never
    /// see a failure.
    /// </summary>
    public void RefreshMayaFromData(Vector3 OffsetVertices){
        try {
            if (this.AssetMesh.MeshPTWData.VerticesMalla == null) {
                return;
            }
            //Truquillo para mover los objetos a la posicion que deban por la carga del xml, dado que cuando se cargo la posicion no era correcta
            if (!OffsetVertices.EsExatamenteIgual(Vector3.zero, false, 0.001f)) {
                int nVert = this.AssetMesh.MeshPTWData.VerticesMalla.Length;
                for (int iVert = 0; iVert < nVert; iVert++) {
                    this.AssetMesh.MeshPTWData.VerticesMalla[iVert] += OffsetVertices;
                }
            }
            if (m_Mesh != null) {
                m_Mesh.SetVertices(this.AssetMesh.MeshPTWData.VerticesMalla);
                // With real-time UV painting on, the refresh uses RefreshMask.All and regenerates
                // more; otherwise only collisions are refreshed.
                if (GenerarUVpintarRealTime) {
                    this.m_Mesh.RefreshAll(RefreshMask.All, true, false, true);
                }else{
                    this.m_Mesh.RefreshAll(RefreshMask.Collisions, false, true, false);
                }
                helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.UpdateMeshDataCotas(m_Mesh.msh, m_Mesh.transform, this.AssetMesh.IDAsset, 0);
            } else if (meshFilter != null) {
                if (this.AssetMesh.MeshPTWData.VerticesMalla != null) {
                    meshFilter.mesh.vertices = this.AssetMesh.MeshPTWData.VerticesMalla;
                }

                helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.UpdateMeshDataCotas(meshFilter.mesh, meshFilter.transform, this.AssetMesh.IDAsset, 0);
            }

            Update_DrawWireFrameAndVertex(false);
        } catch (Exception) {
            DebugPTW.LogError("Pb_Object error!!!: " + this.AssetMesh.Nombre);
        }
    }

    /// <summary>
    /// Only the ProBuilder mesh's own GameObject changes layer; when m_Mesh is missing or
    /// destroyed, this does nothing.
    /// </summary>
    internal void SetLayer(int LayerID){
        if (m_Mesh){
            m_Mesh.gameObject.layer = LayerID;
        }
    }

    /// <summary>
    /// Animates the vertices found at VectorMasCercanoSeleccionado from Desde to Hasta over 1.5
    /// times AlingTiempoAnimacion. The mesh is cloned for editing first. Cancelling any tween on
    /// this GameObject stops two animations from writing the vertices at the same time.
    /// </summary>
    internal void AlingVertex(Vector3 Desde, Vector3 Hasta){
        ClonarMallaParaEdicion();
            
        
        Mesh UsarMesh = m_Mesh != null ? m_Mesh.msh : MeshRokuro;
        VetexAlingIndices = UsarMesh.DameIndices(VectorMasCercanoSeleccionado, Objeto.transform.localToWorldMatrix);
        //los vertices estan nIndices en local space y el resto, es decir el punto que queremos que se junte tb esta en local space, así que lo pasamos a local por ahora
        Desde = Objeto.transform.worldToLocalMatrix.MultiplyPoint3x4(Desde);
        Hasta = Objeto.transform.worldToLocalMatrix.MultiplyPoint3x4(Hasta);
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, UpdateAlingVertexAnimation, Desde, Hasta, AlingTiempoAnimacion * 1.5f).setEase(Aling_LeanTweenType).
                setOnComplete(FinAlingVertexAnimation);
        
    }

    /// <summary>
    /// Runs once when the tween completes: a final refresh, the transparent-mesh flag is cleared,
    /// and stacking and dimension labels are updated.
    /// </summary>
    private void FinAlingVertexAnimation() {
        this.RefreshNew(true, true);

        _mallatransparente = false;
        helperPTW.CintaMain_MeshEditor.UpdateElementosAmontonados();
        helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.Refresh();
    }

    /// <summary>
    /// One tween step: every matched index is moved to the interpolated point. For a ProBuilder
    /// mesh, its vertex list is then reloaded from msh.vertices and refreshed; MeshRokuro only has
    /// its Mesh changed.
    /// </summary>
    private void UpdateAlingVertexAnimation(Vector3 obj) {
        Mesh UsarMesh = m_Mesh != null ? m_Mesh.msh : MeshRokuro;
        UsarMesh.SetVertexValue(obj, VetexAlingIndices);
        
        if (m_Mesh != null) {

            m_Mesh.SetVertices(m_Mesh.msh.vertices);
            RefreshNew(true, true);

        }

        if (inicioAnimacion) {
            inicioAnimacion = false;
        }

        helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.Refresh(this.AssetMesh);
    }


    /// <summary>
    /// Stores the pivot pose, then tweens the asset position from where it is to that position
    /// minus Offset. Example: a position of (5,0,0) with Offset (1,0,0) ends at (4,0,0).
    /// inicioAnimacion stays true until the first step.
    /// </summary>
    internal void AlingToAsync(Vector3 Offset){
        this.OffsetAling= Offset;
        inicioAnimacion = true;
        this.UpdateVerticePivot0();
        Vector3 Desde = Asset.PositionTransformada.position;
        Vector3 Hasta = Asset.PositionTransformada.position-OffsetAling;
        LeanTween.cancel(gameObject);
        LeanTween.value(gameObject, UpdateAlingAnimation, Desde, Hasta,AlingTiempoAnimacion).setEase(Aling_LeanTweenType).
            setOnComplete(FinALingAnimation);
       
    }

    /// <summary>
    /// Puts the pivot back to the pose stored when the animation started, then refreshes stacking
    /// and labels, removes the zero path if there is an asset, and turns off gizmo drawing.
    /// </summary>
    private void FinALingAnimation() {
        //en lugar de moverse el objeto se mueve el offset
        UpdateVerticePivot();
        helperPTW.CintaMain_MeshEditor.UpdateElementosAmontonados();
        helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.Refresh();
        if(Asset != null) {
            this.Asset.EliminarPathCero();
        }
        DrawGizmosEnabled=false;
    }

    /// <summary>
    /// Each step moves the asset itself through SetPosition, so Asset must be set while the tween
    /// runs.
    /// </summary>
    private void UpdateAlingAnimation(Vector3 obj) {
        
        this.Asset.SetPosition(obj);

        if (inicioAnimacion) {
            inicioAnimacion = false;
        }

        helperPTW.CintaMain_MeshEditor.CotasVerticesPTWController.Refresh(this.AssetMesh);

    }


    /// <summary>
    /// Records a full undo, connects the selected edges and refreshes whatever the outcome. Only on
    /// success is the face selection replaced by the faces ProBuilder created, with the vertex
    /// selection rebuilt from them. The result is returned so the caller can read its status.
    /// </summary>
    internal pb_ActionResult EdgeConnectSelect() {
        this.RegitrarUndo(TipoUndoMesh.Completo);

        pb_Face[] resultado;

        pb_ActionResult pb_FaceCollapseResultpb_ActionResult = pb_ObjectExtensions.EdgesConnect(m_Mesh,this.EdgesSeleccionados, out resultado);

        this.RefreshAll(false, RefreshMask.Collisions, true, false);

        if (pb_FaceCollapseResultpb_ActionResult.status == Status.Success) {
            ClearSelectedCaras(false);
            int nresultado = resultado.Length;
            for (int iresultado = 0; iresultado < nresultado; iresultado++) {
                AddorRemoveCaraSelection(resultado[iresultado], false, false,false,false);
            }

            this.SelectVerticesDeCarasSeleccionadas();
            helperPTW.CintaMain_MeshEditor.SeleccionarVertices();
        }

        return pb_FaceCollapseResultpb_ActionResult; ;
    }

    /// <summary>
    /// Uses only the first selected face. It is passed first with every flag false and then with
    /// the second argument true, where FaceRingSelect sets the third instead. The undo record and
    /// the vertex refresh happen even with no face selected.
    /// </summary>
    internal void FaceLoopSelect(){
        this.RegitrarUndo(TipoUndoMesh.Completo);
        if (this.CarasSeleccionadas.Count>0) {
            pb_Face Cara = this.CarasSeleccionadas[0];
            this.AddorRemoveCaraSelection(Cara, false, false, false, false);
            this.AddorRemoveCaraSelection(Cara, true, false,false,false);
        }
        this.SelectVerticesDeCarasSeleccionadas();
    }

    internal void FaceRingSelect() {
        this.RegitrarUndo(TipoUndoMesh.Completo);
        if (this.CarasSeleccionadas.Count > 0) {
            pb_Face Cara = this.CarasSeleccionadas[0];
            this.AddorRemoveCaraSelection(Cara, false, false, false, false);
            this.AddorRemoveCaraSelection(Cara, false, true, false, false);
            this.SelectVerticesDeCarasSeleccionadas();
        }
    }

    /// <summary>
    /// A null loop keeps the current edge selection and logs that nothing was selected. Otherwise
    /// the selection is replaced by the loop edges, and the logged number is the count of those
    /// edges.
    /// </summary>
    internal void EdgeLoopSelect(){
        this.RegitrarUndo(TipoUndoMesh.Completo);
        pb_Edge[]edgeloop= pb_ObjectExtensions.GetEdgeLoop(m_Mesh, this.EdgesSeleccionados.ToArray());
        if (edgeloop !=null) {
            ClearSelectedEdges(false);
            int nedgeloop = edgeloop.Length;
            for (int iedgeloop = 0; iedgeloop < nedgeloop; iedgeloop++) {
                AddorRemoveEdge(edgeloop[iedgeloop]);
            }
            helperPTW.CintaMain_MeshEditor.AddLog("Selected " + nedgeloop + " vertexs");
            
            this.SelectVerticesEdgesSeleccionados();

        } else {
            helperPTW.CintaMain_MeshEditor.AddLog("Nothing Selected");
        }
    }
    /// <summary>
    /// Sets DrawOverBool, then colours either the wireframe alone or both wireframe and vertices
    /// with the same colour.
    /// </summary>
    internal void DrawOver(Color Color,bool SoloWireframe){
        this.DrawOverBool = true;
        if (SoloWireframe) {
            this.SetwireframeMeshColors(Color);
        } else {
            this.DrawWireFrameAndVertexSetALLColors(Color, Color);
        }
    }


    /// <summary>
    /// Subdivides the selected faces and refreshes only if ProBuilder reports success.
    /// </summary>
    internal void CarasSeleccionadasSubdivide() {
        int nCarasSeleccionadas = CarasSeleccionadas.Count;

        pb_Face[] OutPut;
        pb_ActionResult pb_ActionResult = pb_Subdivide.Subdivide(m_Mesh, this.CarasSeleccionadas, out OutPut);
        if (pb_ActionResult.status == Status.Success) {
            this.RefreshAll(true, RefreshMask.Collisions, true, false);

        }
    }

    /// <summary>
    /// Same flow as EdgeLoopSelect, using GetEdgeRing in place of GetEdgeLoop.
    /// </summary>
    internal void EdgeRingSelect(){
        this.RegitrarUndo(TipoUndoMesh.Completo);
        pb_Edge[] edgering = pb_ObjectExtensions.GetEdgeRing(m_Mesh, this.EdgesSeleccionados.ToArray());
        if (edgering!=null) {
            ClearSelectedEdges(false);
            int nedgering = edgering.Length;
            for (int iedgering = 0; iedgering < nedgering; iedgering++) {
                AddorRemoveEdge(edgering[iedgering]);
            }
            helperPTW.CintaMain_MeshEditor.AddLog("Selected " + nedgering + " vertexs");
            this.SelectVerticesEdgesSeleccionados();

        } else {
            helperPTW.CintaMain_MeshEditor.AddLog("Nothing Selected");
        }
    }

    /// <summary>
    /// Fills the snapshot that MakeUndo reads back. Faces are stored in their FacePTW form, and
    /// edge and vertex lists are stored as ListExtensions.Clone copies. Transforms are stored as
    /// TransformPTW values, and paths as XML.
    /// </summary>
    internal void MakeShotState(DrawPoligonPTW_ControllerData drawPoligonPTW_ControllerData){

        drawPoligonPTW_ControllerData.CarasSeleccionadas = this.m_Mesh.FacetoFacePTW(this.CarasSeleccionadas.ToArray()).ToArray();
        drawPoligonPTW_ControllerData.EdgesSeleccionados = ListExtensions.Clone(EdgesSeleccionados);
        drawPoligonPTW_ControllerData.VerticesSeleccionados = ListExtensions.Clone(VerticesSeleccionados);
        drawPoligonPTW_ControllerData.VerticesaDibujar = ListExtensions.Clone(VerticesaDibujar);

        //las tranformadas
        drawPoligonPTW_ControllerData.ObjetoT = new TransformPTW(this.Objeto.transform);
        drawPoligonPTW_ControllerData.NewGameObjectPivotT = new TransformPTW(this.NewGameObjectPivot.transform);

        drawPoligonPTW_ControllerData.VerticesPivotT = new TransformPTW(this.VerticesPivot);
        drawPoligonPTW_ControllerData.ObjectOffsetT = new TransformPTW(this.ObjectOffset);
        // RotacionObject is captured only for loaded files below version 1, the same condition
        // MakeUndo checks before restoring it.
        if (CintaMain_MeshEditor.VersionFicheroXMLCargado<1) {
            drawPoligonPTW_ControllerData.RotacionObjectT = new TransformPTW(this.RotacionObject);
        }

        drawPoligonPTW_ControllerData.PathsXML = Asset.Paths.ToXML();
        // PathCero is created when missing so that ToXML below always has an object to serialise.
        if (Asset.PathCero == null) {
            Asset.PathCeroCrear();//SE SUPONE QUE NO TENDRIA QUE SALTAR
        }
        drawPoligonPTW_ControllerData.PathCero = Asset.PathCero.ToXML();

    }

    /// <summary>
    /// Clears the selection, converts the stored faces back against the current mesh and restores
    /// the vertex list. VerticesSeleccionadosGameObjects is rebuilt in the same order. Vertices are
    /// taken from faces or edges only when those lists are not empty.
    /// </summary>
    internal void Undo_SeleccionVertices(UndoMesh UndoMesh){
        ClearAllSelected();
        CarasSeleccionadas = m_Mesh.FacePTWtoFace(UndoMesh.DrawPoligonPTW_ControllerData.CarasSeleccionadas);

        VerticesSeleccionados = ListExtensions.Clone(UndoMesh.DrawPoligonPTW_ControllerData.VerticesSeleccionados);
        VerticesSeleccionadosGameObjects.Clear();
        int nVertices = VerticesSeleccionados.Count;
        for (int iVertices = 0; iVertices < nVertices; iVertices++) {
            VerticesSeleccionadosGameObjects.Add(VerticesSeleccionados[iVertices].gameObject);
        }

        if (CarasSeleccionadas.Count!=0) {
            SelectVerticesDeCarasSeleccionadas();
        }
        if (EdgesSeleccionados.Count != 0) {

            this.SelectVerticesEdgesSeleccionados();
        }
    }

    /// <summary>
    /// Restores the real-time UV flag. The mesh is rebuilt from the stored MeshPTW only when the
    /// snapshot came from a ProBuilder object, but the wireframe is redrawn in every case.
    /// </summary>
    internal void Undo_Mesh(UndoMesh UndoMesh) {
        UndoMeshData UndoMeshData = UndoMesh.UndoMeshData;
        GenerarUVpintarRealTime = UndoMesh.GenerarUVpintarRealTime;

        if (UndoMeshData.esPBObject) {
            this.FromMesh(UndoMesh.MeshPTW);
            
            RefreshNew(true);
        }

        this.Update_DrawWireFrameAndVertex(false);
    }
    /// <summary>
    /// HaciendoUndo is true only while a snapshot is being applied. Transformada restores
    /// transforms, paths, pivot and selection. Completo restores the same and the mesh too, then
    /// pushes the vertex data into the mesh. Any other kind only toggles the flag.
    /// </summary>
    internal void MakeUndo(UndoMesh UndoMesh1){


        HaciendoUndo = true;
        switch (UndoMesh1.TipoUndoMesh) {
            case TipoUndoMesh.Transformada:
                UndoMesh1.DrawPoligonPTW_ControllerData.ObjetoT.ToTransform(this.Objeto.transform);
                UndoMesh1.DrawPoligonPTW_ControllerData.NewGameObjectPivotT.ToTransform(this.NewGameObjectPivot.transform);

                UndoMesh1.DrawPoligonPTW_ControllerData.VerticesPivotT.ToTransform( this.VerticesPivot);
                UndoMesh1.DrawPoligonPTW_ControllerData.ObjectOffsetT.ToTransform(this.ObjectOffset);
                if (CintaMain_MeshEditor.VersionFicheroXMLCargado<1) {
                    UndoMesh1.DrawPoligonPTW_ControllerData.RotacionObjectT.ToTransform(this.RotacionObject);
                }

                this.Asset.Paths.FromXML(UndoMesh1.DrawPoligonPTW_ControllerData.PathsXML);
                // PathCero is read from its own stored PathCero snapshot. A path zero serialises as
                // an empty string, so FromXML returns false and PathCero is left as it is.
                this.Asset.PathCero.FromXML(UndoMesh1.DrawPoligonPTW_ControllerData.PathCero.ToString(), Asset);
                
                
                // Transformada writes the pivot's local position directly and stores it as the
                // saved pose; Completo sets the VerticesPivotLocalPosition member instead.
                this.VerticesPivot.localPosition = UndoMesh1.VerticesPivotLocalPosition;
                UpdateVerticePivot0();


                // Applied after ObjectOffsetT, so when present this offset replaces the one just
                // restored.
                if (!UndoMesh1.OffsetPivot.Esnulo) {
                    UndoMesh1.OffsetPivot.ToTransform(ObjectOffset);
                }

                this.Undo_SeleccionVertices(UndoMesh1);
                this.theCenter =  UndoMesh1.UndoMeshData.theCenter;
                break;

            case TipoUndoMesh.Completo:
                UndoMesh1.DrawPoligonPTW_ControllerData.ObjetoT.ToTransform(this.Objeto.transform);
                UndoMesh1.DrawPoligonPTW_ControllerData.NewGameObjectPivotT.ToTransform(this.NewGameObjectPivot.transform);

                UndoMesh1.DrawPoligonPTW_ControllerData.VerticesPivotT.ToTransform(this.VerticesPivot);
                UndoMesh1.DrawPoligonPTW_ControllerData.ObjectOffsetT.ToTransform(this.ObjectOffset);

                if (CintaMain_MeshEditor.VersionFicheroXMLCargado<1) {
                    UndoMesh1.DrawPoligonPTW_ControllerData.RotacionObjectT.ToTransform(this.RotacionObject);
                }
                this.Asset.Paths.FromXML(UndoMesh1.DrawPoligonPTW_ControllerData.PathsXML);
                this.Asset.PathCero.FromXML(UndoMesh1.DrawPoligonPTW_ControllerData.PathCero.ToString(), Asset);
                
                this.VerticesPivotLocalPosition = UndoMesh1.VerticesPivotLocalPosition;

                if (!UndoMesh1.OffsetPivot.Esnulo) {
                    UndoMesh1.OffsetPivot.ToTransform(ObjectOffset);
                }

                // The mesh is restored before the selection so that stored faces are converted
                // against the restored mesh. The final RefreshMayaFromData then pushes the vertex
                // data into it.
                this.Undo_Mesh(UndoMesh1);
                this.Undo_SeleccionVertices(UndoMesh1);
                this.theCenter = UndoMesh1.UndoMeshData.theCenter;
                this.RefreshMayaFromData();
                break;

        }

        HaciendoUndo = false;

    }

    /// <summary>
    /// Snaps every selected vertex gizmo, then refreshes once for the whole batch.
    /// </summary>
    internal void SnapVertex(){
        int nvert = this.VerticesGizmo.Count;
        for (int iVert = 0; iVert < nvert; iVert++) {
            if (this.VerticesGizmo[iVert].Seleccionado) {
                this.VerticesGizmo[iVert].SnapVertex();
            }
        }
        RefreshNew();
    }

    /// <summary>
    /// Passes the call straight to m_Mesh.DameCaraConEdge; CaraNumero and both out values are
    /// handled there.
    /// </summary>
    internal pb_Face DamaFacequeContengaEdge(pb_Edge edge, int CaraNumero, out bool SuperadaUltimaCara, out int CaraNumeroSeleccionada) {
        return m_Mesh.DameCaraConEdge(edge, CaraNumero, out SuperadaUltimaCara, out CaraNumeroSeleccionada);
    }

    /// <summary>
    /// Builds a new AssetMesh for the cloned controller from the given source, or from this
    /// controller's own AssetMesh when null. The asset clone records what it copies into
    /// ClonadosData. On an exception the error is logged and a partly built or null result is
    /// returned. helperPTW.Clonando is reset on every path.
    /// </summary>
    internal AssetMesh CrearAssetMeshFromClone(DrawPoligonPTW_Controller DrawPoligonPTW_ActivoClone, AssetMesh AssetMesh) {
        AssetMesh NuevoAssetMesh = null;
        //creamos un assetmesh de los nuevos datos que se han clonado
        

        try {
            if (AssetMesh == null) {
                AssetMesh = this.AssetMesh;
            }
            NuevoAssetMesh = new AssetMesh(AssetMesh, helperPTW.CintaMain_MeshEditor.MaterialesyShaders);
            NuevoAssetMesh.Asset = AssetMesh.Asset.Clone(NuevoAssetMesh,true, ref ClonadosData);
            
            // The clone's asset is linked to the BasixObject on the cloned controller's object,
            // not on the source.
            NuevoAssetMesh.Asset.BasixObject = DrawPoligonPTW_ActivoClone.ObjetoEnteroTransform.GetComponent<BasixObject>();
            NuevoAssetMesh.PoligonoExtrude = true;

            NuevoAssetMesh.AssetDB = AssetMesh.AssetDB;
            NuevoAssetMesh.XMLAssetDB = AssetMesh.XMLAssetDB;
            //Inicializamos los datos del editor con los de nstro asset mesh
            DrawPoligonPTW_ActivoClone.Init(helperPTW.CintaMain_MeshEditor, NuevoAssetMesh);
            NuevoAssetMesh.Nombre = AssetMesh.Nombre;
            NuevoAssetMesh.EsCarpeta_OLD = AssetMesh.EsCarpeta_OLD;
            NuevoAssetMesh.PropiedadesAssetMesh = AssetMesh.PropiedadesAssetMesh.Clone();

            if (DrawPoligonPTW_ActivoClone.esPBObject) {
                DrawPoligonPTW_ActivoClone.MeshPTW.MeshInit(DrawPoligonPTW_ActivoClone.m_Mesh);
            }

            // Creandose is cleared only after every copy step has succeeded; an exception skips
            // it.
            NuevoAssetMesh.Asset.Creandose = false;
        } catch (System.Exception ex) {
            helperPTW.CintaMain_MeshEditor.AddLog("Error in Clone: " + ex.Message);
        }

        helperPTW.Clonando = false;
        return NuevoAssetMesh;
    }


    internal void FinCargaEscena(){
        if (Asset!=null) {
            Asset.FinCargaEscena();
        }
    }

    internal DrawPoligonPTW_Controller Clone(bool AsociarPadre) {
        return Clone(AsociarPadre, this.AssetMesh);
    }

    /// <summary>
    /// ClonadosData is cleared first so entries from an earlier clone are not post-processed again.
    /// The post-clone pass runs once, after the whole CloneINT tree has finished.
    /// </summary>
    internal DrawPoligonPTW_Controller Clone(bool AsociarPadre, AssetMesh AssetmeshPadre){
        ClonadosData.Clear();
        DrawPoligonPTW_Controller DrawPoligonPTW_ActivoClone = this.CloneINT(AsociarPadre, null, null, AssetmeshPadre,false,null);
        ProcesarBasixClonados();
        return DrawPoligonPTW_ActivoClone;
    }

    /// <summary>
    /// Each entry is dispatched by type: Path and Asset entries get Postclonado with the full list,
    /// while Nulo and other types are skipped.
    /// </summary>
    public void ProcesarBasixClonados() {
        //ahora cada vez que se clona un cacho de mesh lo que se hace es pedir la info de basixs que se cloanroon dentro de ese mesh y añadirlas a la lista,
        //en el momento que se cree un mesh y haya que proceder el proceso de postclonado en la lista estarian clonados en el momento en que se haya clonado esa parte, y el resto se añadira mas tarde
        int nClonados = ClonadosData.Count;
        // The count is read once before the loop, so entries added during post-processing are not
        // visited.
        for (int iClonado = 0; iClonado < nClonados; iClonado++) {
            ClonadoDataBase BasxDataClon = ClonadosData.Clonados[iClonado];
            switch (BasxDataClon.Type) {
                case ClonadoDataBase.ClonadoDataType.Nulo:
                    break;
                case ClonadoDataBase.ClonadoDataType.Path:
                    ((ClonadoDataPath)BasxDataClon).Postclonado(ClonadosData.Clonados);
                    break;
                case ClonadoDataBase.ClonadoDataType.Asset:
                    ((ClonadoDataAsset)BasxDataClon).Postclonado(ClonadosData.Clonados);
                    break;
                default:
                    break;


            }
        }
    }
}
