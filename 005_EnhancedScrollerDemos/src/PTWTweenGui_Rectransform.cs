/*
 * Tweens a Vector3 from From to To onto the object's rotation, position and/or scale, using the
 * same loop scheme as the color tween. A linear LeanTween value drives Actualizar, which applies
 * the EaseType curve, and Fin restarts, reverses or ends the run. Every flag that is set receives
 * the same eased vector. When a RectTransform exists, position means anchoredPosition; otherwise
 * the plain Transform's local values are used.
 */
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class PTWTweenGui_Rectransform : MonoBehaviour {
    public Vector3 From, To;
    public bool Loop = true, PingPong;
    private bool parPingPong = true;
    public int Veces = -1;
    private float VecesRestantes;
    public float Seconds = 0.5f;
    public EaseType EaseType = EaseType.easeInOutCubic;
    private int uniqueID = -1;
    public bool Rotacion;
    public bool Size;
    public bool Position;
    public bool StartOnEnabled;
    public bool Saliendo;
    public bool AvisaraGameObjectalTerminar;
    /// <summary>
    /// When false, Fin leaves the object active after the last play.
    /// </summary>
    public bool DesactivarAlterminar = true;

    private RectTransform RectTransform;
    private Transform Transformada;

    // Use this for initialization
    public void Start() {
        RectTransform = gameObject.GetComponent<RectTransform>();
        Transformada = GetComponent<Transform>();
        init();
        VecesRestantes = Veces;
    }

    /// <summary>
    /// Restarts from the forward side by clearing Saliendo. The components are cached first, in
    /// case Start has not run yet.
    /// </summary>
    public void init_Reset() {
        RectTransform = gameObject.GetComponent<RectTransform>();
        Transformada = GetComponent<Transform>();
        Saliendo = false;
        init();
    }

    public void init() {
        // The RectTransform is fetched on every start, so Actualizar finds it even when OnEnable
        // calls init before Start has cached it.
        RectTransform = gameObject.GetComponent<RectTransform>();
        if (uniqueID != -1) LeanTween.cancel(gameObject, uniqueID);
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
        if (RectTransform != null) {
            var Vetor = Vector3PTW.Lerp(From, To, p, EaseType);

            if (Rotacion) RectTransform.transform.localEulerAngles = Vetor;
            // Assigning a Vector3 to anchoredPosition drops its z component.
            if (Position) RectTransform.anchoredPosition = Vetor;
            if (Size) RectTransform.transform.localScale = Vetor;
        }
        else if (Transformada != null) {
            var Vetor = Vector3PTW.Lerp(From, To, p, EaseType);
            if (Rotacion) Transformada.localEulerAngles = Vetor;
            if (Position) Transformada.localPosition = Vetor;
            if (Size) Transformada.localScale = Vetor;
        }
    }

    public void Fin() {
        if (Loop || PingPong) {
            if (VecesRestantes != 0) {
                if (PingPong) parPingPong = !parPingPong;

                init();
                // With Veces = 1 and Loop set, the tween plays twice. Fin restarts it once and the
                // counter falls to 0, so the next Fin ends the run.
                if (Veces != -1)
                    VecesRestantes--;

                return;
            }
        }

        if (AvisaraGameObjectalTerminar) gameObject.SendMessage("PTWTweenGui_Fin");
        VecesRestantes = Veces;
        parPingPong = true;
        if (DesactivarAlterminar) gameObject.SetActive(false);
    }


    public void OnDisable() {
        // Cancels every tween on this object, not only the one tracked in uniqueID.
        LeanTween.cancel(gameObject);
    }

    public void OnEnable() {
        if (StartOnEnabled) init();
    }

    // Update is called once per frame
    private void Update() {
    }
}
