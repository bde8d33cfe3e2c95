// Stand-in for Horizon[ON] (namespace Horizon): HorizonMaster, the horizon backdrop component: its
// materials, displacement height, mask and per-layer tint/textures/tiling. Plain: the Update calls
// only copy nothing into shaders. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Horizon
{
    public class HorizonMaster : MonoBehaviour
    {
        [Serializable]
        public class LayerProps
        {
            public Color hColLayerTint = Color.white;
            public Texture hTexLayerDiff;
            public Texture hTexLayerNM;
            public Vector4 hSetLayerScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        }

        public List<Material> hMats = new List<Material>();
        public LayerProps[] hSetLayerProps = { new LayerProps(), new LayerProps(), new LayerProps(), new LayerProps() };
        public float hSetDispHeight;
        public bool hSetLockMask;
        public Vector4 hSetMaskScaleOffset = new Vector4(1f, 1f, 0f, 0f);

        public void UpdateHorizonMaster()
        {
        }

        public void UpdateMaterials()
        {
        }
    }
}
