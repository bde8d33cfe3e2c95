// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): EditorObjectSelection_V12, the set of
// selected scene objects. Selects by click (a ray from the main camera against the objects' colliders, when click
// selection is on), by the scripts' calls, clears on a click in empty space, deletes the selection with the Delete
// key (SelectionDeleted_Before, SelectionDeleted, then destroys what is left; the editor's whole objects are left to the
// program, which asks to confirm), and raises SelectionChanged with the
// objects selected and deselected. The author's additions: the cancel flags, the multi-selection events and the
// "pointer over object" list kept by SobreObjetoADD/SobreObjetoRemove.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RTEditor_V12
{
    [Serializable]
    public class ObjectSelectionSettings
    {
        public bool CanClickSelect = true;
        public bool CanMultiSelect = true;
        public bool CanSelectEmptyObjects = true;
        /// <summary>Layer mask of the objects that may be selected.</summary>
        public int SelectableLayers = ~0;
    }

    /// <summary>The selection at one moment.</summary>
    public class ObjectSelectionSnapshot
    {
        public List<GameObject> SelectedGameObjects { get; private set; } = new List<GameObject>();

        public void TakeSnapshot()
        {
            EditorObjectSelection_V12 selection = MonoSingletonBase<EditorObjectSelection_V12>.Instance;
            SelectedGameObjects = selection != null ? selection.SelectedGameObjects.ToList() : new List<GameObject>();
        }
    }

    public class ObjectSelectionChangedEventArgs : EventArgs
    {
        public ObjectSelectActionType SelectActionType { get; private set; }
        public ObjectDeselectActionType DeselectActionType { get; private set; }
        public List<GameObject> SelectedObjects { get; private set; }
        public List<GameObject> DeselectedObjects { get; private set; }

        public ObjectSelectionChangedEventArgs(ObjectSelectActionType selectActionType, List<GameObject> selectedObjects,
            ObjectDeselectActionType deselectActionType, List<GameObject> deselectedObjects)
        {
            SelectActionType = selectActionType;
            DeselectActionType = deselectActionType;
            SelectedObjects = selectedObjects ?? new List<GameObject>();
            DeselectedObjects = deselectedObjects ?? new List<GameObject>();
        }

        /// <summary>The objects in the new snapshot and not the old one are selected; the reverse, deselected.</summary>
        public static ObjectSelectionChangedEventArgs FromSnapshots(ObjectSelectActionType selectActionType, ObjectDeselectActionType deselectActionType,
            ObjectSelectionSnapshot oldSnapshot, ObjectSelectionSnapshot newSnapshot)
        {
            List<GameObject> selected = newSnapshot.SelectedGameObjects.Except(oldSnapshot.SelectedGameObjects).ToList();
            List<GameObject> deselected = oldSnapshot.SelectedGameObjects.Except(newSnapshot.SelectedGameObjects).ToList();
            return new ObjectSelectionChangedEventArgs(selectActionType, selected, deselectActionType, deselected);
        }
    }

    public class EditorObjectSelection_V12 : MonoSingletonBase<EditorObjectSelection_V12>
    {
        public delegate void SelectionChangedHandler(ObjectSelectionChangedEventArgs selectionChangedEventArgs);
        public delegate void SelectionDeletedHandler(List<GameObject> deletedObjects, out bool Cancel);
        public delegate void SelectionDeletedBeforeHandler(ref List<GameObject> deletedObjects, out bool Cancel);
        public delegate void MultiSelectionStartHandler();
        public delegate void MultiSelectionEndHandler(List<GameObject> Seleccionados);

        public event SelectionChangedHandler SelectionChanged;
        public event SelectionDeletedHandler SelectionDeleted;
        public event SelectionDeletedBeforeHandler SelectionDeleted_Before;
        public event MultiSelectionStartHandler MultiSelectionStartPTWEvent;
        public event MultiSelectionEndHandler MultiSelectionEndPTW_Event;

        /// <summary>Objects the pointer is over (the author's hover list).</summary>
        static readonly List<GameObject> s_SobreObjetos = new List<GameObject>();

        [SerializeField] ObjectSelectionSettings _objectSelectionSettings = new ObjectSelectionSettings();
        readonly List<GameObject> _selectedObjects = new List<GameObject>();

        /// <summary>Skips the next frame's click handling (set by the scripts).</summary>
        public bool CancelNextUpdate;
        /// <summary>While set, a script changing the selection from a SelectionChanged handler is not handled again.</summary>
        public bool CancelSelectionChangeUntilNextUpdate;
        /// <summary>Whether a click in empty space clears the selection.</summary>
        public bool SepuedeDesseleccionarPulsandoeneleAire = true;

        public ObjectSelectionSettings ObjectSelectionSettings => _objectSelectionSettings;

        public IEnumerable<GameObject> SelectedGameObjects => _selectedObjects.Where(g => g != null);

        public static void SobreObjetoADD(GameObject gameObject)
        {
            if (!s_SobreObjetos.Contains(gameObject)) s_SobreObjetos.Add(gameObject);
        }

        public static void SobreObjetoRemove(GameObject gameObject)
        {
            s_SobreObjetos.Remove(gameObject);
        }

        /// <summary>Forgets the selection and the hover list when the scene is closed.</summary>
        public static void CloseEscena()
        {
            s_SobreObjetos.Clear();
            EditorObjectSelection_V12 instance = Instance;
            if (instance != null) instance._selectedObjects.Clear();
        }

        /// <summary>Makes these objects the selection (null: none). With CancelSelectionChangeEvent the change is flagged
        /// (CancelSelectionChangeUntilNextUpdate) so SelectionChanged handlers can tell it came from a script.
        /// The event's DeselectActionType is None: a script setting the selection is no deselect action of the user's, and
        /// the editor's handler ignores it (CintaMain_MeshEditor.SeleccionCambiadaYFinArrastre:27) — its callers do the editor's side themselves
        /// (DesseleccionarTodoslosObjetos .VistasYEscena:790 then DesseleccionarTodos, DesseleccionarTodoslosVertices .AristasCarasYDibujo:241-245,
        /// SeleccionarObjetos .UpdateYTeclado:950-968) and BooleanObject_Click (.VistasYEscena:798-800) needs DrawPoligonPTW_Activo kept through the
        /// deselection its EscapeKey makes. Handlers without that check (PanelCotaController:440, PoligonGeneratorController
        /// :1948) tell script changes by CancelNextUpdate.</summary>
        public void SetSelectedObjects(List<GameObject> selectedObjects, bool allowUndoRedo = true, bool CancelSelectionChangeEvent = false)
        {
            if (CancelSelectionChangeEvent) CancelSelectionChangeUntilNextUpdate = true;
            List<GameObject> wanted = (selectedObjects ?? new List<GameObject>()).Where(g => g != null).Distinct().ToList();
            ChangeSelection(wanted, ObjectSelectActionType.SetSelectedObjectsCall, ObjectDeselectActionType.None);
        }

        public void SetSelectedObjects(GameObject selectedObject)
        {
            SetSelectedObjects(selectedObject != null ? new List<GameObject> { selectedObject } : null);
        }

        public void ClearAndAddObjectToSelection(GameObject gameObject, ObjectSelectActionType selectActionType, bool allowUndoRedo)
        {
            ChangeSelection(gameObject != null ? new List<GameObject> { gameObject } : new List<GameObject>(), selectActionType, ObjectDeselectActionType.ClearSelectionCall);
        }

        public void ClearSelection(bool allowUndoRedo)
        {
            ChangeSelection(new List<GameObject>(), ObjectSelectActionType.None, ObjectDeselectActionType.ClearSelectionCall);
        }

        /// <summary>Raises SelectionChanged with these arguments.</summary>
        public void OnSelectionChanged(ObjectSelectionChangedEventArgs selectionChangedEventArgs)
        {
            SelectionChanged?.Invoke(selectionChangedEventArgs);
            EditorGizmoSystem_V12 gizmos = MonoSingletonBase<EditorGizmoSystem_V12>.Instance;
            if (gizmos != null) gizmos.OnSelectionChanged(SelectedGameObjects.ToList());
        }

        void ChangeSelection(List<GameObject> wanted, ObjectSelectActionType selectAction, ObjectDeselectActionType deselectAction)
        {
            List<GameObject> selected = wanted.Except(_selectedObjects).ToList();
            List<GameObject> deselected = _selectedObjects.Except(wanted).ToList();
            _selectedObjects.Clear();
            _selectedObjects.AddRange(wanted);
            if (selected.Count == 0 && deselected.Count == 0) return;
            OnSelectionChanged(new ObjectSelectionChangedEventArgs(selectAction, selected, deselectAction, deselected));
        }

        bool IsSelectable(GameObject gameObject)
        {
            if ((ObjectSelectionSettings.SelectableLayers & (1 << gameObject.layer)) == 0) return false;
            if (!ObjectSelectionSettings.CanSelectEmptyObjects && gameObject.GetComponent<Renderer>() == null && gameObject.GetComponent<Collider>() == null) return false;
            return true;
        }

        void Update()
        {
            if (CancelNextUpdate) { CancelNextUpdate = false; CancelSelectionChangeUntilNextUpdate = false; return; }
            CancelSelectionChangeUntilNextUpdate = false;

            if (Input.GetKeyDown(KeyCode.Delete) && _selectedObjects.Count > 0) DeleteSelection();

            if (!Input.GetMouseButtonDown(0) || !ObjectSelectionSettings.CanClickSelect) return;
            EditorGizmoSystem_V12 gizmos = MonoSingletonBase<EditorGizmoSystem_V12>.Instance;
            if (gizmos != null && gizmos.ActiveGizmo != null && gizmos.ActiveGizmo.OverComponent) return;
            Camera cam = Camera.main;
            if (cam == null) return;

            GameObject picked = null;
            RaycastHit hit;
            if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue, ObjectSelectionSettings.SelectableLayers))
                picked = hit.collider.gameObject;

            bool add = ObjectSelectionSettings.CanMultiSelect && (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl));
            if (picked != null && IsSelectable(picked))
            {
                if (add)
                {
                    var list = new List<GameObject>(_selectedObjects);
                    if (!list.Remove(picked)) list.Add(picked);
                    MultiSelectionStartPTWEvent?.Invoke();
                    ChangeSelection(list, ObjectSelectActionType.MultiSelect, ObjectDeselectActionType.ClickAlreadySelected);
                    MultiSelectionEndPTW_Event?.Invoke(_selectedObjects.ToList());
                }
                else ChangeSelection(new List<GameObject> { picked }, ObjectSelectActionType.Click, ObjectDeselectActionType.ClickAlreadySelected);
            }
            else if (picked == null && SepuedeDesseleccionarPulsandoeneleAire && !add)
            {
                ChangeSelection(new List<GameObject>(), ObjectSelectActionType.None, ObjectDeselectActionType.ClickEmptySpace);
            }
        }

        /// <summary>Delete key: the handlers may shrink the list or cancel; the objects left are deselected and destroyed. The
        /// editor's whole objects (their VerticeGizmoObjetoEntero) are the program's to delete: its own Delete asks to confirm
        /// first (CintaMain .UpdateYTeclado:458 PreguntarSiDestruir, then Eliminar_OK deletes what is still selected).</summary>
        void DeleteSelection()
        {
            List<GameObject> toDelete = _selectedObjects.Where(g => g != null && g.GetComponent<VerticeGizmoObjetoEntero>() == null).ToList();
            if (toDelete.Count == 0) return;
            bool cancel = false;
            if (SelectionDeleted_Before != null) SelectionDeleted_Before(ref toDelete, out cancel);
            if (cancel) return;
            if (SelectionDeleted != null) SelectionDeleted(toDelete, out cancel);
            if (cancel) return;
            ChangeSelection(_selectedObjects.Except(toDelete).ToList(), ObjectSelectActionType.None, ObjectDeselectActionType.ClearSelectionCall);
            foreach (GameObject g in toDelete) if (g != null) Destroy(g);
        }
    }
}
