/*
 * Editor panel for the sea's water settings, held in an AguaVolumetricaPropiedades object. Init
 * stores that object and calls ToForm, which fills the toggle, sliders and color pickers from it
 * with Cargando set. ToWater reads the widgets back into the object and the global sea level,
 * raises ToData and then calls ToMaterial to apply the result. ToWater returns early while
 * Cargando is set, and ToForm, ToWater and CopyTo all use the object that Init supplied.
 */
using UIWidgets;

using UnityEngine;
using UnityEngine.UI;
public class SeaControllerPTW : MonoBehaviour {
  

    /// <summary>
    /// Reads and writes the level on EnviromentPTW.Aguas directly and holds no value of its own.
    /// </summary>
    public float NivelMar
    {
        get
        {
            return EnviromentPTW.Aguas.NivelMar;
        }
        set
        {
            EnviromentPTW.Aguas.NivelMar = value;
        }
    }
    public Toggle VisibleSea;

    public GPUInstancer.ColorPicker Specular;
    public GPUInstancer.ColorPicker UnderWaterReflectionTint;
    public GPUInstancer.ColorPicker FogColor;
    public GPUInstancer.ColorPicker TransluceryColor;
    public GPUInstancer.ColorPicker FoamColor;

    /// <summary>
    /// Sea level slider; ToForm sets its lower bound from MultiplicadorSize.
    /// </summary>
    public SliderPTW WaterLevel;

    public SliderPTW _Glossiness;
    public SliderPTW _FresnelPower;
    public SliderPTW _ReflectionStrength;
    public SliderPTW _AbsorptionStrength;
    public SliderPTW _AbsorptionHeight;
    public SliderPTW _AbsorptionMaxHeight;
    public SliderPTW _AbsorptionDepth;
    public SliderPTW _AbsorptionColorStrength;
    public SliderPTW _FogAbsorptionCancellation;
    public SliderPTW _Density;
    public SliderPTW _ScatteringPower;
    public SliderPTW _TranslucencyIntensity;
    public SliderPTW _FoamTranslucencyIntensity;

    public SliderPTW _BumpScale;
    public SliderPTW _BumpTiling;
    public SliderPTW _BumpSpeed;
    public SliderPTW _BumpRotation;

    public SliderPTW _FoamTiling;
    public SliderPTW _FoamScale;
    public SliderPTW _FoamNormalScale;
    public SliderPTW _FoamSoftIntersectionFactor;

    /// <summary>
    /// The x and w components of _GAmplitude each have their own slider.
    /// </summary>
    public SliderPTW _GAmplitude;
    public SliderPTW _GAmplitudew;
    public SliderPTW _GGlobalFrequency;
    public SliderPTW _GSteepness;
    public SliderPTW _GRotation;
    public SliderPTW _GGlobalSpeed;
    public SliderPTW _FoamCaps;

    /// <summary>
    /// Resets the sea through EnviromentPTW; the widgets are not reloaded here.
    /// </summary>
    public void ResetWater_Click()
    {
        EnviromentPTW.ResetMarWater();
    }

    /// <summary>
    /// Reloads the form when an accordion item is toggled; the item itself is not used.
    /// </summary>
    public void AcordeonToggleItem(AccordionItem Item)
    {
        ToForm();
    }

    public delegate void ToFormDelegado(AguaVolumetricaPropiedades AguaVolumetricaPropiedades);

    /// <summary>
    /// ToWater raises ToData after copying the widgets in and before ToMaterial. ToForm raises
    /// ToForm1 at its end, while Cargando is still set.
    /// </summary>
    public event ToFormDelegado ToData;
    public event ToFormDelegado ToForm1;
    /// <summary>
    /// Assigned only in Init.
    /// </summary>
    AguaVolumetricaPropiedades AguaPropiedades;

