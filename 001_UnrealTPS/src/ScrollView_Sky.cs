/*
 * Editor panel that mirrors the sky, cloud, fog, moon, wind and volumetric-light settings of
 * EnviromentPTW.Cielo in UI widgets. ToForm copies the environment's current values into the
 * widgets with the Cargando flag raised, so that ToCielo1 ignores the widget writes made while
 * loading. Change handlers wired in Awake for color pickers, range pickers, aura panels and the
 * lens-flare panel all call ToCielo, which only raises ToCieloEvent. ToCielo1 does the actual copy
 * from widgets to the environment and finishes with Cielo.Update and a lens-flare refresh. Two
 * range pickers share one cursor position that stands for the hour of day, and Init loads the form
 * before showing the panel.
 */
using System;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;



public class ScrollView_Sky : MonoBehaviour
{
    /// <summary>
    /// Lens-flare editor: ToForm loads it from SunMoon.ProFlare, and ToCielo1 writes it into
    /// SunMoon.LensFlareProPTW.
    /// </summary>
    public PanelLensFlareController PanelLensFlare;
    /// <summary>
    /// TaparMoonFase is activated exactly when this toggle is on, both in ToCielo1 and in ToForm.
    /// </summary>
    public Toggle MoonAutomaticFase;
    public GameObject TaparMoonFase;

    /// <summary>
    /// Sets the brightness of MoonColor from the intensity slider by going through HSV. Hue and
    /// saturation are kept, and V is replaced by the slider value truncated to an integer, so 73.6
    /// becomes 73. ToForm reads V back into the slider the same way.
    /// </summary>
    public void MoonIntensity_Slide()
    {
        ColorHSV c = new ColorHSV(MoonColor.Color);

        c.V = (int)MoonIntensity.value;
        MoonColor.Color = c;
    }
    /// <summary>
    /// Ambient and global-light range pickers. Their cursors are kept at the same position, and
    /// that position is the time of day in ToCielo1. Awake replaces ColorAmbiente with the shared
    /// reference from HelperCache.
    /// </summary>
    public ColorRangePicker ColorAmbiente;
    public ColorRangePicker GlobalLightColor;

    /// <summary>
    /// Returns the Funcion curve's value at the given time, as AnimationCurve.Evaluate defines it.
    /// </summary>
    public float FuncionValor(float value)
    {
        return Funcion.Evaluate(value);
    }

    /// <summary>
    /// Toggles ColorAmbiente between its normal place and an expanded view inside
    /// PanelPadreExpandido, and reports the new state to the raiser of ExpandirClick through
    /// Expandido. The picker's own Maximizado flag picks the direction. When expanding, the picker
    /// is registered with the container, with the label "Minimizar", before it is moved there; when
    /// collapsing, it is removed before it is minimized.
    /// </summary>
    void ColorAmbiente_ExpandirClick(out bool Expandido)
    {
        if (!ColorAmbiente.Maximizado)
        {
            PanelPadreExpandido.SetHijo(ColorAmbiente.gameObject, "Minimizar");
            ColorAmbiente.ExpandirA(PanelPadreExpandido.transform);
            Expandido = true;
        }
        else
        {
            PanelPadreExpandido.DelHijo(ColorAmbiente.gameObject);
            ColorAmbiente.Minimizar();
            Expandido = false;

        }

    }

    /// <summary>
    /// Container that hosts the expanded picker. Awake takes it from HelperCache, and OnDisable
    /// removes the picker from it.
    /// </summary>
    public PadreContenedorController PanelPadreExpandido;
   

    /// <summary>
    /// Handles cursor drags from both range pickers, since Awake wires both to this method. Moving
    /// either cursor sets both to the same percentage. The tooltip is SunMoon.HoraString, read
    /// after ToCielo has raised its event.
    /// </summary>
    void ColorAmbiente_CursorDrag(float porcentaje, out string ToolTipText)
    {
        //Actualiza las lista
        ColorAmbiente.Cursor.value = (ColorAmbiente.Cursor.value != porcentaje) ? porcentaje : ColorAmbiente.Cursor.value;
        GlobalLightColor.Cursor.value = (GlobalLightColor.Cursor.value != porcentaje) ? porcentaje : GlobalLightColor.Cursor.value;
        ToCielo();
        ToolTipText = EnviromentPTW.Cielo.SunMoon.HoraString;
    }

