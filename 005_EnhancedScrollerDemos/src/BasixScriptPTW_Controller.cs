/*
 * Drives the property form for a path asset's Basix object: it creates the object on the asset
 * when missing, keeps it as the selected object and passes it to the variables sub-form. Opening
 * the editor disables every instantiated object of the interpreter's Basix program, instantiates
 * the selected class and shows it in the visual script view. When the editor reports it was
 * unloaded, BasixDescargado_MSG reinitialises those objects and enables them again. A toggle adds
 * or removes the selected object from the interpreter's class-object display, and disabling the
 * form turns that toggle off and clears the selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BasixScriptPTW_Controller : PropiedadesFormularioController
{


    public BasixObject ObjetoSeleccionado;
    public GameObject Basix;
    public VariablesBasixObjectForm_Controller VariablesBasixObjectForm_Controller;
    public Toggle ShowClassObjects;
    #region AcordeonOpciones
    public void ShowClassObjects_click()
    {

        if (Path != null && Path.Asset.BasixObject == null) //comprobar que existe y sino crearlo
        {
            Path.Asset.CrearBasixObject();
        }

        // Falls back to the asset's own Basix object when nothing was selected through Init or the
        // editor.
        if (ObjetoSeleccionado == null)
        {
            ObjetoSeleccionado = Path.Asset.BasixObject;
        }

        if (ShowClassObjects.isOn) LUAPTW_Interprete.ShowObjectsofThisClass_Add(ObjetoSeleccionado);
        else LUAPTW_Interprete.ShowObjectsofThisClass_Remove(ObjetoSeleccionado);
    }


    #endregion AcordeonOpciones

    #region General
    public override void OnDisable()
    {
        base.OnDisable();

        // Only writes the toggle when it is on, then drops the selection so the next open starts
        // from the path asset again.
        if(ShowClassObjects.isOn) ShowClassObjects.isOn = false;

        ObjetoSeleccionado = null;

    }

    public override void Hide()
    {
        base.Hide();
    }
    public void AbrirBasixEditor_Click()
    {


        if (Path.Asset.BasixObject == null) //comprobar que existe y sino crearlo
        {
            Path.Asset.CrearBasixObject();
        }

        ObjetoSeleccionado = Path.Asset.BasixObject;

        // Every instantiated object is switched off before the selected class is instantiated;
        // BasixDescargado_MSG switches them back on.
        for (int i = 0, len = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count; i < len; i++)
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

    public void BasixDescargado_MSG()
    {


        ReinitClases();

        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.texture = null;
        var lastEstado = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;

        // The flag is forced to true only while the objects are re-enabled, and its previous value
        // is restored afterwards rather than reset to false.
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
        for (int i = 0, len = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count; i < len; i++)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].enabled = true;
        }

        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = lastEstado;
    }

    public void ReinitClases()
    {
        // Each instantiated object is reinitialised with ReinitClase(true) before a full garbage
        // collection is requested.
        for (int i = 0, len = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count; i < len; i++)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].ReinitClase(true);
        }
        System.GC.Collect();

    }
    #endregion General



    #region CopiarySubkeys

    #endregion CopiarySubkeys

    #region Herencia




    #endregion


    #region Vista Unity
    
    public override void Init(PathGameObject Path, TipoPropiedadObjeto TipoPropiedad, GameObject ScrollBarOpciones,float PosicionCursor)
    {
        base.Init(Path, TipoPropiedad, ScrollBarOpciones, PosicionCursor);

        if (Path.Asset.BasixObject == null) //comprobar que existe y sino crearlo
        {
            Path.Asset.CrearBasixObject();
        }

        ObjetoSeleccionado = Path.Asset.BasixObject;





        // Runs after the selection is set, so the variables sub-form always receives the asset's
        // Basix object, created above if it was missing.
        VariablesBasixObjectForm_Controller.Init(ObjetoSeleccionado);
    }
    public override void Awake()
    {
        base.Awake();
        Basix = HelperCache.ReferenciasExternas.Basix;

    }
    #endregion

}
