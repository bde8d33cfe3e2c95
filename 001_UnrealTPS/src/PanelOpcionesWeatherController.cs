/*
 * Shows one of three weather panels according to which toggle in Opciones is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelOpcionesWeatherController : MonoBehaviour
{
    public List<Toggle> Opciones = new List<Toggle>();
    public ScrollView_Sky ScrollView_Sky;
    public TiempoYClimaController TiempoyClima;
    public HorizonModifierController HorizonModifier;

    /// <summary>
    /// Index of the first toggle that is on, or −1 when none is; in that case Opcion_Click returns
    /// without changing any panel.
    /// </summary>
    private int OpcionSeleccionada
    {
        get
        {
            int max = Opciones.Count;
            for (int i = 0; i < max; i++)
            {
                if (Opciones[i].isOn) return i;
            }
            return -1;
        }
    }

    // Use this for initialization
    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Called from Start so the panels match the toggle state from the beginning.
    /// </summary>
    public void Init()
    {
        Opcion_Click();
    }

    public void Opcion_Click()
    {
        switch (OpcionSeleccionada)
        {
            default:
                return;
            // Option 0 hides all three panels; options 1 to 3 initialise the chosen panel and hide
            // the other two.
            case 0://Eliminar cambios
                ScrollView_Sky.Hide();
                TiempoyClima.Hide();
                HorizonModifier.Hide();
                break;
            case 1: //Sky
                ScrollView_Sky.Init();
                TiempoyClima.Hide();
                HorizonModifier.Hide();
                break;
            case 2: //TiempoyClima
                TiempoyClima.Init();
                ScrollView_Sky.Hide();
                HorizonModifier.Hide();
                break;
            case 3: //Horizon
                TiempoyClima.Hide();
                ScrollView_Sky.Hide();
                HorizonModifier.Init();
                break;
        }
    }

    public void ToForm()
    {
        Opcion_Click();
    }
}