    /// <summary>
    /// Any edit to the ambient color range is forwarded as a sky refresh; the name of the changed
    /// value is not used.
    /// </summary>
    private void ColorAmbiente_ValoresModificados(string Quesehamodificado)
    {
        ToCielo();
    }
   
    
    /// <summary>
    /// Cloud sliders that ToCielo1 maps into CieloMassiveCloudsDataPTW and ToForm reads back.
    /// </summary>
    public SliderPTW CottonClouds;
    public SliderPTW Transparency;
    public SliderPTW _DensityClouds;
    public SliderPTW FromHeight;
    public SliderPTW ToHeight;
    public SliderPTW DensidadNubesAltas;

    public AnimationCurve Funcion;
    /// <summary>
    /// Aura editors for the sun and the moon. Their Modificado handlers write the panel into
    /// SunAuraPTW or MoonAuraPTW before refreshing.
    /// </summary>
    public AuraPTW_EditController PanelAuraSun;
    public AuraPTW_EditController PanelAuraMoon;

    public SliderPTW Velocity;
    public SliderPTW Rotacion;
    public SliderPTW StarsDensity;

    public Toggle FogEnabled;
    public GameObject PanelFog;

    public GPUInstancer.ColorPicker FogColor;
    public SliderPTW FogTo;
    public SliderPTW FogFrom;

    public SliderPTW FogDistance;
    public SliderPTW FogDensity;

    public SliderPTW noiseStrength;

    public SliderPTW noiseScale;

    /// <summary>
    /// ToCielo1 casts the selected index straight to VolumetricFogAndMist.LIGHTING_MODEL, so the
    /// options must follow the enum's order.
    /// </summary>
    public Dropdown Fog_lightingModel;

    public SliderPTW Fog_LigthIntensity;

    public Toggle NaturalSkyColor;

    public GPUInstancer.ColorPicker SkyTint;

    public GPUInstancer.ColorPicker GroundColor;

    public SliderPTW SunSize;

    public SliderPTW IntensityMultiplierOffset;

    public SliderPTW _SkySaturation;

    public SliderPTW AtmosphereThickness;

    public SliderPTW Exposure;

    public GPUInstancer.ColorPicker MoonColor;

    public SliderPTW MoonSize;

    public SliderPTW MoonPhase;

    public SliderPTW MoonIntensity;

    public GameObject PanelVolumetricligth;
    /// <summary>
    /// ToCielo1 casts the selected index to the Aura_Quality enum, so the options must follow that
    /// enum's order.
    /// </summary>
    public Dropdown Aura_Quality;

    public Toggle ApplyVolumetricligth;

    public SliderPTW GlobalIntensity;

    public SliderPTW Scattering;

    public SliderPTW AmbientLigth;

    public SliderPTW EffectIntensity;
    public Toggle UseGlobalLigth;
    public SliderPTW GlobalLigthStrength;

    /// <summary>
    /// Overlay that is active whenever UseGlobalLigth is off.
    /// </summary>
    public GameObject TaparGlobalLigth;

    public delegate void ToCieloDelegado();
    /// <summary>
    /// Raised by ToCielo. Every change handler in this class goes through this event instead of
    /// calling ToCielo1 directly.
    /// </summary>
    public event ToCieloDelegado ToCieloEvent;
    
  
    /// <summary>
    /// True while ToForm fills the widgets. ToForm returns at once if it is already set, and
    /// ToCielo1 returns while it is set and Cielo exists, so the loading writes do not echo back
    /// into the environment.
    /// </summary>
    bool Cargando = false;

    /// <summary>
    /// Does nothing when no subscriber is attached.
    /// </summary>
    public void ToCielo()
    {
        if (ToCieloEvent != null)
        {
            ToCieloEvent();
        }
        
    }


