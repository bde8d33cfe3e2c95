/*
 * Sets up a sample day–night gradient with three keys and three zones, hands it to a
 * ColorRangePicker and shows the picker's events in a text field. UI sliders either evaluate the
 * gradient into an image or move zone bounds by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PruebaColorRangePicker : MonoBehaviour
{
    public Text Info;
    public Transform ContenedorPadre;

    public ColorRangePTW RangeColors = new ColorRangePTW();

    public Image Imagen;
    public Slider slider;

    public Slider SliderZona0;
    public Slider SliderZona1;
    public Slider SliderZona2;

    public ColorRangePicker ColorRangePicker;

    private void Start()
    {
        RangeColors.AddColor(0, Color.red);
        RangeColors.AddColor(0.5f, Color.cyan);
        RangeColors.AddColor(1, new Color(0.9f, 0.9f, 0.9f, 0.9f));
        RangeColors.Nombre = "Ciclo dia Noche";
        // With the range set to 0–1, EvaluatetoParcial maps slider values directly onto the keys.
        RangeColors.SetTramo(0, 1);

        // Each zone takes its start from the last zone ending below its slider value, so the zones
        // produced depend on the three slider values at start-up.
        RangeColors.AddZona("Noche", Color.black, SliderZona0.value, "Noche");
        RangeColors.AddZona("Dia", Color.white, SliderZona1.value, "Dia");
        RangeColors.AddZona("Noche1", Color.black, SliderZona2.value, "Noche");

        ColorRangePicker.RangeColors = RangeColors;

        ColorRangePicker.ColorKeyMoviendose += ColorRangePicker_ColorKeyMoviendose;
        ColorRangePicker.ColorSeleccionado += ColorRangePicker_ColorSeleccionado;
        ColorRangePicker.MouseOverColorRange += ColorRangePicker_MouseOverColorRange;
        ColorRangePicker.ColorKeyModificandoColor += ColorRangePicker_ColorKeyModificandoColor;

        ColorRangePicker.ExpandirClick += ColorRangePicker_ExpandirClick;

        ColorRangePicker.CursorDrag += ColorRangePicker_CursorDrag;
    }

    /// <summary>
    /// Example: porcentaje 0.1234 gives the tooltip "Drag: 12.34%".
    /// </summary>
    private void ColorRangePicker_CursorDrag(float porcentaje, out string ToolTipText)
    {
        ToolTipText = "Drag: " + (porcentaje * 100).ToString("0.00") + "%";
    }

    /// <summary>
    /// Toggles the picker between expanded into ContenedorPadre and minimised, and reports the new
    /// state through Expandido.
    /// </summary>
    private void ColorRangePicker_ExpandirClick(out bool Expandido)
    {
        if (!ColorRangePicker.Maximizado)
        {
            ColorRangePicker.ExpandirA(ContenedorPadre);
            Expandido = true;
        }
        else
        {
            ColorRangePicker.Minimizar();
            Expandido = false;
        }
    }

    private void ColorRangePicker_ColorKeyModificandoColor(RangeColorItem RCI)
    {
    }

    private void ColorRangePicker_MouseOverColorRange(float porcentaje, out string ToolTipText)
    {
        Info.text = "Sobre: " + porcentaje.ToString();
        ToolTipText = Info.text;
    }

    private void ColorRangePicker_ColorSeleccionado(RangeColorItem RCI)
    {
        Info.text = "ColorKey: " + RCI.porcentaje;
    }

    private void ColorRangePicker_ColorKeyMoviendose(RangeColorItem RCI)
    {
        Info.text = "ColorKey: " + RCI.porcentaje;
    }

    /// <summary>
    /// Example: at 0.25 the color is halfway between red and cyan, so Color.Lerp gives (0.5, 0.5,
    /// 0.5, 1).
    /// </summary>
    public void Slider_Drag()
    {
        Imagen.color = RangeColors.EvaluatetoParcial(slider.value);
    }

    /// <summary>
    /// The names passed to ModificarZona must match those registered in Start; an unknown name
    /// leaves the zones unchanged.
    /// </summary>
    public void SliderZona0_drag()
    {
        RangeColors.ModificarZona("Noche", SliderZona0.value);
    }

    public void SliderZona1_drag()
    {
        RangeColors.ModificarZona("Dia", SliderZona1.value);
    }

    public void Refresh_Click()
    {
        ColorRangePicker.Refresh(true);
    }

    public void SliderZona2_drag()
    {
        RangeColors.ModificarZona("Noche1", SliderZona2.value);
    }
}
