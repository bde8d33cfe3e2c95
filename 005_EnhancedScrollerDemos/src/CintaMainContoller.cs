/*
 * Drives a step-by-step debug session for scripted objects. CargarTodosLosScripts loads the
 * program XML once and sets up every BasixObject under this object; CrearBasixScript calls it
 * first when needed. It then turns off every instantiated object and opens the editor for the
 * selected one. RunStep_click and Reinit_click step through the selected object's OnTimer script.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CintaMainContoller : MonoBehaviour
{
    public Toggle FastScript;
    public Button RunStep;
    public Button Reinit;
    public BasixObject ObjetoSeleccionado;
    public GameObject Basix;
    public string XMLVariablesGlobales;
    public string XMLProgram;
    public List<BasixObject> ObjetosInstanciados;
    private bool Cargado;
    void Start()
    {
        HelperEjemplos.CintaMain = this;
        
    }

    public void CargarTodosLosScripts()
    {

        LUAPTW_Interprete.BasixProgram.FromXML(XMLProgram);

        var Basixibjects = GetComponentsInChildren<BasixObject>();
        for (int i = 0; i < Basixibjects.Length; i++)
        {
            // Each child is set up under its asset's public name, while the selected object in
            // CrearBasixScript uses its GameObject name.
            Basixibjects[i].InstanciarClase(Basixibjects[i].Asset.NombreAssetPublico);
        }
        ObjetosInstanciados = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados;
        Cargado = true;
    }
    public void CrearBasixScript()
    {
        if (!Cargado) CargarTodosLosScripts();
        for (int i = 0; i < LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count ; i++)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].enabled = false;
        }
        if (ObjetoSeleccionado != null)
        {
            ObjetoSeleccionado.InstanciarClase(ObjetoSeleccionado.name);
            Basix.SetActive(true);
            LUAPTW_Interprete.LuaControllers.LUAVisualScript.Basix_Show(ObjetoSeleccionado);
        }
    }

    public void RunStep_click()
    {
        if (ObjetoSeleccionado != null)
        {
            // The button stays usable only while the step call returns true.
            RunStep.interactable = ObjetoSeleccionado.RunDebugStep(TipoEventoBasix.OnTimer);
        }
    }

    public void Reinit_click(bool ReinitToUltimaSentencia)
    {
        if (ObjetoSeleccionado != null)
        {
            ObjetoSeleccionado.ReinitDebugStep(TipoEventoBasix.OnTimer, ReinitToUltimaSentencia);
            // Reinit turns the button back on and then runs two steps straight away.
            RunStep.interactable = true;
            RunStep_click();
            RunStep_click();
        }
    }

    public void FastScript_Click()
    {
        LUAPTW_Interprete.FastScript = FastScript.isOn;
    }
}
