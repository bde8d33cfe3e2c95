/*
 * Shows a collapsed or expanded state on a text label: setting Maximizado stores the flag and
 * writes "-" when true, "+" when false.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaximizarBoton_Controller : MonoBehaviour
{
    public Text Flecha;

    bool _maximizado;
    public virtual bool Maximizado
    {
        get => _maximizado;
        set
        {            
            _maximizado = value;
            if (value)
            {
                Flecha.text = "-";
            }
            else
            {
                Flecha.text = "+";
            }
        }
    }
    
}
