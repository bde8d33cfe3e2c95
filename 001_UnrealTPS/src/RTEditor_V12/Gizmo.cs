// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): Gizmo, the base of the transform gizmos.
// A gizmo sits at the selection (or at the transform the scripts give it), shows three axis handles, and is dragged
// with the mouse: each frame it finds the handle under the pointer (the axis whose screen segment is within a few
// pixels), a press on a handle starts a drag (GizmoUndoEvent, GizmoDragStart), moving the mouse changes the
// controlled objects along that axis (GizmoDragUpdate and the gizmo's own "modified" event) and the release ends it
// (GizmoDragEnd). The subclasses say what a drag does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RTEditor_V12
{
    public abstract class Gizmo : MonoBehaviour
    {
        public delegate void GizmoDragHandler(Gizmo gizmo);
        public delegate void GizmoUndoHandler(Transform Transform, List<GameObject> ObjetosControlados);

        public event GizmoDragHandler GizmoDragStart;
        public event GizmoDragHandler GizmoDragUpdate;
        public event GizmoDragHandler GizmoDragEnd;
        public event GizmoUndoHandler GizmoUndoEvent;

        /// <summary>The author's global switch: while set, no gizmo reacts to the mouse.</summary>
        public static bool Cancel;

        /// <summary>Handle length in pixels and pick distance in pixels.</summary>
        const float HandleScreenLength = 100f, PickPixels = 8f;

        public GizmoAxis _selectedAxis = GizmoAxis.None;
        public TransformPivotPoint TransformPivotPoint = TransformPivotPoint.Center;
        public bool SnappingEnabled;

        protected readonly List<GameObject> _controlledObjects = new List<GameObject>();
        readonly HashSet<GameObject> _masked = new HashSet<GameObject>();
        Transform _transformada;
        bool _dragging;
        Vector3 _lastMouse;
        readonly bool[] _axisVisible = { true, true, true };

        /// <summary>Where the gizmo was when the current drag started.</summary>
        public Vector3 PositionGizmo { get; private set; }
        /// <summary>The translation of the last drag step.</summary>
        public Vector3 DeltaTraslationDrag { get; protected set; }

        public Transform transformPTW => transform;

        /// <summary>The gizmo's real position (get/set).</summary>
        public Vector3 PositionGizmo_Real
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>True while the pointer is over one of the handles (or a drag is on).</summary>
        public bool OverComponent => _dragging || _selectedAxis != GizmoAxis.None;

        public abstract GizmoType GetGizmoType();

        public void Show() { gameObject.SetActive(true); }
        public void Hide() { _dragging = false; _selectedAxis = GizmoAxis.None; gameObject.SetActive(false); }

        /// <summary>The author's addition: drive this transform instead of the selection (null: the selection again).</summary>
        public void SetGizmoTranform(Transform transformada)
        {
            _transformada = transformada;
            if (_transformada != null) transform.position = _transformada.position;
        }

        public void MaskObject(GameObject gameObject) { if (gameObject != null) _masked.Add(gameObject); }
        public bool IsGameObjectMasked(GameObject gameObject) { return gameObject != null && _masked.Contains(gameObject); }

        public void SetAxisVisibility(bool visible, int axisIndex)
        {
            if (axisIndex >= 0 && axisIndex < 3) _axisVisible[axisIndex] = visible;
        }

        internal void SetControlledObjects(IEnumerable<GameObject> objects)
        {
            _controlledObjects.Clear();
            _controlledObjects.AddRange(objects.Where(g => g != null));
            _masked.Clear();
        }

        /// <summary>The transforms a drag changes: the author's transform, else the selected objects not masked.</summary>
        protected List<Transform> Targets()
        {
            if (_transformada != null) return new List<Transform> { _transformada };
            return _controlledObjects.Where(g => g != null && !_masked.Contains(g)).Select(g => g.transform).ToList();
        }

        protected Vector3 AxisWorld(GizmoAxis axis)
        {
            switch (axis)
            {
                case GizmoAxis.X: return transform.right;
                case GizmoAxis.Y: return transform.up;
                case GizmoAxis.Z: return transform.forward;
                default: return Vector3.zero;
            }
        }

        /// <summary>Ends a drag as when the mouse button goes up.</summary>
        public void OnInputDeviceFirstButtonUp()
        {
            if (!_dragging) return;
            _dragging = false;
            GizmoDragEnd?.Invoke(this);
        }

        protected virtual void Update()
        {
            if (Cancel) return;
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 mouse = Input.mousePosition;

            if (_dragging)
            {
                if (!Input.GetMouseButton(0)) { OnInputDeviceFirstButtonUp(); return; }
                Vector2 screenAxis = ScreenAxis(cam, _selectedAxis);
                Vector2 moved = (Vector2)(mouse - _lastMouse);
                _lastMouse = mouse;
                if (moved == Vector2.zero || screenAxis == Vector2.zero) return;
                // Pixels along the handle's screen direction, in handle lengths.
                float amount = Vector2.Dot(moved, screenAxis.normalized) / screenAxis.magnitude;
                ApplyDrag(_selectedAxis, amount, WorldHandleLength(cam));
                GizmoDragUpdate?.Invoke(this);
                return;
            }

            _selectedAxis = PickAxis(cam, mouse);
            if (_selectedAxis != GizmoAxis.None && Input.GetMouseButtonDown(0))
            {
                _dragging = true;
                _lastMouse = mouse;
                PositionGizmo = transform.position;
                GizmoUndoEvent?.Invoke(transform, _controlledObjects.ToList());
                BeginDrag();
                GizmoDragStart?.Invoke(this);
            }
        }

        float WorldHandleLength(Camera cam)
        {
            float distance = Mathf.Max(0.01f, (cam.transform.position - transform.position).magnitude);
            return distance * 0.1f;
        }

        Vector2 ScreenAxis(Camera cam, GizmoAxis axis)
        {
            Vector3 a = cam.WorldToScreenPoint(transform.position);
            Vector3 b = cam.WorldToScreenPoint(transform.position + AxisWorld(axis) * WorldHandleLength(cam));
            Vector2 d = (Vector2)(b - a);
            if (d.sqrMagnitude < 1e-6f) return Vector2.zero;
            return d.normalized * HandleScreenLength;
        }

        GizmoAxis PickAxis(Camera cam, Vector3 mouse)
        {
            Vector2 center = cam.WorldToScreenPoint(transform.position);
            GizmoAxis best = GizmoAxis.None;
            float bestDistance = PickPixels;
            for (int i = 0; i < 3; i++)
            {
                if (!_axisVisible[i]) continue;
                Vector2 end = center + ScreenAxis(cam, (GizmoAxis)i);
                float d = DistanceToSegment(mouse, center, end);
                if (d <= bestDistance) { bestDistance = d; best = (GizmoAxis)i; }
            }
            return best;
        }

        static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude) : 0f;
            return (p - (a + ab * t)).magnitude;
        }

        protected virtual void BeginDrag() { }

        /// <summary>Applies a drag of amount handle lengths along axis (a handle is worldHandleLength long).</summary>
        protected abstract void ApplyDrag(GizmoAxis axis, float amount, float worldHandleLength);
    }
}
