/*
 * A Unity form that edits the dissolve settings of the active path of the first asset in Assets.
 * ToForm copies the stored values into the toggles, dropdown, sliders and colour picker. ToPath
 * writes them back and calls Refresh on that asset. The Cargando and FromToPath flags stop the two
 * directions from triggering each other. While the form is shown, accepting or changing values in
 * the interpolation panel also writes back through ToPath, and the intensity slider follows the
 * live A_Intensity interpolation between Init and Disabled.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIWidgets;
using UnityEngine.SceneManagement;
using GPUInstancer;

public class PropiedadesDisolverController : PropiedadesFormularioController
{
    public PanelInterpolarFloatController PanelIterpolarController;
    public Toggle ActivarDisolvers;
    public Dropdown TipoDisolver;
    public SliderPTW intensity;
    public Toggle A_IntensityBoton;
    public SliderPTW DissolveEdgeWidth;
    public GPUInstancer.ColorPicker EdgeColor;

    public override void Awake()
    {
        base.Awake();
        // Subscribed once in Awake after the base setup, so colour edits made at any time are
        // written back through ToPath.
        EdgeColor.CambiandoColor += EdgeColor_CambiandoColor;
        
    }

    private void EdgeColor_CambiandoColor()
    {
        ToPath();
    }
    public override void Show()
    {
        base.Show();
        // These subscriptions are paired with the removals in OnDisable, so each Show needs a
        // matching disable; two Show calls without one would run ToPath twice per event.
        PanelIterpolarController.Aceptar += PanelIterpolarController_Aceptar;
        PanelIterpolarController.ModificadosValores += PanelIterpolarController_ModificadosValores;
    }
    public override void OnDisable()
    {
        PanelIterpolarController.Aceptar -= PanelIterpolarController_Aceptar;
        PanelIterpolarController.ModificadosValores -= PanelIterpolarController_ModificadosValores;
        base.OnDisable();
    }
    private void PanelIterpolarController_ModificadosValores(FloatInterpolerPTW FloatInterpolerPTW, string ValoraInterpolarName)
    {
        // Only the name "A_Intensity" copies the panel's target value into the slider; a null or
        // any other name skips that step and still writes the form back.
        if (ValoraInterpolarName != null)
        {
            if (ValoraInterpolarName == "A_Intensity")
            {
                intensity.value = FloatInterpolerPTW.To;
            }
        }

        ToPath();
    }

    private void PanelIterpolarController_Aceptar()
    {
        ToPath();
    }

    public void A_IntensityBoton_Click()
    {
        // The panel always edits the interpolator of the first asset, even when several assets are
        // loaded.
        DisolversPropiedad subkeyActiva = DameSubkeyActiva(Assets[0]);
        PanelIterpolarController.Show(subkeyActiva.A_Intensity, "A_Intensity");
    }
    /// <summary>
    /// Returns the Disolvers subkey of the asset's active path; both branches do the same lookup
    /// and cast.
    /// </summary>
    public DisolversPropiedad DameSubkeyActiva(AssetBase Asset)
    {
        DisolversPropiedad CL;
        if (helperPTW.EditandoMeshMaker)
        {
            CL = (DisolversPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Disolvers);
            return CL;
        }
        CL = (DisolversPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Disolvers);
        return CL;
    }


    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        // Removed again in Disabled; without that, each later Init would add another handler to
        // the shared controller.
        helperPTW.MaterialesyShadersController.ControllerDisolver.A_Intensity.Interpolado += A_Intensity_Interpolado1;
        ToForm();
    }

    private void A_Intensity_Interpolado1(float valor)
    {
        // Mirrors each interpolated value onto the slider's SliderAsincrono instead of its value,
        // so the live animation is not stored in the property.
        intensity.SliderAsincrono.value = valor;
    }

    public override void Disabled()
    {
        base.Disabled();
        helperPTW.MaterialesyShadersController.ControllerDisolver.A_Intensity.Interpolado -= A_Intensity_Interpolado1;
        
    }

    public override void ToForm()
    {
        try
        {
            // Skipped while ToPath is running, so a refresh caused by the write-back does not
            // overwrite the controls being read.
            if (!FromToPath)
                if (Assets != null)
                {
                    // While this is true, any ToPath call, such as one from the colour picker,
                    // returns at once instead of writing half-loaded values.
                    Cargando = true;
                    DisolversPropiedad CL = DameSubkeyActiva(Assets[0]);
                    ActivarDisolvers.isOn = CL.ActivarDisolvers;
                    TipoDisolver.value = (int)CL.TipoDisolver;
                    intensity.value = CL.intensity;
                    A_IntensityBoton.isOn = CL.A_Intensity.enabled;
                    EdgeColor.Color = CL.ColorEdge;
                    DissolveEdgeWidth.value = CL.DissolveEdgeWidth;

                    Cargando = false;
                }
        }

        catch (Exception Error)
        {
            Cargando = false;
            Debug.LogError("Error en ToForm: " + Error.StackTrace);
        }
    }

    public override void ToPath()
    {
        if (Cargando)
            return;

        base.ToPath();
        try
        {
            Cargando = true;
            FromToPath = true;

            int Total = Assets.Length;
            DisolversPropiedad CL = DameSubkeyActiva(Assets[0]);
            CL.ActivarDisolvers = ActivarDisolvers.isOn;
            CL.TipoDisolver = (DisolveShaderType)TipoDisolver.value;
            CL.intensity = intensity.value;
            // The slider feeds both the static intensity and the A_Intensity target, so an
            // interpolation ends at the current slider value.
            CL.A_Intensity.To = intensity.value;
            CL.A_Intensity.enabled = A_IntensityBoton.isOn;
            CL.ColorEdge = EdgeColor.Color;
            CL.DissolveEdgeWidth = DissolveEdgeWidth.value;

            Assets[0].Refresh();
            Cargando = false;

        }
        catch (Exception Error)
        {
            Debug.LogError("Error en ToPath: " + Error.StackTrace);
        }
        FromToPath = false;
    }
}
