/*
 * Wraps a zone-end slider that accepts only drags that stay inside its limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZonaSliderItem : MonoBehaviour
{
    public delegate void ZonaModificadaDelegado();

    private float value0;
    public Slider Slider;

    internal float limiteInferior;
    internal float limitesuperior;

    public event ZonaModificadaDelegado ZonaModificada;

    internal float value
    {
        get
        {
            return Slider.value;
        }
        set
        {
            Slider.value = value;
            value0 = value;
            // value0 records the last accepted value, and a slider set to 0 or 1 is locked.
            Slider.interactable = (value != 0 && value != 1);
        }
    }

    public bool Editable
    {
        set
        {
            Slider.interactable = value;
        }
    }

    public void OnDrag()
    {
        // A drag must stay more than 0.01 inside both limits, or the slider snaps back to value0.
        // Example: with limits 0.2–0.6, a drag to 0.205 is rejected.
        if (Slider.value - 0.01f > limiteInferior && Slider.value + 0.01f < limitesuperior)
        {
            value0 = Slider.value;
            if (ZonaModificada != null)
            {
                ZonaModificada();
            }
        }
        else
        {
            Slider.value = value0;
        }
    }
}