    /// <summary>
    /// Copies the widgets into EnviromentPTW.Cielo, Viento and, when present, Mar, then calls
    /// Cielo.Update and pushes the lens-flare data. It also shows or hides the fog panel, the
    /// volumetric-light panel and both overlays to match their toggles.
    /// </summary>
    public void ToCielo1()
    {
        if (Cargando && EnviromentPTW.Cielo != null) { return; }


       

        EnviromentPTW.Cielo.SunMoon.MoonAutomaticFase = MoonAutomaticFase.isOn; TaparMoonFase.SetActive(MoonAutomaticFase.isOn);
        ////======== NubesMasivas
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.SunShaft = 10 * SunSize.value;
        // SunShaft, set just above, is ten times SunSize, so 0.4 gives 4.
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.densityAdjustment = _DensityClouds.value;
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.CottonClouds = CottonClouds.value;
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.Transparency = Transparency.value;
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.FromHeight = FromHeight.value;
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.ToHeight = ToHeight.value;
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.S_densityAdjustment = DensidadNubesAltas.value;

        //Cielo
        EnviromentPTW.Cielo.SunSize = SunSize.value;
        EnviromentPTW.Cielo.NaturalSkyColor = NaturalSkyColor.isOn;
        EnviromentPTW.Cielo.SkyTint = SkyTint.Color;

        EnviromentPTW.Cielo.GroundColor = GroundColor.Color;

        //skyparams
        EnviromentPTW.Cielo.SunMoon.IntensityMultiplierOffset = IntensityMultiplierOffset.value;

        EnviromentPTW.Cielo._SkySaturation = _SkySaturation.value;
        EnviromentPTW.Cielo.AtmosphereThickness = AtmosphereThickness.value;

        EnviromentPTW.Cielo.Exposure = Exposure.value;


        //Niebla
        EnviromentPTW.Cielo.FogData.lightColor = new Color(FogColor.Color.r, FogColor.Color.g, FogColor.Color.b, Fog_LigthIntensity.value);
        // lightColor, set just above, takes RGB from FogColor and alpha from Fog_LigthIntensity.
        // ToForm reads that alpha back into the slider.
        EnviromentPTW.Cielo.FogData.Density = FogDensity.value;
        EnviromentPTW.Cielo.FogData.distance = FogDistance.value;
        EnviromentPTW.Cielo.FogData.To = FogTo.value;
        EnviromentPTW.Cielo.FogData.From = FogFrom.value;
        EnviromentPTW.Cielo.FogData.enabled = FogEnabled.isOn;
        EnviromentPTW.Cielo.FogData.noiseStrength = noiseStrength.value;
        EnviromentPTW.Cielo.FogData.noiseScale = noiseScale.value;
        EnviromentPTW.Cielo.FogData.lightingModel = (VolumetricFogAndMist.LIGHTING_MODEL)Fog_lightingModel.value;

        //Propiedades
        EnviromentPTW.Cielo._StarsDensity = StarsDensity.value;

        //viento
        EnviromentPTW.Viento.VelocidadViento = Velocity.value;
        // Cloud drift is the wind's DireccionYVelocidad times 100, read after the new wind speed
        // is stored. Rotacion is stored after this line.
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.Velocidad = EnviromentPTW.Viento.DireccionYVelocidad * 100;
        EnviromentPTW.Viento.Rotacion = Rotacion.value;

        //Mar
        if (EnviromentPTW.Mar != null)
        {
            // The sea is reinitialised and its wind refreshed. Any exception here is discarded, so
            // the rest of the sky is still applied.
            try
            {
                EnviromentPTW.Mar.AwakeInt();
                EnviromentPTW.Mar.AguaVolumetricaPropiedades.UpdateViento();
            }
            catch (Exception)
            {

            }
        }
        // The phase slider is truncated to a whole number, so 3.7 becomes phase 3.
        EnviromentPTW.Cielo.SunMoon.FaseLunar = (int)MoonPhase.value;

        // Size goes through MoonSizeFromSlider, and ToForm reads the raw slider value back from
        // _MoonSizeSlider.
        EnviromentPTW.Cielo.SunMoon.MoonSizeFromSlider(MoonSize.value);
        EnviromentPTW.Cielo.SunMoon.MoonColor = MoonColor.Color;


        // The clouds get the same moon color and the raw intensity slider value.
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.ColorMoon = MoonColor.Color;
        EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.MoonIntensitySlider = MoonIntensity.value;


        EnviromentPTW.Cielo.AuraCameraData.ApplyVolumetricligth = ApplyVolumetricligth.isOn;
        EnviromentPTW.Cielo.AuraCameraData.density = GlobalIntensity.value;
        EnviromentPTW.Cielo.AuraCameraData.Scattering = Scattering.value;
        EnviromentPTW.Cielo.AuraCameraData.AmbientLigth = AmbientLigth.value;
        EnviromentPTW.Cielo.AuraCameraData.EffectIntensity = EffectIntensity.value;
        EnviromentPTW.Cielo.AuraCameraData.UseGlobalLigth = UseGlobalLigth.isOn;
        // The global light color is the GlobalLightColor gradient sampled at the shared cursor; a
        // cursor at 0.25 samples a quarter of the way along the range.
        EnviromentPTW.Cielo.AuraCameraData.GlobalLigthColor = GlobalLightColor.RangeColors.Evaluate(ColorAmbiente.Cursor.value);
        EnviromentPTW.Cielo.AuraCameraData.GlobalLigthStrength = GlobalLigthStrength.value;


        EnviromentPTW.Cielo.AuraCameraData.Aura_Quality = (Aura_Quality)this.Aura_Quality.value;

        // The overlay shows when global light is off, and the volumetric panel shows when
        // volumetric light is on.
        TaparGlobalLigth.SetActive(!EnviromentPTW.Cielo.AuraCameraData.UseGlobalLigth);
       

        PanelVolumetricligth.SetActive(EnviromentPTW.Cielo.AuraCameraData.ApplyVolumetricligth);


        // The shared cursor, from 0 to 1, becomes the hour. 0.5 gives 11.995 and 1 gives 23.99, so
        // the hour stays below 24.
        EnviromentPTW.Cielo.Hora = ColorAmbiente.Cursor.value * 23.99f;
       


        // Update runs after every field above is set, so it sees the complete new state; the flare
        // is handled afterwards.
        EnviromentPTW.Cielo.Update();

        // Flare settings are written into LensFlareProPTW and then applied by UpdateProFlare.
        PanelLensFlare.ToData(EnviromentPTW.Cielo.SunMoon.LensFlareProPTW);
        EnviromentPTW.Cielo.SunMoon.UpdateProFlare();


        PanelFog.SetActive(FogEnabled.isOn);
    }

