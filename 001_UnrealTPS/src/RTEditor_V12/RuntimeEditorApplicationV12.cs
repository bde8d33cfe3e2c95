// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): RuntimeEditorApplicationV12, the editor's
// settings (use colliders to pick objects, volumes of objects without a mesh), the author's list of selectable scene
// objects and the ruler grid shown while a gizmo is dragged (settings only; nothing is drawn).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor_V12
{
    /// <summary>The XZ ruler grid drawn while dragging (state only).</summary>
    [Serializable]
    public class XZGridSettings
    {
        public bool IsVisible;
        public Color LineColorX = Color.red;
        public Color LineColorY = Color.green;
        public Color LineColorZ = Color.blue;
        public float SnapValue = 1f;
        public Vector3 CenterRegla;
    }

    public class RuntimeEditorApplicationV12 : MonoSingletonBase<RuntimeEditorApplicationV12>
    {
        public bool UseUnityColliders;
        public Vector3 VolumeSizeForLightObjects = new Vector3(0.5f, 0.5f, 0.5f);
        public Vector3 VolumeSizeForParticleSystemObjects = new Vector3(0.5f, 0.5f, 0.5f);
        public Vector3 VolumeSizeForEmptyObjects = new Vector3(0.5f, 0.5f, 0.5f);

        /// <summary>The author's list of the scene objects the editor can select.</summary>
        public List<SeleccionableRuntimeTransformController> SceneObjects = new List<SeleccionableRuntimeTransformController>();
        /// <summary>True while a gizmo handle is being dragged (set by the scripts).</summary>
        public bool MoviendoHandle;
        public Vector3[] gizmoLocalAxes = new Vector3[3];
        public XZGridSettings XZGrid = new XZGridSettings();
    }
}