    /// <summary>
    /// True while ToForm fills the widgets, so their change callbacks into ToWater return at once.
    /// </summary>
    bool Cargando;
    /// <summary>
    /// Copies the current properties into the caller's object through CopyFrom; the reference
    /// itself is not replaced.
    /// </summary>
    public void CopyTo(ref AguaVolumetricaPropiedades AguaVolumetricaPropiedades)
    {
        AguaVolumetricaPropiedades.CopyFrom(AguaPropiedades);
    }
    public void ToForm()
    {
        Cargando = true;
        VisibleSea.isOn = AguaPropiedades.Visible;
        Specular.Color = AguaPropiedades.Specular;
        UnderWaterReflectionTint.Color = AguaPropiedades.UnderWaterReflectionTint;
        FogColor.Color = AguaPropiedades.FogColor;
        TransluceryColor.Color = AguaPropiedades._TranslucencyColor;
        FoamColor.Color =AguaPropiedades.FoamColor;

        //nivel
        WaterLevel.minValue = -255 * EnviromentPTW.MultiplicadorSize;
        // The minimum set just above is -255 times MultiplicadorSize, so a multiplier of 2 gives
        // -510. It is assigned before the level, so the new range is already in place when the
        // value is set.
        WaterLevel.value = EnviromentPTW.Aguas.NivelMar;



        _Glossiness.value = AguaPropiedades._Glossiness;
        _FresnelPower.value = AguaPropiedades._FresnelPower;
        _ReflectionStrength.value = AguaPropiedades._ReflectionStrength;
        _AbsorptionStrength.value = AguaPropiedades._AbsorptionStrength;
        _AbsorptionHeight.value = AguaPropiedades._AbsorptionHeight;
        _AbsorptionMaxHeight.value = AguaPropiedades._AbsorptionMaxHeight;
        _AbsorptionDepth.value = AguaPropiedades._AbsorptionDepth;
        _AbsorptionColorStrength.value = AguaPropiedades._AbsorptionColorStrength;
        _Density.value = AguaPropiedades._Density;
        _FogAbsorptionCancellation.value = AguaPropiedades._FogAbsorptionCancellation;
        _ScatteringPower.value = AguaPropiedades._ScatteringPower;
        _TranslucencyIntensity.value = AguaPropiedades._TranslucencyIntensity;
        _FoamTranslucencyIntensity.value = AguaPropiedades._FoamTranslucencyIntensity;
        // Scale and tiling show x, which ToWater writes back keeping the other components;
        // speed and rotation show w, where ToWater stores them.
        _BumpScale.value = AguaPropiedades._BumpScale.x;
        _BumpTiling.value = AguaPropiedades._BumpTiling.x;
        _BumpSpeed.value = AguaPropiedades._BumpSpeed.w;
        _BumpRotation.value = AguaPropiedades._BumpRotation.w;
        _FoamTiling.value = AguaPropiedades._FoamTiling;
        _FoamScale.value = AguaPropiedades._FoamScale;
        _FoamNormalScale.value = AguaPropiedades._FoamNormalScale;
        _FoamSoftIntersectionFactor.value = AguaPropiedades._FoamSoftIntersectionFactor;
        _GAmplitude.value = AguaPropiedades._GAmplitude.x;
        _GAmplitudew.value = AguaPropiedades._GAmplitude.w;
        _GGlobalFrequency.value = AguaPropiedades._GGlobalFrequency;
        _GSteepness.value = AguaPropiedades._GSteepness.x;
        _GRotation.value = AguaPropiedades._GGlobalRotation;
        _GGlobalSpeed.value = AguaPropiedades._GGlobalSpeed;
        _FoamCaps.value = AguaPropiedades._FoamCaps;
        // Subscribers can load further widgets from the same properties while Cargando still
        // blocks ToWater.
        if (ToForm1 != null) { ToForm1(AguaPropiedades); }
        Cargando = false;
    }


