/*
 * Runs the top action panel of the mesh editor, which opens one editing tool at a time and later
 * closes it. Init marks the editor as creating a primitive and registers this panel as the active
 * input module. It hides every tool panel and generator, blocks deselection by clicking empty
 * space, and stores the action. A switch on the action then opens the matching panel or generator
 * and places new primitives in front of the camera. Button_Click hides the panel and runs the
 * finishing step for the stored action. It then resets the editor's action, creation and
 * deselection state and frees unused assets. Init and Button_Click must be called in pairs,
 * because the state Init sets is only reset by Button_Click.
 */
using System;
using System.Collections.Generic;
using cakeslice;
using TMPro;

using UnityEngine;
using UnityEngine.UI;
using UIWidgets;




public class PanelTopActionController : MonoBehaviour
{

    /// <summary>
    /// Set only by the three-argument Init, from the editor's active object. The four-argument
    /// overload leaves it as it was, and it is read only when the DrawPoligono case starts the
    /// polygon generator.
    /// </summary>
    public DrawPoligonPTW_Controller Padre;
    public PanelOpcionesRoadController PanelOpcionesRoad;
    public GameObject RTEEditorRuntime;
    public OutlineEffect OutlineEffect;
    public BooleanOPerationController BooleanOperation;
    public PanelBezierController PanelBezier;
    public Text CaptionButton;
    public Button BotonTerminar;
    /// <summary>
    /// Kept so that Button_Click runs the finishing step that matches the action Init opened.
    /// </summary>
    public  TipodeAction TipodeAction;
    public  CintaMain_MeshEditor CintaMain_MeshEditor;
    public GameObject ScrollViewOpcionesDrawpoligon;
    public GameObject scrollviewPrimitivas;

    public GameObject PanelOpcionesAling;
    public GameObject PanelRokuro;

    /// <summary>
    /// Only ValueMax of these two sliders is used. It is seeded from the controller for the Rokuro
    /// action and read back when the Rokuro button is clicked.
    /// </summary>
    public UIWidgets.RangeSliderFloat HorizontalResolution;
    public UIWidgets.RangeSliderFloat RevolutionAngle;

    public ArchGeneratorController ArchGeneratorController;
    public ConeGeneratorController ConeGeneratorController;
    public CubeGeneratorController CubeGeneratorController;
    public CurveStairsGeneratorController CurveStairsGeneratorController;
    public CylindesGeneratorController CylindesGeneratorController;
    public DoorGeneratorController DoorGeneratorController;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;
    public IcosahedroGeneratorController IcosahedroGeneratorController;
    public PipeGeneratorController PipeGeneratorController;
    public PlaneGeneratorController PlaneGeneratorController;
    public PrimsGeneratorController PrimsGeneratorController;
    public StairsGeneratorController StairsGeneratorController;
    public TorusGeneratorController TorusGeneratorController;
    public PoligonGeneratorController PoligonGeneratorController;
    public PanelOpcionesCScape PanelOpcionesCScape;

    /// <summary>
    /// The panel starts hidden and is shown only by Init.
    /// </summary>
    public void Awake()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The resolution is truncated to an int: a slider value of 12.7 is sent as 12.
    /// </summary>
    public void RokuroToDraPoligonoController_Click()
    {
        CintaMain_MeshEditor.RokuroToDraPoligonoController((int)HorizontalResolution.ValueMax, RevolutionAngle.ValueMax);
    }
    

