/*
 * Binds a property panel of sliders, toggles and color pickers to the post-processing settings of
 * the selected assets: vignetting with aberration, bloom, screen-space reflections, ambient
 * occlusion, color grading, auto exposure, motion blur and antialiasing. Init fills the panel from
 * the first asset through ToForm, then subscribes the toggle and color events. Each of those
 * events calls ToPath, which writes every widget back into each selected asset's active FXyLuces
 * entry and applies it to both of that asset's cameras. The shared Cargando flag makes ToForm and
 * ToPath return at once when called while either is running. Each group's TaparTodo object is
 * shown whenever that group's effect is off.
 */
using GPUInstancer;
using UnityEngine;
using UnityEngine.UI;

public class FiltrosyLucesPropiedadesController : PropiedadesFormularioController
{
    /// <summary>
    /// AC_Intensidad is stored as Vignetting.Aberracion, so the aberration amount travels with the
    /// vignetting block and shares its enable toggle and overlay.
    /// </summary>
    public SliderPTW AC_Intensidad;
    public SliderPTW Vignetting;
    public SliderPTW Smoothness;
    public SliderPTW Roundness;
    public ColorPicker Vignette_Color;
    public TogglePTW VignettingEnable;
    /// <summary>
    /// Each effect group below has the same shape: an enable toggle, value widgets, and a TaparTodo
    /// object that ToPath and ToForm activate when the group's Enabled value converts to false.
    /// </summary>
    public GameObject AberracionTaparTodo;

    public TogglePTW BloomEnable;
    public SliderPTW Bloom_Intensidad;
    public SliderPTW Bloom_Suavizado;
    public SliderPTW Bloom_SoftKnee;
    public SliderPTW Bloom_Diffusion;
    public SliderPTW Bloom_Ration;
    public ColorPicker Bloom_Color;
    public SliderPTW Bloom_DirtyTexture;
    public SliderPTW Bloom_DirtyIntensity;
    public GameObject BloomTaparTodo;

    public TogglePTW SSREnable;
    /// <summary>
    /// WaterReflection is a plain Unity Toggle read through isOn. AsociarEventos does not subscribe
    /// to it, so flipping it alone does not call ToPath from this class.
    /// </summary>
    public UnityEngine.UI.Toggle WaterReflection;
    public SliderPTW SSR_MaxDistance;
    public SliderPTW SSR_DistanceFade;
    public SliderPTW SSR_Vignette;
    public GameObject SSRTaparTodo;

    public TogglePTW AmbientEnable;
    public SliderPTW Ambient_Intensity;
    public SliderPTW Ambient_Radius;
    public ColorPicker Ambient_Color;
    public GameObject AmbientTaparTodo;

    public TogglePTW ColorGEnable;
    public SliderPTW ColorG_Temperatura;
    public SliderPTW ColorG_Tint;
    public ColorPicker ColorG_Color;
    public SliderPTW ColorG_Hue;
    public SliderPTW ColorG_Saturation;
    public SliderPTW ColorG_Brillo;
    public SliderPTW ColorG_Contrast;
    public GameObject ColorGTaparTodo;

    public TogglePTW AutoExposureEnable;
    public SliderPTW AutoExposure_Compensation;
    public SliderPTW AutoExposure_Up;
    public SliderPTW AutoExposure_Down;
    public GameObject AutoExposure_TaparTodo;

    public TogglePTW MotionBlurEnabled;
    public SliderPTW MotionBlur_ShooterAngle;
    public SliderPTW MotionBlur_MotionCount;
    public GameObject MotionBlur_TaparTodo;

    public TogglePTW AntialiasEnabled;
    public SliderPTW StationaryBlendind;
    public SliderPTW MotionBlending;
    public GameObject Antialias_TaparTodo;



