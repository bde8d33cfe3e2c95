/*
 * Turns pointer drags, and a slider held at either end, into movement deltas sent by SendMessage
 * to AvisarA. Each OnDrag turns pointer motion into a delta with y flipped and divided by divisor.
 * Update sends a unit delta every frame while the slider sits at 0 or 1, and tints the Image by
 * slider position. Ending a drag, releasing the pointer or hiding snaps the slider to 0.5 and
 * sends Mensaje_OnEndDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpinController : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler,IPointerEnterHandler,IPointerExitHandler,IPointerUpHandler
{
    public Slider slider;
    public Image Image;
    Vector2 PosicionInicial;
    Vector2 Pos0;
    public float divisor = 100;

    public GameObject AvisarA;
    public string Mensaje;

    public void OnBeginDrag(PointerEventData data)
    {
        PosicionInicial = data.position;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public string Mensaje_OnEndDrag = "OnEndDrag_SpinController";
    public float Velocidad = 1;

    Vector2 delta;
    PointerEventData data0;
    public bool UsarVelocidad;

    public void OnDrag(PointerEventData data)
    {

        // Example: a move from (100, 200) to (130, 180) with divisor 100 gives (0.3, 0.2), since
        // the y difference is negated.
        delta = (new Vector3(data.position.x - PosicionInicial.x, -(data.position.y - PosicionInicial.y))) / divisor;

        Pos0 = data.position;
        // The start point is reset on each event, so every delta covers only the motion since the
        // previous OnDrag.
        PosicionInicial = data.position;

        Drag(delta);

        data0 = data;

    }

    void Drag(Vector2 delta)
    {
        if (UsarVelocidad)
        {
            delta = delta * Time.deltaTime * Velocidad;

        }

        if (AvisarA != null)
            AvisarA.SendMessage(Mensaje, delta, SendMessageOptions.DontRequireReceiver);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        slider.value = 0.5f;

        if (AvisarA != null)
            AvisarA.SendMessage(Mensaje_OnEndDrag, SendMessageOptions.DontRequireReceiver);

    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        OnEndDrag(eventData);
    }

    void Start()
    {

    }

    void Update()
    {
        if (slider != null)
        {
            if (slider.value != 0 && slider.value != 1)
            {
                if (slider.value == 0.5f)
                {
                    Image.color = new Color(1, 1, 1, 1);

                }
                else
                {
                    if (slider.value < 0.5f)
                    {
                        Image.color = new Color(1 * (1 - slider.value), 0, 0, 1);

                    }
                    else
                    {
                        Image.color = new Color(0, 1 * (1 / slider.value), 0, 1);
                    }
                }

            }

            // At an end, a fixed (1, 0) or (-1, 0), not divided by divisor, goes out every frame
            // while the slider stays there.
            if (slider.value == 1)
            {
                Drag(new Vector2(1, 0));
                Image.color = new Color(0, 1, 0, 1);
            }

            if (slider.value == 0)
            {
                Image.color = new Color(1, 0, 0, 1);
                Drag(new Vector2(-1, 0));
            }
        }
    }

    public void Show()
    {
        if (!gameObject.activeInHierarchy)
        {

            // data0 holds the last drag event, so hiding during a drag still sends the end
            // message.
            if (data0 != null)
                OnEndDrag(data0);
            data0 = null;
        }
        
        slider.interactable = true;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (data0 != null)
            OnEndDrag(data0);
        data0 = null;
        slider.interactable = false;

        gameObject.SetActive(false);
    }
}
