/*
 * A Unity form with one toggle for the enabled flag of the DisolverUnico subkey on the active path
 * of the first asset. Its dissolve settings are edited by a nested PropiedadesDisolverController.
 * Init points that controller at helperPTW.AssetEnviroment instead of at this form's own assets.
 * ToForm fills the toggle and then refreshes the nested form, and ToPath writes the toggle back
 * and calls Refresh on the asset.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIWidgets;
using UnityEngine.SceneManagement;

public class PropiedadesDisolverUnicoController : PropiedadesFormularioController
{

    public PropiedadesDisolverController PropiedadesDisolverController;

    public Toggle ActivarDisolver;

    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// Same lookup either way; the cast expects the DisolverUnico subkey to be a
    /// DisolversPropiedadUnico.
    /// </summary>
    public DisolversPropiedadUnico DameSubkeyActiva(AssetBase Asset)
    {
        DisolversPropiedadUnico CL;
        if (helperPTW.EditandoMeshMaker)
        {
            CL = (DisolversPropiedadUnico)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.DisolverUnico);
            return CL;
        }
        CL = (DisolversPropiedadUnico)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.DisolverUnico);
        return CL;
    }
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad, true);
        // The nested form always edits the environment asset's Disolvers settings, whichever
        // assets this form was given.
        PropiedadesDisolverController.Init(new Asset[] { helperPTW.AssetEnviroment }, TipoPropiedadObjeto.Disolvers, true);
    }
    public override void ToForm()
    {
        try
        {
            if (!FromToPath)
                if (Assets != null)
                {
                    Cargando = true;
                    DisolversPropiedadUnico CL = DameSubkeyActiva(Assets[0]);
                    ActivarDisolver.isOn = CL.enabled;
                    // Cleared before the nested ToForm, which keeps its own Cargando flag, so this
                    // form's toggle stays writable afterwards.
                    Cargando = false;
                    PropiedadesDisolverController.ToForm();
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
            // Blocks ToForm, and with it the nested refresh, until the write-back has finished.
            FromToPath = true;

            int Total = Assets.Length;
            DisolversPropiedadUnico CL = DameSubkeyActiva(Assets[0]);
            CL.enabled = ActivarDisolver.isOn;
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