    /// <summary>
    /// Keeps the bump rotation and the global wave rotation equal. Changing either slider copies
    /// its value to the other and applies it, so 45 ends up in both _BumpRotation.w and
    /// _GGlobalRotation.
    /// </summary>
    public void RotationBump_Change()
    {
        _GRotation.value = _BumpRotation.value;
        ToWater();
    }
    public void _GRotation_Change()
    {

        _BumpRotation.value = _GRotation.value;
        ToWater();
    }
    /// <summary>
    /// Color pickers report through callbacks, so each is wired here to ToWater.
    /// </summary>
    private void Awake()
    {
        Specular.SetOnValueChangeCallback(ToWater);
        UnderWaterReflectionTint.SetOnValueChangeCallback(ToWater);
        FogColor.SetOnValueChangeCallback(ToWater);
        TransluceryColor.SetOnValueChangeCallback(ToWater);
        FoamColor.SetOnValueChangeCallback(ToWater);
    }
    public void ToWater()
    {
        if (Cargando) { return; }
        // The sea level goes to the environment, not to the properties object.
        EnviromentPTW.Aguas.NivelMar = WaterLevel.value;
        AguaPropiedades.Visible = VisibleSea.isOn;
        AguaPropiedades.Specular =Specular.Color;
        AguaPropiedades.UnderWaterReflectionTint = UnderWaterReflectionTint.Color;
        AguaPropiedades.FogColor = FogColor.Color;
        AguaPropiedades._TranslucencyColor = TransluceryColor.Color;
        AguaPropiedades.FoamColor = FoamColor.Color;
        AguaPropiedades._Glossiness = _Glossiness.value;
        AguaPropiedades._FresnelPower = _FresnelPower.value;
        AguaPropiedades._ReflectionStrength = _ReflectionStrength.value;
        AguaPropiedades._AbsorptionStrength = _AbsorptionStrength.value;
        AguaPropiedades._AbsorptionHeight = _AbsorptionHeight.value;
        AguaPropiedades._AbsorptionMaxHeight = _AbsorptionMaxHeight.value;
        AguaPropiedades._AbsorptionDepth = _AbsorptionDepth.value;
        AguaPropiedades._AbsorptionColorStrength = _AbsorptionColorStrength.value;
        AguaPropiedades._Density = _Density.value;
        AguaPropiedades._FogAbsorptionCancellation = _FogAbsorptionCancellation.value;
        AguaPropiedades._ScatteringPower = _ScatteringPower.value;
        AguaPropiedades._TranslucencyIntensity = _TranslucencyIntensity.value;
        AguaPropiedades._FoamTranslucencyIntensity = _FoamTranslucencyIntensity.value;
        // Only x of scale and tiling changes; the other components keep their values.
        AguaPropiedades._BumpScale.x = _BumpScale.value;
        AguaPropiedades._BumpTiling.x = _BumpTiling.value;
        // Speed goes into w with xyz set to 1, and ToForm reads w back into the slider.
        AguaPropiedades._BumpSpeed = new Vector4 (1,1,1, _BumpSpeed.value );
        // Rotation is written into w, which ToForm reads back into the slider.
        AguaPropiedades._BumpRotation = new Vector4(0f,0f,0f,_BumpRotation.value);
        AguaPropiedades._GGlobalSpeed = _GGlobalSpeed.value;
        AguaPropiedades._FoamTiling = _FoamTiling.value;
        AguaPropiedades._FoamScale = _FoamScale.value;
        AguaPropiedades._FoamNormalScale = _FoamNormalScale.value;
        AguaPropiedades._FoamSoftIntersectionFactor = _FoamSoftIntersectionFactor.value;
        // x and w of the amplitude come from two sliders, and y and z are kept.
        AguaPropiedades._GAmplitude.x = _GAmplitude.value;
        AguaPropiedades._GAmplitude.w = _GAmplitudew.value;
        AguaPropiedades._GGlobalFrequency = _GGlobalFrequency.value;
        AguaPropiedades._GSteepness.x = _GSteepness.value;
        AguaPropiedades._GGlobalRotation = _GRotation.value;
        AguaPropiedades._FoamCaps = _FoamCaps.value;
        // Subscribers run before ToMaterial, so any edits they make to the properties are applied
        // as well.
        if (ToData != null) { ToData(AguaPropiedades); }
        AguaPropiedades.ToMaterial();
    }

    /// <summary>
    /// Activates the panel, stores the properties object and loads the widgets from it.
    /// </summary>
    public void Init(AguaVolumetricaPropiedades AguaVolumetricaPropiedades)
    {
        gameObject.SetActive(true);
        AguaPropiedades = AguaVolumetricaPropiedades;
        ToForm();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
