// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): RotationGizmo_V12. Dragging a handle
// turns the controlled objects about its axis through the gizmo's position (90 degrees a handle length; in steps of
// SnapSettings when snapping); AntesdeRotarObjetos may cancel a step; RotacionModificadaEvent reports each object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor_V12
{
    [Serializable]
    public class RotationGizmoSnapSettings
    {
        public float StepValueInDegrees = 15f;
    }

    public class RotationGizmo_V12 : Gizmo
    {
        public delegate void AntesdeRotarObjetosHandler(Quaternion AntiguaRotacion, Quaternion NuevaRotacion, Vector3 PositionGizmo, Vector3 RotationAxis, float Rotationangle, out bool CancelRotacionGizmo);
        public delegate void RotacionModificadaHandler(List<RotacionmodificadaArgumentos> Rotaciones);

        public event AntesdeRotarObjetosHandler AntesdeRotarObjetos;
        public event RotacionModificadaHandler RotacionModificadaEvent;

        public RotationGizmoSnapSettings SnapSettings = new RotationGizmoSnapSettings();

        /// <summary>
        /// Drag angle in degrees built up but not yet applied. BeginDrag zeroes it so each drag
        /// starts fresh, and any part below one snap step carries over to the next ApplyDrag call.
        /// </summary>
        float _pending;

        public override GizmoType GetGizmoType() => GizmoType.Rotation;

        protected override void BeginDrag() { _pending = 0f; }

        protected override void ApplyDrag(GizmoAxis axis, float amount, float worldHandleLength)
        {
            _pending += amount * 90f;
            float angle = _pending;
            if (SnappingEnabled && SnapSettings.StepValueInDegrees > 0f)
                angle = (int)(_pending / SnapSettings.StepValueInDegrees) * SnapSettings.StepValueInDegrees;
            if (angle == 0f) return;
            // The applied angle leaves _pending here, before AntesdeRotarObjetos is asked, so a
            // cancelled step is dropped rather than retried.
            _pending -= angle;

            Vector3 axisWorld = AxisWorld(axis);
            // step is premultiplied below, so it turns about the world-space axis rather than
            // about each object's local axes.
            Quaternion step = Quaternion.AngleAxis(angle, axisWorld);
            Quaternion oldRotation = transform.rotation, newRotation = step * oldRotation;
            bool cancel = false;
            if (AntesdeRotarObjetos != null) AntesdeRotarObjetos(oldRotation, newRotation, transform.position, axisWorld, angle, out cancel);
            if (cancel) return;

            var changes = new List<RotacionmodificadaArgumentos>();
            // The pivot is read once, before any target moves, and the gizmo's own rotation is
            // updated only after the loop.
            Vector3 pivot = transform.position;
            foreach (Transform t in Targets())
            {
                var a = new RotacionmodificadaArgumentos { Transformada = t, RotationOLD = t.rotation, PositionOLD = t.position };
                t.position = pivot + step * (t.position - pivot);
                t.rotation = step * t.rotation;
                a.Rotation = t.rotation;
                a.Position = t.position;
                changes.Add(a);
            }
            transform.rotation = newRotation;
            // Raised once for each applied step, with every target in one list.
            RotacionModificadaEvent?.Invoke(changes);
        }
    }
}
