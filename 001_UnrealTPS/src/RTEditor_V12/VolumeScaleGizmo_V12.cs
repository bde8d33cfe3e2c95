// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): VolumeScaleGizmo_V12, the box gizmo that
// resizes an object by dragging one face. Picking a face handle raises HandleSeleccionadoEvent with the face; dragging
// (or NewSize from the scripts) sets the object's size along the face's axis, keeping the opposite face in place, and
// raises SizeModificadaEvent with the old and new local position and scale.
using UnityEngine;

namespace RTEditor_V12
{
    public class VolumeScaleGizmo_V12 : Gizmo
    {
        /// <summary>What a face drag starts from: the face, and the target's size along its axis.</summary>
        public class DragStartData
        {
            public BoxFace DragHandleFace;
            public Vector3 LocalPosition;
            public Vector3 LocalScale;
            public float SizeAlongAxis;
        }

        public delegate void HandleSeleccionadoHandler(DragStartData DragStartData);
        public delegate void SizeModificadaHandler(Vector3 LocalPosition_Old, Vector3 LocalPosition_new, Vector3 LocalScale_Old, Vector3 LocalScale_new, DragStartData DragStartData);
        public delegate void GizmoEventHandler();

        public event HandleSeleccionadoHandler HandleSeleccionadoEvent;
        public event SizeModificadaHandler SizeModificadaEvent;
        public event GizmoEventHandler OnDisableGizmoEvent;

        DragStartData _dragStart = new DragStartData { DragHandleFace = BoxFace.Right };

        public override GizmoType GetGizmoType() => GizmoType.VolumeScale;

        void OnDisable()
        {
            OnDisableGizmoEvent?.Invoke();
        }

        static int AxisOf(BoxFace face)
        {
            switch (face)
            {
                case BoxFace.Left: case BoxFace.Right: return 0;
                case BoxFace.Top: case BoxFace.Bottom: return 1;
                default: return 2;
            }
        }

        static float SignOf(BoxFace face)
        {
            return face == BoxFace.Left || face == BoxFace.Bottom || face == BoxFace.Back ? -1f : 1f;
        }

        Transform Target()
        {
            var targets = Targets();
            return targets.Count > 0 ? targets[0] : null;
        }

        static float MeshSize(Transform t, int axis)
        {
            MeshFilter mf = t.GetComponent<MeshFilter>();
            float size = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds.size[axis] : 1f;
            return size <= 0f ? 1f : size;
        }

        protected override void BeginDrag()
        {
            BoxFace face = _selectedAxis == GizmoAxis.X ? BoxFace.Right : _selectedAxis == GizmoAxis.Y ? BoxFace.Top : BoxFace.Front;
            StartFace(face);
        }

        void StartFace(BoxFace face)
        {
            Transform t = Target();
            _dragStart = new DragStartData { DragHandleFace = face };
            if (t != null)
            {
                int axis = AxisOf(face);
                _dragStart.LocalPosition = t.localPosition;
                _dragStart.LocalScale = t.localScale;
                _dragStart.SizeAlongAxis = MeshSize(t, axis) * Mathf.Abs(t.localScale[axis]);
            }
            HandleSeleccionadoEvent?.Invoke(_dragStart);
        }

        protected override void ApplyDrag(GizmoAxis axis, float amount, float worldHandleLength)
        {
            Transform t = Target();
            if (t == null) return;
            int i = AxisOf(_dragStart.DragHandleFace);
            float current = MeshSize(t, i) * Mathf.Abs(t.localScale[i]);
            NewSize(current + amount * worldHandleLength, true);
        }

        /// <summary>Sets the target's size along the dragged face's axis, keeping the opposite face in place;
        /// raises SizeModificadaEvent when dispararEvento.</summary>
        public void NewSize(float size, bool dispararEvento)
        {
            Transform t = Target();
            if (t == null) return;
            int i = AxisOf(_dragStart.DragHandleFace);
            float meshSize = MeshSize(t, i);
            Vector3 oldScale = t.localScale, oldLocalPos = t.localPosition;
            float oldSize = meshSize * Mathf.Abs(oldScale[i]);
            Vector3 s = oldScale;
            s[i] = Mathf.Max(0.0001f, size) / meshSize * (oldScale[i] < 0f ? -1f : 1f);
            t.localScale = s;
            Vector3 axisWorld = i == 0 ? t.right : i == 1 ? t.up : t.forward;
            t.position += axisWorld * ((Mathf.Abs(s[i]) * meshSize - oldSize) * 0.5f * SignOf(_dragStart.DragHandleFace));
            if (dispararEvento) SizeModificadaEvent?.Invoke(oldLocalPos, t.localPosition, oldScale, t.localScale, _dragStart);
        }
    }
}
