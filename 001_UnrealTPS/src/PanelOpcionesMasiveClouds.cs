/*
 * Slider panel for a CieloMassiveCloudsController's data. Init stores the controller and fills the
 * sliders through ToForm. ToPath writes the slider values back into the data and calls Refresh so
 * the clouds show them. Init has to run before ToForm or ToPath, since Clouds is only set there.
 */
using UIWidgets;
using UnityEngine;

public class PanelOpcionesMasiveClouds : MonoBehaviour
{
    CieloMassiveCloudsController Clouds;
    public SliderPTW densityAdjustment;
    public SliderPTW Velocidad;
    public SliderPTW Phase;
    public SliderPTW S_densityAdjustment;
    public SliderPTW CottonClouds;
    public SliderPTW atmosphere;
    public SliderPTW CloudsShadows;
    public SliderPTW SunShaft;
    public SliderPTW GodRay;
    public RangeSlider FromToHeight;
    public void Init(CieloMassiveCloudsController Clouds)
    {
        this.Clouds = Clouds;
        ToForm();
    }

    public void ToForm()
    {
        densityAdjustment.value = Clouds.CieloMassiveCloudsData.densityAdjustment;
        // Only the x component of the velocity is shown and edited. ToPath leaves y and z as they
        // are.
        Velocidad.value = Clouds.CieloMassiveCloudsData.Velocidad.x;
        Phase.value = Clouds.CieloMassiveCloudsData.Phase;
        S_densityAdjustment.value = Clouds.CieloMassiveCloudsData.S_densityAdjustment;
        CottonClouds.value = Clouds.CieloMassiveCloudsData.CottonClouds;
        atmosphere.value = Clouds.CieloMassiveCloudsData.atmosphere;
        CloudsShadows.value = Clouds.CieloMassiveCloudsData.CloudsShadows;
        SunShaft.value = Clouds.CieloMassiveCloudsData.SunShaft;
        GodRay.value = Clouds.CieloMassiveCloudsData.GodRay;
        // The heights are cast to int, so 950.7 shows as 950, and the fraction is lost after a
        // ToForm followed by a ToPath.
        FromToHeight.ValueMin= (int) Clouds.CieloMassiveCloudsData.FromHeight;
        FromToHeight.ValueMax = (int)Clouds.CieloMassiveCloudsData.ToHeight;
    }

    public void ToPath(float MoonSizeSlider)
    {
        Clouds.CieloMassiveCloudsData.densityAdjustment =  densityAdjustment.value;
        // Assigning x directly works because Velocidad is a field, not a property, reached through
        // a class reference.
        Clouds.CieloMassiveCloudsData.Velocidad.x = Velocidad.value;
        Clouds.CieloMassiveCloudsData.Phase = Phase.value;
        Clouds.CieloMassiveCloudsData.S_densityAdjustment = S_densityAdjustment.value;
        Clouds.CieloMassiveCloudsData.CottonClouds = CottonClouds.value;
        Clouds.CieloMassiveCloudsData.atmosphere = atmosphere.value;
        Clouds.CieloMassiveCloudsData.CloudsShadows = CloudsShadows.value;
        Clouds.CieloMassiveCloudsData.SunShaft = SunShaft.value;
        Clouds.CieloMassiveCloudsData.GodRay = GodRay.value;
        Clouds.CieloMassiveCloudsData.FromHeight = FromToHeight.ValueMin;
        Clouds.CieloMassiveCloudsData.ToHeight = FromToHeight.ValueMax;
        // Transparency, moon colour and moon intensity have no control here. Refresh applies their
        // current data values unchanged.
        Clouds.Refresh(MoonSizeSlider);
    }
}
