/*
 * A Unity form with two toggles that show and set the enabled and invert flags of the DisolverFX
 * subkey on the active path of the first asset. ToForm and ToForm_FromPathGameobjectRefresh both
 * fill the toggles through UpdateForm. ToPath writes them back and refreshes the asset. Cargando
 * and FromToPath keep the two directions from re-entering each other.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UIWidgets;
using UnityEngine.SceneManagement;
using GPUInstancer;

public class PropiedadesDisolverFXController : PropiedadesFormularioController
{
    public Toggle ActivarDisolver;
    public Toggle Inverse;

    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// Looks up the DisolverFX subkey of the active path and casts it; the same lookup runs
    /// whatever EditandoMeshMaker says.
    /// </summary>
    public DisolverFX DameSubkeyActiva(AssetBase Asset)
    {
        DisolverFX CL;
        if (helperPTW.EditandoMeshMaker)
        {
            CL = (DisolverFX)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.DisolverFX);
            return CL;
        }
        CL = (DisolverFX)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.DisolverFX);
        return CL;
    }
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad, true);
    }


    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        // Refreshes from any other property type are ignored, so only DisolverFX changes reach the
        // toggles.
        if (PropiedadActual.TipoPropiedadObjeto == TipoPropiedadObjeto.DisolverFX)
        {
            base.ToForm_FromPathGameobjectRefresh(PropiedadActual);
            DisolverFX CL = (DisolverFX)PropiedadActual;
            UpdateForm(CL);
        }
    }

    public void UpdateForm(DisolverFX CL)
    {
        // Raising Cargando makes ToPath return if setting isOn fires a change handler that calls
        // it.
        Cargando = true;
        ActivarDisolver.isOn = CL.enabled;
        Inverse.isOn = CL.invert;

        Cargando = false;
    }
    public override void ToForm()
    {
        try
        {
            if (!FromToPath)
                if (Assets != null)
                {
                    DisolverFX CL = DameSubkeyActiva(Assets[0]);
                    UpdateForm(CL);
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
            // Any ToForm reached while this write-back runs does nothing, so it cannot reset the
            // toggles mid-write.
            FromToPath = true;
            int Total = Assets.Length;
            DisolverFX CL = DameSubkeyActiva(Assets[0]);
            CL.enabled = ActivarDisolver.isOn;
            CL.invert = Inverse.isOn;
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
