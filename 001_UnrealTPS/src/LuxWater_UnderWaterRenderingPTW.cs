/*
 * Extends the LuxWater underwater renderer so that the water mask is drawn with a fixed far clip
 * plane, and so that one CamaraUnderWaterPTW at a time acts as the rendering camera.
 */
using System;
using UnityEngine;
using LuxWater;

public class LuxWater_UnderWaterRenderingPTW : LuxWater_UnderWaterRendering
{
    public float CameraFarClipPlanePTW = 1000;
    public CamaraUnderWaterPTW CamaraActiva;
    public bool DentrodelAgua;


    public override void RenderWaterMask(Camera currentCamera, bool SecondaryCameraRendering)
    {

        var cfp = currentCamera.farClipPlane;
        // Any exception from the base render is swallowed, and the camera's original far clip
        // plane is restored afterwards in every case.
        try
        {
            currentCamera.farClipPlane = CameraFarClipPlanePTW;
            base.RenderWaterMask(currentCamera, SecondaryCameraRendering);
        }
        catch (Exception)
        {


        }
        currentCamera.farClipPlane = cfp;

    }


  
    public void SetCam( CamaraUnderWaterPTW CamaraActiva)
    {
        // The previous camera is deactivated before the new one is activated, so only the latest
        // camera forwards its render callbacks. Its depth texture is then switched on.
        if (this.CamaraActiva != null) this.CamaraActiva.Desactivar();
        this.CamaraActiva = CamaraActiva;
        CamaraActiva.Activar(this);
        cam = CamaraActiva.Cam;
        cam.depthTextureMode |= DepthTextureMode.Depth;
        camTransform = cam.transform;
    }
    public override void OnEnable()
    {
        base.OnEnable();
      
    }
}
