/*
 * Links one color key of a ColorRangePicker to its UI: the slider moves the key's percentage, the
 * image shows its color, and clicks, drags and right-button presses are passed to the parent
 * picker.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/PTW/ColorPicker")]
public class ColorRangePicker_Item : MonoBehaviour
{
    public Image ColorImage;
    public Slider Slider;

    public ColorRangePicker Padre;
    public GameObject Eliminar;

    public RangeColorItem RCI;

    private bool Cancelclick = false;

    public Color Color
    {
        get { return RCI.Color; }
        set { RCI.Color = value; ColorImage.color = value; }
    }

    public void Init(RangeColorItem RCI)
    {
        this.RCI = RCI;
        // Keys at exactly 0 or 1 are the fixed ends and can be neither dragged nor deleted;
        // interior keys are held to 0.01–0.99 by the slider range.
        if (RCI.porcentaje == 0 || RCI.porcentaje == 1)
        {
            Slider.interactable = false;
            Eliminar.SetActive(false);
        }
        else
        {
            Slider.minValue = 0.01f;
            Slider.maxValue = 0.99f;
        }
        Slider.value = RCI.porcentaje;
        ColorImage.color = RCI.Color;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// A drag sets Cancelclick, so the click that ends a drag does not also select the key;
    /// right-button clicks are ignored here, because Pointerdown handles them by deleting the key.
    /// </summary>
    public void Click()
    {
        if (Cancelclick) return;
        if (!Input.GetMouseButton(1))
            Padre.Seleccionado(this);
    }

    public void Slider_drag()
    {
        RCI.porcentaje = Slider.value;
        Padre.Slider_drag(RCI);
        Cancelclick = true;
    }

    public void Pointerdown()
    {
        if (Input.GetMouseButton(1))
        {
            Cancelclick = true;
            Eliminar_Click();
        }
        else
        {
            Padre.ColorKeyPointerDown(RCI);
        }
        Cancelclick = false;
    }

    public void Eliminar_Click()
    {
        // The GameObject is destroyed at the end of the frame, after the parent has been told to
        // drop this item.
        StartCoroutine(Destruir());
        Padre.eliminar(this);
    }

    private System.Collections.IEnumerator Destruir()
    {
        yield return new WaitForEndOfFrame();
        DestroyImmediate(gameObject);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void FromRCI()
    {
        Slider.value = RCI.porcentaje;
        Color = RCI.Color;
    }
}
