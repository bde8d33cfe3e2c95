/*
 * Window that shows the variables of one Asset and opens its visual Basix editor. Opening the
 * editor disables every instantiated Basix object, creates the asset's BasixObject if it is
 * missing, and shows it. BasixDescargado_MSG reverses this: it re-enables the objects and
 * reinitialises their classes over several frames.
 */
using PorralCore;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VentanaVariable_Controller : MonoBehaviour
{
    public VariablesBasixObjectForm_Controller VariablesBasixObjectsForm;
    public Asset Asset;
    public Text Caption;
    public BasixObject ObjetoSeleccionado;
    public GameObject Basix;

    public void BasixDescargado_MSG()
    {
        StartCoroutine(ActualizarClases());
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.texture = null;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
        // The count is taken once, so objects added during the loop are not visited.
        int length = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count;
        for (int i = 0; i < length; i++)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].enabled = true;
        }
    }

    public IEnumerator ActualizarClases()
    {
        // Waits for the end of the frame, then reinitialises the classes, yielding after indices
        // 0, 5, 10 and so on, so at most five run in one frame; a forced collection follows the
        // last one.
        yield return new WaitForEndOfFrame();
        int length = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count;
        for (int i = 0; i < length; ++i)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].ReinitClase(true);
            if (i % 5 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        GC.Collect();
    }

    public void AbrirBasixEditor_Click()
    {

        if (Asset.BasixObject == null)
        {
            Asset.CrearBasixObject();
        }
        ObjetoSeleccionado = Asset.BasixObject;
        int length = LUAPTW_Interprete.BasixProgram.ObjetosInstanciados.Count;
        for (int i = 0; i < length; i++)
        {
            LUAPTW_Interprete.BasixProgram.ObjetosInstanciados[i].enabled = false;
        }
        if (ObjetoSeleccionado != null)
        {

            // The class is instantiated before the form and the editor are shown for this object.
            ObjetoSeleccionado.InstanciarClase(ObjetoSeleccionado.name);

            Basix.SetActive(true);
            VariablesBasixObjectsForm.Init(Asset.BasixObject);
            
            LUAPTW_Interprete.LuaControllers.LUAVisualScript.Basix_Show(ObjetoSeleccionado);

        }
    }
    public void Show(Asset Asset)
    {
        // The form is filled only when the asset already has a BasixObject; otherwise it keeps
        // whatever it showed before.
        if (Asset.BasixObject)
        {

            VariablesBasixObjectsForm.Init(Asset.BasixObject);
        }
        Caption.text = "Variables :: '" + Asset.NombreAssetPublico + "'";
        this.Asset = Asset;

        gameObject.SetActive(true);
    }

    public void Close_Click()
    {
        // Destroys the whole window object.
        Destroy(gameObject);
    }

}
