/*
 * Property form for lights that edits every selected light at once. ToForm reads the first asset's
 * LucesPTWController and its Light into the widgets. It then compares each other selected light
 * and puts a widget into its null state wherever values differ. ToPath writes the widgets into the
 * active Luz subkey of every asset, passing each subkey's current value to DameValor, and applies
 * it. Intensity and range also have interpolators (A_Intensity, A_Range): toggles switch them on,
 * the interpolation panel edits them, and their Interpolado events drive the asynchronous sliders.
 * AsociarEventos manages those event subscriptions on the first asset's controller (LC). Cargando
 * and FromToPath keep loads and writes from triggering each other.
 */
using static EnviromentPTW;
using System;
using TMPro;
using GPUInstancer;
using UnityEngine.UI;
using UnityEngine ;




public class LucesPTWFormularioController: PropiedadesFormularioController
{
    public PanelInterpolarFloatController PanelIterpolarController;
    public UnityEngine.UI.Toggle A_IntensityBoton;
     public UnityEngine.UI.Toggle A_RangeBoton;
    public AuraPTW_EditController AuraEditController;
    public PanelLensFlareController PanelLensFlareController;

    public TogglePTW Enabled;
    public TMP_Dropdown type;
    public ColorPicker color;
    public SliderPTW intensity;
    public SliderPTW range;
    public SliderPTW spotAngle;
    public TMP_Dropdown shadows;
    public UnityEngine.UI.Toggle Sombrassiemprevisibles;
    public UnityEngine.UI.Toggle VerPuntodeLuz;
    public SliderPTW shadowStrength;
    public TMP_Dropdown renderMode;


    /// <summary>
    /// Controller of the first selected asset. ToForm reads from it and AsociarEventos subscribes
    /// to its interpolators. It is set back to null on delete and disable so the next ToForm
    /// subscribes again.
    /// </summary>
    LucesPTWController LC;


    public override void Awake()
    {
        base.Awake();
        // The interpolation panel comes from shared external references, and inactive children are
        // searched too.
        PanelIterpolarController = HelperCache.ReferenciasExternas.PanelInterPolarFlotProperty.GetComponentInChildren<PanelInterpolarFloatController>(true);
        color.CambiandoColor += Color_CambiandoColor;
        PanelLensFlareController.Modificado += PanelLensFlareController_Modificado;
        AuraEditController.Modificado += AuraEditController_Modificado;
        Enabled.ValorCambiado += Enabled_ValorCambiado;
        PanelIterpolarController.Aceptar += PanelIterpolarController_Aceptar;
        // Confirming the panel and changing its values both end in ToPath.
        PanelIterpolarController.ModificadosValores += PanelIterpolarController_ModificadosValores;

    }
     private void PanelIterpolarController_ModificadosValores(FloatInterpolerPTW FloatInterpolerPTW, string ValoraInterpolarName)
    {
        // The name must match the strings passed to Show in A_IntensityBoton_Click and
        // A_Range_Click. Any other name changes no slider but still runs ToPath.
        switch (ValoraInterpolarName)
        {
            case "A_Intensity":
            // The slider takes the interpolator's target value. For example, To = 3 sets intensity
            // to 3 before ToPath writes it to every light.
            intensity.value = FloatInterpolerPTW.To;
                break;
            case "A_Range":
            range.value = FloatInterpolerPTW.To;
                break;
            default: break;
         }
         ToPath();
    }

    void PanelIterpolarController_Aceptar()
    {
        ToPath();
    }
    public void A_IntensityBoton_Click()
    {
        // Only the first asset's interpolator goes to the panel, and an empty Assets array throws
        // IndexOutOfRangeException here.
        LuzSubkeyPTW SK = DameSubkeyActiva(Assets[0]);
        PanelIterpolarController.Show(SK.A_Intensity,"A_Intensity");
    }
    public void A_Range_Click()
    {
        LuzSubkeyPTW SK = DameSubkeyActiva(Assets[0]);
        PanelIterpolarController.Show(SK.A_Range,"A_Range");
    }
    void Enabled_ValorCambiado(TogglePTWValor valor,bool IsOn)
    {
        ToPath();
    }
    void AuraEditController_Modificado()
    {
        ToPath();
    }
    void PanelLensFlareController_Modificado()
    {
        ToPath();
    }
    void Color_CambiandoColor()
    {
        ToPath();
    }
   
