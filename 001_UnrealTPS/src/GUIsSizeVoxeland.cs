/*
 * Binds the brush size and cutting-plane UI to a BrushPTW. PanelSizeActivar picks which size panel
 * to show from the brush form. toBrush copies the slider values and the parsed plane heights into
 * the brush. Four handlers keep the height sliders and text fields in step, with the maximum never
 * below the minimum.
 */
using UnityEngine;
using UnityEngine.UI;
using Voxeland5;
using Convert = System.Convert;

[System.Serializable]
public class GUIsSizeVoxeland
{
    #region Fields--------------------------------------------------------------

    public SliderPTW Size;
    public GameObject PanelSize;
    public GameObject PanelVolumeSize;
    public Toggle RegularSize;
    public SliderPTW ExtentVectorPTW_X;
    public SliderPTW ExtentVectorPTW_Y;
    public SliderPTW ExtentVectorPTW_Z;
    public Toggle Verplanos;
    public Slider AlturaMaxSlider;
    public Slider AlturaMinSlider;
    public InputField AlturaMaxima;
    public InputField AlturaMinima;
    /// <summary>
    /// Minimum height in x and maximum in y, as clamped and ordered by ComprobarAlturas.
    /// </summary>
    Vector2 PlanosAlturas;
    /// <summary>
    /// Set while ComprobarAlturas runs and rewrites the height fields; toBrush returns at once
    /// while it is set.
    /// </summary>
    bool Cargando;
    public GameObject PlanosdeCorte;
    public GameObject PlanodeCorteMaximo;
    public GameObject PlanodeCorteMinimo;

    #endregion Fields

    #region Functions-----------------------------------------------------------
    internal void PanelSizeActivar(BrushPTW brush)
    {
        switch (brush.form)
        {
            case BrushPTW.Form.single:
                {
                    PanelSize.gameObject.SetActive(false);
                    PanelVolumeSize.gameObject.SetActive(false);
                    break;
                }
            case BrushPTW.Form.blob:
                {
                    PanelSize.gameObject.SetActive(true);
                    PanelVolumeSize.gameObject.SetActive(false);
                    break;
                }
            case BrushPTW.Form.volume:
                {
                    PanelSize.gameObject.SetActive(false);
                    PanelVolumeSize.gameObject.SetActive(true);
                    // Regular size copies X into Y and Z and locks both of those sliders.
                    if (RegularSize.isOn)
                    {
                        ExtentVectorPTW_Y.value = ExtentVectorPTW_X.value;
                        ExtentVectorPTW_Z.value = ExtentVectorPTW_X.value;
                        ExtentVectorPTW_Y.interactable = false;
                        ExtentVectorPTW_Z.interactable = false;
                    }
                    else
                    {
                        ExtentVectorPTW_Y.interactable = true;
                        ExtentVectorPTW_Z.interactable = true;
                    }
                    break;
                }
            case BrushPTW.Form.stamp:
                {
                    PanelSize.gameObject.SetActive(true);
                    PanelVolumeSize.gameObject.SetActive(false);
                    break;
                }
        }
    }
    /// <summary>
    /// Set ll the variables to the brush
    /// </summary>
    /// <param name="brush"></param>
    public void toBrush(ref Voxeland5.BrushPTW brush)
    {
        if (Cargando) return;
        ComprobarAlturas();
        if (RegularSize.isOn)
        {
            ExtentVectorPTW_Y.value = ExtentVectorPTW_X.value;
            ExtentVectorPTW_Z.value = ExtentVectorPTW_X.value;
            ExtentVectorPTW_Y.interactable = false;
            ExtentVectorPTW_Z.interactable = false;

        }
        else
        {
            ExtentVectorPTW_Z.interactable = true;
        }
        // Extents are truncated to ints, so a slider at 4.8 gives 4.
        brush.ExtentVectorPTW = new Vector3((int)ExtentVectorPTW_X.value, (int)ExtentVectorPTW_Y.value, (int)ExtentVectorPTW_Z.value);
        brush.PlanosAlturas = PlanosAlturas;
        // Round volume brushes take their extent from X and clamp Y to at most X (X 6 with Y 9
        // makes Y 6). This clamp comes after ExtentVectorPTW was built, so the brush keeps Y 9
        // until the next call. Other forms use the Size slider.
        if (brush.form == BrushPTW.Form.volume && brush.round)
        {
            brush.extent = (int)ExtentVectorPTW_X.value;
            ExtentVectorPTW_Y.value = ExtentVectorPTW_Y.value > ExtentVectorPTW_X.value ? ExtentVectorPTW_X.value : ExtentVectorPTW_Y.value;
        }
        else
            brush.extent = (int)Size.value;
    }

