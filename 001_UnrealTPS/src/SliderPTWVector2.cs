using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Control Slider que se encarga de asociar el boton X y  el Y a un solo control, más facil
/// de averiguar el destino de cada valor al pasar por el evento y hay que controlar 2 sliders
/// </summary>
public class SliderPTWVector2 : MonoBehaviour
{
    /// <summary>
    /// Set while values are written from code, so the slider callbacks do not raise OnValueChange.
    /// </summary>
    bool Cancel = false;

    public SliderPTW X1;
    public SliderPTW Y1;

    public UnityEvent<Vector2> OnValueChange = new UnityEvent<Vector2>();

    public float X
    {
        get
        {
            return X1.value;
        }
        set
        {
            Cancel = true;
            X1.value = value;
            Cancel = false;
        }
    }

    public float Y
    {
        get
        {
            return Y1.value;
        }
        set
        {
            Cancel = true;
            Y1.value = value;
            Cancel = false;
        }
    }

    public Vector2 Value
    {
        get
        {
            return new Vector2(X, Y);
        }
        set
        {
            // Each axis is set separately and both are guarded, so setting Value from code never
            // fires the event.
            X = value.x;
            Y = value.y;
        }
    }

    public void X_Change()
    {
        if (!Cancel)
        {
            // Both axes are sent together, so the listener does not need to know which slider
            // moved.
            OnValueChange.Invoke(new Vector2(X1.value, Y1.value));
        }
    }

    public void Y_Change()
    {
        if (!Cancel)
        {
            OnValueChange.Invoke(new Vector2(X1.value, Y1.value));
        }
    }
}
