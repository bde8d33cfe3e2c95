// Stand-in for KWS Water System (namespace KWS) with the author's additions (Lejos and the camera
// rendering events): WaterSystem, the water component: its look settings, mesh type, reflection mode
// and flow map. Plain: nothing is rendered; the flow map data and textures are kept.
// Written from the scripts' calls.
using System;
using UnityEngine;

namespace KWS
{
    public class WaterSystem : MonoBehaviour
    {
        public enum ReflectionModeEnum
        {
            ScreenSpaceReflection,
            ReflectSkyBoxAndSun,
            ReflectSkyBoxAndSunAndRealtimeReflections,
            HighQuality,
            HighQuality_3rdPersonOnly,
        }

        public enum WaterMeshTypeEnum
        {
            Infinite_Ocean,
            Projected_Grid,
            Custom,
        }

        /// <summary>Flow map texture sizes; the values are the sizes in texels.</summary>
        public enum FlowmapTextureResolutionEnum
        {
            _512 = 512,
            _1024 = 1024,
            _2048 = 2048,
            _4096 = 4096,
        }

        public bool UseCausticEffect;
        public float CausticStrength = 1f;
        public float CausticDepthScale = 1f;
        public float Transparent = 5f;
        public Color WaterColor = new Color(0.7f, 0.85f, 1f);
        public float Turbidity = 0.1f;
        public Color TurbidityColor = new Color(0.05f, 0.4f, 0.35f);
        public float WindSpeed = 1f;
        public float WindRotation;
        public float WindTurbulence = 0.75f;
        public float TimeScale = 1f;
        public float RefractionSimpleStrength = 0.25f;
        public float RefractionDispersionStrength = 0.35f;
        public bool ReflectSun = true;
        public float ReflectedSunStrength = 1f;
        public float ReflectedSunCloudinessStrength = 0.04f;
        public bool UseUnderwaterBlur;
        public float UnderwaterBlurRadius = 1f;
        public float FlowMapSpeed = 1f;
        public int FlowMapAreaSize = 200;
        public bool FlowMapInEditMode;
        public FlowmapTextureResolutionEnum FlowMapTextureResolution = FlowmapTextureResolutionEnum._2048;
        public ReflectionModeEnum ReflectionMode = ReflectionModeEnum.ReflectSkyBoxAndSun;
        public WaterMeshTypeEnum WaterMeshType = WaterMeshTypeEnum.Infinite_Ocean;
        public Mesh CustomMesh;
        public Transform WaterMeshTransform;
        public bool UseDynamicWaves;
        public bool Lejos;
        public KW_FlowMap flowMap = new KW_FlowMap();
        public KW_Extensions.AsyncInitializingStatusEnum flowmapInitializingStatus;
        public event Action<Camera> OnBeforeCameraRenderingEventPTW;
        public event Action<Camera> OnAfterCameraRenderingEventPTW;

        private void Awake()
        {
            flowMap.WaterInstance = this;
            if (WaterMeshTransform == null) WaterMeshTransform = transform;
        }

        public void InitializeOrUpdateMesh()
        {
        }

        public void InitializeOrUpdateCustomMesh()
        {
        }

        /// <summary>Moves the infinite ocean mesh under the camera (x/z).</summary>
        public void UpdateInfiniteWaterMeshPosition(Camera camera, Transform meshTransform)
        {
            if (camera == null || meshTransform == null || WaterMeshType != WaterMeshTypeEnum.Infinite_Ocean) return;
            Vector3 p = camera.transform.position;
            meshTransform.position = new Vector3(p.x, meshTransform.position.y, p.z);
        }

        /// <summary>Starts a new empty flow map of the area size.</summary>
        public void RedrawFlowMap(int areaSize)
        {
            FlowMapAreaSize = areaSize;
            flowMap._currentFlowmapData = new KW_FlowMap.FlowMapData { AreaSize = areaSize, TextureSize = (int)FlowMapTextureResolution };
        }

        public void ClearFlowMap()
        {
            flowMap.Clear();
        }
    }
}
