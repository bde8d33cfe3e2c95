// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): TranslationGizmo_V12. Dragging a handle
// moves the controlled objects along its axis (in steps of SnapSettings when snapping; positions kept between
// ValoresMinimos and ValoresMaximos) and raises TraslacionModificada with each object's old and new position.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor_V12
{
    [Serializable]
    public class TranslationGizmoSnapSettings
    {
        public float StepValueInWorldUnits = 1f;
    }

    public class TranslationGizmo_V12 : Gizmo
    {
        public delegate void TraslacionModificadaHandler(List<TraslacionmodificadaArgumentos> Traslaciones);

        public event TraslacionModificadaHandler TraslacionModificada;

        public TranslationGizmoSnapSettings SnapSettings = new TranslationGizmoSnapSettings();
        public Vector3 ValoresMaximos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        public Vector3 ValoresMinimos = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        /// <summary>Size of the two-axis squares; the Obligar flags keep a square shown whatever the view.</summary>
        public float MultiAxisSquareSize = 1f;
        public bool MultiAxisSquareXYObligar;
        public bool MultiAxisSquareXZObligar;
        public bool MultiAxisSquareYZObligar;

        float _pending;

        public override GizmoType GetGizmoType() => GizmoType.Translation;

        protected override void BeginDrag() { _pending = 0f; }

        protected override void ApplyDrag(GizmoAxis axis, float amount, float worldHandleLength)
        {
            _pending += amount * worldHandleLength;
            float move = _pending;
            if (SnappingEnabled && SnapSettings.StepValueInWorldUnits > 0f)
                move = (int)(_pending / SnapSettings.StepValueInWorldUnits) * SnapSettings.StepValueInWorldUnits;
            if (move == 0f) { DeltaTraslationDrag = Vector3.zero; return; }
            _pending -= move;
            Translate(AxisWorld(axis) * move);
        }

        void Translate(Vector3 moveVector)
        {
            DeltaTraslationDrag = moveVector;
            var changes = new List<TraslacionmodificadaArgumentos>();
            foreach (Transform t in Targets())
            {
                Vector3 oldPos = t.position, oldLocal = t.localPosition;
                Vector3 p = oldPos + moveVector;
                p = new Vector3(Mathf.Clamp(p.x, ValoresMinimos.x, ValoresMaximos.x), Mathf.Clamp(p.y, ValoresMinimos.y, ValoresMaximos.y), Mathf.Clamp(p.z, ValoresMinimos.z, ValoresMaximos.z));
                t.position = p;
                changes.Add(new TraslacionmodificadaArgumentos { Transformada = t, moveVector = p - oldPos, LocalPosition_Old = oldLocal, LocalPosition_new = t.localPosition, PositionOLD = oldPos, Position = p });
            }
            transform.position += moveVector;
            TraslacionModificada?.Invoke(changes);
        }
    }
}
