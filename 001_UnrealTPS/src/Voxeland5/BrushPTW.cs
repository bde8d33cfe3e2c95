// Stand-in for Voxeland 5 (author-modified; not in the tree): BrushPTW, the author's copy of Voxeland's
// terrain brush: its form (the order of the brush toggles), extent, round flag and the author's
// per-axis extent and height planes (the heights edits may reach). Written from the scripts' calls.
using System;
using UnityEngine;

namespace Voxeland5
{
    [Serializable]
    public class BrushPTW
    {
        public enum Form
        {
            single,
            blob,
            volume,
            stamp,
        }

        public Form form = Form.single;
        public int extent = 1;
        public bool round;
        /// <summary>Author: the brush size per axis.</summary>
        public Vector3 ExtentVectorPTW = Vector3.one;
        /// <summary>Author: the lowest (x) and highest (y) height the brush may edit.</summary>
        public Vector2 PlanosAlturas = new Vector2(0f, 1000f);
        /// <summary>Author: PlanosAlturas corrected for the terrain scale.</summary>
        public Vector2 PlanosAlturasCorregido = new Vector2(0f, 1000f);
    }
}