    public override void Awake()
    {
        base.Awake();
    }
    /// <summary>
    /// Copies the panel into every selected asset. base.ToPath runs first, inside the guard. Then,
    /// for each asset, the FXyLuces subkey of its active path is overwritten group by group, its
    /// overlays are updated, and the result is applied to both cameras. helperPTW.Refresh runs once
    /// after the loop.
    /// </summary>
    public override void ToPath()
    {
        // If a widget raises one of the subscribed events while this method or ToForm is running,
        // the nested ToPath call returns here without doing anything.
        if (Cargando) return;
        Cargando = true;
        try
        {
            base.ToPath();
            for (int i = 0, max = Assets.Length; i < max; i++)
            {
                // The cast throws if the active subkey is not an FXyLuces. That exception, like
                // any other thrown in the loop, skips the remaining assets and helperPTW.Refresh
                // and is discarded by the empty catch.
                FXyLuces AssetFXs = (FXyLuces)Assets[i].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.FXyLuces);
                var Vignetting = AssetFXs.FXPTW.Vignetting;
                Vignetting.Enabled = VignettingEnable.isOnPTW;
                Vignetting.Aberracion = AC_Intensidad.value;
                Vignetting.Vignetting = this.Vignetting.value;
                Vignetting.Smoothness = this.Smoothness.value;
                Vignetting.Roundness = this.Roundness.value;
                Vignetting.Vignette_Color = Vignette_Color.Color;
                // The overlay follows the stored Enabled value rather than the toggle, so overlay
                // and stored setting agree after every write.
                AberracionTaparTodo.SetActive(!Vignetting.Enabled.ToBool());

                var Bloom = AssetFXs.FXPTW.Bloom;
                Bloom.Enabled = BloomEnable.isOnPTW;
                Bloom.intensity = Bloom_Intensidad.value;
                Bloom.threshold = Bloom_Suavizado.value;
                Bloom.softKnee = Bloom_SoftKnee.value;
                Bloom.diffusion = Bloom_Diffusion.value;
                Bloom.anamorphicRatio = Bloom_Ration.value;
                Bloom.color = Bloom_Color.Color;
                // Converting the slider value to int truncates, so a slider at 2.9 stores 2. The
                // motion blur values below are truncated the same way.
                Bloom.DirtyTexture = (int)Bloom_DirtyTexture.value;
                Bloom.dirtIntensity = Bloom_DirtyIntensity.value;
                BloomTaparTodo.SetActive(!Bloom.Enabled.ToBool());

                var SSR = AssetFXs.FXPTW.SSRPTW;
                SSR.Enabled = SSREnable.isOnPTW;
	            SSR.MaxDistance = SSR_MaxDistance.value;
                SSR.DistanceFade = SSR_DistanceFade.value;
                // Vignette is taken from the SSR vignette slider.
                SSR.Vignette = SSR_Vignette.value;
                SSR.WaterReflection = WaterReflection.isOn;
                SSRTaparTodo.SetActive(!SSR.Enabled.ToBool());

                var AmbientOclusionPTW = AssetFXs.FXPTW.AmbientOclusionPTW;
                AmbientOclusionPTW.Enabled = AmbientEnable.isOnPTW;
                AmbientOclusionPTW.Intensity= Ambient_Intensity.value;
                AmbientOclusionPTW.radius = Ambient_Radius.value;
                AmbientOclusionPTW.Color = Ambient_Color.Color;
                AmbientTaparTodo.SetActive(!AmbientOclusionPTW.Enabled.ToBool());

                var ColorGrading = AssetFXs.FXPTW.ColorGrading;
                ColorGrading.Enabled = ColorGEnable.isOnPTW;
                ColorGrading.Temperatura = ColorG_Temperatura.value;
                ColorGrading.Tint = ColorG_Tint.value;
                ColorGrading.Color = ColorG_Color.Color;
                ColorGrading.Hue = ColorG_Hue.value;
                ColorGrading.Saturation = ColorG_Saturation.value;
                ColorGrading.Brillo = ColorG_Brillo.value;
                ColorGrading.Contraste = ColorG_Contrast.value;
                ColorGTaparTodo.SetActive(!ColorGrading.Enabled.ToBool());

                var AutoExposurePTW = AssetFXs.FXPTW.AutoExposurePTW;
                AutoExposurePTW.Enabled = AutoExposureEnable.isOnPTW;
                AutoExposurePTW.Compensation = AutoExposure_Compensation.value;
                AutoExposurePTW.UP = AutoExposure_Up.value;
                AutoExposurePTW.Down = AutoExposure_Down.value;
                AutoExposure_TaparTodo.SetActive(!AutoExposurePTW.Enabled.ToBool());

                var MotionBlurPTW = AssetFXs.FXPTW.MotionBlurPTW;
                MotionBlurPTW.Enabled = MotionBlurEnabled.isOnPTW;
                MotionBlurPTW.ShooterAngle = (int)MotionBlur_ShooterAngle.value;
                MotionBlurPTW.MotionCount = (int)MotionBlur_MotionCount.value;
                MotionBlur_TaparTodo.SetActive(!MotionBlurPTW.Enabled.ToBool());

                var AntialiasPTW = AssetFXs.FXPTW.AntiAlias;
                AntialiasPTW.Enabled = AntialiasEnabled.isOnPTW;
                AntialiasPTW.StationaryBlendind = StationaryBlendind.value;
                AntialiasPTW.MotionBlending = MotionBlending.value;
                Antialias_TaparTodo.SetActive(!AntialiasPTW.Enabled.ToBool());


                // Each entry is cast to Asset, and the same settings are applied to the main and
                // the secondary camera with one ToCamera call each.
                AssetFXs.ToCamera(((Asset)Assets[i]).Camara);
                AssetFXs.ToCamera(((Asset)Assets[i]).CamaraSecundaria);
            }
            helperPTW.Refresh();
        }
        catch (System.Exception)
        {
        }
      
