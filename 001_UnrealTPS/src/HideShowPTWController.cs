/*
 * Slides a UI panel between a visible and a hidden anchored position using LeanTween. Awake places
 * it at its starting position without animation. Show and Hide each start a tween from wherever
 * the panel currently is, lasting 1.5 times TiempoAnimacion, so 0.5 gives 0.75 s. UpdateSize
 * applies each tweened value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideShowPTWController : MonoBehaviour
{
    public float TiempoAnimacion = 0.5f;
    public LeanTweenType TeewnType = LeanTweenType.linear;

    public AutoExpandPTWController AutoExpand;
    public Toggle AutoHide;
    public Vector2 PosicionVisible;
    public Vector2 PosicionInvisible;
    private Vector2 PosicionFinal;
    private Vector2 PosicionInicial;
    private RectTransform RectTransform;

    public bool ComenzarInvisible;
    public bool AnimatedAlways;
    private void Awake()
    {
        RectTransform = GetComponent<RectTransform>();
        if (ComenzarInvisible) { RectTransform.anchoredPosition = PosicionInvisible; }
        else { RectTransform.anchoredPosition = PosicionVisible; }
    }

    public void Show()
    {
        // Without AnimatedAlways, Show is skipped only while the panel still sits where the last
        // tween started, for example on a second Show before the first tween has moved the panel.
        if (AnimatedAlways || (!AnimatedAlways && PosicionInicial != RectTransform.anchoredPosition))
        {
            PosicionInicial = RectTransform.anchoredPosition;
            PosicionFinal = PosicionVisible;
            LeanTween.value(gameObject, UpdateSize, PosicionInicial, PosicionFinal, TiempoAnimacion * 1.5f).setEase(TeewnType).setOnComplete(FinUpdateSize);
        }
    }

    public void AutoHide_Click()
    {
        // Enables the AutoExpandPTWController component exactly when the toggle is on.
        AutoExpand.enabled = AutoHide.isOn;
    }

    private void FinUpdateSize()
    {
    }

    private void UpdateSize(Vector3 AnchoredPosition)
    {
        // The tween runs on Vector3 values; the cast drops z, which is zero because both ends come
        // from Vector2.
        RectTransform.anchoredPosition = (Vector2)AnchoredPosition;
    }

    public void Hide()
    {
        // Hide has no skip check, so every call starts a new tween toward the hidden position.
        PosicionInicial = RectTransform.anchoredPosition;
        PosicionFinal = PosicionInvisible;
        LeanTween.value(gameObject, UpdateSize, PosicionInicial, PosicionFinal, TiempoAnimacion * 1.5f).setEase(TeewnType).setOnComplete(FinUpdateSize);
    }


}