    void Space_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType)
    {
        ToPath();
    }
 
    void X_ValorCambiado(TogglePTWValor valor,bool IsOn)
    {
        ToPath();
    }




    public override void Start()
    {
        base.Start();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        if(Iniciado == false )
        {
            Awake();
        }
        base.Init(Assets, TipoPropiedad);
        this.Assets = Assets;
        AsociarEventos(true);

        int C = Assets.Length;
        helperPTW.CintaMain_MeshEditor.ActiveGizmoHide();

        ToForm();
    }
    void A_Range_Interpolado(float valor)
    {
        // Interpolated values go to the slider's asynchronous part, which A_ToPath switches on to
        // match the interpolator's enabled flag.
        range.SliderAsincrono.value = valor;
    }
    void A_Intensity_Interpolado(float valor)
    {
        intensity.SliderAsincrono.value = valor;
    }
    void OnEnable()
    {
    }

    public void AsociarEventos(bool asociar)
    {
        try
        {
            // Handlers on the previous controller are removed first, so repeated calls do not
            // subscribe twice and an old light does not keep driving the sliders.
            if (LC != null)
            {
                if (LC.A_Intensity != null)
                    LC.A_Intensity.Interpolado -= A_Intensity_Interpolado;
                if (LC.A_Range != null)
                    LC.A_Range.Interpolado -= A_Range_Interpolado;

            }
            if (asociar)
            {
                // LC is replaced with the first asset's controller. If it has no
                // LucesPTWController, the next line throws and the catch logs it.
                LC = Assets[0].GameObject.GetComponent<LucesPTWController>();
                LC.A_Intensity.Interpolado += A_Intensity_Interpolado;
                LC.A_Range.Interpolado += A_Range_Interpolado;

            }
        }
        catch (Exception e)
        {

            DebugPTW.LogError( "Error en AsociarEventos LucesPTWFormularioController: " + e.StackTrace);
        }
    }
    void Asset_BeforeDeleteEvent()
    {
        AsociarEventos(false);
        LC = null;
        Hide();
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void Disabled()
    {
        // After unsubscribing, LC is cleared so the next ToForm calls AsociarEventos(true) and
        // subscribes to the current selection.
        AsociarEventos(false);
        LC = null;
        
        base.Disabled();
        if(PanelIterpolarController != null )
        {
            PanelIterpolarController.Hide();
        }
    }

    public override void ToPath()
    {
        if (Cargando)
            return;
        base.ToPath();
        try
        {

            FromToPath = true;
            int C = Assets.Length;

            // Every selected asset receives the widget values, not only the first one.
            for (Int32 i = 0; i < C; i++)
            {

                LuzSubkeyPTW CL = DameSubkeyActiva(Assets[i]);
                CL.enabled = Enabled.DameValor(CL.enabled);
                CL.type = (LightType)type.DameValor((int)CL.type);
                // Colour and the two plain toggles are assigned directly without DameValor, so
                // every selected light receives the same values.
                CL.color = color.Color;
                CL.intensity = intensity.DameValor( CL.intensity);
                CL.shadows = (LightShadows)shadows.DameValor((Int32)CL.shadows);
                CL.shadowStrength = shadowStrength.DameValor( CL.shadowStrength);
                CL.renderMode = (LightRenderMode)renderMode.DameValor((Int32)CL.renderMode);
                CL.range = range.DameValor( CL.range);
                CL.spotAngle = spotAngle.DameValor( CL.spotAngle);
                CL.SombrasSiempreVisibles = Sombrassiemprevisibles.isOn;
                CL.VerPuntodeLuz = VerPuntodeLuz.isOn;

                PanelLensFlareController.ToData( CL.Proflare );
                // The aura editor receives the light type just written, so it sees the new type.
                AuraEditController.ToData(CL.AuraPTW,CL.type  );
                A_ToPath(CL);
                // AplicarTo runs after the interpolator settings are written, so the light is
                // applied with them.
                CL.AplicarTo();
                spotAngle.gameObject.SetActive(CL.type == LightType.Spot); // por si acaso si es otra la luzel spot angel no se mostrara


            }
        }
        catch (Exception E)
        {
            UnityEngine.Debug.LogError("Error en ToPath: " + E.StackTrace);
        }
        FromToPath = false;
    }

    public void A_ToPath(LuzSubkeyPTW CL)
    {

            // The toggles decide whether the interpolators run, and the slider values become their
            // targets. For example, toggle on with intensity 2 gives A_Intensity.enabled = true
            // and To = 2, and the intensity slider's asynchronous part is switched on.
            CL.A_Intensity.enabled = A_IntensityBoton.isOn;
            CL.A_Intensity.To = intensity.value;
            intensity.EnabledSliderAsincrono = CL.A_Intensity.enabled;

            CL.A_Range.enabled = A_RangeBoton.isOn;
            CL.A_Range.To = range.value;
            range.EnabledSliderAsincrono = CL.A_Range.enabled;
        
    }
    public void A_ToForm()
    {
        // LC must be set before this runs, and ToForm makes sure of that.
        intensity.EnabledSliderAsincrono = LC.A_Intensity.enabled;
        A_IntensityBoton.isOn = LC.A_Intensity.enabled;

        range.EnabledSliderAsincrono = LC.A_Range.enabled;
        A_RangeBoton.isOn = LC.A_Range.enabled;

    }


    public LuzSubkeyPTW  DameSubkeyActiva(AssetBase Asset)
    {
        // The cast to LuzSubkeyPTW throws InvalidCastException if the active subkey is of another
        // type.
        if (helperPTW.EditandoMeshMaker)
            return (LuzSubkeyPTW)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Luz);
        else
            return (LuzSubkeyPTW)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Luz);
            
    }

    public override void ToForm()
    {
        try
        {
            if (FromToPath == false)
            {
                if(Assets == null)
                {
                    return;
                }
                // LC is null after a delete or disable. Subscribing again also points LC at the
                // current first asset.
                if(LC == null)
                {
                    AsociarEventos(true);
                }

                Cargando = true;

                

                // The panel is hidden so it stops editing an interpolator from an earlier load.
                PanelIterpolarController.Hide();
                A_IntensityBoton.isOn = LC.A_Intensity.enabled;
                Light L = LC.Light;
                Enabled.SetValor(L.enabled);
                color.Color = L.color;
                type.value = (int)L.type;
                intensity.value = L.intensity;
                shadowStrength.value = L.shadowStrength;
                shadows.value = (Int32)L.shadows;
                renderMode.value = (Int32)L.renderMode;
                range.value = L.range;
                spotAngle.value = L.spotAngle;
                spotAngle.gameObject.SetActive(L.type == LightType.Spot); // por si acaso si es otra la luzel spot angel no se mostrara

                PanelLensFlareController.ToForm( LC.Proflare );
                AuraEditController.ToForm( LC.Aura);
                Sombrassiemprevisibles.isOn = LC.SombrasSiempreVisibles;
                VerPuntodeLuz.isOn = LC.VerPuntodeLuz;
                A_ToForm();


                int C = Assets.Length;

                // The loop starts at 1 because asset 0 supplies the reference values in L. If two
                // lights have intensity 1 and 2, for example, the intensity slider is set to null.
                // Only these eight properties are compared, so colour and the toggles show the
                // first light's values.
                for (Int32 i = 1; i < C; i++)
                {
                    // Each extra asset must carry a LucesPTWController, otherwise this throws and
                    // the catch below resets Cargando.
                    Light LZ = Assets[i].GameObject.GetComponent<LucesPTWController>().Light;
                    if (L.enabled != LZ.enabled)
                    {
                        Enabled.Value = TogglePTWValor.Nulo;
                    }

                    if (L.type != LZ.type)
                    {
                        type.SetNull();
                    }

                    if (L.intensity != LZ.intensity)
                    {
                        intensity.SetNull();
                    }

                    if (L.shadowStrength != LZ.shadowStrength)
                    {
                        shadowStrength.SetNull();
                    }

                    if (L.shadows != LZ.shadows)
                    {
                        shadows.SetNull();
                    }

                    if (L.renderMode != LZ.renderMode)
                    {
                        renderMode.SetNull();
                    }

                    if (L.range != LZ.range)
                    {
                        range.SetNull();
                    }

                    if (L.spotAngle != LZ.spotAngle)
                    {
                        spotAngle.SetNull();
                    }
                }
                // Loading ends only after the comparison loop, so null states set there are not
                // written back by ToPath.
                Cargando = false;
            }
        }
        catch (Exception E)
        {
            Cargando = false;
            UnityEngine.Debug.LogError("Error en ToForm: " + E.StackTrace);
        }
    }

   
}
