// Stand-in for KWS Water System (namespace KWS): KW_FlowMap, the flow map of a water (its data, the
// loaded texture and the render target it is painted into). Plain: nothing is painted.
// Written from the scripts' calls.
using System;
using UnityEngine;

namespace KWS
{
    public class KW_FlowMap
    {
        [Serializable]
        public class FlowMapData
        {
            public int AreaSize;
            public int TextureSize = 2048;
        }

        public class FlowMapRenderTarget
        {
            public RenderTexture rt;
        }

        public WaterSystem WaterInstance;
        public FlowMapData _currentFlowmapData;
        public FlowMapData _loadedFlowmapData;
        public Texture2D _flowMapTex2D;
        public FlowMapRenderTarget _flowmapRT = new FlowMapRenderTarget();
        private Texture2D grayTexture;

        /// <summary>The data read last (null when none).</summary>
        public FlowMapData GetFlowMapDataFromFile()
        {
            return _loadedFlowmapData;
        }

        /// <summary>A flat mid-grey texture: no flow.</summary>
        public Texture2D GrayScaleTexture()
        {
            if (grayTexture == null)
            {
                grayTexture = new Texture2D(1, 1);
                grayTexture.SetPixel(0, 0, new Color(0.5f, 0.5f, 0.5f, 1f));
                grayTexture.Apply();
            }
            return grayTexture;
        }

        internal void Clear()
        {
            _currentFlowmapData = null;
            _loadedFlowmapData = null;
            _flowMapTex2D = null;
        }
    }
}