    /// <summary>
    /// Loads the widgets from the environment. Cargando is set for the whole load and cleared after
    /// the try block, also when an exception is caught and its stack trace logged.
    /// </summary>
    public void ToForm()
    {
        if (Cargando) { return; }
        try
        {
            Cargando = true;

            PanelAuraSun.ToForm(EnviromentPTW.Cielo.SunMoon.SunAuraLight);
            PanelAuraMoon.ToForm(EnviromentPTW.Cielo.SunMoon.MoonAuraLight);
            PanelLensFlare.ToForm(EnviromentPTW.Cielo.SunMoon.ProFlare);

            MoonAutomaticFase.isOn = EnviromentPTW.Cielo.SunMoon.MoonAutomaticFase; TaparMoonFase.SetActive(MoonAutomaticFase.isOn);

            ColorAmbiente.ZonasEditables = false;
            // A different gradient object is assigned to the picker; if the picker already holds
            // this one, Recargar refreshes it instead. ZonasEditables is switched off beforehand.
            if (ColorAmbiente.RangeColors != EnviromentPTW.Cielo.AmbienteRangoColores)
            {
                ColorAmbiente.RangeColors = EnviromentPTW.Cielo.AmbienteRangoColores;
            }
            else
            {
                ColorAmbiente.Recargar();
            }
            // Both cursors start at HoraenPorcentaje, so they agree as ColorAmbiente_CursorDrag
            // keeps them.
            ColorAmbiente.Cursor.value = EnviromentPTW.Cielo.HoraenPorcentaje;

            GlobalLightColor.ZonasEditables = false;
            if (GlobalLightColor.RangeColors != EnviromentPTW.Cielo.GlobalLightColor)
            {
                GlobalLightColor.RangeColors = EnviromentPTW.Cielo.GlobalLightColor;
            }
            else
            {
                GlobalLightColor.Recargar();
            }
            GlobalLightColor.Cursor.value = EnviromentPTW.Cielo.HoraenPorcentaje;

         


            _DensityClouds.value = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.densityAdjustment;

            CottonClouds.value = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.CottonClouds;
            Transparency.value = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.Transparency;
            FromHeight.value = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.FromHeight;
            ToHeight.value = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.ToHeight;
            DensidadNubesAltas.value = EnviromentPTW.Cielo.CieloMassiveCloudsDataPTW.S_densityAdjustment;



            // Intensity is read back from the brightness of the environment's moon color.
            ColorHSV m = new ColorHSV(EnviromentPTW.Cielo.SunMoon.MoonColor);
            MoonIntensity.value = m.V;

            NaturalSkyColor.isOn = EnviromentPTW.Cielo.NaturalSkyColor;
            SkyTint.Color = EnviromentPTW.Cielo.SkyTint;

            GroundColor.Color = EnviromentPTW.Cielo.GroundColor;

            SunSize.value = EnviromentPTW.Cielo.SunSize;

            IntensityMultiplierOffset.value = EnviromentPTW.Cielo.SunMoon.IntensityMultiplierOffset;
            _SkySaturation.value = EnviromentPTW.Cielo._SkySaturation;
            AtmosphereThickness.value = EnviromentPTW.Cielo.AtmosphereThickness;

            Exposure.value = EnviromentPTW.Cielo.Exposure;

            PanelAuraSun.ToForm(EnviromentPTW.Cielo.SunMoon.SunAuraLight);
            PanelAuraMoon.ToForm(EnviromentPTW.Cielo.SunMoon.MoonAuraLight);

            FogColor.Color = EnviromentPTW.Cielo.FogData.lightColor;
            FogDensity.value = EnviromentPTW.Cielo.FogData.Density;
            FogEnabled.isOn = EnviromentPTW.Cielo.FogData.enabled;
            FogDistance.value = EnviromentPTW.Cielo.FogData.distance;
            FogTo.value = EnviromentPTW.Cielo.FogData.To;
            FogFrom.value = EnviromentPTW.Cielo.FogData.From;
            noiseStrength.value = EnviromentPTW.Cielo.FogData.noiseStrength;
            noiseScale.value = EnviromentPTW.Cielo.FogData.noiseScale;
            Fog_lightingModel.value = (int)EnviromentPTW.Cielo.FogData.lightingModel;
            // Fog intensity comes from the alpha of lightColor, where ToCielo1 stores it.
            Fog_LigthIntensity.value = EnviromentPTW.Cielo.FogData.lightColor.a;

            StarsDensity.value = EnviromentPTW.Cielo._StarsDensity;

            Velocity.value = EnviromentPTW.Viento.VelocidadViento;
            Rotacion.value = EnviromentPTW.Viento.Rotacion;



            PanelFog.SetActive(FogEnabled.isOn);

            MoonPhase.value = EnviromentPTW.Cielo.SunMoon.FaseLunar;

      

            MoonSize.value = EnviromentPTW.Cielo.SunMoon._MoonSizeSlider;

            MoonColor.Color = EnviromentPTW.Cielo.SunMoon.MoonColor;



            this.ApplyVolumetricligth.isOn = EnviromentPTW.Cielo.AuraCameraData.ApplyVolumetricligth;
            this.Aura_Quality.value = (int)EnviromentPTW.Cielo.AuraCameraData.Aura_Quality;
            this.GlobalIntensity.value = EnviromentPTW.Cielo.AuraCameraData.density;
            this.Scattering.value = EnviromentPTW.Cielo.AuraCameraData.Scattering;
            this.AmbientLigth.value = EnviromentPTW.Cielo.AuraCameraData.AmbientLigth;
            this.EffectIntensity.value = EnviromentPTW.Cielo.AuraCameraData.EffectIntensity;
            this.UseGlobalLigth.isOn = EnviromentPTW.Cielo.AuraCameraData.UseGlobalLigth;
            this.GlobalLigthStrength.value = EnviromentPTW.Cielo.AuraCameraData.GlobalLigthStrength;

            TaparGlobalLigth.SetActive(!EnviromentPTW.Cielo.AuraCameraData.UseGlobalLigth);
            PanelVolumetricligth.SetActive(EnviromentPTW.Cielo.AuraCameraData.ApplyVolumetricligth);
            
        }
        catch (Exception ex)
        {
            DebugPTW.LogError("Error en ScrollView_Sky.ToForm(): " + ex.StackTrace);
        }
        Cargando = false;
    }

