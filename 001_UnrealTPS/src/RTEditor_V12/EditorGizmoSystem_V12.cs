// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): EditorGizmoSystem_V12, which holds the
// four gizmos and the active gizmo type. On a selection change it hands the selected objects to the gizmos, places
// the active one at their centre (BeforeGizmoPositionEstablecido may move that point) and shows it
// (OnEnableGizmoEvent) or hides it when nothing is selected (OnDisableGizmoEvent), then raises
// PostselectionChangeEvent. Changing ActiveGizmoType swaps the gizmo shown and raises ActiveGizmoTypeChanged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RTEditor_V12
{
    public class EditorGizmoSystem_V12 : MonoSingletonBase<EditorGizmoSystem_V12>
    {
        public delegate void ActiveGizmoTypeChangedHandler(GizmoType newGizmoType);
        public delegate void GizmoSystemEventHandler();
        public delegate void BeforeGizmoPositionHandler(Vector3 AntiguaPosicion, ref Vector3 NuevaPosicion);

        public event ActiveGizmoTypeChangedHandler ActiveGizmoTypeChanged;
        public event GizmoSystemEventHandler OnEnableGizmoEvent;
        public event GizmoSystemEventHandler OnDisableGizmoEvent;
        public event GizmoSystemEventHandler PostselectionChangeEvent;
        public event BeforeGizmoPositionHandler BeforeGizmoPositionEstablecido;

        public TranslationGizmo_V12 TranslationGizmo;
        public RotationGizmo_V12 RotationGizmo;
        public ScaleGizmo_V12 ScaleGizmo;
        public VolumeScaleGizmo_V12 VolumeScaleGizmo;

        GizmoType _activeGizmoType = GizmoType.Translation;
        readonly List<GameObject> _selection = new List<GameObject>();
        bool _visible = true;

        protected override void Awake()
        {
            base.Awake();
            TranslationGizmo = Ensure(TranslationGizmo, "TranslationGizmo");
            RotationGizmo = Ensure(RotationGizmo, "RotationGizmo");
            ScaleGizmo = Ensure(ScaleGizmo, "ScaleGizmo");
            VolumeScaleGizmo = Ensure(VolumeScaleGizmo, "VolumeScaleGizmo");
            foreach (Gizmo g in AllGizmos()) g.gameObject.SetActive(false);
        }

        T Ensure<T>(T gizmo, string name) where T : Gizmo
        {
            if (gizmo != null) return gizmo;
            var go = new GameObject(name);
            go.transform.SetParent(transform, false);
            return go.AddComponent<T>();
        }

        IEnumerable<Gizmo> AllGizmos()
        {
            return new Gizmo[] { TranslationGizmo, RotationGizmo, ScaleGizmo, VolumeScaleGizmo }.Where(g => g != null);
        }

        public GizmoType ActiveGizmoType
        {
            get { return _activeGizmoType; }
            set
            {
                if (_activeGizmoType == value) return;
                Gizmo old = ActiveGizmo;
                _activeGizmoType = value;
                if (old != null) old.gameObject.SetActive(false);
                ShowActiveIfSelection();
                ActiveGizmoTypeChanged?.Invoke(value);
            }
        }

        public Gizmo ActiveGizmo
        {
            get
            {
                switch (_activeGizmoType)
                {
                    case GizmoType.Translation: return TranslationGizmo;
                    case GizmoType.Rotation: return RotationGizmo;
                    case GizmoType.Scale: return ScaleGizmo;
                    case GizmoType.VolumeScale: return VolumeScaleGizmo;
                    default: return null;
                }
            }
        }

        /// <summary>Shows or hides the active gizmo (while something is selected).</summary>
        public void SetVisibleGizmo(bool visible)
        {
            _visible = visible;
            if (visible) ShowActiveIfSelection();
            else if (ActiveGizmo != null) ActiveGizmo.gameObject.SetActive(false);
        }

        /// <summary>Puts the active gizmo at the centre of the selected objects.</summary>
        public void EstablishActiveGizmoPosition()
        {
            Gizmo gizmo = ActiveGizmo;
            List<GameObject> objects = _selection.Where(g => g != null).ToList();
            if (gizmo == null || objects.Count == 0) return;
            Vector3 center = Vector3.zero;
            foreach (GameObject g in objects) center += g.transform.position;
            center /= objects.Count;
            BeforeGizmoPositionEstablecido?.Invoke(gizmo.transform.position, ref center);
            foreach (Gizmo g in AllGizmos()) g.transform.position = center;
        }

        internal void OnSelectionChanged(List<GameObject> selected)
        {
            _selection.Clear();
            _selection.AddRange(selected.Where(g => g != null));
            foreach (Gizmo g in AllGizmos()) g.SetControlledObjects(_selection);
            if (_selection.Count > 0)
            {
                // a hidden gizmo (SetVisibleGizmo(false): a scene closed, a primitive rebuilt, objects deleted) shows again
                // with the next selection
                _visible = true;
                EstablishActiveGizmoPosition();
                ShowActiveIfSelection();
                OnEnableGizmoEvent?.Invoke();
            }
            else
            {
                foreach (Gizmo g in AllGizmos()) g.gameObject.SetActive(false);
                OnDisableGizmoEvent?.Invoke();
            }
            PostselectionChangeEvent?.Invoke();
        }

        void ShowActiveIfSelection()
        {
            Gizmo gizmo = ActiveGizmo;
            if (gizmo == null || !_visible || _selection.Count == 0) return;
            gizmo.gameObject.SetActive(true);
            EstablishActiveGizmoPosition();
        }
    }
}
