// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): ScaleGizmo_V12. Dragging a handle scales
// the controlled objects along its axis (a handle length doubles them; in steps of SnapSettings when snapping) and
// raises EscalaModificadaEvent with each object's old and new scale.
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor_V12
{
    public class ScaleGizmo_V12 : Gizmo
    {
        public delegate void EscalaModificadaHandler(List<EscalaModificadaArgumentos> Modificados);

        public event EscalaModificadaHandler EscalaModificadaEvent;

        public ScaleGizmoSnapSettings SnapSettings = new ScaleGizmoSnapSettings();

        float _pending;

        public override GizmoType GetGizmoType() => GizmoType.Scale;

        protected override void BeginDrag() { _pending = 0f; }

        protected override void ApplyDrag(GizmoAxis axis, float amount, float worldHandleLength)
        {
            _pending += amount;
            float step = _pending;
            if (SnappingEnabled && SnapSettings.StepValueInWorldUnits > 0f)
                step = (int)(_pending / SnapSettings.StepValueInWorldUnits) * SnapSettings.StepValueInWorldUnits;
            if (step == 0f) return;
            _pending -= step;

            var changes = new List<EscalaModificadaArgumentos>();
            foreach (Transform t in Targets())
            {
                Vector3 oldScale = t.localScale, s = oldScale;
                int i = (int)axis;
                s[i] = Mathf.Max(0.0001f, s[i] * (1f + step));
                t.localScale = s;
                changes.Add(new EscalaModificadaArgumentos { Transformada = t, LocalScale_Old = oldScale, LocalScale_new = s, PositionOLD = t.position, Position = t.position });
            }
            EscalaModificadaEvent?.Invoke(changes);
        }
    }
}
