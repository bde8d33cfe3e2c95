/*
 * Creates, rebuilds and edits the mesh objects that DrawPoligonPTW_Controller manages. The static
 * factories instantiate the controller prefab under helperPTW.CintaMain_MeshEditor, attach a new
 * or reused AssetMesh and can generate a cube pb_Object, then register both the controller and the
 * asset with that editor's Objetos list and Escena. Face and vertex edits (split, merge, delete,
 * align, face from vertices) record a full undo snapshot first, change m_Mesh and then refresh.
 * RefreshAll pushes changes to m_Mesh and can rebuild the vertex gizmos.
 * Refresh_VerticesRealesGizmos regenerates MeshPTWData and places one pooled gizmo per
 * shared-index group. CreateShapeFromPolygon turns the drawn outline into an extruded pb_Object or
 * a RokuroPTW.Build mesh, and RecolocarTransformadadePB_Object moves the pivot by shifting the
 * transform and the vertices in opposite directions.
 */
using MoonSharp.Interpreter;
using PorralCore;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class DrawPoligonPTW_Controller : MonoBehaviour
{
    /// <summary>
    /// numvertices0 is synced to MeshPTW.vertexCount even when m_Mesh is null, but nothing else
    /// happens without m_Mesh. MeshPTW is flagged dirty and the mask and UV flags are forwarded to
    /// m_Mesh.RefreshAll. Note that the inner call takes RefreshUVtotales before RespetarUV. A
    /// selected object is then reselected as a whole, and the gizmos are rebuilt only when
    /// RefrescarVerticesRealesGizmo is true.
    /// </summary>
    public void RefreshAll(bool RefrescarVerticesRealesGizmo,RefreshMask RefreshMask= RefreshMask.Collisions,bool RespetarUV=true,bool RefreshUVtotales=false) {

        if (numvertices0 != MeshPTW.vertexCount)
        {
            numvertices0 = MeshPTW.vertexCount;
        }

        if (m_Mesh != null)
        {
            MeshPTW.dirty = true;
            m_Mesh.RefreshAll(RefreshMask, RefreshUVtotales, RespetarUV,GenerarUVpintarRealTime);

            if (Seleccionado) { SeleccionarObjetoEntero(); }
            if (RefrescarVerticesRealesGizmo) {Refresh_VerticesRealesGizmos();}
           
        }
    }

    /// <summary>
    /// Performs only a full refresh that also rebuilds the vertex gizmos.
    /// </summary>
    public void Sustraer()
    {
    

        RefreshAll(true);

    }
    /// <summary>
    /// Does nothing when no faces are selected. The undo snapshot is taken before Subdivide, so
    /// that if subdivision throws, QuitarUltimoUndo drops that snapshot and a warning is logged
    /// instead. On success the selection and the face paint groups are cleared rather than set to
    /// carasNuevas, and the mesh and wireframe are redrawn.
    /// </summary>
    public void SplitSelectedFaces()
    {
        if (CarasSeleccionadas.Count > 0)
        {
            RegitrarUndo(TipoUndoMesh.Completo);

            try
            {
                pb_ActionResult result = m_Mesh.Subdivide(CarasSeleccionadas, out pb_Face[] carasNuevas);

                helperPTW.CintaMain_MeshEditor.AddLog(result.status.ToString() + " :: " + result.notification);
                ClearSelectedCaras();
                ResetFacesPaintUV();
                RefreshNew();
                Update_DrawWireFrameAndVertex();
            }
            catch (Exception)
            {
                QuitarUltimoUndo();
                helperPTW.CintaMain_MeshEditor.AddLog("Can´t split selected face!!!", TipodeLog.Warning);
            }
        }
    }

    /// <summary>
    /// Sets elementGroup to -1 on every face of m_Mesh, and does nothing when m_Mesh is null. It
    /// runs after operations that change or replace faces.
    /// </summary>
    public void ResetFacesPaintUV()
    {


        if (m_Mesh != null)
        {
            for (int f = 0, l = m_Mesh.faceCount; f < l; f++)
                m_Mesh.faces[f].elementGroup = -1;
        }

    }

    /// <summary>
    /// Snaps the coordinate of each selected vertex on the axis chosen by keyCode to the same
    /// coordinate of Posicion and keeps the other two. For example, KeyCode.Y with Posicion (3,5,1)
    /// turns a vertex at (1,2,4) into (1,5,4). Any other key leaves the positions unchanged but
    /// still refreshes. Extruded assets move the shared vertex group in m_Mesh; otherwise the
    /// outline points in PoligonDataPTW are edited directly and no undo is recorded.
    /// </summary>
    internal void Aling_SelectedVertex(KeyCode keyCode, Vector3 Posicion)
    {
        if (AssetMesh.PoligonoExtrude)
        {
            int c = VerticesSeleccionados.Count;

            // This check guards only the undo registration. With zero selected vertices the loop
            // is skipped, but RefreshNew and the wireframe update still run.
            if (c > 0)

                RegitrarUndo(TipoUndoMesh.Completo);

            for (int a = 0; a < c; a++)
            {

                // The current position of the whole shared group is read so that the two untouched
                // axes keep their values.
                Vector3 split = m_Mesh.sharedIndicesValue(AssetMesh.MeshPTWData.sharedIndices[VerticesSeleccionados[a].VerticeDataIndex]);

                if (keyCode == KeyCode.Z) { m_Mesh.SetSharedVertexPosition(VerticesSeleccionados[a].VerticeDataIndex, new Vector3(split.x, split.y, Posicion.z)); }
                if (keyCode == KeyCode.Y) { m_Mesh.SetSharedVertexPosition(VerticesSeleccionados[a].VerticeDataIndex, new Vector3(split.x, Posicion.y, split.z)); }
                if (keyCode == KeyCode.X) { m_Mesh.SetSharedVertexPosition(VerticesSeleccionados[a].VerticeDataIndex, new Vector3(Posicion.x, split.y, split.z)); }
            }

            RefreshNew();
            Update_DrawWireFrameAndVertex(false);
        }
        else
        {

            int c = VerticesSeleccionados.Count;

            for (int a = 0; a < c; a++)
            {

                Vector3 split = AssetMesh.PoligonDataPTW.Vertices[VerticesSeleccionados[a].VerticeDataIndex];

                if (keyCode == KeyCode.Z) { AssetMesh.PoligonDataPTW.Vertices[VerticesSeleccionados[a].VerticeDataIndex] = new Vector3(split.x, split.y, Posicion.z); }
                if (keyCode == KeyCode.Y) { AssetMesh.PoligonDataPTW.Vertices[VerticesSeleccionados[a].VerticeDataIndex] = new Vector3(split.x, Posicion.y, split.z); }
                if (keyCode == KeyCode.X) { AssetMesh.PoligonDataPTW.Vertices[VerticesSeleccionados[a].VerticeDataIndex] = new Vector3(Posicion.x, split.y, split.z); }
            }

            RefreshNew();

        }
    }

    /// <summary>
    /// Compares only how many material entries the two assets have, not which materials they are.
    /// </summary>
    internal bool MismoNumerodeMateriales(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        var mycontroller = AssetMesh.MaterialesItemsData;
        var othercontroller = drawPoligonPTW_Controller.AssetMesh.MaterialesItemsData;
        return (mycontroller.Count == othercontroller.Count);
    }


    /// <summary>
    /// Two assets count as equal only when both lists have the same length and the same IDMaterial
    /// at every index. The same materials in a different order therefore count as different.
    /// </summary>
    internal bool MaterialesIguales(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {
        var mycontroller = AssetMesh.MaterialesItemsData;
        var othercontroller = drawPoligonPTW_Controller.AssetMesh.MaterialesItemsData;

        int myControllerCount = mycontroller.Count;
        if (myControllerCount != othercontroller.Count) return false;
        for (int i = 0; i < myControllerCount; i++)
        {
            if (mycontroller[i].MaterialData.IDMaterial != othercontroller[i].MaterialData.IDMaterial) return false;
        }
        return true;

    }

    /// <summary>
    /// Records an undo, merges the selected faces with pb_MergeFaces and logs a success or error
    /// message through helperPTW.Traducir, depending on whether a face came back. Unused vertices
    /// are then removed and the mesh is refreshed. Afterwards the selection holds only the returned
    /// face.
    /// </summary>
    public void MergeFacesSeleccionadas()
    {
        RegitrarUndo(TipoUndoMesh.Completo);

        var Face = pb_MergeFaces.Merge(m_Mesh, CarasSeleccionadas);
        if (Face != null)
        {
            helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Merge Faces OK"));

        }
        else
        {
            helperPTW.CintaMain_MeshEditor.AddLog(helperPTW.Traducir("Merge Faces Error"));
        }
        m_Mesh.RemoveUnusedVertices();
        ClearSelectedCaras();
        RefreshAll(true);
        CarasSeleccionadas.Add(Face);

    }

    /// <summary>
    /// Every selected face is deleted in turn with the same CrearCarasInternas flag. The selection
    /// is then cleared and the gizmos are rebuilt; RefreshAll is not called here.
    /// </summary>
    public void DeleteFacesSeleccionadas(bool CrearCarasInternas)
    {
        RegitrarUndo(TipoUndoMesh.Completo);

        for (int i = 0; i < CarasSeleccionadas.Count; i++)
        {
            DeleteFace(CarasSeleccionadas[i], CrearCarasInternas);
        }

        ClearSelectedCaras();
        Refresh_VerticesRealesGizmos();
    }

    /// <summary>
    /// Selection lists are emptied first. Each gizmo object that is not null is destroyed
    /// immediately, and any exception is swallowed so that one failure does not stop the rest. Both
    /// pools are then disposed before the gizmo list is cleared.
    /// </summary>
    public void RemoveVerticesGizmoFromObjectClone()
    {
        VerticesSeleccionados.Clear();
        VerticesSeleccionadosTotales.Clear();
        int c = VerticesGizmo.Count;
        for (int a = 0; a < c; a++)
        {
            try
            {
                if (!VerticesGizmo[a].IsNull())
                    DestroyImmediate(VerticesGizmo[a].gameObject);
            }
            catch (Exception) { }
        }
        VerticesDrawPoligon.Dispose();
        VerticesObjectoReales.Dispose();

        VerticesGizmo.Clear();
    }


    /// <summary>
    /// Both pools take their objects back, and MeshPTWData is regenerated from m_Mesh, or from
    /// MeshPTW when esRokuro_o_Boolean is set. One pooled VerticeGizmoPTW is then initialised per
    /// shared-index group f and placed at that group's shared position. On the esRokuro_o_Boolean
    /// path that position is read from MeshPTWData. Any exception is logged, and the asset name
    /// gets an "Error_" prefix, which is added again on each further failure.
    /// </summary>
    public void Refresh_VerticesRealesGizmos()
    {

        try
        {
            // m_Mesh is required even on the MeshPTW path, so without it nothing is released or
            // rebuilt.
            if (m_Mesh == null) return;
            
            VerticesDrawPoligon.ReleaseObjects(true);

            DibujandorVerticesPoligono = false;

            VerticesObjectoReales.ReleaseObjects(true);

            VerticesGizmo.Clear();

            VerticesObjectoReales.SetPadre(PadreVerticesReales);

            if (!esRokuro_o_Boolean)
                AssetMesh.MeshPTWData.FromMesh(m_Mesh, AssetMesh);
            else
                AssetMesh.MeshPTWData.FromMesh(MeshPTW);
            var c = AssetMesh.MeshPTWData.sharedIndices.Length;
            for (int f = 0; f < c; f++)
            {
                VerticeGizmoPTW vgizmo = VerticesObjectoReales.DameObjetoLibre().GetComponent<VerticeGizmoPTW>() ;
                VerticesGizmo.Add(vgizmo);
                vgizmo.Init(AssetMesh, f, true,helperPTW.CintaMain_MeshEditor,this);

                if (!esRokuro_o_Boolean)
                {
                    vgizmo.localPosicion = m_Mesh.sharedIndicesValue(AssetMesh.MeshPTWData.sharedIndices[f]);
                }
                else
                    vgizmo.localPosicion = AssetMesh.MeshPTWData.sharedIndicesValue(AssetMesh.MeshPTWData.sharedIndices[f]);
            }
        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error: " + AssetMesh.Nombre, e);
            AssetMesh.Nombre = "Error_" + AssetMesh.Nombre;

        }


    }

    /// <summary>
    /// Acts only when no pb_Object exists yet. It generates a cube of SizeCube, adopts it with
    /// fromPb_objet and moves the pivot with the button alignment. It then bakes the object's world
    /// position into every vertex and attaches PlanodeCorteController.
    /// </summary>
    public void AsociarplanodeCorte(Vector3 SizeCube)
    {
        if (m_Mesh == null)
        {

            pb_Object asociar = ProBuilder2.Common.pb_ShapeGenerator.CubeGenerator(SizeCube);
            // v is read again after the pivot move, so the offset added below is applied to the
            // re-centered vertices.
            var lOffset = asociar.msh.vertices.Length;
            var v = asociar.msh.vertices;


            asociar.SetVertices(v);
            fromPb_objet(asociar, false, true);
            AsociarPosicionRotacionyEscala();
            RecolocarTransformadadePB_Object(AlingType.button);//Quiero que la pivote se recoloque en el centro de su masa, los vertices mantienen su posición
            v = m_Mesh.vertices;
            lOffset = v.Length;
            for (int i = 0; i < lOffset; i++)
            {
                // For example, with the object at (2,0,1), a vertex at (0.5,0,0) becomes
                // (2.5,0,1).
                v[i] += Objeto.transform.position;
            }
            m_Mesh.SetVertices(v);
            m_Mesh.RefreshAll(RefreshMask.Collisions, false, true);
            Objeto.AddComponent<PlanodeCorteController>();
        }
    }

    /// <summary>
    /// Default overload: a cube of size 0.1, no vertex offset, a generated pb_Object when
    /// requested, and editable vertices.
    /// </summary>
    public static DrawPoligonPTW_Controller CrearPrimitivaVacia(bool GenerarelPB_Object=true)
    {
        return CrearPrimitivaVacia(new Vector3(0.1f, 0.1f, 0.1f), Vector3.zero,GenerarelPB_Object,true);
        
    }

    /// <summary>
    /// Returns true for the first child that is a Malla with TipoPbObject.Normal, or for a child
    /// with EsCarpetaGameObject whose own recursive check finds one at any depth. It returns false
    /// when EsCarpetaGameObject is false or when no child matches.
    /// </summary>
    private bool CarpetaConPB_objects()
    {
        if (EsCarpetaGameObject)
        {
            var c = AssetMesh.Hijos.Count;
            for (int i = 0; i < c; i++)
            {
                if (AssetMesh.Hijos[i].TipoGameObject == TipoGameObject.Malla &&
                    AssetMesh.Hijos[i].TipoPbObject == TipoPbObject.Normal)
                    return true;

                if (AssetMesh.Hijos[i].Controller.EsCarpetaGameObject)
                    if (AssetMesh.Hijos[i].Controller.CarpetaConPB_objects()) return true;
            }
            return false;
        }
        else return false;
    }

    /// <summary>
    /// Instantiates the controller prefab under RootObject, copies Font, MaterialdeCorte and
    /// FontMaterial from helperPTW.CintaMain_MeshEditor, builds a fresh Malla asset and runs Init.
    /// When GenerarelPB_Object is set, a cube of SizeCube is generated with every vertex shifted by
    /// OffsetVertices, adopted, and given a pivot with the button alignment. The controller is then
    /// added to Objetos once, the asset is added to Escena, and Creandose is cleared as the last
    /// step.
    /// </summary>
    public static DrawPoligonPTW_Controller CrearPrimitivaVacia(Vector3 SizeCube, Vector3 OffsetVertices, bool GenerarelPB_Object = true, bool CrearVerticesEditables = true)
    {
        var poligono = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.poligonoVerticesGameobjectITEM.gameObject,
            helperPTW.CintaMain_MeshEditor.RootObject.transform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);

        poligono.Font = helperPTW.CintaMain_MeshEditor.Font;
        poligono.MaterialdeCorte = helperPTW.CintaMain_MeshEditor.MaterialdeCorte;
        poligono.FontMaterial = helperPTW.CintaMain_MeshEditor.FontMaterial;

        poligono.gameObject.transform.SetPositionAndRotation(Vector3.zero,Quaternion.identity);
        AssetMesh asset = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.Malla));


        asset.Asset = new Asset
        {
            TipoGameObject = TipoGameObject.Malla
        };
        asset.PoligonDataPTW = new PoligonDataPTW();

        poligono.Init(helperPTW.CintaMain_MeshEditor, asset);

        poligono.LayerMaskIgnoreSelection = LayersPTW.LayerMaskIgnoreSelection;
        poligono.LayerMaskObjeto = LayersPTW.LayerMaskObjeto;

        if (GenerarelPB_Object)
        {
            pb_Object asociar = ProBuilder2.Common.pb_ShapeGenerator.CubeGenerator(SizeCube);
            var lOffset = asociar.msh.vertices.Length;
            var v = asociar.msh.vertices;

            for (int i = 0; i < lOffset; i++)
            {
                // For example, an OffsetVertices of (0,1,0) raises every cube vertex by 1 unit
                // before the pivot is moved.
                v[i] += OffsetVertices;
            }
            asociar.SetVertices(v);
            poligono.fromPb_objet(asociar, CrearVerticesEditables, true);

            poligono.Asset.AsociarPosicionRotacionyEscala(poligono);
            poligono.AsociarPosicionRotacionyEscala();
            poligono.RecolocarTransformadadePB_Object(AlingType.button);//Quiero que la pivote se recoloque en el centro de su masa, los vertices mantienen su posición
        }


        helperPTW.CintaMain_MeshEditor.Objetos.AddIfnoExist(poligono);

        
        //Él se mete a si mismo en la escena...
        helperPTW.CintaMain_MeshEditor.Escena.AddAsset(asset);

        asset.Asset.Creandose = false;

        return poligono;
    }

    /// <summary>
    /// With a null Controller, a new prefab instance and a fresh asset are created. Otherwise the
    /// controller's existing AssetMesh and Objeto are reused and only their TipoGameObject is
    /// updated. A new object instantiates PuntaLaserPunteroLaser for PuntaLaser; otherwise it
    /// instantiates ObjetoVacio, or ObjetoVacioSoloTransformada when ObjetoRealmenteVacio is set,
    /// scaled by LocalScale. LocalScale is not applied to PuntaLaser or to reused objects.
    /// </summary>
    public static DrawPoligonPTW_Controller CrearobjetoVacio(Vector3 Position, TipodeMayaMeshMaker TipodeMayaMeshMaker,
        TipoGameObject TipoGameObject,
        DrawPoligonPTW_Controller Controller, Vector3 LocalScale, bool ObjetoRealmenteVacio)
    {
        var ExistiaPoligonoMesh = false;
        if (Controller.IsNull())
            {
            Controller = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.poligonoVerticesGameobjectITEM.gameObject,
             helperPTW.CintaMain_MeshEditor.RootObject.transform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);

        }else
        {
            ExistiaPoligonoMesh = true;
        }

        
        

        Controller.Font = helperPTW.CintaMain_MeshEditor.Font;
        Controller.MaterialdeCorte = helperPTW.CintaMain_MeshEditor.MaterialdeCorte;
        Controller.FontMaterial = helperPTW.CintaMain_MeshEditor.FontMaterial;

        Controller.gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        ObjetoFicheroMeshPTW nuevo = new ObjetoFicheroMeshPTW(TipoGameObject);

        AssetMesh assetMesh;
        if (!ExistiaPoligonoMesh)
        {
            assetMesh = new AssetMesh(nuevo);
            assetMesh.Asset = new Asset();
            assetMesh.PoligonDataPTW = new PoligonDataPTW();
        }
        else
        {
            assetMesh = Controller.AssetMesh;
        }
        assetMesh.Asset.TipoGameObject = TipoGameObject;
        Controller.Init(helperPTW.CintaMain_MeshEditor, assetMesh);

        Controller.LayerMaskIgnoreSelection = LayersPTW.LayerMaskIgnoreSelection;
        Controller.LayerMaskObjeto = LayersPTW.LayerMaskObjeto;

        GameObject objeto;
        if (!ExistiaPoligonoMesh)
        {
            if (TipoGameObject == TipoGameObject.PuntaLaser)
            {
                objeto = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.PuntaLaserPunteroLaser, Controller.ObjectOffset.transform);
            }
            else
            {
                if (!ObjetoRealmenteVacio)
                {
                    objeto = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.ObjetoVacio, Controller.ObjectOffset.transform);
                }else
                {
                    objeto = ObjectPTW.Instantiate(helperPTW.CintaMain_MeshEditor.ObjetoVacioSoloTransformada, Controller.ObjectOffset.transform);
                }
                objeto.transform.localScale = LocalScale;
            }
            objeto.transform.position = Vector3.zero;
        }
        else
        {
            objeto = Controller.Objeto;
        }
        // Only TipoGameObject.PoligonoTriggerFinalDeJuego sets DesatadoElementoEditable; every
        // other type clears it.
        Controller.DesatadoElementoEditable = TipoGameObject == TipoGameObject.PoligonoTriggerFinalDeJuego;

        Controller.Objeto = objeto;
        Controller.AsociarPosicionRotacionyEscala();
        var MeshFilter = objeto.GetComponentInChildren<MeshFilter>(true);
        // Only a reused object with no MeshFilter gets one added, using ObjetoVacio's shared mesh,
        // along with a disabled MeshRenderer. A new object keeps whatever MeshFilter its prefab
        // has.
        if (ExistiaPoligonoMesh)
        if (MeshFilter.IsNull())
        {
            MeshFilter = objeto.AddComponent<MeshFilter>();
            MeshFilter.mesh = helperPTW.CintaMain_MeshEditor.ObjetoVacio.GetComponent<MeshFilter>().sharedMesh;
            objeto.AddComponent<MeshRenderer>().enabled = false;
        }
        // MeshInit is skipped when ObjetoRealmenteVacio is true.
        if (!ObjetoRealmenteVacio)
        {
            Controller.MeshPTW.MeshInit(MeshFilter, TipodeMayaMeshMaker);
        }
        // Without a MeshFilter the object is not moved to Position, registered or given colliders.
        // Only Creandose is cleared, and the controller is still returned.
        if (!MeshFilter.IsNull())
        {
            DrawPoligonoPTWObjeto_Controller DrawPoligonoPTWObjeto_Controller = objeto.AddComponent<DrawPoligonoPTWObjeto_Controller>();

            //Posicionamos en nuestra casilla o en cualquier posición del espacio.
            Controller.Objeto.transform.position = Position;



            helperPTW.CintaMain_MeshEditor.Objetos.AddIfnoExist(Controller);
            helperPTW.CintaMain_MeshEditor.Escena.AddAsset(assetMesh);

            DrawPoligonoPTWObjeto_Controller.Init(Controller, 0, true);
            Controller.InitColliders();

        }
        assetMesh.Asset.Creandose = false;
        return Controller;
    }

    /// <summary>
    /// The switch reads theCenter, theCenterDown and theCenterUp after SetPivotToCenterofMass has
    /// run. button takes x and z from theCenter with theCenterDown as the height, Center uses
    /// theCenter itself, and Up uses theCenterUp. Any other value leaves the offset at zero, which
    /// still triggers the refresh.
    /// </summary>
    public void RecolocarTransformadadePB_Object(AlingType alingType)
    {
        SetPivotToCenterofMass(alingType);
        Vector3 offset = Vector3.zero;


        switch (alingType)
        {
            case AlingType.button:
                offset = new Vector3(theCenter.x, theCenterDown, theCenter.z);
                break;
            case AlingType.Center:
                offset = theCenter;
                break;
            case AlingType.Up:
                offset = new Vector3(theCenter.x, theCenterUp, theCenter.z);
                break;
        }
        RecolocarTransformadadePB_Object(offset);

  }

    /// <summary>
    /// Moves the pivot without moving the mesh in the world. The transform is translated in its own
    /// axes by -OffsetPivot multiplied component-wise by lossyScale, and OffsetPivot is added to
    /// every local vertex. For example, an offset of (0,-1,0) at scale 2 moves the transform up 2
    /// units while each vertex drops 1 local unit, which is 2 world units, so they cancel.
    /// </summary>
    public void RecolocarTransformadadePB_Object(Vector3 OffsetPivot)
    {

        Objeto.transform.Translate(-OffsetPivot.MultiplicarComponentes(Objeto.transform.lossyScale));

        var lOffset = m_Mesh.vertices.Length;
        var v = m_Mesh.vertices;
        for (int i = 0; i < lOffset; i++)
        {
            v[i] += OffsetPivot;
        }
        m_Mesh.SetVertices(v);



        RefreshAll(true);



        //Siempre despues de esta funcion hay que usar RefreshWireFrame
        RefreshWireFrame();

    }

    /// <summary>
    /// Builds a new face from the first mesh index of each selected vertex, in selection order. The
    /// WindingOrder returned through the out parameter is only logged. Gizmos are rebuilt and
    /// VerticesGizmoDrawPoligon is emptied only on success, while the status is logged either way.
    /// With no selected vertices nothing happens, and no undo is recorded.
    /// </summary>
    internal void CrearFaceFromSelectedVertex()
    {

        int c = VerticesSeleccionados.Count;
        if (c > 0)
        {
            RegitrarUndo(TipoUndoMesh.Completo);

            List<int> vertices = new List<int>();
            for (int a = 0; a < c; a++)
            {
                var index = VerticesSeleccionados[a].DameValordeIndexs(0);
                vertices.Add(index);
            }
            var accion = m_Mesh.AddCaraFromVertices(vertices, out WindingOrder orden);

            DebugPTW.Log(orden.ToString());
            if (accion.status == Status.Success)
            {
                Refresh_VerticesRealesGizmos();
                VerticesGizmoDrawPoligon.Clear();
            }

            helperPTW.CintaMain_MeshEditor.AddLog(accion.status.ToString() + " :: " + accion.notification);


        }

    }

    /// <summary>
    /// Overwrites the material of every face of MeshPTW.pb_object with MaterialDefault, without
    /// refreshing.
    /// </summary>
    public void FinCreacionPB_Object()
    {
        if (MeshPTW.pb_object != null)
        {
            var PonerMaterialPorDefecto = helperPTW.MaterialesyShadersController.MaterialDefault.Material;
            var c = MeshPTW.pb_object.faces.Length;
            var caras = MeshPTW.pb_object.faces;
            for (int i = 0; i < c; i++)
            {
                var cara = caras[i];
                cara.material = PonerMaterialPorDefecto;
            }
        }
    }

    /// <summary>
    /// Unlike FinCreacionPB_Object, this replaces only faces that have no material or that use
    /// Unity's built-in "Default-Material". It then refreshes without rebuilding the gizmos.
    /// </summary>
    public void RefreshDefaultMaterial()
    {
        if (MeshPTW.pb_object != null)
        {
            var PonerMaterialPorDefecto = helperPTW.MaterialesyShadersController.MaterialDefault.Material;
            var c = MeshPTW.pb_object.faces.Length;
            var caras = MeshPTW.pb_object.faces;
            for (int i = 0; i < c; i++)
            {
                var cara = caras[i];

                if (cara.material == null || cara.material.name == "Default-Material") cara.material = PonerMaterialPorDefecto;

            }
            RefreshAll(false);
        }
    }

    /// <summary>
    /// Empties the selection lists and returns all gizmo objects to both pools without creating new
    /// ones.
    /// </summary>
    public void ClearVerticesRealesGizmo()
    {
        VerticesSeleccionados.Clear();
        VerticesSeleccionadosGameObjects.Clear();
        VerticesDrawPoligon.ReleaseObjects(true);
        VerticesObjectoReales.ReleaseObjects(true);

        VerticesGizmo.Clear();
    }



    /// <summary>
    /// Extrudes Puntos by alto into m_Mesh. On failure it logs an error, zeroes both outputs and
    /// returns false. On success it returns the area and centre of face 0, and switches the
    /// renderer, and every face using face 0's material, to MaterialTransparente.
    /// </summary>
    public bool CrearFromPoligonoGeneratorController(List<Vector3> Puntos,  float alto, out float AreaCaraPrincipal, out Vector3 Centro)
    {
     
        pb_ActionResult Extrusion = m_Mesh.CreateShapeFromPolygon(Puntos, alto, false);
   
       
        if (Extrusion.status != Status.Success)
        {
            helperPTW.CintaMain_MeshEditor.AddLog("Error to create 3d Model!!!");
            AreaCaraPrincipal = 0;
            Centro = Vector3.zero;
            return false;
        }
        else
        {
            AreaCaraPrincipal=m_Mesh.AreadeCara(m_Mesh.faces[0],out Centro);

            m_Mesh.GetComponent<MeshRenderer>().sharedMaterial = helperPTW.CintaMain_MeshEditor.MaterialTransparente;


            m_Mesh.CambiarMaterialEnCaras(m_Mesh.faces[0].material.name, helperPTW.CintaMain_MeshEditor.MaterialTransparente,true);

            // Reading .material gives this renderer its own material instance, so the tint of 0.5
            // blue at 0.5 alpha does not change the shared MaterialTransparente asset.
            m_Mesh.GetComponent<MeshRenderer>().material.color = new Color(0f, 0f, 0.5f, 0.5f);

        }
        return true;
    }


    /// <summary>
    /// Assigns DefaultMaterial to the renderer and to every face that shares face 0's material. Any
    /// exception is ignored, for example one thrown when the mesh has no faces.
    /// </summary>
    public void PonerDefaultMaterialToPb_Object()
    {
        try
        {

            m_Mesh.GetComponent<MeshRenderer>().sharedMaterial = helperPTW.CintaMain_MeshEditor.DefaultMaterial;
            m_Mesh.CambiarMaterialEnCaras(m_Mesh.faces[0].material.name, helperPTW.CintaMain_MeshEditor.DefaultMaterial, true);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// If the asset is already extruded, the existing object is rebuilt in place and false is
    /// returned. The rebuild uses RokuroPTW.Build when the active curve's TipoCurva is Rokuro, and
    /// extrusion into m_Mesh otherwise. If the asset is not yet extruded and the outline has at
    /// least 3 points, a new GameObject is built the same way, parented to NewGameObjectPivot,
    /// given its layers and colliders, and true is returned.
    /// </summary>
    internal bool CreateShapeFromPolygon(bool Definitivo, float alto, bool v, Material MaterialObjeto, int LayerMaskIgnoreSelection, bool CalcularBuleanos, Font Font, Material MaterialdeCorte, int LayerMaskObjeto, Material FontMaterial, ref BezierCurveController CurvaActiva)
    {
        // All three Build options are false on every call.
        bool SuavizarMeshVolumeExterior = false, RallaVolumeExterior = false, ModoCubo = false;

        if (AssetMesh.PoligonoExtrude)
        {

            pb_ActionResult Extrusion;

            if (CurvaActiva.TipoCurva == TipoCurvaBezier.Rokuro)
            {
                RakuroObject mallaEditing = new RakuroObject(CurvaActiva);
                MeshFilter mf = Objeto.GetComponent<MeshFilter>();
               
                
                MeshFilters = GetComponentsInChildren<MeshFilter>();

                mf.mesh = RokuroPTW.Build(mallaEditing, mf.sharedMesh, Vector2.zero, RallaVolumeExterior, ModoCubo, HorizontalResolution,SuavizarMeshVolumeExterior, true, RevolutionAngle);

                mf.mesh.name = "mesh_" + AssetMesh.IDAsset.ToString();

                AssetMesh.TipoMaya = TipodeMayaMeshMaker.Rokuro;

                MeshPTW.MeshInit(Objeto.GetComponents<MeshFilter>(), TipodeMayaMeshMaker.Rokuro);
            }
            else
            {
                Extrusion = m_Mesh.CreateShapeFromPolygon(AssetMesh.PoligonDataPTW.Vertices, alto, false);

                if (Extrusion.status != Status.Success)
                {
                    helperPTW.CintaMain_MeshEditor.AddLog("Error to create 3d Model!!!");
                }
                else
                {
                    CurvaActiva.AreaCaraPrincipal = m_Mesh.AreadeCara(m_Mesh.faces[0]);

                    // DefaultMaterial is reapplied only when face 0's material name contains
                    // DefaultMaterial's name, which also matches renamed instance copies. Other
                    // materials stay in place.
                    if(m_Mesh.faces[0].material.name.IndexOf(helperPTW.CintaMain_MeshEditor.DefaultMaterial.name) != -1)
                    {
                        m_Mesh.GetComponent<MeshRenderer>().sharedMaterial = helperPTW.CintaMain_MeshEditor.DefaultMaterial;


                        m_Mesh.CambiarMaterialEnCaras(m_Mesh.faces[0].material.name, helperPTW.CintaMain_MeshEditor.DefaultMaterial);

                    }
                }
            }
            // Any MeshCollider is removed. A new one is added only for a Definitivo build with
            // more than one outline point, so preview builds end up without one.
            if (Objeto.GetComponent<MeshCollider>()) { DestroyImmediate(Objeto.GetComponent<MeshCollider>()); }

            if (Definitivo && AssetMesh.PoligonDataPTW.Vertices.Count > 1)
                Objeto.AddComponent<MeshCollider>();

            // The component check keeps repeated Definitivo calls from adding a second
            // DrawPoligonoPTWObjeto_Controller, or a duplicate entry in ObjetosController.
            if (Definitivo)
            {
                if (Objeto.GetComponent<DrawPoligonoPTWObjeto_Controller>() == null)
                {
                    var DrawPoligonoPTWObjeto = Objeto.AddComponent<DrawPoligonoPTWObjeto_Controller>();
                    DrawPoligonoPTWObjeto.Init(this, 0, false);
                    ObjetosController.Add(DrawPoligonoPTWObjeto);

                }
            }
            ResetFacesPaintUV();
            return false;
        }
        else
        {


            // PoligonoExtrude is set after the check for at least 3 points, so an outline with 2
            // or fewer points is not marked as extruded.
            if (AssetMesh.PoligonDataPTW.Vertices.Count <= 2) return false;

            AssetMesh.PoligonoExtrude = true;
            // On the pb_Object branch, Objeto is reassigned to m_Mesh.gameObject, which is this
            // same new object.
            Objeto = new GameObject();
            MeshRenderer Renderer = Objeto.AddComponent<MeshRenderer>();
            if (CurvaActiva.TipoCurva != TipoCurvaBezier.Rokuro)
            {
                m_Mesh = Objeto.AddComponent<pb_Object>();

                pb_ActionResult Extrusion = m_Mesh.CreateShapeFromPolygon(AssetMesh.PoligonDataPTW.Vertices, alto, false);
                Objeto = m_Mesh.gameObject;
            }
            else
            {
                RakuroObject mallaEditing = new RakuroObject(CurvaActiva);

                MeshFilter mf = Objeto.GetComponent<MeshFilter>();
                if (mf == null)
                {
                    mf = Objeto.AddComponent<MeshFilter>();
                }
                if (mf.sharedMesh == null)
                {
                    mf.sharedMesh = new Mesh();
                }

          


                mf.sharedMesh = RokuroPTW.Build(mallaEditing, mf.sharedMesh, Vector2.zero, RallaVolumeExterior, ModoCubo, HorizontalResolution,SuavizarMeshVolumeExterior, true, RevolutionAngle);
                mf.sharedMesh.name = "mesh_" + AssetMesh.IDAsset.ToString();
                AssetMesh.TipoMaya = TipodeMayaMeshMaker.Rokuro;

                MeshPTW.TipodeMayaMeshMaker = AssetMesh.TipoMaya;

                MeshPTW.MeshInit(Objeto.GetComponents<MeshFilter>(), TipodeMayaMeshMaker.Rokuro);

            }
            MeshPTW.VerticesSoldados = false;
            MeshPTW.FromShape = true;

            Renderer.sharedMaterial = helperPTW.CintaMain_MeshEditor.DefaultMaterial;

            //Conseguimos mover el objeto en el espacio del padre con el que apuntar a (0,0,0) y mantener el espacio del padre.
            Objeto.transform.SetParent(NewGameObjectPivot.transform);
            // The local x angle copies the pivot's world x angle while y and z are zeroed, and the
            // object sits at the pivot's origin.
            Objeto.transform.localEulerAngles = new Vector3(
                NewGameObjectPivot.transform.eulerAngles.x,
                0, 0);

            Objeto.transform.localPosition = Vector3.zero;
            //Para mantener el padre en su misma altura y solo girar en el eje de la mesa y seguir manteniendo el objeto en el espacio del mundo.

            Objeto.transform.SetParent(NewGameObjectPivot.transform);
            Objeto.transform.localEulerAngles = new Vector3(
                NewGameObjectPivot.transform.eulerAngles.x,
                0, 0);
            Objeto.transform.localPosition = Vector3.zero;

            // The pivot is dropped to world height 0 while keeping its x and z, and the parented
            // object moves with it.
            NewGameObjectPivot.transform.position = new Vector3(NewGameObjectPivot.transform.position.x, 0, NewGameObjectPivot.transform.position.z);

            MeshCollider collider = null;

            if (Objeto.GetComponent<MeshCollider>()) { DestroyImmediate(Objeto.GetComponent<MeshCollider>()); }

            if (Definitivo && AssetMesh.PoligonDataPTW.Vertices.Count > 1)
                collider = Objeto.AddComponent<MeshCollider>();

            if (Definitivo)
            {
                if (Objeto.GetComponent<DrawPoligonoPTWObjeto_Controller>() == null)
                {
                    var DrawPoligonoPTWObjeto = Objeto.AddComponent<DrawPoligonoPTWObjeto_Controller>();
                    DrawPoligonoPTWObjeto.Init(this, 0, false);


                    ObjetosController.Add(DrawPoligonoPTWObjeto);

                }
            }
            ResetFacesPaintUV();

            // The parameters share the field names, which is why this. is used. Objeto.layer
            // receives LayerMaskObjeto as a layer index.
            this.LayerMaskObjeto = LayerMaskObjeto;
            this.LayerMaskIgnoreSelection = LayerMaskIgnoreSelection;
            Objeto.layer = LayerMaskObjeto;

            InitColliders();

            Objeto.name = helperPTW.NombreAssetEscenaSinID(gameObject.name);
            // Index 0 exists because outlines with 2 or fewer points returned earlier.
            VerticesPivotLocalPosition = AssetMesh.PoligonDataPTW.Vertices[0];


            collider = Objeto.GetComponent<MeshCollider>();
            // A collider that is present on a non-Definitivo build with esRokuro_o_Boolean set is
            // disabled rather than destroyed.
            if ((!Definitivo && esRokuro_o_Boolean ) && ( collider != null))
            {
                collider.enabled=false;
            }

            return true;
        }
    }

    /// <summary>
    /// When VerticeGizmoObjetoEntero is null, Road's GameObject becomes Objeto. Colliders and mesh
    /// filters are initialised before Road loads its mesh deformer properties, so they exist when
    /// it reads them.
    /// </summary>
    internal void CrearRoad()
    {
        if (VerticeGizmoObjetoEntero == null)
        {
            Objeto = Road.gameObject;
        }

        InitColliders();
        InitMeshFilters();
        Road.CargarPropiedadesMeshDeformers();
    }
}
