/*
 * Animates an Image's color from From to To. A linear LeanTween value from 0 to 1, or back, drives
 * Actualizar, which applies the chosen easing. init starts one tween. Fin restarts it while plays
 * remain, flipping direction for ping-pong; otherwise it resets its counters, can send
 * PTWTweenGui_Fin to the object, and deactivates the object. OnEnable can restart the tween, and
 * OnDisable cancels every tween on the object.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class PTWTweenGUI_Color : MonoBehaviour {
    public Color From, To;
    public bool Loop = true, PingPong;
    private bool parPingPong = true;
    /// <summary>
    /// Veces counts the extra plays after the first, and they happen only when Loop or PingPong is
    /// set. With Veces = 2 the tween plays three times before Fin deactivates the object. With -1
    /// the counter is never decremented, so it runs without end.
    /// </summary>
    public int Veces = -1;
    private float VecesRestantes;
    public float Seconds = 0.5f;
    public EaseType EaseType = EaseType.easeInOutCubic;
    /// <summary>
    /// Holds the id of the running tween so init can cancel it before starting another; it is -1
    /// until the first start.
    /// </summary>
    private int uniqueID = -1;
    public bool StartOnEnabled;
    public bool Saliendo;
    public bool AvisaraGameObjectalTerminar;
    public Image Imagen;

    // Use this for initialization
    private void Start() {
        init();
        VecesRestantes = Veces;
    }

    public void Awake() {
        if (Imagen == null) Imagen = GetComponent<Image>();
    }


    public void init() {
        // The previous tween is cancelled first so two tweens never write the color at once.
        if (uniqueID != -1) LeanTween.cancel(gameObject, uniqueID);
        // parPingPong true with Saliendo false plays 0 to 1. Either flag alone reverses this to 1
        // to 0, and both together give 0 to 1 again.
        if (parPingPong) {
            if (Saliendo == false) {
                uniqueID = LeanTween.value(gameObject, Actualizar, 0, 1, Seconds).setEase(LeanTweenType.linear).setOnComplete(Fin).uniqueId;
            }
            else {
                uniqueID = LeanTween.value(gameObject, Actualizar, 1, 0, Seconds).setEase(LeanTweenType.linear).setOnComplete(Fin).uniqueId;
            }
        }
        else {
            if (Saliendo == false) {
                uniqueID = LeanTween.value(gameObject, Actualizar, 1, 0, Seconds).setEase(LeanTweenType.linear).setOnComplete(Fin).uniqueId;
            }
            else {
                uniqueID = LeanTween.value(gameObject, Actualizar, 0, 1, Seconds).setEase(LeanTweenType.linear).setOnComplete(Fin).uniqueId;
            }
        }
    }

    public void Actualizar(float p) {
        if (Imagen == null) return;
        // The tween itself is linear, so the EaseType curve is applied here when mixing From and
        // To.
        var Color = (Color)Vector4PTW.Lerp(From, To, p, EaseType);
        Imagen.color = Color;
    }

    public void Fin() {
        if (Loop || PingPong) {
            if (VecesRestantes != 0) {
                if (PingPong) parPingPong = !parPingPong;

                init();
                // The decrement comes after the restart, so the new play is counted. With Veces -1
                // the counter stays at -1 and never reaches zero.
                if (Veces != -1)
                    VecesRestantes--;

                return;
            }
        }

        if (AvisaraGameObjectalTerminar) gameObject.SendMessage("PTWTweenGui_Fin");
        // Counters and direction are reset so that the next start begins again from the first
        // play, going forward.
        VecesRestantes = Veces;
        parPingPong = true;
        gameObject.SetActive(false);
    }


    public void OnDisable() {
        LeanTween.cancel(gameObject);
    }

    public void OnEnable() {
        if (StartOnEnabled) init();
    }

    // Update is called once per frame
    private void Update() {
    }
}