    private void ComprobarAlturas()
    {
        Cargando = true;
        try
        {
            // Convert.ToInt32 throws on empty or non-numeric text. The Vector2 is then never
            // assigned, and the plane placement, clamping and swap below are all skipped.
            PlanosAlturas = new Vector2(Convert.ToInt32(AlturaMinima.text), Convert.ToInt32(AlturaMaxima.text));
            if (Verplanos.isOn)
            {
                PlanosdeCorte.SetActive(true);
                PlanodeCorteMaximo.transform.localPosition = new Vector3(PlanodeCorteMaximo.transform.localPosition.x, PlanosAlturas.y, PlanodeCorteMaximo.transform.localPosition.z);
                // The minimum plane sits 0.05 above its height.
                PlanodeCorteMinimo.transform.localPosition = new Vector3(PlanodeCorteMinimo.transform.localPosition.x, PlanosAlturas.x + 0.05f, PlanodeCorteMinimo.transform.localPosition.z);
            }
            else PlanosdeCorte.SetActive(false);

            // The minimum is floored at -255 times MultiplicadorSize: with a multiplier of 2, an
            // input of -600 becomes -510 and the field is rewritten.
            if (PlanosAlturas.x < -255 * EnviromentPTW.MultiplicadorSize)
            {
                PlanosAlturas.x = -255 * EnviromentPTW.MultiplicadorSize;
                AlturaMinima.text = PlanosAlturas.x.ToString();
            }
            // Reversed bounds are swapped, so min 40 and max 10 become 10 and 40, and both fields
            // are rewritten.
            if (PlanosAlturas.x > PlanosAlturas.y)
            {
                float temporal = PlanosAlturas.x;
                PlanosAlturas.x = PlanosAlturas.y;
                PlanosAlturas.y = temporal;

                AlturaMinima.text = PlanosAlturas.x.ToString();
                AlturaMaxima.text = PlanosAlturas.y.ToString();
            }
        }
        catch (System.Exception)
        {
        }
        // Reached after the catch as well, so a parse failure still clears the flag.
        Cargando = false;
    }

    internal void PlanosdeCorteSliderModificados_Event()
    {
        // If max is below min, the minimum slider drops to the maximum, so max 20 and min 30 both
        // end at 20. The _AlturaMaxima variant instead raises the maximum to 30.
        if (AlturaMaxSlider.value < AlturaMinSlider.value)
        {
            AlturaMinSlider.value = AlturaMaxSlider.value;
        }
        AlturaMaxima.text = AlturaMaxSlider.value.ToString();
        AlturaMinima.text = AlturaMinSlider.value.ToString();
    }

    internal void PlanosdeCorteSliderModificados_AlturaMaxima_Event()
    {
        if (AlturaMaxSlider.value < AlturaMinSlider.value)
        {
            AlturaMaxSlider.value = AlturaMinSlider.value;
        }
        AlturaMaxima.text = AlturaMaxSlider.value.ToString();
        AlturaMinima.text = AlturaMinSlider.value.ToString();
    }

    internal void PlanosdeCorteNumerosModificados_Event()
    {
        // Text fields compared as integers: if max is below min, the minimum text is copied into
        // the maximum, while the _AlturaMaxima variant copies the maximum into the minimum. Both
        // sliders then take the parsed values.
        if (AlturaMaxima.text.ToINT() < AlturaMinima.text.ToINT())
        {
            AlturaMaxima.text = AlturaMinima.text;
        }
        AlturaMaxSlider.value = AlturaMaxima.text.ToINT();
        AlturaMinSlider.value = AlturaMinima.text.ToINT();
    }

    internal void PlanosdeCorteNumerosModificados_AlturaMaxima_Event()
    {
        if (AlturaMaxima.text.ToINT() < AlturaMinima.text.ToINT())
        {
            AlturaMinima.text = AlturaMaxima.text;
        }
        AlturaMaxSlider.value = AlturaMaxima.text.ToINT();
        AlturaMinSlider.value = AlturaMinima.text.ToINT();

    }
    #endregion Functions
}
