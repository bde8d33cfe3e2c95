/*
 * Drives the Sphera's scale from a PTWZoom value, set in Start to run from 1 to 2 with PingPong,
 * multiplied by multiplicador and by the sphere-to-camera distance clamped to 0.1–0.5.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.Rendering;
public class AlingObjectSpheraController : MonoBehaviour
{

    public Color ColorLinea = Color.green;
    public Light Spotlight;

    public Transform CamaraTransform;
    public float multiplicador = 0.009f;
    PTWZoom Zoom = new PTWZoom();
public EaseType Tween;
    public float TiempoTotal = 1f;
    public Transform Sphera;
    private void Start()
    {
        Zoom.Desde = 1f;
        Zoom.Hasta = 2f;
        Zoom.PingPong = true;
        Zoom.Tween = Tween;
        Zoom.TiempoTotal = 1f;
    }

    void Update()
    {
        Zoom.Update();
        // Copied every frame after the tween step, so inspector edits to TiempoTotal and Tween
        // apply at runtime and Start's TiempoTotal of 1 is replaced on the first frame.
        Zoom.TiempoTotal = TiempoTotal;
        Zoom.Tween = Tween;
        // A distance of 3 clamps to 0.5, so with Valor 2 each axis is 2 × 0.009 × 0.5 = 0.009.
        Sphera.localScale = Vector3.one * Zoom.Valor * multiplicador * Mathf.Clamp(Vector3.Distance(Sphera.position, CamaraTransform.transform.position), 0.1f, 0.5f);

    }
    private void OnEnable()
    {

    }
}
