/*
 * Form for environment properties. Most of its work is delegated to the weather panel, whose
 * sub-panels are fetched in Awake. Init makes sure Awake has run, stores the selected assets,
 * hides the mesh editor gizmo and loads the form through ToForm, which calls PanelWeather.ToForm.
 * The change handlers all end in ToPath. ToPath gets the first asset's active environment subkey
 * and raises ModificadasPropiedadesEnviroment. Cargando stops writes while the form is loading,
 * and FromToPath stops a reload while a write is in progress.
 */
using static EnviromentPTW;
using System;
using TMPro;
using GPUInstancer;
using UnityEngine.UI;
using UnityEngine;




public class EnviromentFormularioController: PropiedadesFormularioController
{
    
    TiempoYClimaController TiempoyClima;
    HorizonModifierController Horizonte;
    ScrollView_Sky ScrollView_Sky;
    public PanelOpcionesWeatherController PanelWeather;
    /// <summary>
    /// Set by the sea handlers, whose argument replaces it.
    /// </summary>
    public AguaVolumetricaPropiedades AguaVolumetricaPropiedades { get; private set; }

    public override void Awake()
    {
        base.Awake();

        // These fields depend on PanelWeather being assigned before Awake runs.
        TiempoyClima = PanelWeather.TiempoyClima;
        Horizonte = PanelWeather.HorizonModifier;
        ScrollView_Sky = PanelWeather.ScrollView_Sky ;

        AsociarEventos();
        

    }
    public void AsociarEventos()
    {
    }

    void Sea_ToForm1(AguaVolumetricaPropiedades AguaVolumetricaPropiedades)
    {
        this.AguaVolumetricaPropiedades = AguaVolumetricaPropiedades;
    }

    void Sea_ToData(AguaVolumetricaPropiedades AguaVolumetricaPropiedades)
    {
        this.AguaVolumetricaPropiedades = AguaVolumetricaPropiedades;
        ToPath();
    }


    void PanelIterpolarController_Aceptar()
    {
        ToPath();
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
        // Awake is run by hand when Iniciado is false, so the weather sub-panels exist before
        // base.Init and ToForm use them.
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
    void OnEnable()
    {
    }

    public void AsociarEventos(bool asociar)
    {
    }
    void Asset_BeforeDeleteEvent()
    {
        AsociarEventos(false);
        Hide();
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void Disabled()
    {
        AsociarEventos(false);
    }
    

    public override void ToPath()
    {
        // While ToForm is filling controls, Cargando is true. Returning here stops those control
        // changes from being written back as edits.
        if (Cargando)
            return;
        base.ToPath();
        try
        {

            // FromToPath is set during the write so that a ToForm raised meanwhile does nothing.
            // It is cleared after the try/catch, so an exception cannot leave it set.
            FromToPath = true;
            int C = Assets.Length;

            // An empty Assets array throws here, and the catch below logs it.
            EnviromentPTWPropiedad EP = DameSubkeyActiva(Assets[0]);
        }
        catch (Exception E)
        {
            UnityEngine.Debug.LogError("Error en ToPath: " + E.StackTrace);
        }
        FromToPath = false;

        // The environment-modified flag is raised even when the try block failed.
        ModificadasPropiedadesEnviroment = true ;
    }

    public void A_ToPath(LuzSubkeyPTW CL)
    {
    }
    public void A_ToForm()
    {
    }


    public EnviromentPTWPropiedad  DameSubkeyActiva(AssetBase Asset)
    {
        // The result is cast to EnviromentPTWPropiedad, so a subkey of another type throws
        // InvalidCastException.
        if (helperPTW.EditandoMeshMaker)
        return (EnviromentPTWPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.EnviromentLight);
        else
            return (EnviromentPTWPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.EnviromentLight);
            
    }

    public override void ToForm()
    {
        try
        {
            // Skipped during ToPath, so writing data never reloads the form in the middle of a
            // write.
            if (FromToPath == false)
            {
                if(Assets == null)
                {
                    return;
                }
                

                Cargando = true;

                PanelWeather.ToForm();
                Cargando = false;
            }
        }
        catch (Exception E)
        {
            // Cargando is cleared on failure too. Otherwise every later ToPath would return early.
            Cargando = false;
            UnityEngine.Debug.LogError("Error en ToForm: " + E.StackTrace);
        }
    }

   
}
