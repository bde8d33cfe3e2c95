// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): the enums the callers name (RefreshMask,
// WindingOrder, Axis, Status) and pb_ActionResult, the outcome of a mesh operation.
// Written from the callers.
using System;

namespace ProBuilder2.Common
{
    /// <summary>What pb_Object.Refresh rebuilds.</summary>
    [Flags]
    public enum RefreshMask
    {
        UV = 0x1,
        Colors = 0x2,
        Normals = 0x4,
        Tangents = 0x8,
        Collisions = 0x10,
        All = UV | Colors | Normals | Tangents | Collisions,
    }

    public enum WindingOrder
    {
        Unknown,
        Clockwise,
        CounterClockwise,
    }

    /// <summary>A direction in object space (the normal of a generated plane).</summary>
    public enum Axis
    {
        Right,
        Left,
        Up,
        Down,
        Forward,
        Backward,
    }

    public enum Status
    {
        Success,
        Failure,
        Canceled,
        NoChange,
    }

    public class pb_ActionResult
    {
        public Status status;
        public string notification;

        public pb_ActionResult(Status status, string notification)
        {
            this.status = status;
            this.notification = notification;
        }
    }
}