    /// <summary>
    /// Replaces the ColorAmbiente and PanelPadreExpandido references with those held by
    /// HelperCache.ReferenciasExternas before any handler is attached, so the subscriptions below
    /// go to the shared picker. All change sources lead to ToCielo, and the CursorDrag events of
    /// both pickers share one handler.
    /// </summary>
    private void Awake()
    {
        ColorAmbiente = HelperCache.ReferenciasExternas.ColorAmbiente;

            PanelPadreExpandido = HelperCache.ReferenciasExternas.PanelPadreExpandido;

        PanelAuraSun.Modificado += PanelAuraSun_Modificado;
        PanelAuraMoon.Modificado += PanelAuraMoon_Modificado;
        PanelLensFlare.Modificado += PanelLensFlare_Modificado;

        FogColor.SetOnValueChangeCallback(ToCielo);

        SkyTint.SetOnValueChangeCallback(ToCielo);
        GroundColor.SetOnValueChangeCallback(ToCielo);
        MoonColor.SetOnValueChangeCallback(ToCielo);
        ColorAmbiente.ValoresModificados += ColorAmbiente_ValoresModificados;
        ColorAmbiente.CursorDrag += ColorAmbiente_CursorDrag;
        ColorAmbiente.ExpandirClick += ColorAmbiente_ExpandirClick;
        GlobalLightColor.ValoresModificados += GlobalLigthColor_ValoresModificados;
        GlobalLightColor.CursorDrag += ColorAmbiente_CursorDrag;

    }

