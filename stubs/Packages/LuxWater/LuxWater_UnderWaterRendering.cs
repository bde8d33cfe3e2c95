// Stand-in for Lux Water (namespace LuxWater): LuxWater_UnderWaterRendering, the under-water camera
// effect (the author derives from it and drives it from their camera: cam, camTransform, the
// pre-cull and image calls). Plain: no mask is rendered; OnRenderImage copies source to destination.
// Written from the scripts' calls.
using UnityEngine;

namespace LuxWater
{
    public class LuxWater_UnderWaterRendering : MonoBehaviour
    {
        protected Camera cam;
        protected Transform camTransform;
        private int activeVolumeID = -1;

        public virtual void RenderWaterMask(Camera currentCamera, bool secondaryCameraRendering)
        {
        }

        public virtual void OnEnable()
        {
        }

        /// <summary>Author's call: the camera entered the water volume.</summary>
        public void EnteredWaterVolume(LuxWater_WaterVolume volume, int id, Camera camera)
        {
            activeVolumeID = id;
        }

        public void OnPreCull()
        {
        }

        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            Graphics.Blit(source, destination);
        }
    }
}