    /// <summary>
    /// Captures the active object as Padre, then runs the full Init without a road.
    /// </summary>
    internal void Init(TipodeAction TipodeAction, string CaptionButton, DrawPoligonPTW_Controller DrawPoligonPTW_Controller)
    {
        Padre = CintaMain_MeshEditor.DrawPoligonPTW_Activo;
        Init(TipodeAction, CaptionButton, DrawPoligonPTW_Controller, null);
    }
    internal void Init(TipodeAction TipodeAction, string CaptionButton, DrawPoligonPTW_Controller DrawPoligonPTW_Controller,RoadSplinePTW Road)
    {

        // Stays true until Button_Click resets it.
        CintaMain_MeshEditor.CreandoPrimitiva = true;
        // The sliders are seeded only when a controller is given and the action is Rokuro, so
        // other actions leave them unchanged.
        if (DrawPoligonPTW_Controller != null && TipodeAction == TipodeAction.Rokuro)
        {
            HorizontalResolution.ValueMax = DrawPoligonPTW_Controller.HorizontalResolution;
            RevolutionAngle.ValueMax = DrawPoligonPTW_Controller.RevolutionAngle;
        }

        // Registered under this GameObject's name; Hide releases the same name.
        InputPTW.SetModuloActivo(name);
        // Every tool panel and generator is hidden first, so after the switch only the ones the
        // chosen action opens are visible.
        PanelBezier.Hide();
        BooleanOperation.Hide();
        ScrollViewOpcionesDrawpoligon.SetActive(false);
        scrollviewPrimitivas.SetActive(false);
        ArchGeneratorController.gameObject.SetActive(false);
        CintaMain_MeshEditor.VentanasVisibles(false);
        PanelOpcionesAling.gameObject.SetActive(false);
        PanelRokuro.gameObject.SetActive(false);
        CubeGeneratorController.gameObject.SetActive(false);
        ConeGeneratorController.gameObject.SetActive(false);
        CurveStairsGeneratorController.gameObject.SetActive(false);
        CylindesGeneratorController.gameObject.SetActive(false);
        DoorGeneratorController.gameObject.SetActive(false);
        IcosahedroGeneratorController.gameObject.SetActive(false);
        PipeGeneratorController.gameObject.SetActive(false);
        PlaneGeneratorController.gameObject.SetActive(false);
        PrimsGeneratorController.gameObject.SetActive(false);
        StairsGeneratorController.gameObject.SetActive(false);
        TorusGeneratorController.gameObject.SetActive(false);
        PoligonGeneratorController.gameObject.SetActive(false);
        PanelOpcionesCScape.gameObject.SetActive(false);
        this.TipodeAction = TipodeAction;
        this.CaptionButton.text = CaptionButton;
        this.DrawPoligonPTW_Controller = DrawPoligonPTW_Controller;
        CintaMain_MeshEditor.TipodeAction = TipodeAction;
        // Clicking empty space cannot deselect while the panel is open; Button_Click turns this
        // back on.
        CintaMain_MeshEditor.EditorObjectSelection. SepuedeDesseleccionarPulsandoeneleAire= false;

        // The panel is activated before the switch, so the sub-panels are initialised while it is
        // already showing.
        gameObject.SetActive(true);

        switch (TipodeAction)     
        {
               // Turns on the outline effect, marks the controller's city as the active one and
               // disables the RTE editor object; the DrawCity branch of Button_Click reverses all
               // three.
               case TipodeAction.DrawCity:
                PanelOpcionesCScape.Init(DrawPoligonPTW_Controller.CScape);
                OutlineEffect.enabled = true;
                    CScape.BuildingModifier.CityActivaID = DrawPoligonPTW_Controller.CScape.CityData.CityID;
                    RTEEditorRuntime.SetActive(false);
                    ScrollViewOpcionesDrawpoligon.SetActive(true);
                    // RegistrarEventos(false) is called for DrawCity, DrawRoad, DrawPoligono and
                    // Rokuro only.
                    CintaMain_MeshEditor.RegistrarEventos(false);
                    break;
                case TipodeAction.DrawRoad:                    
                    // Road is null when Init was reached through the three-argument overload.
                    PanelOpcionesRoad.Init(DrawPoligonPTW_Controller.Road.CurvaActiva,Road);
                    ScrollViewOpcionesDrawpoligon.SetActive(true);
                    CintaMain_MeshEditor.RegistrarEventos(false);
                    break;
                case TipodeAction.BoolOperation:
                    BooleanOperation.Show(DrawPoligonPTW_Controller);
                    scrollviewPrimitivas.SetActive(true);
                    break;
                case TipodeAction.DrawPoligono:
                    // The escape step runs before the polygon generator is initialised with the
                    // finish button and Padre.
                    CintaMain_MeshEditor.EscapeKey_Click();
                    PoligonGeneratorController.Init(DrawPoligonPTW_Controller, BotonTerminar,Padre);
                    CintaMain_MeshEditor.RegistrarEventos(false);
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    break;
                case TipodeAction.Rokuro:
                    PanelOpcionesAling.gameObject.SetActive(true);
                    PanelRokuro.gameObject.SetActive(true);
                    PanelBezier.Show();
                ScrollViewOpcionesDrawpoligon.SetActive(true);
                CintaMain_MeshEditor.RegistrarEventos(false);
                break;
                // Every generator case follows the same three steps: show the primitives list,
                // initialise the generator with the controller, then move the controller's
                // primitive in front of the camera. For the arch, Init already builds the first
                // mesh through ToPb_Object.
                case TipodeAction.ArchGenerator:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    ArchGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.ConeGenerator:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    ConeGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.CubeGenerator:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    CubeGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.CurveStairs:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    CurveStairsGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.Cylinder:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    CylindesGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.Door:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    DoorGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.Icosahedro:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    IcosahedroGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.PipeGenerator:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    PipeGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.PlaneGenerator:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    PlaneGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.Prims:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    PrimsGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.StairsGenerator:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    StairsGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                case TipodeAction.Torus:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                    TorusGeneratorController.Init(DrawPoligonPTW_Controller);
                    DrawPoligonPTW_Controller.ColocarPrimitivaEnfrenteCamara();
                break;
                // Zbrush only shows the primitives list here; its finishing step is in
                // Button_Click.
                case TipodeAction.Zbrush:
                    scrollviewPrimitivas.gameObject.SetActive(true);
                break;
                // Any other action, such as SelectLookAtVertex, opens no extra panel but still
                // runs the pivot and gizmo steps below.
                default:
                    break;

        }
        // Runs after every case, including default, so the controller argument is dereferenced for
        // every action.
        DrawPoligonPTW_Controller.SetPivotToCenterofMass( AlingType.button);
        helperPTW.CintaMain_MeshEditor.UpdateRotacionGizmo();
    }

    
    /// <summary>
    /// Reverses the window hiding and the module registration of Init. Action, creation and
    /// deselection state are left for Button_Click to reset.
    /// </summary>
    internal void Hide()
    {
        gameObject.SetActive(false);
        CintaMain_MeshEditor.VentanasVisibles(true);
        InputPTW.ReleaseModuloActivo(name);
    }
    /// <summary>
    /// The panel is hidden before the finishing step, so the editor windows are visible again while
    /// that step runs.
    /// </summary>
    public void Button_Click()
    {
        Hide();

        switch (TipodeAction)
        {
                case TipodeAction.DrawCity:
                    CintaMain_MeshEditor.TipodeAction = TipodeAction.nada;
                    CintaMain_MeshEditor.TerminarDibujarCity_Click();
                    RTEEditorRuntime.SetActive(true);                    
                    OutlineEffect.enabled = false;
                    // Clears the active city ID that Init set for DrawCity.
                    CScape.BuildingModifier.CityActivaID = -2;
                    CintaMain_MeshEditor.RuntimeEditor.gameObject.SetActive(true);
                    break;
                case TipodeAction.DrawRoad:
                    // The editor's action is cleared before the road finishing step runs.
                    CintaMain_MeshEditor.TipodeAction = TipodeAction.nada;
                    PanelOpcionesRoad.QuitarPuntoSeleccionado();
                    CintaMain_MeshEditor.TerminarDibujarRoad_Click();
                    CintaMain_MeshEditor.RuntimeEditor.gameObject.SetActive(true);
                PanelBezier.Hide();
                break;
                case TipodeAction.BoolOperation:
                    CintaMain_MeshEditor.TerminarBoleano_click();
                    CintaMain_MeshEditor.RuntimeEditor.gameObject.SetActive(true);
                    if (CintaMain_MeshEditor.DrawPoligonPTW_Activo != null)
                    {
                        CintaMain_MeshEditor.DrawPoligonPTW_Activo.Visible = true;
                    }
                    break;
                case TipodeAction.DrawPoligono:                   
                    // Returns the new asset, or null. The primitive is finished right after, with
                    // the floor toggle deciding the last argument.
                    AssetMesh ajuasemesh= PoligonGeneratorController.TerminarPoligono();

                    CintaMain_MeshEditor.TerminarDibujarPrimitiva(TipodeAction, DrawPoligonPTW_Controller, PoligonGeneratorController.GenerarSuelo.isOn);
                    if (ajuasemesh == null)
                    {
                        // With no asset returned and only walls generated, the walls folder is
                        // selected in the tree view and in the scene.
                        if (!PoligonGeneratorController.GenerarSuelo.isOn &&  PoligonGeneratorController.GenerarMuros.isOn)
                        {
                            CintaMain_MeshEditor.LayersAssetMeshNew.SeleccionarenTreeview(PoligonGeneratorController.CarpetaMuros, true, true,true);
                            // Set before SetSelectedObjects, so the selection's next update is
                            // skipped.
                            CintaMain_MeshEditor.EditorObjectSelection.CancelNextUpdate = true;
                            List<GameObject> MueroGameObjects = new List<GameObject>();
                            MueroGameObjects.Add(PoligonGeneratorController.CarpetaMuros.GameObject);
                            CintaMain_MeshEditor.EditorObjectSelection.SetSelectedObjects(MueroGameObjects, true, true);
                        }
                    }
                    else{

                        // The layers are refreshed before the new asset is selected in the tree
                        // view.
                        CintaMain_MeshEditor.RefreshLayers();
                        CintaMain_MeshEditor.LayersAssetMeshNew.SeleccionarenTreeview(ajuasemesh, true, true,false);
                        
                    }
                    break;
                case TipodeAction.Rokuro:
                    CintaMain_MeshEditor.TerminarDibujarRokuro_Click();
                    CintaMain_MeshEditor.RuntimeEditor.gameObject.SetActive(true);
                PanelBezier.Hide();
                break;
                // This action has no case in Init's switch and only ends the vertex look-at
                // selection.
                case TipodeAction.SelectLookAtVertex:
                    CintaMain_MeshEditor.CancelSelectVertexLookAt_Click();
                    break;
                case TipodeAction.Zbrush:
                    CintaMain_MeshEditor.Zbrush_Disbled();
                    break;
                default:
                    // Covers every generator action; unlike DrawPoligono, the last argument is
                    // always true.
                    CintaMain_MeshEditor.TerminarDibujarPrimitiva(TipodeAction , DrawPoligonPTW_Controller, true);
                break;
        }
        // Reset after every case, undoing what Init set for the editor.
        CintaMain_MeshEditor.TipodeAction = TipodeAction.nada;
        CintaMain_MeshEditor.CreandoPrimitiva = false;
        CintaMain_MeshEditor.EditorObjectSelection.SepuedeDesseleccionarPulsandoeneleAire = true;
        // Unused assets are unloaded and a garbage collection is forced after each action ends.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

}
