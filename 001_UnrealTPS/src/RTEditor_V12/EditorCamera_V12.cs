// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): EditorCamera_V12; the scripts only ask it
// to recompute which objects are visible, which the stand-in keeps as a flag (nothing is culled).
using UnityEngine;

namespace RTEditor_V12
{
    public class EditorCamera_V12 : MonoSingletonBase<EditorCamera_V12>
    {
        /// <summary>Set when the visible-object set must be recomputed.</summary>
        internal bool ObjectVisibilityDirty { get; private set; }

        public void SetObjectVisibilityDirty()
        {
            ObjectVisibilityDirty = true;
        }

        void LateUpdate()
        {
            ObjectVisibilityDirty = false;
        }
    }
}
