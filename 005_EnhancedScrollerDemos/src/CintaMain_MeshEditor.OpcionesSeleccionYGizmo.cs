/*
 * Handles object, face, edge and vertex selection and the transform gizmo of a mesh editor, as one
 * part of a partial MonoBehaviour that shares its state with the class's other parts. Selection
 * methods fill shared lists such as Objetos, ObjetosSeleccionados, EdgesSeleccionados and
 * UltimaFaceSeleccionada. UpdateRotacionGizmo and ColocarGizmoPosition then read that state to
 * orient and place ActiveGizmo. SelectFacesFromVertex stores the world normal of the last selected
 * face, and UpdateRotacionGizmo aims the gizmo along it in Faces mode. Clearing the selection,
 * changing the gizmo type and ending a rotate or scale drag all finish by refreshing the panels or
 * by calling UpdateRotacionGizmo, so the gizmo follows the new state.
 */
using PorralCore;
using ProBuilder2.Common;
using RTEditor_V12;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using static HelperCache;
using static PanelOpcionesLayerController;

public partial class CintaMain_MeshEditor : MonoBehaviour
{
    /// <summary>
    /// Places an element where the camera looks: on the first hit within DistanciaMaxima, or 5
    /// units ahead when nothing is hit. For example, a camera at (0,1,0) looking along (0,0,1) with
    /// no hit puts the element at (0,1,5).
    /// </summary>
    public void ColocarEnfrenteCamaraConRayCast(DrawPoligonPTW_Controller elemento, float DistanciaMaxima)
    {
        // Deactivating the object first also deactivates its colliders, so the ray cannot stop on
        // the element being placed.
        elemento.Objeto.SetActive(false);

        Ray ray22 = new Ray(Camara.transform.position, Camara.transform.forward);
        RaycastHit hit;

        // Only layers in the InstanciarFromInventario mask are tested, and hits farther than
        // DistanciaMaxima count as misses.
        if (Physics.Raycast(Camara.transform.position, Camara.transform.forward, out hit, DistanciaMaxima, InstanciarFromInventario.value))
        {
            elemento.Asset.SetpositionFromPositionController(hit.point, false);
        }
        else
        {
            elemento.Asset.SetpositionFromPositionController(Camara.transform.position + (Camara.transform.forward * 5), false);
        }

        // The pivot vertex is refreshed after the move and before the object is shown again, so it
        // matches the new position.
        elemento.UpdateVerticePivot();
        elemento.Objeto.SetActive(true);
    }


    /// <summary>
    /// Runs before a deletion; it never cancels it and only closes the properties form.
    /// </summary>
    private void EditorObjectSelection_SelectionDeleted_Before(ref List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;

        FormularioPropiedadesController.Hide();
    }
    /// <summary>
    /// Keeps TipoTransformada and the type selector in step with the gizmo that became active;
    /// Select and any unlisted type leave TipoTransformada as it was.
    /// </summary>
    private void EditorGizmoSystem_ActiveGizmoTypeChanged(GizmoType newGizmoType)
    {
        // The gizmo orientation is recomputed first so the new gizmo starts aligned to the current
        // selection.
        UpdateRotacionGizmo();

        FormularioPropiedadesController.MostrarPropiedadTransformada(newGizmoType);

        switch (newGizmoType)
        {
            case GizmoType.Select:
                break;

            case GizmoType.Translation:
                TipoTransformada = TipoTransformada.Position;

                PanelTipoSelector.UpdateTransformada();
                AddLog($"Translation: Hold Left Crtl Key for snapping object the units selected in the list box");
                break;

            case GizmoType.Rotation:
                TipoTransformada = TipoTransformada.EulerAngles;

                PanelTipoSelector.UpdateTransformada();
                AddLog($"Rotation: Hold Left Ctrl Key for snapping  45º");
                break;

            case GizmoType.Scaling:
                TipoTransformada = TipoTransformada.Scale;

                PanelTipoSelector.UpdateTransformada();
                AddLog($"Scale: Hold Left Shift Key for Scale all axis at once.");
                break;

            default:
                break;
        }
    }
    public void OnDisable()
    {

    }
    void EditorObjectSelection_MultiSelectionStartPTWEvent()
    {
    }
    void EditorObjectSelection_MultiSelectionEndPTW_Event(List<GameObject> Seleccionados)
    {
    }
    internal int CarasSeleccionadas_pb_face_Count()
    {
        return CarasSeleccionadas_pb_face.Count;
    }
    /// <summary>
    /// Rebuilds EdgesSeleccionados from every object after each object adds or removes the edges
    /// touched by the selected vertices; a null list leaves all state untouched.
    /// </summary>
    void SelectEdgesFromVertex(ref List<VerticeGizmoPTW> verticesSeleccionados)
    {
        if (verticesSeleccionados == null)
        {
            return;
        }
        int Lenght = verticesSeleccionados.Count;
        for (int i = 0; i < Lenght; i++)
        {
            // The face-membership flag is cleared because this path selects edges, not faces.
            verticesSeleccionados[i].SeleccionadoComoPartedeUnaCara = false;
        }

        // The class-wide list is rebuilt from scratch and filled again from each object's own
        // EdgesSeleccionados, wrapped with the owning object.
        EdgesSeleccionados.Clear();

        DrawPoligonPTW_Controller Objeto = null;
        pb_Edge EdgeSelec;
        int objetosCount = Objetos.Count;
        for (int i = 0; i < objetosCount; i++)
        {
            // AddorRemoveAllEdges returns the edge it changed and reports its owner through
            // Objeto; an x of -1 in the returned edge means no edge.
            EdgeSelec = Objetos[i].AddorRemoveAllEdges(ref verticesSeleccionados, out Objeto);

            int LenghtEdgesSeleccio = Objetos[i].EdgesSeleccionados.Count;
            for (int j = 0; j < LenghtEdgesSeleccio; j++)
            {
                EdgeSeleccionado edgeSeleccionado
                = new EdgeSeleccionado(Objetos[i].EdgesSeleccionados[j], Objetos[i]);

                EdgesSeleccionados.Add(edgeSeleccionado);
            }

            // The loop runs for every object, so UltimoEdgeSeleccionado ends up reflecting the
            // last object in Objetos: if that object returns -1, Isnull is set even when an
            // earlier object stored an edge.
            if (EdgeSelec.x != -1)
            {
                // Resetting to default before filling Edge and Padre drops the fields of the
                // previously stored edge.
                UltimoEdgeSeleccionado = default;
                UltimoEdgeSeleccionado.Edge = EdgeSelec;
                UltimoEdgeSeleccionado.Padre = Objeto;
            }
            else
            {
                UltimoEdgeSeleccionado.Isnull = true;
            }
        }
        return;
    }

