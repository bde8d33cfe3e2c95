// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): the small types the
// editor scripts name (gizmo kinds, axes, box faces, selection action kinds, layer-mask helpers, boxes).
using System;
using UnityEngine;

namespace RTEditor_V12
{
    /// <summary>The gizmo kinds; the scripts name the same three gizmos in several ways, so each has its aliases.</summary>
    public enum GizmoType
    {
        Translation = 0, Move = 0, Translate = 0, Position = 0,
        Rotation = 1, Rotate = 1,
        Scale = 2, Scaling = 2, SCALE = 2,
        VolumeScale = 3, RectTool = 3,
        Select = 4
    }

    /// <summary>Where a gizmo sits for several objects: their centre, or the author's transform container.</summary>
    public enum TransformPivotPoint { Center, TransformContainer }

    public enum GizmoAxis { None = -1, X = 0, Y = 1, Z = 2 }

    public enum BoxFace { Front, Back, Left, Right, Top, Bottom }

    public enum ObjectSelectActionType { None, Click, ClickAll, MultiSelect, SetSelectedObjectsCall }

    public enum ObjectDeselectActionType { None, ClearSelectionCall, ClickAlreadySelected, ClickEmptySpace, MultiDeselect }

    public static class LayerHelper
    {
        public static int SetLayerBit(int layerMask, int layer) { return layerMask | (1 << layer); }
        public static int ClearLayerBit(int layerMask, int layer) { return layerMask & ~(1 << layer); }
    }

    /// <summary>An axis-aligned box by centre and size; invalid when its size has a negative component.</summary>
    [Serializable]
    public struct Box
    {
        public Vector3 Center;
        public Vector3 Size;

        public Box(Vector3 center, Vector3 size) { Center = center; Size = size; }

        public static Box FromBounds(Bounds bounds) { return new Box(bounds.center, bounds.size); }
        public static Box GetInvalid() { return new Box(Vector3.zero, new Vector3(-1f, -1f, -1f)); }

        public bool IsValid() { return Size.x >= 0f && Size.y >= 0f && Size.z >= 0f; }
        public Bounds ToBounds() { return new Bounds(Center, Size); }
    }

    /// <summary>A box with a rotation: a model-space Box placed by a transform's rotation and scale.</summary>
    [Serializable]
    public struct OrientedBox
    {
        public Vector3 Center;
        public Vector3 ModelSpaceSize;
        public Vector3 Scale;
        public Quaternion Rotation;

        public OrientedBox(Box modelSpaceBox, Transform transform)
        {
            ModelSpaceSize = modelSpaceBox.Size;
            Scale = transform.lossyScale;
            Rotation = transform.rotation;
            Center = transform.TransformPoint(modelSpaceBox.Center);
        }

        public static OrientedBox GetInvalid() { return new OrientedBox { ModelSpaceSize = new Vector3(-1f, -1f, -1f), Rotation = Quaternion.identity, Scale = Vector3.one }; }

        public Vector3 ScaledSize => Vector3.Scale(ModelSpaceSize, Scale);

        public bool IsValid() { return ModelSpaceSize.x >= 0f && ModelSpaceSize.y >= 0f && ModelSpaceSize.z >= 0f; }
    }
}
