/*
 * Resolution picker that mirrors a preset dropdown into width and height fields. Previous and next
 * wrap around the presets and apply at once. Applying parses both fields into a Vector2 and raises
 * CambiarResolucion.
 */
using static SIX2D;
using UnityEngine;
using UnityEngine.UI;



public class PanelResolucionController : MonoBehaviour
{
    public delegate void AplicarResolucionDelegado(Vector2 resolucion);
    public event AplicarResolucionDelegado CambiarResolucion;

    /// <summary>
    /// Indexed by the dropdown value, so it must match the dropdown's options in count and order.
    /// </summary>
    public Vector2[] Resoluciones;
    public DropdownPTW ResolucionDrop;
    public InputField Ancho, Alto;
    public Button Aplicar;

    public void ResolucionCambiada_Click()
    {
        Ancho.text = Resoluciones[ResolucionDrop.value].x.ToString();
        Alto.text = Resoluciones[ResolucionDrop.value].y.ToString();
    }

    public void Anterior_click()
    {
        if (ResolucionDrop.value > 0)
        {
            ResolucionDrop.value = ResolucionDrop.value - 1;
        }
        else
        {

            // Wraps from the first preset to the last, e.g. value 0 with 5 options becomes 4.
            ResolucionDrop.value = ResolucionDrop.options.Count - 1;
        }
        ResolucionCambiada_Click();

        AplicarResolucion_Click();
    }

    public void Siguiente_Click()
    {
        if (ResolucionDrop.value < ResolucionDrop.options.Count - 1)
        {
            ResolucionDrop.value = ResolucionDrop.value + 1;
        }
        else
        {

            ResolucionDrop.value = 0;
        }
        ResolucionCambiada_Click();

        AplicarResolucion_Click();
    }


    public void AplicarResolucion_Click()
    {
        // Uses the field text, so values typed by hand win over the selected preset.
        CambiarResolucion?.Invoke(new Vector2(Ancho.text.ToINT(), Alto.text.ToINT()));
    }



    /// <summary>
    /// Selects the first preset that matches exactly and otherwise leaves the dropdown as it is.
    /// The fields always show the given size.
    /// </summary>
    public void Init(int ancho, int alto, bool AplicarResolucion)
    {

        int RC = Resoluciones.Length;
        for (int i = 0; i < RC; i++)
        {
            if (Resoluciones[i].x == ancho && Resoluciones[i].y == alto)
            {
                ResolucionDrop.value = i;
                break;
            }
        }
        Ancho.text = ancho.ToString();
        Alto.text = alto.ToString();
        if (AplicarResolucion)
            AplicarResolucion_Click();
    }
}
