/*
 * Moves Luz back and forth along its local x axis, keeping the local y and z saved in Awake.
 * OnEnable builds an endless PTWZoom from −0.36, 0.32, tiempoTotal and EaseType, and Update
 * advances it each frame and writes its Valor to x.
 */
using PorralCore;
using UnityEngine;

public class FiuFiu : MonoBehaviour
{
    PTWZoom Zoom;
    public EaseType EaseType = EaseType.EaseInOutElastic;
    public Transform Luz;
    public float tiempoTotal = 0.5f;
    int EmissionColorID;
    public    Vector3 PosicionInicialLuz;
    public    Material MaterialFiu;
    public    Vector2 IntensidadFiuEmision = new Vector2(0.5f, 3);
    public Color ColorFiuEmision;
    public void Awake()
    {
        EmissionColorID = Shader.PropertyToID("_EmissionColor");
        PosicionInicialLuz = Luz.localPosition;

    }
    private void OnEnable()
    {
        Zoom = new PTWZoom( -0.36f, 0.32f, tiempoTotal, EaseType, true);
        Zoom.Infinito = true;
    }
    void Update()
    {
        Zoom.Update();

        Luz.localPosition = new Vector3(Zoom.Valor, PosicionInicialLuz.y, PosicionInicialLuz.z);
    }
}
