/*
 * Links a volume scale gizmo, a slider and the materials of one selected mesh object.
 * SeleccionarObjeto picks the first mesh under _targetObject, wraps its materials and makes it the
 * editor selection. After that, each gizmo size change sets the material tiling and moves the
 * slider to the object's world scale along the dragged axis. Moving the slider sends its value
 * back to the gizmo as a new size. Gizmo events are subscribed while the component is enabled, but
 * the handlers read clickedObject and MaterialesObjetoSeleccinado, so SeleccionarObjeto must have
 * found a mesh before any size change or Autotiling_click arrives.
 */
using RTEditor_V12;
using UnityEngine;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
    public LayerMask LayerMaskIgnoreSelection;
    public EditorGizmoSystem_V12 EditorGizmoSystem;
    public Slider SliderXR;
    public InputField AmpliarPorLaDerecha;


    public EditorObjectSelection_V12 EditorObjectSelection;

    /// <summary>
    /// Root whose child meshes SeleccionarObjeto searches; it must be assigned before that call.
    /// </summary>
    public GameObject _targetObject;
    ObjectSelectActionType _lastSelectActionType;
    ObjectDeselectActionType _lastDeselectActionType;
    public GameObject _dragStartDataScalePivot;
    public Toggle AutoTilingMaterial;


    /// <summary>
    /// Null until SeleccionarObjeto finds a mesh; the size handler, the face handler and
    /// Autotiling_click all dereference it.
    /// </summary>
    MeshFilter clickedObject;

    MaterialesObjeto MaterialesObjetoSeleccinado;

    public InputField MultiplicadorX;
    public InputField MultiplicadorY;

    void OnEnable()
    {
        EditorGizmoSystem.VolumeScaleGizmo.HandleSeleccionadoEvent += VolumeScaleGizmo_HandleSeleccionadoEvent; ;
        EditorGizmoSystem.VolumeScaleGizmo.SizeModificadaEvent += VolumeScaleGizmo_SizeModificadaEvent;
        EditorGizmoSystem.VolumeScaleGizmo.OnDisableGizmoEvent += VolumeScaleGizmo_OnDisableGizmoEvent;

    }

    private void VolumeScaleGizmo_OnDisableGizmoEvent()
    {
        
    }

    private void ScaleGizmo_EscalaModificadaEvent(Transform Transformada, Vector3 LocalPosition_Old, Vector3 LocalPosition_new, Vector3 LocalScale_Old, Vector3 LocalScale_New)
    {
              
    }

    private void RotationGizmo_RotacionModificadaEvent(Transform Transformada, Vector3 RotacionLocal_Anterior, Vector3 RotacionLocal_new, float RotationAngle)
    {
    }

    private void VolumeScaleGizmo_SizeModificadaEvent(Vector3 LocalPosition_Old, Vector3 LocalPosition_new, Vector3 LocalScale_Old, Vector3 LocalScale_new, VolumeScaleGizmo_V12.DragStartData DragStartData)
    {
        // With auto tiling on, the tiling follows the new local scale; otherwise it is the unit
        // vector, so only the multipliers apply.
        var Tiling = AutoTilingMaterial.isOn ? LocalScale_new : Vector3.one;
        // The two input fields are parsed with ToFloat into the per-axis multiplier, and
        // MaterialesObjeto drops the z component. Example: new scale (2,3,1) with multipliers 0.5
        // and 2 gives tiling (1,6).
        AplicarTilling(Tiling, new Vector2(MultiplicadorX.text.ToFloat(), MultiplicadorY.text.ToFloat()));
        // The face handler is reused so the slider shows the scale that results from this drag.
        VolumeScaleGizmo_HandleSeleccionadoEvent(DragStartData);
    }
    public void Autotiling_click()
    {
        // Same rule as the gizmo path, but it reads the current local scale, so the tiling can be
        // reapplied without dragging.
        var Tiling = AutoTilingMaterial.isOn ? clickedObject.gameObject.transform.localScale : Vector3.one;
        AplicarTilling(Tiling, new Vector2(MultiplicadorX.text.ToFloat(), MultiplicadorY.text.ToFloat()));
    }

    private void AplicarTilling(Vector3 NuevoTiling, Vector2 Multiplicador)
    {
        MaterialesObjetoSeleccinado.AplicarTilling(NuevoTiling, Multiplicador);
    }

    private void VolumeScaleGizmo_HandleSeleccionadoEvent(VolumeScaleGizmo_V12.DragStartData DragStartData)
    {        
        // The dragged face picks the axis of world (lossy) scale the slider shows: front/back map
        // to z, top/bottom to y and left/right to x. Any other face leaves the slider unchanged.
        switch (DragStartData.DragHandleFace)
        {
            case BoxFace.Front:
            case BoxFace.Back:
                SliderXR.value = clickedObject.gameObject.transform.lossyScale.z;
                break;
            case BoxFace.Top:
            case BoxFace.Bottom:
                SliderXR.value = clickedObject.gameObject.transform.lossyScale.y;
                break;
            case BoxFace.Left:
            case BoxFace.Right:
                SliderXR.value = clickedObject.gameObject.transform.lossyScale.x;
                break;
            default:
                break;
        }                
    }

    void Update()
    {
    }

    public void SliderXR_Change()
    {
        // Pushes the slider value back to the gizmo as the size of the selected volume.
        EditorGizmoSystem.VolumeScaleGizmo.NewSize(SliderXR.value, true);
    }

    public void SeleccionarObjeto()
    {
        // With no active MeshFilter anywhere under the target, nothing changes and the previous
        // selection state is kept.
        if (_targetObject.GetComponentsInChildren<MeshFilter>().Length != 0)
        {
            // GetComponentsInChildren returns the target's own MeshFilter first, if it has one,
            // and then those of its children.
            clickedObject = _targetObject.GetComponentsInChildren<MeshFilter>()[0];
            // A fresh material wrapper is built each time, so tiling only ever affects the
            // currently selected object.
            MaterialesObjetoSeleccinado = new MaterialesObjeto();
            MaterialesObjetoSeleccinado.Init(clickedObject.gameObject);            
            EditorObjectSelection.ClearAndAddObjectToSelection(clickedObject.gameObject, ObjectSelectActionType.Click, false);
            ObjectSelectionSnapshot nuevaSelecion = new ObjectSelectionSnapshot(); nuevaSelecion.TakeSnapshot();
            ObjectSelectionSnapshot Old= new ObjectSelectionSnapshot(); Old.TakeSnapshot();
            // The selection-changed event is built from the two snapshots and the stored last
            // select and deselect action types, and then passed to the editor selection.
            ObjectSelectionChangedEventArgs Snap = ObjectSelectionChangedEventArgs.FromSnapshots(_lastSelectActionType, 
                _lastDeselectActionType, 
                Old,
                nuevaSelecion);            
            EditorObjectSelection.OnSelectionChanged(Snap);
        }
    }

    /// <summary>
    /// All three gizmo events are unsubscribed here and subscribed again in OnEnable.
    /// </summary>
    private void OnDisable()
    {
        EditorGizmoSystem.VolumeScaleGizmo.HandleSeleccionadoEvent -= VolumeScaleGizmo_HandleSeleccionadoEvent;
        EditorGizmoSystem.VolumeScaleGizmo.SizeModificadaEvent -= VolumeScaleGizmo_SizeModificadaEvent;
        EditorGizmoSystem.VolumeScaleGizmo.OnDisableGizmoEvent -= VolumeScaleGizmo_OnDisableGizmoEvent;
    }

    /// <summary>
    /// Handler for the right-side enlargement input; it currently does nothing.
    /// </summary>
    public void AmpliarPorLaderecha_EndEdit()
    {

    }
}
