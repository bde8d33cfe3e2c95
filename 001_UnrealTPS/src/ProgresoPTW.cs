/*
 * Drives a UI progress bar. Awake finds a child Slider, and each assignment to value moves the
 * slider and rewrites the label in the format chosen by TipoBarraProgreso. Init sets the caption,
 * resets the slider to zero, sets its maximum and stores the total shown after the slash; the
 * shorter overload uses the maximum as that total.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgresoPTW : MonoBehaviour {


    public TipoBarraProgreso TipoBarraProgreso;
    

    public float MaxValue
    {
        get { return Progreso.maxValue; }
        set
        {
            Progreso.maxValue = value;
        }
    }


    public Text LabelValue;
    public Text Caption;


    private Slider Progreso;

    private float UltimoValorActualizado;

    public void Awake()
    {
        // Passing true includes inactive children, so a hidden slider is still found.
        Progreso = GetComponentInChildren<Slider>(true);
    }
    

    public float value
    {
        get { return Progreso.value; }
        set {
            UltimoValorActualizado = value;
            Progreso.value = value;

            switch (TipoBarraProgreso)
            {
                case TipoBarraProgreso.porcentaje:
                    // Expects a fraction: 0.4567 becomes "45.67%".
                    LabelValue.text = (value*100).ToString("0.00")+"%";
                    break;
                case TipoBarraProgreso.division:
                    LabelValue.text = value.ToString() + " / " + elementosTotales;
                    break;
                case TipoBarraProgreso.megas:
                    LabelValue.text = value.ToString("0.00") + "MB / " + elementosTotales + " MB";
                    break;
            }
        }
    }


    public void Init(string Caption, float valueMax, TipoBarraProgreso TipoBarraProgreso)
    {
      Init(Caption, valueMax, TipoBarraProgreso, valueMax);
    }
    public void Init(string Caption, float valueMax, TipoBarraProgreso TipoBarraProgreso, float elementosTotales)
    {
        // Init can run before Awake, so it finds the slider itself.
        if (Progreso == null)
        {
            Awake();
        }
        this.Caption.text = Caption;
        this.Progreso.value = 0;
        this.Progreso.maxValue = valueMax;
        this.TipoBarraProgreso = TipoBarraProgreso;
        this.elementosTotales = elementosTotales.ToString();
    }

    public string elementosTotales;

}
