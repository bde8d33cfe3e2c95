// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_UV, the UV projection settings of one
// face (offset, rotation in degrees, scale, flips, fill). pb_Object.RefreshUV applies them.
// Written from the callers.
using System;
using UnityEngine;

namespace ProBuilder2.Common
{
    [Serializable]
    public class pb_UV
    {
        /// <summary>How the projected UVs are fitted: Tile keeps world size, Fit scales into 0..1 keeping the aspect, Stretch fills 0..1.</summary>
        public enum Fill
        {
            Fit,
            Tile,
            Stretch,
        }

        /// <summary>Where Fit and Stretch place the UVs; None leaves them where the projection puts them.</summary>
        public enum Anchor
        {
            UpperLeft,
            UpperCenter,
            UpperRight,
            MiddleLeft,
            MiddleCenter,
            MiddleRight,
            LowerLeft,
            LowerCenter,
            LowerRight,
            None,
        }

        public bool useWorldSpace;
        public bool flipU;
        public bool flipV;
        public bool swapUV;
        public Fill fill = Fill.Tile;
        public Vector2 scale = new Vector2(1f, 1f);
        public Vector2 offset = new Vector2(0f, 0f);
        public float rotation;
        public Anchor anchor = Anchor.None;
        public Vector2 localPivot;

        public pb_UV() { }

        public pb_UV(pb_UV other)
        {
            if (other == null) return;
            useWorldSpace = other.useWorldSpace;
            flipU = other.flipU;
            flipV = other.flipV;
            swapUV = other.swapUV;
            fill = other.fill;
            scale = other.scale;
            offset = other.offset;
            rotation = other.rotation;
            anchor = other.anchor;
            localPivot = other.localPivot;
        }
    }
}
