/*
 * Grows or shrinks a UI RectTransform when the pointer enters or leaves it by tweening sizeDelta
 * with LeanTween toward SizeOpen or SizeClose. Each tween starts from the current size, so leaving
 * during an opening animation shrinks from wherever it reached.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AutoExpandPTWController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public float TiempoAnimacion = .5f;
    public LeanTweenType TeewnType = LeanTweenType.linear;

    public Vector2 SizeOpen;
    public Vector2 SizeClose;
    Vector2 SizeFinal;
    Vector2 SizeInicial;

    public bool SinPulsarBoton = true;

    RectTransform RectTransform;

    private void Awake()
    {
        RectTransform = GetComponent<RectTransform>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (enabled == false) return;

        // With SinPulsarBoton set, entering is ignored while either OverGUI flag is raised.
        if (SinPulsarBoton)
            if (OverGUI.NewUIPointerOver_and_Botton || OverGUI.NewUIPointerOver_and_Botton2) return;

        SizeInicial = RectTransform.sizeDelta;
        SizeFinal = SizeOpen;

        // Duration is TiempoAnimacion times 1.5, so the default 0.5 gives 0.75 seconds.
        LeanTween.value(transform.gameObject, UpdateSize, SizeInicial, SizeFinal, TiempoAnimacion * 1.5f).setEase(TeewnType).setOnComplete(FinUpdateSize);
    }

    void FinUpdateSize(){ }

    void UpdateSize(Vector3 sizedelta)
    {
        RectTransform.sizeDelta = sizedelta;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnPointerExit();
    }

    /// <summary>
    /// Unlike entering, closing skips the enabled check and can be called directly from code.
    /// </summary>
    public void OnPointerExit()
    {
        SizeInicial = RectTransform.sizeDelta;
        SizeFinal = SizeClose;

        LeanTween.value(transform.gameObject, UpdateSize, SizeInicial, SizeFinal, TiempoAnimacion * 1.5f).setEase(TeewnType).setOnComplete(FinUpdateSize);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