    private void PanelLensFlare_Modificado()
    {
        ToCielo();
    }

    private void GlobalLigthColor_ValoresModificados(string QueseHamodificado)
    {
        ToCielo();
    }

    /// <summary>
    /// Writes the panel into the moon's aura as a directional light before the refresh, so the
    /// refresh uses the edited aura.
    /// </summary>
    private void PanelAuraMoon_Modificado()
    {
        PanelAuraMoon.ToData(EnviromentPTW.Cielo.SunMoon.MoonAuraPTW, LightType.Directional);
        ToCielo();
    }

    /// <summary>
    /// Same order as for the moon: the sun aura is written first, then the refresh is raised.
    /// </summary>
    private void PanelAuraSun_Modificado()
    {
        PanelAuraSun.ToData(EnviromentPTW.Cielo.SunMoon.SunAuraPTW, LightType.Directional);

        ToCielo();
    }

    /// <summary>
    /// Detaches the three handlers that Awake added to ColorAmbiente, the shared instance taken
    /// from HelperCache.
    /// </summary>
    private void OnDestroy()
    {
        ColorAmbiente.ValoresModificados -= ColorAmbiente_ValoresModificados;
        ColorAmbiente.CursorDrag -= ColorAmbiente_CursorDrag;
        ColorAmbiente.ExpandirClick -= ColorAmbiente_ExpandirClick;
    }

   

    /// <summary>
    /// Takes the picker out of the expanded container when this panel is disabled.
    /// </summary>
    private void OnDisable()
    {
        PanelPadreExpandido.DelHijo(ColorAmbiente.gameObject);
    }
    /// <summary>
    /// Loads the form before the panel is activated.
    /// </summary>
    public void Init()
    {
        this.ToForm();
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
