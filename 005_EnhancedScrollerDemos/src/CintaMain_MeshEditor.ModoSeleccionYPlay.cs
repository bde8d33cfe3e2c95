/*
 * Switches the mesh editor between selection modes, creates editable objects (primitives, water,
 * roads, cities), and puts the scene into play mode. SetModo_Seleccion first resets every
 * controller in Objetos and hides every mode-specific button on PanelObjeto, then its switch turns
 * back on only what the chosen mode uses. The creation handlers each instantiate the template
 * poligonoVerticesGameobjectITEM, build an AssetMesh for it, register it with Escena and usually
 * make it DrawPoligonPTW_Activo. Several fields are shared across these methods:
 * ModoSeleccionActiva, TipoEdicionActiva, TipodeAction and DrawPoligonPTW_Activo. Play_Click reads
 * the dropdown and VR toggle to configure the camera, the player controller and every object, then
 * hands off to AfterEnterPlayMode.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

using Aura2API;
using System;

public partial class CintaMain_MeshEditor
{
    /// <summary>
    /// Runs in a fixed order: it cancels the current action, removes the object layer from the
    /// selectable layers, and clears per-object highlight and selection state. It then hides every
    /// mode button, lets the case for Tipo re-enable its own subset, and finally records Tipo in
    /// TipoModoSeleccion0. Only the Object case puts the object layer bit back, so whole-object
    /// picking is off in every other mode.
    /// </summary>
    public void SetModo_Seleccion(HelperCache.TipoModoSeleccion Tipo)
    {
        EscapeKey();
        EditorObjectSelection.ObjectSelectionSettings.SelectableLayers = RTEditor_V12.LayerHelper.ClearLayerBit(EditorObjectSelection.ObjectSelectionSettings.SelectableLayers, LayersPTW.LayerMaskObjeto);

        int i;
        // ModoSeleccionActiva is assigned before the reset loop and the switch, so every call they
        // make already sees the new mode.
        var TipoPrevio = ModoSeleccionActiva;
        ModoSeleccionActiva = Tipo;
        if (true)
        {
            int Objetos_Count = this.Objetos.Count;
            for (i = 0; i < Objetos_Count; i++)
            {
                // Each object loses its nearest face, its face and edge highlighting, its
                // selection and its whole-object gizmo, and returns to the object layer; the cases
                // below only add state back.
                Objetos[i].nearest_Face = null;
                Objetos[i].ResaltarCaras = false;
                Objetos[i].ResaltarAristas = false;
                Objetos[i].ClearAllSelected();
                Objetos[i].VerticeGizmoObjetoEntero.enabled = false;
                Objetos[i].SetLayer(LayersPTW.LayerMaskObjeto);
                // TipoModoSeleccion0 still holds the previous call's mode at this point. Vertex
                // marks are therefore cleared only when moving into a different sub-object mode.
                // Example: going from Faces to Edges clears them, while calling Edges again, or
                // switching to Object, keeps them.
                if (Tipo != TipoModoSeleccion0 && Tipo != HelperCache.TipoModoSeleccion.Object)
                {
                    Objetos[i].ClearAllSelected();
                    Objetos[i].DesmarcarTodosLosVertices();
                }
            }
            // Every mode-specific button is hidden here so that each case only has to list the
            // buttons it shows.
            SurfaceLaser.SetActive(false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.EdgesConnect, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.EdgeLoopSelect, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.EdgeRingSelect, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.FaceLoopSelect, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.FaceRingSelect, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AlingX, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AlingY, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AlingZ, false);

            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.ConnetVertex, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.CreateFaceFromVertex, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.Mergevertex, false);
            // modifyVertex is also switched off as a toggle; only the Verices case sets it on
            // again.
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.modifyVertex, false); PanelObjeto.PonerIsOn(TipoBotonPanelObjeto.modifyVertex, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SplitVertex, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.extrudeFace, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.FlipFace, false);
            PanelObjeto.PonerIsOn(TipoBotonPanelObjeto.WeldVertex, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AddVertextEdge, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SnapVertex, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SubdivideSelectedFaces, false);

            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AplicarMaterial, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.Uvs, false);
            PanelObjeto.BotonVisible(TipoBotonPanelObjeto.BooleanOperation, false);

            // ObjetoVacio starts hidden, and the Faces case is the only one that shows it again.
            ObjetoVacio.gameObject.SetActive(false);
            SurfaceLaser.gameObject.SetActive(false);
            ShowSurfaceLaser();

            switch (Tipo)
            {
                // nodefinida hides the type selector and unmarks its buttons; it changes no gizmo,
                // object visibility or layers.
                case HelperCache.TipoModoSeleccion.nodefinida:
                    {
                        PanelTipoSelector.Hide();
                        PanelTipoSelector.DesmarcarBotonesSeleccion();
                        break;
                    }
                // Verices puts the gizmo into Move, hides the active gizmo, shows the gizmo panel
                // and selector, and sets the edit type to vertex modification with the align and
                // snap buttons visible.
                case HelperCache.TipoModoSeleccion.Verices:
                    {
                        SetGizmoType(RTEditor_V12.GizmoType.Move);
                        ActiveGizmoHide();
                        PanelGizmosObjetos.SetActive(true);
                        FormularioPropiedadesController.Hide();

                        PanelTipoSelector.Show();

                        TipoEdicionActiva = TipodeEdicion.ModificandoVertices;

                        PanelObjeto.PonerIsOn(TipoBotonPanelObjeto.modifyVertex, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AlingX, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AlingY, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AlingZ, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SnapVertex, true);
                        // ObjetosPBTransparentes is emptied only in this mode.
                        this.ObjetosPBTransparentes.Clear();
                        Objetos_Count = this.Objetos.Count;
                        for (i = 0; i < Objetos_Count; i++)
                        {
                            // A child whose parent is selected is promoted to selected, so its
                            // vertices show as well. Example: the parent is selected and the child
                            // is not, so the child becomes selected and shows vertices. Any other
                            // unselected object turns transparent and hides its vertices.
                            if (Objetos[i].Seleccionado == false && Objetos[i].SeleccionadoPadre == true)
                            {
                                Objetos[i].Seleccionado = true;
                            }

                            if (Objetos[i].Seleccionado == true)
                            {


                                Objetos[i].VerticesVisibles(true);

                            }

                            else
                            {
                                Objetos[i].MallaTransparente = true;
                                Objetos[i].VerticesVisibles(false);
                            }
                        }
                        // The sub-object modes pass false here; only Object mode passes true.
                        VerLayeryPrimitivas(false);

                        break;
                    }
                // Edges shows the edge tools. Only objects with EnabledToModify get edge
                // highlighting and vertex gizmos; the rest keep whatever state the reset loop left
                // them in.
                case HelperCache.TipoModoSeleccion.Edges:
                    {
                        SetGizmoType(RTEditor_V12.GizmoType.Move);
                        ActiveGizmoHide();
                        PanelGizmosObjetos.SetActive(true);
                        FormularioPropiedadesController.Hide();
                        PanelTipoSelector.Show();

                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.AddVertextEdge, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SnapVertex, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.EdgeLoopSelect, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.EdgeRingSelect, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.EdgesConnect, true);


                        Objetos_Count = this.Objetos.Count;
                        for (i = 0; i < Objetos_Count; i++)
                        {
                            if (Objetos[i].EnabledToModify == true)
                            {
                                // The face-selection mesh is hidden in edge mode so that only
                                // edges are highlighted.
                                Objetos[i].CarasSeleccionadasMeshVisible(false);
                                Objetos[i].ResaltarAristas = true;
                                Objetos[i].Refresh_VerticesRealesGizmos();
                                Objetos[i].VerticesVisibles(true);
                            }
                            // Because this assignment sits inside the loop, an empty Objetos list
                            // leaves TipoEdicionActiva at its previous value.
                            TipoEdicionActiva = TipodeEdicion.SeleccionandoEdges;
                        }
                        VerLayeryPrimitivas(false);

                        break;
                    }
                // Faces shows ObjetoVacio and the face tools and hides the UV controller. It
                // switches off the colliders of transparent objects, then makes the selected,
                // modifiable objects opaque with face highlighting and colliders.
                case HelperCache.TipoModoSeleccion.Faces:
                    {

                        SetGizmoType(RTEditor_V12.GizmoType.Move);
                        ActiveGizmoHide();
                        PanelGizmosObjetos.SetActive(true);
                        FormularioPropiedadesController.Hide();

                        PanelTipoSelector.Show();
                        ObjetoVacio.gameObject.SetActive(true);

                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SnapVertex, true);

                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.extrudeFace, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.SubdivideSelectedFaces, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.FlipFace, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.FaceLoopSelect, true);
                        PanelObjeto.BotonVisible(TipoBotonPanelObjeto.FaceRingSelect, true);
                        UVs_Controller.Hide();

                        TipoEdicionActiva = TipodeEdicion.CarasSeleccionadas;
                        CollidersObjetosTransparentesEnabled(false);
                        Objetos_Count = this.Objetos.Count;

                        for (i = 0; i < Objetos_Count; i++)
                        {
                            if (Objetos[i].EnabledToModify == true)
                            {
                                // Same parent-to-child promotion as in Verices, but here it
                                // applies only to objects with EnabledToModify.
                                if (Objetos[i].Seleccionado == false && Objetos[i].SeleccionadoPadre == true)
                                {
                                    Objetos[i].Seleccionado = true;
                                }
                                if (Objetos[i].Seleccionado == true)
                                {
                                    // Hiding and then showing in this order leaves the
                                    // face-selection mesh visible.
                                    Objetos[i].CarasSeleccionadasMeshVisible(false);
                                    Objetos[i].CarasSeleccionadasMeshVisible(true);
                                    Objetos[i].Refresh_VerticesRealesGizmos();
                                    Objetos[i].ResaltarCaras = true;

                                    Objetos[i].VerticesVisibles(true);


                                    Objetos[i].MallaTransparente = false;


                                    // Colliders are switched on after the transparent objects'
                                    // colliders were switched off above, so among these objects
                                    // only the selected ones have them.
                                    Objetos[i].EnabledColliders(true);
                                }
                                else
                                {
                                    // Unselected modifiable objects become transparent; objects
                                    // without EnabledToModify are left as the reset loop set them.
                                    Objetos[i].MallaTransparente = true;
                                }
                            }
                        }
                        VerLayeryPrimitivas(false);

                        break;
                    }

                // Object mode restores whole-object picking. It re-marks the fourth selection
                // button, re-asserts the mode, and re-selects the active polygon, if any, through
                // SeleccionarObjetos before updating the rotation gizmo.
                case HelperCache.TipoModoSeleccion.Object:
                    {
                        ActiveGizmoHide();

                        PanelGizmosObjetos.SetActive(true);
                        TipoEdicionActiva = TipodeEdicion.SeleccionandoObjetos;
                        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.Object;
                        PanelTipoSelector.Show();
                        // This index needs BotonesModoSeleccion to hold at least four toggles; the
                        // fourth one stands for Object mode.
                        PanelTipoSelector.BotonesModoSeleccion[3].isOn = true;
                        Objetos_Count = Objetos.Count;
                        // The whole-object gizmos switched off at the top are switched back on (those of the objects the user has
                        // not locked), so a click picks whole objects again (the selection handler, CintaMain .SeleccionCambiadaYFinArrastre:108)
                        for (i = 0; i < Objetos_Count; i++) Objetos[i].VerticeGizmoObjetoEntero.enabled = Objetos[i].EnabledToModify;
                        // Puts back the object layer bit that was cleared at the start of the
                        // method.
                        EditorObjectSelection.ObjectSelectionSettings.SelectableLayers = RTEditor_V12.LayerHelper.SetLayerBit(EditorObjectSelection.ObjectSelectionSettings.SelectableLayers, LayersPTW.LayerMaskObjeto);

                        List<DrawPoligonPTW_Controller> r = new List<DrawPoligonPTW_Controller>();
                        // With no active polygon, no object is re-selected and the rotation gizmo
                        // is not updated.
                        if (DrawPoligonPTW_Activo != null)
                        {
                            DrawPoligonPTW_Activo.Seleccionado = true;
                            SeleccionarObjetos(true, false);
                            UpdateRotacionGizmo();
                        }

                        // r is never filled, so the selector always receives an empty list here.
                        PanelTipoSelector.UpdateOpcionesObjetoSeleccionado(r);

                        VerLayeryPrimitivas(true);
                        break;
                    }
            }
            // Stored for the next call, where the reset loop compares against it to decide whether
            // vertex marks are cleared.
            TipoModoSeleccion0 = Tipo;

        }
    }

    /// <summary>
    /// Stores the toggle's state in the static pb_ObjectExtensions.ShowPaintUVs and applies it to
    /// each object currently in Objetos.
    /// </summary>
    public void ShowPaintUVs_Click()
    {
        int Objetos_Count = this.Objetos.Count;
        pb_ObjectExtensions.ShowPaintUVs = ShowPaintUV.isOn;
        for (int i = 0; i < Objetos_Count; ++i)
        {
            Objetos[i].ShowPaintsUVs(ShowPaintUV.isOn);
        }
    }
    /// <summary>
    /// Each generator click handler passes exactly one TipodeAction to PrimitivaGenerator and does
    /// nothing else.
    /// </summary>
    public void CurveStairs_Click()
    {
        PrimitivaGenerator(TipodeAction.CurveStairs);
    }
    public void CylinderGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.Cylinder);
    }
    public void ArchGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.ArchGenerator);
    }

    public void PrimsGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.Prims);
    }
    public void PipeGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.PipeGenerator);
    }
    public void ConeGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.ConeGenerator);
    }
    public void DoorGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.Door);
    }
    public void CubeGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.CubeGenerator);
    }
    public void IcosahedroGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.Icosahedro);
    }
    public void PlaneGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.PlaneGenerator);
    }
    public void StairsGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.StairsGenerator);
    }

    /// <summary>
    /// Enters city drawing mode for an existing controller. Before overwriting the edit and
    /// selection modes, it keeps copies of them in TipoEdicionActiva0 and ModoSeleccionActiva0. The
    /// selection mode becomes nodefinida and the edit type DrawPrimitiva.
    /// </summary>
    public void City_Edit(DrawPoligonPTW_Controller DrawPoligonoptw_controller, bool FromRoadGenerator)
    {
        TipodeAction = TipodeAction.DrawCity;
        ObligarGizmoTo(null);
        DrawPoligonPTW_Activo = DrawPoligonoptw_controller;

        TipoEdicionActiva0 = TipoEdicionActiva;
        ModoSeleccionActiva0 = ModoSeleccionActiva;

        TipoEdicionActiva = TipodeEdicion.DrawPrimitiva;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.nodefinida;
        // The controller's own transform is reset to the origin; CityGenerator_Click moves the
        // inner Objeto to the terrain afterwards.
        DrawPoligonoptw_controller.gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        // CityGenerator_Click passes true and initialises the top panel itself once the object is
        // placed, so the panel is set up only once.
        if (FromRoadGenerator == false)
        {
            PanelTopActionController.Init(TipodeAction, ("End Draw City"), DrawPoligonoptw_controller);
        }

    }

    /// <summary>
    /// Returns at once while BezierManager is already active, so only one road curve is edited at a
    /// time. Otherwise it builds a Bezier curve from the road's XML under the road transform and
    /// links it both ways, through CurvaActiva and Road.CurvaActiva.
    /// </summary>
    public void Road_Edit(DrawPoligonPTW_Controller DrawPoligonoptw_controller, bool FromRoadGenerator)
    {
        if (BezierManager.Activo == true)
        {
            return;
        }
        TipodeAction = TipodeAction.DrawRoad;
        ObligarGizmoTo(null);
        DrawPoligonPTW_Activo = DrawPoligonoptw_controller;

        BezierManager.Show();
        CurvaActiva = BezierManager.CrearCurva(true, DrawPoligonoptw_controller.Road.ToXML().ToString(), DrawPoligonoptw_controller.Road.transform, TipoCurvaBezier.Circular);
        DrawPoligonoptw_controller.Road.CurvaActiva = CurvaActiva;
        // The curve starts unrotated at the road's OffsetRoad, in the XY plane, as a circular
        // Bezier spline whose edit type adds nodes.
        CurvaActiva.transform.rotation = Quaternion.identity;
        CurvaActiva.transform.localPosition = DrawPoligonoptw_controller.Road.OffsetRoad;
        CurvaActiva.PlanoXY = true;
        CurvaActiva.BezierSpline = true;
        CurvaActiva.TipoEdicionSpline = TipoEdicionSpline.AñadirNodo;
        CurvaActiva.TipoCurva = TipoCurvaBezier.Circular;

        // Same saving of the previous modes as in City_Edit, done after the curve exists and
        // before the modes are overwritten.
        TipoEdicionActiva0 = TipoEdicionActiva;
        ModoSeleccionActiva0 = ModoSeleccionActiva;

        TipoEdicionActiva = TipodeEdicion.DrawPrimitiva;
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.nodefinida;
        DrawPoligonoptw_controller.gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);

        // RoadGenerator_Click passes true and initialises the panel itself after the terrain
        // raycast.
        if (FromRoadGenerator == false)
        {
            PanelTopActionController.Init(TipodeAction.DrawRoad, ("End Draw Road"), DrawPoligonoptw_controller, DrawPoligonoptw_controller.Road);
        }


    }
    public void CrearAgua()
    {
    }
    /// <summary>
    /// Creates a wave object under RootObject. CrearOlasHQ runs before Init, whereas
    /// CrearAgua(bool) calls Init first. The asset is then registered with the scene, and the
    /// controller is added to Objetos and made active.
    /// </summary>
    void WaterSystemKriptoManager_CrearOlasclick(WaterSystemKiptoFX_PTW watersystem)
    {
        DrawPoligonPTW_Controller Agua = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, RootObject.transform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
        AssetMesh AssetMesh_NuevoPoligono = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.WaveEditor));
        AssetMesh_NuevoPoligono.PoligonDataPTW = new PoligonDataPTW();
        AssetMesh_NuevoPoligono.Nombre = "New Foam Wave";
        Agua.CrearOlasHQ(AssetMesh_NuevoPoligono);
        Agua.Init(this, AssetMesh_NuevoPoligono);
        Escena.AddAsset(AssetMesh_NuevoPoligono);
        // AddIfnoExist returns true only when the controller was actually added, so the layers are
        // refreshed only for a new entry.
        if (ListExtensions.AddIfnoExist<DrawPoligonPTW_Controller>(Objetos, Agua)) { RefreshLayers(); }
        DrawPoligonPTW_Activo = Agua;
    }
    /// <summary>
    /// Same sequence as the wave creator, but the asset type is WaterEstanqueHQEditor and geometry
    /// is built with CrearAguaHQ.
    /// </summary>
    public void CrearAguaHQ_click()
    {
        DrawPoligonPTW_Controller Agua = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, RootObject.transform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
        AssetMesh AssetMesh_NuevoPoligono = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.WaterEstanqueHQEditor));
        AssetMesh_NuevoPoligono.PoligonDataPTW = new PoligonDataPTW();
        AssetMesh_NuevoPoligono.Nombre = "New Water HQ";
        Agua.CrearAguaHQ(AssetMesh_NuevoPoligono);
        Agua.Init(this, AssetMesh_NuevoPoligono);
        Escena.AddAsset(AssetMesh_NuevoPoligono);
        if (ListExtensions.AddIfnoExist<DrawPoligonPTW_Controller>(Objetos, Agua)) { RefreshLayers(); }
        DrawPoligonPTW_Activo = Agua;
    }
    /// <summary>
    /// The two click handlers differ only in the Esredona value they pass: true here and false in
    /// CrearAguaCuadrada_Click.
    /// </summary>
    public void CrearAguaRedonda_click()
    {
        CrearAgua(true);
    }
    public void CrearAguaCuadrada_Click()
    {
        CrearAgua(false);
    }
    /// <summary>
    /// Init runs before the name is set and before CrearAgua builds the water. InitColliders then
    /// runs on the built geometry; of the three water creators, only this one calls it.
    /// </summary>
    public void CrearAgua(bool Esredona)
    {
        DrawPoligonPTW_Controller Agua = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, RootObject.transform).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
        AssetMesh AssetMesh_NuevoPoligono = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.WaterEditor));
        AssetMesh_NuevoPoligono.PoligonDataPTW = new PoligonDataPTW();
        Agua.Init(this, AssetMesh_NuevoPoligono);
        AssetMesh_NuevoPoligono.Nombre = "New Water";
        Agua.CrearAgua(Esredona);
        Agua.InitColliders();
        Escena.AddAsset(AssetMesh_NuevoPoligono);

        if (ListExtensions.AddIfnoExist<DrawPoligonPTW_Controller>(Objetos, Agua)) { RefreshLayers(); }
        DrawPoligonPTW_Activo = Agua;

    }
    /// <summary>
    /// Uses the same guard as Road_Edit, so the check there also passes. The road is instantiated
    /// under the template's parent, not under RootObject, and is not added to Objetos here. The
    /// asset is registered with the scene before Road_Edit builds the curve from it.
    /// </summary>
    public void RoadGenerator_Click()
    {
        if (BezierManager.Activo == true)
        {
            return;
        }
        TipodeAction = TipodeAction.DrawRoad;
        ObligarGizmoTo(null);
        DrawPoligonPTW_Controller RoadController = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, poligonoVerticesGameobjectITEM.transform.parent).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
        AssetMesh assetNewCity = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.Road));
        assetNewCity.PoligonDataPTW = new PoligonDataPTW();
        RoadController.Init(this, assetNewCity);
        assetNewCity.Nombre = "New Road";
        RoadController.CreateRoad(RoadITEM);
        // The mesh maker type and the 3D layer are set before the asset is added to Escena.
        RoadController.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Carretera;
        assetNewCity.TipoLayer = TipoTreeViewLayerMesh._3D;
        DrawPoligonPTW_Activo = RoadController;

        this.Escena.AddAsset(assetNewCity);
        Road_Edit(DrawPoligonPTW_Activo, true);

        {
            // Casts one ray from the main 3D camera along its forward axis. The loop does not stop
            // at the first match, so Objeto ends at the last Terrain hit in the array's order. If
            // there is no Terrain hit, Objeto keeps its position.
            var Hits = Physics.RaycastAll(new Ray(helperPTW.CamaraPrincipal_3D.transform.position, helperPTW.CamaraPrincipal_3D.transform.forward));
            if (Hits.Length > 0)
            {
                for (int i = 0, n = Hits.Length; i < n; i++)
                {
                    if (Hits[i].collider.gameObject.layer == LayersPTW.Terrain)
                    {
                        RoadController.Objeto.transform.position = Hits[i].point;
                    }
                }
            }
        }

        // The panel receives both the controller and its Road, so the road can be edited from the
        // panel.
        PanelTopActionController.Init(TipodeAction.DrawRoad, "End Draw Road", RoadController, RoadController.Road);
    }
    /// <summary>
    /// Reuses the given controller, or instantiates a new one under the template's parent when the
    /// argument is null. It gives the controller a City asset with CScape content, the Izometrico
    /// mesh maker and the 3D layer. The asset is not added to Escena here; the caller does that.
    /// </summary>
    public DrawPoligonPTW_Controller CrearCity(DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {
        if (DrawPoligonPTW_Controller == null)
        {
            DrawPoligonPTW_Controller = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, poligonoVerticesGameobjectITEM.transform.parent).GetComponentInChildren<DrawPoligonPTW_Controller>(true);
        }

        AssetMesh assetNewCity = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.City));
        assetNewCity.PoligonDataPTW = new PoligonDataPTW();
        DrawPoligonPTW_Controller.Init(this, assetNewCity);
        assetNewCity.Nombre = "New City";
        DrawPoligonPTW_Controller.CreateCScape(Cscape);

        DrawPoligonPTW_Controller.MeshPTW.TipodeMayaMeshMaker = TipodeMayaMeshMaker.Izometrico;
        assetNewCity.TipoLayer = TipoTreeViewLayerMesh._3D;

        return DrawPoligonPTW_Controller;

    }
    /// <summary>
    /// Same flow as RoadGenerator_Click, with a city built by CrearCity. Unlike roads, the result
    /// is re-parented under RootObject after placement, and the gizmo is hidden at the end.
    /// </summary>
    public void CityGenerator_Click()
    {
        TipodeAction = TipodeAction.DrawCity;
        ObligarGizmoTo(null);
        var DrawPoligonPTW_Controller = CrearCity(null);
        DrawPoligonPTW_Activo = DrawPoligonPTW_Controller;

        this.Escena.AddAsset(DrawPoligonPTW_Controller.AssetMesh);
        City_Edit(DrawPoligonPTW_Activo, true);

        {
            // Same terrain placement as for roads: the last Terrain hit wins, and with none Objeto
            // stays put.
            var Hits = Physics.RaycastAll(new Ray(helperPTW.CamaraPrincipal_3D.transform.position, helperPTW.CamaraPrincipal_3D.transform.forward));
            if (Hits.Length > 0)
            {
                for (int i = 0, n = Hits.Length; i < n; i++)
                {
                    if (Hits[i].collider.gameObject.layer == LayersPTW.Terrain)
                    {
                        DrawPoligonPTW_Controller.Objeto.transform.position = Hits[i].point;
                    }
                }
            }
        }
        // SetParent keeps the world position by default, so the terrain placement above survives
        // the re-parenting.
        DrawPoligonPTW_Activo.transform.SetParent(this.RootObject.transform);
        PanelTopActionController.Init(TipodeAction.DrawCity, "End Draw City", DrawPoligonPTW_Controller);
        OcultarGizmo();
    }
    public void TorusGenerator_Click()
    {
        PrimitivaGenerator(TipodeAction.Torus);
    }
    /// <summary>
    /// Forces VR on, with no reselection flag and the player start taken from the gizmo rather than
    /// the camera.
    /// </summary>
    public void Play_ClickVR()
    {
        Play_Click(true, false, false);
    }
    /// <summary>
    /// Keeps the active polygon in DrawPoligonPTW_Activo0 before play mode starts, and passes true
    /// as SeleccionarObjetoAlSalirdePlayMode.
    /// </summary>
    public void Play_Click_FromOpcionesPlayer()
    {
        DrawPoligonPTW_Activo0 = DrawPoligonPTW_Activo;
        Play_Click(VREnabled.isOn, true, false);
    }
    /// <summary>
    /// Takes VR from the VREnabled toggle and passes fromCamPosition through unchanged.
    /// </summary>
    public void Play_Click(bool fromCamPosition)
    {

        try
        {
            Play_Click(VREnabled.isOn, false, fromCamPosition);
        }
        catch (Exception)
        {

            throw;
        }
    }
    /// <summary>
    /// The slider value is a percentage of the screen size, and the casts truncate. Example: a
    /// value of 50 on a 1920×1080 screen gives a factor of 0.5 and shows "960 x 540". A value of 33
    /// on 1366 pixels gives 450.78, which shows as 450.
    /// </summary>
    public void PlaymodeResolucion_slider()
    {
        float size = PlayModeResolucion.value * 0.01f;
        PlayModeResolucionCaption.text = "Play Mode Resolucion: ("

               + ((int)(Screen.width * size)).ToString() + " x " + ((int)(Screen.height * size)).ToString()
               + ")";
    }
    /// <summary>
    /// Returns without doing anything while already in PlayMode. Otherwise it turns off editor
    /// features, initialises PlayersControllersCam for the dropdown's player type, and puts every
    /// object, the effects systems and the cursor into play mode.
    /// </summary>
    public void Play_Click(bool VR, bool SeleccionarObjetoAlSalirdePlayMode, bool fromCamPosition)
    {
        if (ModoSeleccionActiva == HelperCache.TipoModoSeleccion.PlayMode)
        {
            return;
        }

        HelperNetWork.VRPTWActiva = VR;
        // This field is read just below to choose the player's start transform.
        this.PlayfromCamPosition = fromCamPosition;
        /// Para hacer play mode. Esta función cambia el modo de edición a deslitado
        CScape.BuildingModifier.ModoEdicion = false;
        helperPTW.IsPlayingPresentacion = true;

        EscapeKey_Click();
        EnterPlayMode();
        this.RuntimeEditor.gameObject.SetActive(false);
        EnviromentPTW.EnterPlayMode();
        CanvasGizmoRotacionCamara.SetActive(false);

        // LookAt is a point one unit in front of the main camera, captured before the controllers
        // take over the camera.
        var LookAt = Camera.main.transform.position + Camera.main.transform.forward;
        GizmoRotacionTexureController.gameObject.SetActive(false);
        // The mode is set to PlayMode here, so a second call returns at the guard above.
        ModoSeleccionActiva = HelperCache.TipoModoSeleccion.PlayMode;
        // The player starts at the camera when fromCamPosition is true, and otherwise at
        // GizmoPlayer's transformed position.
        Transform TransformtargetPlayer = PlayfromCamPosition == true ? Camera.main.transform : GizmoPlayer.PositionTransformada;
        MoveCamaraOrtografica.SetActive(false);
        PanelObjeto.ContentOpcionesHide();
        EditorGizmoSystem.enabled = false;

        string PlaymodeMsg = "";
        // Same percentage scale as PlaymodeResolucion_slider; PlayersControllersCam.Init receives
        // it as its last argument.
        float size = PlayModeResolucion.value * 0.01f;
        MoveCamaraOrtografica.gameObject.GetComponent<AuraCamera>().enabled = false;
        // The dropdown index is cast to TipoControllerPlayer, so the dropdown order must match the
        // enum's numbering. Indices 0 to 3 map to TerceraPersona, Coche, Avion and Helicoptero.
        // Any other index skips controller setup, but the rest of the method still runs.
        switch (TipoControllerPlayerDropDonw.value)
        {
            case 0:
                {
                    MoveCamaraOrtografica.EnterPlayMode();
                    // For third person, the player transform is the TPCharacter component's
                    // transform inside the third-person player, including inactive children.
                    Transform PlayerActivoplayerTransform = helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<UnrealTPS.TPCharacter>(true).transform;
                    // In VR the VR debug log screen is used; otherwise the normal one is.
                    PlayersControllersCam.Init((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TransformtargetPlayer, PlayerActivoplayerTransform, LookAt, VR, VR == true ? this.DebugLogScreenPTW_VR : DebugLogScreenPTW, size);
                    if (VR == false)
                    {
                        PlaymodeMsg = "Press Esc. for Exit:  Move (AWSD Keys) :: Run (Shift Key) ::  Rotation (Mouse) :: Jump (Space Bar) :: ";
                        AddLog("Play Mode", PlaymodeMsg, TipodeLog.Default, 10);

                    }
                    else
                    {
                        PlaymodeMsg = "Exit (Esc.) ::  Move (AWSD Keys) ::  Rotation (Q & E) :: Run (Shift Key) :: Jump (Space Bar) :: Center Camera (RMB)  ";

                        AddLog("Play Mode VR", PlaymodeMsg, TipodeLog.Default, 15);
                    }
                    {
                        MoveCamaraOrtografica.EnterPlayMode();
                        AvatarBaseController Avatar_ThirdPerson = helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<AvatarBaseController>(true);
                        // When no AvatarBaseController is found, the avatar step is skipped. The
                        // avatar is moved to the target only when play starts from the camera
                        // position.
                        if (Avatar_ThirdPerson != null)
                        {
                            Avatar_ThirdPerson.EnterPlayMode();
                            if (fromCamPosition == true)
                            {
                                Avatar_ThirdPerson.SetPositionAndRotation(TransformtargetPlayer.position, TransformtargetPlayer.rotation);
                            }

                        }
                    }
                    break;
                }
            case 1:
                {
                    PlayersControllersCam.Init((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TransformtargetPlayer, helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche), LookAt, VR, VR == true ? this.DebugLogScreenPTW_VR : DebugLogScreenPTW, size);
                    PlaymodeMsg = "Press Esc. for Exit: Controls (Cursor Keys) :: Hand Break (Space Bar) :: Repair (R) :: Change Camera Mode (C) :: Lights (L). Rotation & Zoom (Mouse).";
                    AddLog("Car Play Mode", PlaymodeMsg, TipodeLog.Default, 10);
                    MoveCamaraOrtografica.EnterPlayMode();
                    break;
                }
            case 2:
                {
                    PlayersControllersCam.Init((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TransformtargetPlayer, helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion), LookAt, VR, VR == true ? this.DebugLogScreenPTW_VR : DebugLogScreenPTW, size);
                    PlaymodeMsg = "Press Esc. for Exit: Controls (Cursor Keys) :: + Gas (Shift) :: - Gas (Crtl) :: Fire (Z) :: Change Camera Mode (C) ::  Rotation & Zoom (Mouse).";
                    AddLog("Fly Play Mode", PlaymodeMsg, TipodeLog.Default, 10);
                    MoveCamaraOrtografica.EnterPlayMode();
                    break;
                }
            case 3:
                {
                    PlayersControllersCam.Init((TipoControllerPlayer)TipoControllerPlayerDropDonw.value, TransformtargetPlayer, helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero), LookAt, VR, VR == true ? this.DebugLogScreenPTW_VR : DebugLogScreenPTW, size);
                    PlaymodeMsg = "Press Esc. for Exit: Controls (Cursor Keys) :: + Gas (Shift) :: - Gas (Crtl) :: Fire (Z) :: Change Camera Mode (C) ::  Rotation & Zoom (Mouse).";
                    AddLog("Helicoptar Play Mode", PlaymodeMsg, TipodeLog.Default, 10);
                    MoveCamaraOrtografica.EnterPlayMode();
                    break;
                }
        }

        ExplosionesSystemController.EnterPlayMode();

        CinemachineEditandoGizmos = false;
        // The screen is cleared only while the menus are visible.
        if (MenusVisibles == true)
        {
            ClearScreen_Click();
        }

        {
            int Objetos_Count = Objetos.Count;
            // Every object in Objetos is told which controller type is in use.
            for (int i = 0; i < Objetos_Count; i++)
            {
                Objetos[i].EnterPlayMode((TipoControllerPlayer)TipoControllerPlayerDropDonw.value);
            }
        }
        // Clears the UI selection so that no UI element keeps keyboard focus in play mode.
        EventSystem.current.SetSelectedGameObject(null, null);

        GPUInstancingPTW.EnterPlayMode();
        CursorPTW.lockState = CursorLockMode.Locked;
        // Runs after the cursor is locked and before the post-process volume enters play mode.
        AfterEnterPlayMode();

        PPV.EnterPlayMode();
    }

    /// <summary>
    /// Both branches place the player. When HelperCache.VRActiva is true, this branch also turns
    /// off antialiasing on the main camera's PostProcessLayer, puts its child PostProcessVolumePTW
    /// into play mode and enters VR. This method reads HelperCache.VRActiva, not the VR argument of
    /// Play_Click.
    /// </summary>
    private void AfterEnterPlayMode()
    {
        if (HelperCache.VRActiva == true)
        {
            ColocarPlayerAfterPlayMode();
            HelperCache.MainCamera.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>().antialiasingMode
  = UnityEngine.Rendering.PostProcessing.PostProcessLayer.Antialiasing.None;
            HelperCache.MainCamera.GetComponentInChildren<PostProcessVolumePTW>().EnterPlayMode();
            MainCameraXR.EnterVR();
        }
        else
        {
            ColocarPlayerAfterPlayMode();
        }
    }
    /// <summary>
    /// Only TerceraPersona changes anything. Ajedrez, Coche, Avion, Helicoptero and Dron break out
    /// at once, and any other value matches no case.
    /// </summary>
    private void ColocarPlayerAfterPlayMode()
    {

        TipoControllerPlayer TipoPlayermodo = (TipoControllerPlayer)TipoControllerPlayerDropDonw.value;
        switch (TipoPlayermodo)
        {
            case TipoControllerPlayer.Ajedrez:
            case TipoControllerPlayer.Coche:
            case TipoControllerPlayer.Avion:
            case TipoControllerPlayer.Helicoptero:
            case TipoControllerPlayer.Dron:

                break;

            case TipoControllerPlayer.TerceraPersona:

                // The parent is first moved to the camera's pose; the camera is then parented with
                // a zero local offset, so its world pose does not change.
                this.MainCameraPadre.position = MainCameraTransform.position;
                MainCameraPadre.rotation = MainCameraTransform.rotation;
                MainCameraTransform.SetParent(MainCameraPadre);
                MainCameraTransform.localPosition = Vector3.zero;
                MainCameraTransform.localEulerAngles = new Vector3(0, 0, 0);
                // Only the target's yaw is kept, and pitch and roll are zeroed. Example: a target
                // at yaw 90 gives the parent angles (0, 90, 0).
                MainCameraPadre.transform.eulerAngles = new Vector3(0, HelperCache.PlayerControllerThirdPersonPTW.Target.eulerAngles.y, 0);

                // TPCamera is enabled and its Start is called directly, and camera movement is
                // forced for this frame.
                TPCamera.enabled = true;
                TPCamera.Start();
                HelperCache.ObliagarCameraMovementEsteFotograma = true;

                break;
        }
    }
    /// <summary>
    /// Gets the MainCameraXR on MainCameraPadre and gives it the avatar's PlayerTransformsUtiles
    /// before calibrating, since the calibration runs on that object.
    /// </summary>
    private void MainCameraXR_VRPosicionadoVisor()
    {
        var MainCameraXR = MainCameraPadre.GetComponent<MainCameraXR>();

        MainCameraXR.PlayerTransformsUtiles = HelperCache.MiAvatar.GetComponentInChildren<PlayerTransformsUtiles>();
        MainCameraXR.CalibrarAlturaCamara();
    }

    /// <summary>
    /// Instantiates the template under its parent at the origin and copies the font and materials
    /// onto the controller. It builds a Mapa asset whose inner Asset is also Mapa, runs Init, sets
    /// the layer masks afterwards, and registers the asset. Creandose is cleared only after the
    /// asset has been added. The controller is returned without being added to Objetos.
    /// </summary>
    public DrawPoligonPTW_Controller PreCrearPrimitiva()
    {
        DrawPoligonPTW_Controller poligonVerticesController = ObjectPTW.Instantiate(poligonoVerticesGameobjectITEM.gameObject, poligonoVerticesGameobjectITEM.transform.parent).GetComponentInChildren<DrawPoligonPTW_Controller>(true);


        poligonVerticesController.Font = this.Font;
        poligonVerticesController.MaterialdeCorte = this.MaterialdeCorte;
        poligonVerticesController.FontMaterial = this.FontMaterial;
        poligonVerticesController.gameObject.transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        AssetMesh Assetmesh = new AssetMesh(new ObjetoFicheroMeshPTW(TipoGameObject.Mapa));
        Assetmesh.Asset = new Asset();
        Assetmesh.Asset.TipoGameObject = TipoGameObject.Mapa;
        Assetmesh.PoligonDataPTW = new PoligonDataPTW();
        poligonVerticesController.Init(this, Assetmesh);
        poligonVerticesController.LayerMaskIgnoreSelection = LayersPTW.LayerMaskIgnoreSelection;
        poligonVerticesController.LayerMaskObjeto = LayersPTW.LayerMaskObjeto;
        this.Escena.AddAsset(Assetmesh);
        Assetmesh.Asset.Creandose = false;

        return poligonVerticesController;
    }
    /// <summary>
    /// Takes a controller, such as the one PreCrearPrimitiva returns, and passes it to its own
    /// Asset's AsociarPosicionRotacionyEscala.
    /// </summary>
    public void PostCrearPrimitiva(DrawPoligonPTW_Controller poligonoVerticesController)
    {
        poligonoVerticesController.Asset.AsociarPosicionRotacionyEscala(poligonoVerticesController);
    }
}