    /// <summary>
    /// What SelectFacesFromVertex does with the faces under the selected vertices: 0 selects them
    /// (and drops the faces of other objects), 1 deselects them, 2 toggles them.
    /// </summary>
    internal int DesseleccionarCara = 0;
    /// <summary>The objects whose face selection changed in the last SelectFacesFromVertex.</summary>
    internal List<DrawPoligonPTW_Controller> ElmentosCambiados = new List<DrawPoligonPTW_Controller>();
    /// <summary>The first selected vertex of each object whose face selection changed.</summary>
    internal List<VerticeGizmoPTW> VerticesCambiados = new List<VerticeGizmoPTW>();

    /// <summary>
    /// Coroutine that lets each object pick the faces under the given vertices, records the objects
    /// whose selection matched DesseleccionarCara, and in select mode clears matching faces on
    /// other objects before computing the last face's world normal.
    /// </summary>
    public IEnumerator SelectFacesFromVertex(List<VerticeGizmoPTW> verticesSeleccionados, bool FromDragStart, bool SelectFacesBySurfaceVertex)
    {
        if (verticesSeleccionados == null)
        {
            // A null list ends the coroutine before any vertex or object state changes.
            yield break;
        }

        Debug.Log("----SelectFacesFromVertex  "+Time.time+" verticesSeleccionados: "+verticesSeleccionados.Count);
        
        int Lenght = verticesSeleccionados.Count;
        for (int i = 0; i < Lenght; i++)
        {
            // Each vertex loses its face flag and gets fresh, empty face and owner lists, so faces
            // from an earlier pass are not kept.
            verticesSeleccionados[i].SeleccionadoComoPartedeUnaCara = false;
            verticesSeleccionados[i].CasaSeleccionada = new List<pb_Face>();
            verticesSeleccionados[i].CasaSeleccionadaPadreController = new List<DrawPoligonPTW_Controller>();
        }

        pb_Face face;
        DrawPoligonPTW_Controller Objeto = null;


        int objetosCount = Objetos.Count;
        int k = 0;

        List<DrawPoligonPTW_Controller> Eliminarlfacesotrobjetos = new List<DrawPoligonPTW_Controller>();

        for (int i = 0; i < objetosCount; i++)
        {
            // Every object receives the same vertex array; the two flags choose surface-vertex
            // matching and whether the call comes from the start of a drag.
            Objetos[i].Face.SetSelectedFacesPTW(verticesSeleccionados.ToArray(), SelectFacesBySurfaceVertex, FromDragStart);

            // The faces are walked from the end; p is advanced but not read.
            for (int j = Objetos[i].FaceSelecciona.Count - 1, p = 0; j > -1; j--, p++)
            {
                if ((Objetos[i].CarasSeleccionadasIndex.ContainsKey(Objetos[i].FaceSelecciona[j])))
                {
                    k = Objetos[i].CarasSeleccionadasIndex[Objetos[i].FaceSelecciona[j]];

                    // The index stored for a face is compared with the current mode (0 select, 1
                    // deselect, 2 toggle), and only a match marks the object as changed. For
                    // example, a face indexed 1 while DesseleccionarCara is 1 adds the object and
                    // its first selected vertex.
                    if (Objetos[i].CarasSeleccionadasIndex[Objetos[i].FaceSelecciona[j]] == DesseleccionarCara)
                    {
                        // This method only adds to ElmentosCambiados and VerticesCambiados;
                        // AddIfnoExist and the Contains check keep each object and vertex once.
                        ListExtensions.AddIfnoExist(ElmentosCambiados, Objetos[i]);
                        // The object must have at least one selected vertex here, because index 0
                        // is read.
                        if (!VerticesCambiados.Contains(Objetos[i].VerticesSeleccionados[0]))
                        {
                            VerticesCambiados.Add(Objetos[i].VerticesSeleccionados[0]);
                        }
                    }
                }
                else
                {
                    // In toggle mode, a face missing from the index still marks its object as
                    // changed.
                    if (DesseleccionarCara == 2)
                    {
                        Objetos[i].CarasSeleccionadasIndex.Add(Objetos[i].FaceSelecciona[j], 2);
                        Objetos[i].CarasSeleccionadasIndex.Remove(Objetos[i].FaceSelecciona[j]);

                        ListExtensions.AddIfnoExist(ElmentosCambiados, Objetos[i]);
                        if (!VerticesCambiados.Contains(Objetos[i].VerticesSeleccionados[0]))
                        {
                            VerticesCambiados.Add(Objetos[i].VerticesSeleccionados[0]);
                        }
                    }
                }
            }

            // Only when selecting: faces this object both collides with and has selected may
            // trigger clearing of other objects' faces.
            if (DesseleccionarCara == 0) //Estoy seleccionando y voy a eliminar las de otros objetos.
            {
                // Eliminarlfacesotrobjetos se usa para eliminar la selección de otros objetos  Eliminarlfacesotrobjetos
                for (int j = Objetos[i].FaceColicion.Count - 1, p = 0; j > -1; j--, p++)
                {
                    pb_Face Caraselec;
                    if (Objetos[i].FaceSelecciona.Contains(Objetos[i].FaceColicion[j]))
                    {
                        try
                        {
                            // The face is fetched from FaceSelecciona rather than FaceColicion so
                            // the selected instance, with its own state, is tested.
                            Caraselec = Objetos[i].FaceSelecciona[Objetos[i].FaceSelecciona.IndexOf(Objetos[i].FaceColicion[j])];
                            bool EliminarlasdeOtrosObjetos = false;
                            // Verices and Apilar read MultiplesObjetosVerticeFace, Faces reads
                            // MultiplesObjetosFace, and any other mode leaves the flag false, so
                            // the face is skipped.
                            switch (HelperCache.ModoSeleccionActiva)
                            {
                                case TipoModoSeleccion.Verices:
                                    EliminarlasdeOtrosObjetos = Objetos[i].AssetMesh.MultiplesObjetosVerticeFace;
                                    break;
                                case TipoModoSeleccion.Faces:
                                    EliminarlasdeOtrosObjetos = Objetos[i].AssetMesh.MultiplesObjetosFace;
                                    break;
                                case TipoModoSeleccion.Apilar:
                                    EliminarlasdeOtrosObjetos = Objetos[i].AssetMesh.MultiplesObjetosVerticeFace;
                                    break;
                                default:
                                    break;
                            }

                            if (!EliminarlasdeOtrosObjetos)
                            {
                                continue;
                            }

                            // The object is queued when the face reports selection; otherwise,
                            // with the Propiedades method, it is queued when
                            // CaraSeleccionadaa(this) returns false. The list can hold one object
                            // several times, once per matching face.
                            if (Caraselec.Selecciona(Objetos[i].SeleccionarCaraEliminarLasDeOtrosObjetos))
                            {
                                Eliminarlfacesotrobjetos.Add(Objetos[i]);
                            }
                            else
                            {
                                //Como estoy seleccionado y la cara seleccionada la quiero quitar, hay que comprobar que no haya otra cara de la misma textura y la misma altura que no esté seleccionada.
                                if (Objetos[i].AssetMesh.FaceSelectioMethod == HelperCache.FaceSelectioMethod.Propiedades)
                                {
                                    if (!Caraselec.CaraSeleccionadaa(this))
                                    {
                                        Eliminarlfacesotrobjetos.Add(Objetos[i]);
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception drops only the current face and is logged only when
                            // the debug flag is on.
                            if (helperPTW.debbug)
                            {
                                helperPTW.LogError("Error en seleccionar cara" + e.StackTrace);
                            }
                        }
                    }
                }
            }
        }

        // Waits for the deselection coroutine to finish before the normal is computed; Objetos
        // must not be empty, since its first object's Face runs the call.
        yield return StartCoroutine(Objetos[0].Face.SetDeselectedFacespb_PTW(Eliminarlfacesotrobjetos));

        if (UltimaFaceSeleccionada.Isnull == false)
        {
            // A stored face without an owner is treated as part of the environment mesh.
            if (UltimaFaceSeleccionada.Padre == null)
            {
                UltimaFaceSeleccionada.Padre = DrawpoligonoEnviroment;
            }
            pb_Object pbObject = UltimaFaceSeleccionada.Padre.m_Mesh;
            // The face's distinct vertices are moved to world space, their polygon normal is taken
            // and passed through the owner's TransformVector; UpdateRotacionGizmo later adds this
            // Normal to the aim helper's local position.
            UltimaFaceSeleccionada.Normal = UltimaFaceSeleccionada.Padre.Objeto.transform.TransformVector(pb_Math.Normal(UltimaFaceSeleccionada.Face.distinctIndices.Select(i => pbObject.transform.TransformPoint(pbObject.vertices[i])).ToArray()));
        }

        yield break;
    }


    /// <summary>
    /// Hides the gizmo when asked, then clears the selection without locking objects but including
    /// layers.
    /// </summary>
    public void DesseleccionarTodos(bool ocultarGizmo)
    {
        if (ocultarGizmo)
        {
            ActiveGizmoHide();
        }

        DesseleccionarTodos();
    }

    /// <summary>
    /// Clears everything, layers included, without locking objects against selection.
    /// </summary>
    public void DesseleccionarTodos()
    {
        DesseleccionarTodos(false, true);
    }

    /// <summary>
    /// Deselects every object and clears ObjetosSeleccionados; Bloquear also locks all objects
    /// against selection and DesseleccionarenLayers also clears the layer panel.
    /// </summary>
    public void DesseleccionarTodos(bool Bloquear, bool DesseleccionarenLayers)
    {
        // The asset used for store photos is dropped along with the selection.
        FotosParaTiendaControler.AssetDB = null;

        FormularioPropiedadesController.Hide();

        int vv = Objetos.Count;
        for (int i = 0; i < vv; i++)
        {
            Objetos[i].DesSeleccionarObjetoEntero();
            // Each object drops both its whole-object selection and its sub-selections.
            Objetos[i].ClearAllSelected();
        }

        if (Bloquear)
        {
            BloquearparaSeleccion(true);
        }

        if (DesseleccionarenLayers)
        {
            LayersAssetMeshNew.DesseleccionarTodos(true);
        }

        PanelTipoSelector.UVsObjetoEntero.Hide();

        PanelTipoSelector.MoveObjectPivotCenterSetActive(false);

        ObjetosSeleccionados.Clear();

        // While a procedural primitive is being edited the active controller is kept, so the call
        // to MostrarOpciones_SoloUnObjetoSeleccionado below can put whatever DrawPoligonPTW_Activo
        // returns back into ObjetosSeleccionados.
        if (!EditandoPrimitivaProcedural)
        {
            _DrawPoligonPTW_Activo = null;
        }

        // Vertex and face modes keep their options enabled after deselection.
        if (ModoSeleccionActiva != TipoModoSeleccion.Verices && ModoSeleccionActiva != TipoModoSeleccion.Faces)
        {
            PanelTipoSelector.HabilitarOpciones(false);
        }

        MostrarOpciones_SoloUnObjetoSeleccionado(false);

        PathBar.DeseleccionarKeysNaranjas();
        PathBar.Hide(true);
    }

    public Asset[] AssetsSeleccionados(out bool TodosIguales)
    {
        TodosIguales = true;
        int k = 0;
        List<Asset> Assets = new List<Asset>();
        int ObjCount = ObjetosSeleccionados.Count;
        for (int j = 0; j < ObjCount; j++)
        {
            if (ObjetosSeleccionados[j] != null)
            {
                if (ObjetosSeleccionados[j].Asset != null)
                {
                    Assets.Add(ObjetosSeleccionados[j].Asset);
                    // k counts the assets added so far, so Assets[k] is the asset just added and
                    // is compared with Assets[0].
                    if (Assets[0].TipoGameObject != Assets[k].TipoGameObject)
                    {
                        TodosIguales = false;
                    }
                    k++;
                }
            }
        }

        return Assets.ToArray();
    }

    /// <summary>
    /// Outside mesh-maker editing, shows the active controller's path in the path bar, creating the
    /// default path first if none is set. DrawPoligonPTW_Activo and its Asset must not be null.
    /// </summary>
    public void MostrarPathActivo()
    {
        if (!helperPTW.EditandoMeshMaker)
        {
            if (DrawPoligonPTW_Activo.Asset.PathActivo == null)
            {
                DrawPoligonPTW_Activo.Asset.PathActivo = DrawPoligonPTW_Activo.Asset.DameDefaultPath(true);
            }

            PathBar.Init(DrawPoligonPTW_Activo.Asset.PathActivo, true, true);
            DrawPoligonPTW_Activo.DibujarPathActivo = true;
        }
    }

    /// <summary>
    /// Refreshes the property form and object panels for the current selection in Object mode. When
    /// nothing is selected, the active controller is used as the selection and counted as a single
    /// object.
    /// </summary>
    public void MostrarOpciones_SoloUnObjetoSeleccionado(bool SoloUnoSeleccionado)
    {
        try
        {
            // Every other mode, and any multi-selection in progress, leaves the panels untouched.
            if (ModoSeleccionActiva != TipoModoSeleccion.Object || MultiSelectionActive)
            {
                return;
            }

            if (helperPTW.EditandoSix && _DrawPoligonPTW_Activo != null)
            {
                PathBar.UpdatePanelCore(SoloUnoSeleccionado, _DrawPoligonPTW_Activo.Asset.EsEnviroment);
            }

            bool AssetsTodosIguales = true;
            // An empty selection falls back to the active controller, which is then added to
            // ObjetosSeleccionados.
            DrawPoligonPTW_Controller DrawPoligonPTW_ControllerActivo = ObjetosSeleccionados.Count > 0 ? ObjetosSeleccionados[0] : DrawPoligonPTW_Activo;

            if (DrawPoligonPTW_ControllerActivo != null)
            {
                if (ObjetosSeleccionados.Count == 0)
                {
                    ObjetosSeleccionados.Add(DrawPoligonPTW_ControllerActivo);
                    SoloUnoSeleccionado = true;
                }

                MostrarPathActivo();

                // Most mesh types open the form only when every selected asset has the same type.
                // CarreteraG, EscaneraProcedural, MeshCombiner and PersonalizadoFencePieceSystem
                // pass true as the second argument, VigaProcedural needs exactly one asset, and
                // Vegetacion opens nothing.
                switch (DrawPoligonPTW_ControllerActivo.AssetMesh.TipoMaya)
                {
                    case TipodeMayaMeshMaker.Edificio:
                        Asset[] Assets = AssetsSeleccionados(out AssetsTodosIguales);
                        if (AssetsTodosIguales)
                        {
                            FormularioPropiedadesController.MostrarFormulario(Assets, false);
                        }
                        break;
                    case TipodeMayaMeshMaker.edificioMesh:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }

                            break;
                        }
                    case TipodeMayaMeshMaker.Enviroment:
                        // For the environment mesh, the selection is replaced by the single
                        // environment controller before the form is shown.
                        ObjetosSeleccionados.Clear();
                        ObjetosSeleccionados.Add(DrawpoligonoEnviroment);
                        SoloUnoSeleccionado = true;
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                            break;
                        }
                    case TipodeMayaMeshMaker.Water:
                        {
                            Asset[] Assets3 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets3, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.MallaDecorativa:
                        {
                            Asset[] Assets3 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets3, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.Cueva:
                        {
                            Asset[] Assets3 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets3, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.CarreteraG:
                        {
                            Asset[] Assets3 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets3, true);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.VigaProcedural:
                        {
                            Asset[] Assets3 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (Assets3 != null && Assets3.Length == 1)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets3, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.PilaresBridgeFraming:
                    case TipodeMayaMeshMaker.TerrainFractal:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.EscaneraProcedural:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, true);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.Vegetacion:
                        break;
                    case TipodeMayaMeshMaker.MeshDeformer:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.MeshCombiner:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, true);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.PersonalizadoFencePieceSystem:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, true);
                            }
                        }

                        break;
                    case TipodeMayaMeshMaker.Character:

                        // Character and tower open the form only while TipodeAction is nada.
                        if (TipodeAction == TipodeAction.nada)//SOLO SI NO ESTOY ESCRIBIRENDO EN EL CAMPO LOCALIZATION CHARACTER
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.moduleWall:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        // moduleWall and moduleTower return here, so the panel updates below are
                        // skipped for them.
                        return;
                    case TipodeMayaMeshMaker.tower:
                        
                        if (TipodeAction == TipodeAction.nada)//SOLO SI NO ESTOY ESCRIBIRENDO EN EL CAMPO LOCALIZATION CHARACTER
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        break;
                    case TipodeMayaMeshMaker.moduleTower:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        return;
                    default:
                        {
                            Asset[] Assets2 = AssetsSeleccionados(out AssetsTodosIguales);
                            if (AssetsTodosIguales)
                            {
                                FormularioPropiedadesController.MostrarFormulario(Assets2, false);
                            }
                        }
                        break;
                }
            }
            switch (ModoSeleccionActiva)
            {
                case TipoModoSeleccion.Verices:
                    break;
                case TipoModoSeleccion.Agua:
                    PanelObjeto.Show();
                    break;
                case TipoModoSeleccion.Cuerpo:
                    PanelObjeto.Show();
                    break;
                case TipoModoSeleccion.Escenario:
                    PanelObjeto.Show();
                    break;
                case TipoModoSeleccion.Object:

                    // With no selection and no active controller, every object panel and the pivot
                    // control are hidden.
                    if (ObjetosSeleccionados.Count == 0 && DrawPoligonPTW_ControllerActivo == null)
                    {
                        PanelObjeto.Hide();
                        PropiedadesObjetoBoton.SetActive(false);
                        PanelTipoSelector.MoveObjectPivotCenterSetActive(false);
                        FormularioPropiedadesController.Hide();
                    }
                    else
                    {
                        PropiedadesObjetoBoton.SetActive(ObjetosSeleccionados.Count != 0);
                    }

                    // The pivot-center control and the boolean-operation button appear only for a
                    // single object; splitting is offered only for a single object that is a
                    // ProBuilder object.
                    if (!SoloUnoSeleccionado)
                    {
                        PanelTipoSelector.MoveObjectPivotCenterSetActive(false);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.BooleanOperation, false);
                    }
                    else
                    {
                        PanelTipoSelector.MoveObjectPivotCenterSetActive(true);

                        if (ModoSeleccionActiva == TipoModoSeleccion.Object)
                        {
                            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.BooleanOperation, true);
                            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.DividirProbuilder, DrawPoligonPTW_ControllerActivo != null && DrawPoligonPTW_ControllerActivo.esPBObject);
                        }
                        else
                        {
                            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.BooleanOperation, false);
                        }
                    }

                    if (ObjetosSeleccionados.Count == 0 && DrawPoligonPTW_ControllerActivo == null)
                    {
                        PanelObjeto.Hide();
                    }
                    else
                    {
                        PanelObjeto.Show(ObjetosSeleccionados.Count, HelperCache.ModoSeleccionActiva);
                        bool SeleccionadoAlgunObjetoConMaterialNoEditable = false;

                        // Material counts decide whether whole-object UV editing is offered: it
                        // needs equal counts and no non-editable material.
                        bool MismoNumerodeMateriales = this.MismoNumerodeMateriales(ObjetosSeleccionados, out SeleccionadoAlgunObjetoConMaterialNoEditable);

                        if (ObjetosSeleccionados.Count != 0)
                        {
                            // Any selected object with non-editable materials hides the object
                            // panel again after it was shown above.
                            if (SeleccionadoAlgunObjetoConMaterialNoEditable)
                            {
                                PanelObjeto.Hide();
                            }
                            else
                            {
                                PanelObjeto.Show();
                            }

                            PanelObjeto.UVsObjetoEntero.Visible(SubmeshIndexSeleccionado, MismoNumerodeMateriales && !SeleccionadoAlgunObjetoConMaterialNoEditable);
                        }
                        else
                        {
                            PanelObjeto.Hide();
                        }
                    }
                    break;
                case TipoModoSeleccion.Layer:
                    break;
                case TipoModoSeleccion.Atributos:
                    break;
                case TipoModoSeleccion.Procedural:
                    break;
                case TipoModoSeleccion.nodefinida:
                    break;
                default:
                    break;
            }
        }
        catch (Exception e)
        {
            // Errors are logged with their stack trace and the panels stay as the failing step
            // left them.
            DebugPTW.LogError("Error MostrarOpciones_SoloUnObjetoSeleccionado: " + e.StackTrace);
        }
    }

    /// <summary>
    /// Returns true when every object has the same material count as the first, and reports whether
    /// any object has non-editable materials. An empty list returns false with the flag false.
    /// </summary>
    public bool MismoNumerodeMateriales(List<DrawPoligonPTW_Controller> objetos, out bool SeleccionadoAlgunObjetoConMaterialNoEditable)
    {
        SeleccionadoAlgunObjetoConMaterialNoEditable = false;

        bool MismoMaterialEnTodos = true;

        int Lenght = objetos.Count;
        if (Lenght == 0)
        {
            return false;
        }

        for (int i = 0; i < Lenght; i++)
        {
            // The first object is also compared with itself.
            if (!objetos[0].MismoNumerodeMateriales(objetos[i]))
            {
                MismoMaterialEnTodos = false;
            }

            if (objetos[i].MatererialesNoEditables)
            {
                SeleccionadoAlgunObjetoConMaterialNoEditable = true;
            }
        }

        return MismoMaterialEnTodos;
    }
    /// <summary>
    /// The publishing flag is set before saving so the save path can see it.
    /// </summary>
    public void PublicarMM_Click()
    {
        PublicandoenlaSixStore = true;
        Guardando.Save_Click();
    }

    /// <summary>
    /// Aligns each selected object's center to the center of the last selected object. For example,
    /// with a reference center at (0,0,0) and another object's center at (2,0,1), that object gets
    /// an offset of (2,0,1). The selection must not be empty.
    /// </summary>
    public void AlingCenterSelectedObjects_Click()
    {
        int Lenght = ObjetosSeleccionados.Count;

        // The reference pivot is moved to its center of mass first so theCenter is up to date
        // before the others are compared with it.
        ObjetosSeleccionados[ObjetosSeleccionados.Count - 1].SetPivotToCenterofMass(AlingType.Center);

        Vector3 theCenter = ObjetosSeleccionados[ObjetosSeleccionados.Count - 1].theCenter;
        // The loop stops one short of the end because the last object is the reference.
        for (int i = 0; i < Lenght - 1; i++)
        {
            ObjetosSeleccionados[i].SetPivotToCenterofMass(AlingType.Center);

            Vector3 aling = ObjetosSeleccionados[i].theCenter - theCenter;
            ObjetosSeleccionados[i].AlingToAsync(aling);
        }
    }
    /// <summary>
    /// Locks or unlocks every object in the scene, selected or not.
    /// </summary>
    public void BloquearparaSeleccion(bool valor)
    {
        int Lenght = Objetos.Count;

        for (int i = 0; i < Lenght; i++)
        {
            Objetos[i].BloquearObjetoSeleccion(valor);
        }
    }
    private void EditorGizmoSystem_PostselectionChangeEvent()
    {
        UpdateRotacionGizmo();
    }
    private void EditorGizmoSystem_OnDisableGizmoEvent()
    {
    }


    /// <summary>
    /// The dimension gizmos are configured before the rotation update so the newly enabled gizmo
    /// shows them right away.
    /// </summary>
    private void EditorGizmoSystem_OnEnableGizmoEvent()
    {
        EnabledCotasGizmo_Click();

        UpdateRotacionGizmo();
    }

    /// <summary>
    /// Switches the gizmo back to world alignment by turning off face-normal alignment in Faces
    /// mode and vertex look-at mode, then resetting the stored vertex position.
    /// </summary>
    public void AlingModeToWord_Click()
    {
        if (ModoSeleccionActiva == TipoModoSeleccion.Faces)
        {
            PanelTipoSelector.FaceNormalAling.isOn = false;
        }

        VertexSelectLookAtMode(false);

        PanelTipoSelector.VerticeSeleccionadoPosicion = Vector3.zero;

        UpdateRotacionGizmo();
    }

    /// <summary>
    /// Stores the gizmo's current rotation as the locked rotation, then refreshes the gizmo.
    /// </summary>
    public void LockGizmoRotation_Click()
    {
        RotacionGizmoBloqueda = ActiveGizmo.transformPTW.rotation;

        UpdateRotacionGizmo();
    }

    /// <summary>
    /// Stores the gizmo's current position as the locked position, then refreshes the gizmo.
    /// </summary>
    public void LockGizmoPosition_Click()
    {
        PosicionGizmoBloqueda = ActiveGizmo.transformPTW.position;

        UpdateRotacionGizmo();
    }
    /// <summary>
    /// With no active gizmo the position is ignored.
    /// </summary>
    public void UpdateGizmoPosition(Vector3 Position)
    {
        if (ActiveGizmo)
        {
            ActiveGizmoPosition = Position;
        }
    }

    public void GlobalGizmo_Change()
    {
        helperPTW.FormularioPropiedadesController.UpdateFormularioActivo();

        UpdateRotacionGizmo();
    }

    /// <summary>
    /// Computes a polygon normal with Newell's method: each edge (a, b), with the last vertex
    /// wrapping to the first through the modulo, adds cross terms, and the sum is normalized.
    /// Reversing the vertex order flips the sign, and fewer than three points or all-collinear
    /// points give a zero vector.
    /// </summary>
    public static Vector3 GetPolygonNormal(Vector3[] vertices)
    {
        Vector3 normal = Vector3.zero;

        for (int i = 0; i < vertices.Length; i++)
        {
            var a = vertices[i];
            var b = vertices[(i + 1) % vertices.Length];
            normal.x += (a.y - b.y) * (a.z + b.z);
            normal.y += (a.z - b.z) * (a.x + b.x);
            normal.z += (a.x - b.x) * (a.y + b.y);

            // The loop stops after the closing edge, so every edge counts; for
            // a square (0,0,0),(1,0,0),(1,0,1),(0,0,1) the sum is (0,-2,0), normalized to
            // (0,-1,0).
            if (i >= vertices.Length - 1)
            {
                break;
            }
        }

        return normal.normalized;
    }

    /// <summary>
    /// With a local gizmo and at least one selected vertex, turns the gizmo toward a point offset
    /// from its position by the polygon normal of the selected vertices.
    /// </summary>
    public void GizmoLocalRotationVertices()
    {
        if (GlobalGizmo.isOn == false)
        {
            if (VerticesSeleccionados.Count > 0)
            {
                int Lenght = VerticesSeleccionados.Count;
                List<Vector3> Vertices = new List<Vector3>();
                for (int i = 0; i < Lenght; i++)
                {
                    Vertices.Add(VerticesSeleccionados[i].position);
                }

                if (Normalbool)
                {
                    try
                    {
                        // The helper is unparented before its world position is set, then
                        // reparented under the first vertex while keeping that world position. The
                        // normal added to localPosition is therefore read in that vertex's local
                        // space.
                        GizmoMirarA.transform.SetParent(null);
                        GizmoMirarA.transform.position = ActiveGizmoPosition;
                        GizmoMirarA.transform.SetParent(VerticesSeleccionados[0].transform);
                        GizmoMirarA.transform.localPosition += GetPolygonNormal(Vertices.ToArray());
                    }
                    catch (Exception)
                    {
                    }
                }
                // When Normalbool is off, the helper is not moved, so the gizmo turns toward
                // wherever the helper was left.
                ActiveGizmo.transformPTW.LookAt(GizmoMirarA.transform);
                // Unparenting afterwards keeps later moves of the vertex from carrying the helper
                // along.
                GizmoMirarA.transform.SetParent(null);
            }
        }
    }
    /// <summary>
    /// Sets the active gizmo's rotation from the selection mode, then places it. Nothing happens
    /// while the Bezier editor is active, and gravity, a global gizmo or an environment object
    /// switch to the gravity rotation.
    /// </summary>
    public void UpdateRotacionGizmo()
    {
        if (BezierManager.Activo)
        {
            return;
        }

        if (Gravity || GlobalGizmo.isOn || (_DrawPoligonPTW_Activo != null && _DrawPoligonPTW_Activo.EsEnviroment))
        {
            UpdateRotacionGizmoGravity();

            ColocarGizmoPosition();
            return;
        }

        switch (ModoSeleccionActiva)
        {
            case TipoModoSeleccion.Verices:
                GizmoLocalRotationVertices();
                break;
            case TipoModoSeleccion.Faces:
                // Faces mode needs a stored last face; its Normal, computed in
                // SelectFacesFromVertex, is added in the owning object's local space to the gizmo
                // position to get the aim point.
                if (UltimaFaceSeleccionada.Isnull == false)
                {
                    if (Normalbool)
                    {
                        try
                        {
                            GizmoMirarA.transform.SetParent(null);
                            GizmoMirarA.transform.position = ActiveGizmoPosition;
                            GizmoMirarA.transform.SetParent(UltimaFaceSeleccionada.Padre.Objeto.transform);
                            GizmoMirarA.transform.localPosition += UltimaFaceSeleccionada.Normal;
                        }
                        catch (Exception e)
                        {
                            if (helperPTW.debbug)
                            {
                                helperPTW.LogError(e.StackTrace);
                            }
                        }
                    }
                    // The gizmo turns toward the helper even when Normalbool is off and the helper
                    // was not moved.
                    ActiveGizmo.transformPTW.LookAt(GizmoMirarA.transform);
                    GizmoMirarA.transform.SetParent(null);
                }
                break;
            case TipoModoSeleccion.Object:
                if (ObjetosSeleccionados.Count > 0)
                {
                    // A camera is detected from the first selected object. A following virtual
                    // camera uses its transposer's reference orientation, and otherwise the
                    // rotation is taken from the last selected object's asset.
                    if (ObjetosSeleccionados[0].EsCamara)
                    {
                        DrawCamara_Controller Cam = (DrawCamara_Controller)ObjetosSeleccionados[0];

                        ActiveGizmo.transformPTW.rotation = Cam.VCam.Following ? Cam.VCam.Transposer.GetReferenceOrientation() : ObjetosSeleccionados[ObjetosSeleccionados.Count - 1].Asset.GetRotation();
                    }
                    else
                    {
                        ActiveGizmo.transformPTW.rotation = ObjetosSeleccionados[ObjetosSeleccionados.Count - 1].Asset.GetRotation();
                    }
                }
                break;
            case TipoModoSeleccion.Cuerpo:
                break;
            case TipoModoSeleccion.Agua:
                break;
            case TipoModoSeleccion.Escenario:
                break;
            case TipoModoSeleccion.Layer:
                break;
            case TipoModoSeleccion.Atributos:
                break;
            case TipoModoSeleccion.Procedural:
                break;
            case TipoModoSeleccion.nodefinida:
                break;
            default:
                break;
        }

        // Every mode that reaches this point, including those that change no rotation, ends by
        // placing the gizmo.
        ColocarGizmoPosition();
    }
    internal void CarasSeleccionadasAdd(pb_Face q)
    {
        CarasSeleccionadas_pb_face.Add(q);
    }
    internal void CarasSeleccionadasRemove(pb_Face q)
    {
        CarasSeleccionadas_pb_face.Remove(q);
    }

    /// <summary>
    /// Wraps the single layer selection in a list and passes it to the list overload.
    /// </summary>
    internal void EstablecerPosicionGizmo(AssetMesh asset, AssetMesh SeleccionadosdesdeLayer)
    {
        List<AssetMesh> Assets = new List<AssetMesh>();
        Assets.Add(SeleccionadosdesdeLayer);

        EstablecerPosicionGizmo(asset, Assets);
    }

    /// <summary>
    /// Makes the asset's controller the active folder, stores the layer selection, centers the
    /// pivot when its local position counts as empty, then refreshes the gizmo.
    /// </summary>
    internal void EstablecerPosicionGizmo(AssetMesh asset, List<AssetMesh> SeleccionadosdesdeLayer)
    {
        PanelTipoSelector.UVsObjetoEntero.Show(SubmeshIndexSeleccionado);

        Carpeta_DrawPoligonPTW_Activo = asset.Controller;
        this.SeleccionadosdesdeLayer = SeleccionadosdesdeLayer;

        if (Vector3Extensions.Esnulo(asset.Controller.VerticesPivotLocalPosition))
        {
            asset.Controller.SetPivotToCenterofMass(AlingType.Center);
        }

        UpdateRotacionGizmo();
    }

    /// <summary>
    /// The first argument is ignored; only the chosen text sets the snapping step.
    /// </summary>
    private void ComboBoxSelect(int v1, string v2)
    {
        // float.Parse uses the invariant culture and throws on text that is not a number.
        SnapFloat = float.Parse(v2, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Rebuilds the layer hierarchy for the current tab from top-level items, which have IDPadre 0,
    /// then updates the vertex totals. A tab that matches none of the three cases leaves Assets as
    /// it was and reloads it unchanged.
    /// </summary>
    public void RefreshLayers()
    {
        List<DrawPoligonPTW_Controller> ElementosJerarquia;
        switch (TabLayerSeleccionada)
        {
            case TablayerSeleccionada._3D:
                ElementosJerarquia = DameObjetosLayer(TipoTreeViewLayerMesh._3D);
                Assets.Clear();
                for (int j = 0; j < ElementosJerarquia.Count; j++)
                {
                    // The 3D tab also skips items hidden from the hierarchy and requires both the
                    // 3D layer type and Es3D.
                    if (!ElementosJerarquia[j].Asset.OcultarEnJerarquia && ElementosJerarquia[j].AssetMesh.TipoLayer == TipoTreeViewLayerMesh._3D && ElementosJerarquia[j].AssetMesh.IDPadre == 0 && ElementosJerarquia[j].AssetMesh.Es3D)
                    {
                        // AddIfnoExist keeps each mesh asset once even when several controllers
                        // share it.
                        Assets.AddIfnoExist(ElementosJerarquia[j].AssetMesh);
                    }
                }
                break;
            case TablayerSeleccionada._2D:
                ElementosJerarquia = DameObjetosLayer(TipoTreeViewLayerMesh._2D);
                Assets.Clear();
                for (int j = 0; j < ElementosJerarquia.Count; j++)
                {
                    if (ElementosJerarquia[j].AssetMesh.IDPadre == 0)
                    {
                        if (ElementosJerarquia[j].AssetMesh.Es2D)
                        {
                            Assets.AddIfnoExist(ElementosJerarquia[j].AssetMesh);
                        }
                    }
                }
                break;
            case TablayerSeleccionada._Cam:

                ElementosJerarquia = DameObjetosLayer(TipoTreeViewLayerMesh.Camara);
                Assets.Clear();
                for (int j = 0; j < ElementosJerarquia.Count; j++)
                {
                    if (ElementosJerarquia[j].AssetMesh.IDPadre == 0)
                    {
                        Assets.AddIfnoExist(ElementosJerarquia[j].AssetMesh);
                    }
                }
                break;
        }

        LayersAssetMeshNew.ReloadJerarquia(Assets);
        UpdateVerticesTotales();
    }

    /// <summary>
    /// Sets the dimension lines of the active gizmo from the X, Y, Z and local toggles.
    /// Laser-dimension objects, or no active controller, always pass false as the last argument.
    /// The active gizmo must carry a TranslationGizmoCotasPTW component.
    /// </summary>
    public void EnabledCotasGizmo_Click()
    {
        if (EditorGizmoSystem.ActiveGizmo != null)
        {
            if (DrawPoligonPTW_Activo != null && !DrawPoligonPTW_Activo.AssetMesh.EsCotaLaser)
            {
                EditorGizmoSystem.ActiveGizmo.GetComponent<TranslationGizmoCotasPTW>().EnabledGizmos(GizmoDimensions_X.isOn, GizmoDimensions_Y.isOn, GizmoDimensions_Z.isOn, LocalGizmoDimensions.isOn, ActivargizmoDimensions.isOn);
            }
            else
            {
                EditorGizmoSystem.ActiveGizmo.GetComponent<TranslationGizmoCotasPTW>().EnabledGizmos(GizmoDimensions_X.isOn, GizmoDimensions_Y.isOn, GizmoDimensions_Z.isOn, LocalGizmoDimensions.isOn, false);
            }
        }
    }

    /// <summary>
    /// Finishes a rotation drag. In sub-object modes, outside primitive drawing, each modified
    /// object rebuilds its mesh; otherwise each selected object ends its rotation with a collision
    /// refresh. The gizmo, the rotating flag and the shared drag end follow.
    /// </summary>
    private void Gizmo_Rotation_GizmoDragEnd(RTEditor_V12.Gizmo gizmo)
    {
        RuntimeEditor.MoviendoHandle = false;

        if (ModoSeleccionActiva != TipoModoSeleccion.Object && TipoEdicionActiva != TipodeEdicion.DrawPrimitiva)
        {
            int Lenght = ObjetosModificados.Count;
            for (int i = 0; i < Lenght; i++)
            {
                ObjetosModificados[i].RefreshMayaFromData();
                ObjetosModificados[i].DragEnd();
            }
        }
        else
        {
            int Lenght = Objetos.Count;

            for (int i = 0; i < Lenght; i++)
            {
                if (Objetos[i].Seleccionado)
                {
                    if (!helperPTW.EditandoSix)
                    {
                        // Lenght is the number of objects in the scene, not of selected ones, so
                        // the zero path is removed only when the scene has more than one object.
                        if (Lenght > 1)
                        {
                            Objetos[i].Asset.EliminarPathCero();
                        }
                    }
                    Objetos[i].DragRotationEnd(RefreshMask.Collisions, true);
                }
            }
        }

        UpdateRotacionGizmo();

        RotandoObjetos = false;

        DragEnd();
    }

    /// <summary>
    /// Finishes a scale drag the same way as a rotation drag, but selected objects refresh
    /// everything and the dimension lines are redrawn afterwards.
    /// </summary>
    private void Gizmo_Scale_GizmoDragEnd(RTEditor_V12.Gizmo gizmo)
    {
        RuntimeEditor.MoviendoHandle = false;

        if (ModoSeleccionActiva != TipoModoSeleccion.Object && TipoEdicionActiva != TipodeEdicion.DrawPrimitiva)
        {
            int Lenght = ObjetosModificados.Count;
            for (int i = 0; i < Lenght; i++)
            {
                ObjetosModificados[i].RefreshMayaFromData();
                ObjetosModificados[i].DragEnd();
            }
        }
        else
        {
            int Lenght = Objetos.Count;

            for (int i = 0; i < Lenght; i++)
            {
                if (Objetos[i].Seleccionado)
                {
                    Objetos[i].DragScale_End(RefreshMask.All, true);
                }
            }
            CotasVerticesPTWController.Refresh();
        }

        UpdateRotacionGizmo();

        DragEnd();
    }

    /// <summary>
    /// Collects the vertex indices and positions of the deleted vertex handles and removes those
    /// vertices from the active controller; the deletion is never cancelled.
    /// </summary>
    private void EditorObjectSelection_SelectionDeleted(List<GameObject> deletedObjects, out bool Cancel)
    {
        Cancel = false;
        int Lenght = deletedObjects.Count;

        List<int> Index = new List<int>();
        List<Vector3> areasDesapawn = new List<Vector3>();

        for (int i = 0; i < Lenght; i++)
        {
            VerticeGizmoPTW verticeEliminado = deletedObjects[i].GetComponent<VerticeGizmoPTW>();

            // Extruded polygons take every index a handle maps to and skip deleted objects that
            // are not vertex handles. Repeated indices can enter the list.
            if (DrawPoligonPTW_Activo.AssetMesh.PoligonoExtrude)
            {
                if (verticeEliminado != null)
                {
                    int[] id = verticeEliminado.Indexs();

                    Index.AddRange(id);
                    areasDesapawn.Add(verticeEliminado.transform.position);
                }
            }
            else
            {
                // Outside extrusion each deleted object must be a vertex handle, and AddIfnoExist
                // keeps each index once.
                Index.AddIfnoExist(verticeEliminado.VerticeDataIndex);
                areasDesapawn.Add(verticeEliminado.transform.position);
            }
        }

        // Positions are passed along with the indices, one per handle, not one per index.
        DrawPoligonPTW_Activo.EliminarVertices(Index, areasDesapawn);
    }
}
