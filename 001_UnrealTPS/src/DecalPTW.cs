/*
 * Fading tinted decal: Init places it, sets its HDR tint and starts a PTWZoomSync running from 1
 * to 0 whose value callback writes the tint alpha, and whose finish callback destroys the object.
 */
using PorralCore;
using System;
using UnityEngine;

public class DecalPTW : MonoBehaviour
{
    public MeshRenderer Mesh;
    private Material Material;

    EaseType EaseType = EaseType.easeOutCubic;
    PTWZoomSync Zoom;
    public static int _TintColorID = -1;
    Color color;
    void Awake()
    {
        // Renderer.material hands back a material instance for this renderer, which is why
        // OnDestroy destroys it.
        Material = Mesh.material;
        if (_TintColorID == -1)
        {
            _TintColorID = Shader.PropertyToID("_TintColor");
        }
    }

    internal void Init(Color color, Vector3 point, float HDR)
    {
        // Called directly so Material and the shader ID are set even if Unity has not run Awake on
        // this object yet.
        Awake();
        transform.position = point;
        this.color = color.HDRIntensidad(HDR, true);
        Material.SetColor(_TintColorID, this.color);
        Zoom = new PTWZoomSync(1f, 0f, 10, EaseType, false, 1, ValorCambiado, OnFinish, null);
    }

    private void OnFinish(PTWZoomSync PTWZoom)
    {
        try
        {
            Destroy(this.gameObject);
        }
        catch (Exception)
        {

        }
    }

    private void ValorCambiado(float valor, PTWZoomSync PTWZoom)
    {
        color.a = valor;
        Material.SetColor(_TintColorID, color);
    }

    void OnDestroy()
    {
        Destroy(Material);
    }
}