        // The reset sits outside the try, so Cargando is cleared even after a discarded exception.
        // Without it, every later ToPath and ToForm call would return immediately.
        Cargando = false;
    }

    /// <summary>
    /// Shows the first selected asset only. A fresh FXyLuces is filled by FromAsset from Assets[0],
    /// so with several assets selected the panel reflects that one asset, and the next ToPath
    /// writes those values to all of them. An empty Assets array throws at the index before any
    /// widget is set, so the panel keeps its old values.
    /// </summary>
    public override void ToForm()
    {
        if (Cargando) return;
        Cargando = true;
        try
        {
            FXyLuces AssetFXs = new FXyLuces();
            AssetFXs.FromAsset(Assets[0]);
            //_____________ pintar data en el form
            var Vignetting = AssetFXs.FXPTW.Vignetting;
            VignettingEnable.Value= Vignetting.Enabled;
            AC_Intensidad.value = Vignetting.Aberracion;
            this.Vignetting.value = Vignetting.Vignetting;
            this.Smoothness.value = Vignetting.Smoothness;
            this.Roundness.value = Vignetting.Roundness;
            Vignette_Color.Color = Vignetting.Vignette_Color;
            AberracionTaparTodo.SetActive(!Vignetting.Enabled.ToBool());

            var Bloom = AssetFXs.FXPTW.Bloom;
            BloomEnable.Value = Bloom.Enabled;
            Bloom_Intensidad.value = Bloom.intensity;
            Bloom_Suavizado.value = Bloom.threshold;
            Bloom_SoftKnee.value = Bloom.softKnee;
            Bloom_Diffusion.value = Bloom.diffusion;
            Bloom_Ration.value = Bloom.anamorphicRatio;
            Bloom_Color.Color = Bloom.color;
            // The stored int index is written back into the float slider with the same value.
            Bloom_DirtyTexture.value = Bloom.DirtyTexture;
            Bloom_DirtyIntensity.value = Bloom.dirtIntensity;
            BloomTaparTodo.SetActive(!Bloom.Enabled.ToBool());

            var SSR = AssetFXs.FXPTW.SSRPTW;
            SSREnable.Value = SSR.Enabled;
            SSR_MaxDistance.value = SSR.MaxDistance;
            SSR_DistanceFade.value = SSR.DistanceFade;
            // The vignette slider shows Vignette.
            SSR_Vignette.value = SSR.Vignette;
            WaterReflection.isOn= SSR.WaterReflection;
            SSRTaparTodo.SetActive(!SSR.Enabled.ToBool());

            var AmbientOclusionPTW = AssetFXs.FXPTW.AmbientOclusionPTW;
            AmbientEnable.Value = AmbientOclusionPTW.Enabled;
            Ambient_Intensity.value = AmbientOclusionPTW.Intensity;
            Ambient_Radius.value = AmbientOclusionPTW.radius;
            Ambient_Color.Color = AmbientOclusionPTW.Color;
            AmbientTaparTodo.SetActive(!AmbientOclusionPTW.Enabled.ToBool());

            var ColorGrading = AssetFXs.FXPTW.ColorGrading;
            ColorGEnable.Value = ColorGrading.Enabled;
            ColorG_Temperatura.value = ColorGrading.Temperatura;
            ColorG_Tint.value = ColorGrading.Tint;
            ColorG_Color.Color = ColorGrading.Color;
            ColorG_Hue.value = ColorGrading.Hue;
            ColorG_Saturation.value = ColorGrading.Saturation;
            ColorG_Brillo.value = ColorGrading.Brillo;
            ColorG_Contrast.value = ColorGrading.Contraste;
            ColorGTaparTodo.SetActive(!ColorGrading.Enabled.ToBool());

            var AutoExposurePTW = AssetFXs.FXPTW.AutoExposurePTW;
            AutoExposureEnable.Value = AutoExposurePTW.Enabled;
            AutoExposure_Compensation.value = AutoExposurePTW.Compensation;
            AutoExposure_Up.value = AutoExposurePTW.UP;
            AutoExposure_Down.value = AutoExposurePTW.Down;
            AutoExposure_TaparTodo.SetActive(!AutoExposurePTW.Enabled.ToBool());

            var MotionBlurPTW = AssetFXs.FXPTW.MotionBlurPTW;
            MotionBlurEnabled.Value = MotionBlurPTW.Enabled;
            MotionBlur_ShooterAngle.value = MotionBlurPTW.ShooterAngle;
            MotionBlur_MotionCount.value = MotionBlurPTW.MotionCount;
            AutoExposure_Down.value = AutoExposurePTW.Down;
            MotionBlur_TaparTodo.SetActive(!MotionBlurPTW.Enabled.ToBool());

            var AntialiasPTW = AssetFXs.FXPTW.AntiAlias;
            AntialiasEnabled.Value = AntialiasPTW.Enabled;
            StationaryBlendind.value = AntialiasPTW.StationaryBlendind;
            MotionBlending.value = AntialiasPTW.MotionBlending;
            Antialias_TaparTodo.SetActive(!AntialiasPTW.Enabled.ToBool());
        }
        catch (System.Exception)
        {
        }
     
        Cargando = false;
    }

    public override void Start()
    {
        base.Start();
    }
    
    /// <summary>
    /// The panel is filled before AsociarEventos(true), so loading values through ToForm does not
    /// reach the handlers and trigger ToPath.
    /// </summary>
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        ToForm();
        AsociarEventos(true);        
    }
    private void OnEnable()
    {

    }
    /// <summary>
    /// Passing true adds the handlers and false removes the same ones. += does not check for an
    /// existing subscription, so two calls with true and no false in between make each event call
    /// ToPath twice. An exception, such as one from an unassigned widget, is discarded, and the
    /// subscriptions made before it stay in place.
    /// </summary>
    public void AsociarEventos(bool value)
    {
        try
        {
            if (value)
            {
                VignettingEnable.ValorCambiado += ToggleEnable_ValorCambiado;
                Vignette_Color.CambiandoColor += Color_CambiandoColor;
                Bloom_Color.CambiandoColor += Color_CambiandoColor;
                BloomEnable.ValorCambiado += ToggleEnable_ValorCambiado;
                SSREnable.ValorCambiado += ToggleEnable_ValorCambiado;
                AmbientEnable.ValorCambiado += ToggleEnable_ValorCambiado;
                Ambient_Color.CambiandoColor += Color_CambiandoColor;
                ColorGEnable.ValorCambiado += ToggleEnable_ValorCambiado;
                ColorG_Color.CambiandoColor += Color_CambiandoColor;
                AutoExposureEnable.ValorCambiado += ToggleEnable_ValorCambiado;
                MotionBlurEnabled.ValorCambiado += ToggleEnable_ValorCambiado;
                // The antialias toggle has its own handler, but it too only calls ToPath.
                AntialiasEnabled.ValorCambiado += AntialiasEnabled_ValorCambiado;
            }
            else
            {
                VignettingEnable.ValorCambiado -= ToggleEnable_ValorCambiado;
                Vignette_Color.CambiandoColor -= Color_CambiandoColor;
                Bloom_Color.CambiandoColor -= Color_CambiandoColor;
                BloomEnable.ValorCambiado -= ToggleEnable_ValorCambiado;
                SSREnable.ValorCambiado -= ToggleEnable_ValorCambiado;
                AmbientEnable.ValorCambiado -= ToggleEnable_ValorCambiado;
                Ambient_Color.CambiandoColor -= Color_CambiandoColor;
                ColorGEnable.ValorCambiado -= ToggleEnable_ValorCambiado;
                ColorG_Color.CambiandoColor -= Color_CambiandoColor;
                AutoExposureEnable.ValorCambiado -= ToggleEnable_ValorCambiado;
                MotionBlurEnabled.ValorCambiado -= ToggleEnable_ValorCambiado;
                AntialiasEnabled.ValorCambiado -= AntialiasEnabled_ValorCambiado;
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Every handler ignores its arguments and rewrites the whole panel into the assets through
    /// ToPath.
    /// </summary>
    private void AntialiasEnabled_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }

    private void Color_CambiandoColor()
    {
        ToPath();
    }

    private void ToggleEnable_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }

    /// <summary>
    /// Unsubscribes before hiding, so the panel's widgets stop writing into the assets.
    /// </summary>
    private void Asset_BeforeDeleteEvent()
    {
        AsociarEventos(false);
        Hide();
    }

    public override void Hide()
    {
        base.Hide();
       
    }
    /// <summary>
    /// Detaches the events before the base disables the form, undoing the subscription made in
    /// Init.
    /// </summary>
    public override void Disabled()
    {
        AsociarEventos(false);
        base.Disabled();
    }
    private void Asset_MovidoEvent(Vector3 NewLocalPosition)
    {
        
    }

    private void Asset_MoviendoEvent(Vector3 NewLocalPosition)
    {
     
    }

    /// <summary>
    /// Merges the positions of all selected assets axis by axis. An axis keeps the first asset's
    /// value only if every asset matches it within 0.0001 by PracticamenteIgual; otherwise it
    /// becomes floatExtensions.nullvalue. For (1, 2, 3) and (1, 5, 3) the result is (1, nullvalue,
    /// 3). A null Assets gives (-1, -1, -1), while a non-null but empty array throws at Assets[0].
    /// </summary>
    public Vector3 PosicionestoVector3Nulo()
    {
        if (Assets != null)
        {
            Vector3 posicion = Assets[0].GetPositionOrLocalPosition();
            Vector3 _position = posicion;
            for (int i = 0, max = Assets.Length; i < max; i++)
            {
                Vector3 position = Assets[i].GetPositionOrLocalPosition();
                if (!posicion.x.PracticamenteIgual(position.x, 0.0001f))
                {
                    _position.x = floatExtensions.nullvalue;
                }
                if (!posicion.y.PracticamenteIgual(position.y, 0.0001f))
                {
                    _position.y = floatExtensions.nullvalue;
                }
                if (!posicion.z.PracticamenteIgual(position.z, 0.0001f))
                {
                    _position.z = floatExtensions.nullvalue;
                }
            }
            return _position;
        }
        else
        {
            return Vector3.one * -1f;
        }
    }


    /// <summary>
    /// Forwards to the base only while Assets is non-null, so post-render work is skipped until
    /// assets are set.
    /// </summary>
    public override void OnPostRenderPTW()
    {
        if (Assets != null)
        {
            base.OnPostRenderPTW();      
        }
    }

}
