using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form for AguaHQ that edits the water data through propiedadesWaterController.
/// </summary>
public class AguaHQ_ControllerAsset_PropiedadesFormulario : PropiedadesFormularioController
{
    public AguaHQ_ControllerAsset ControllerAsset;
    public PropiedadesWaterController propiedadesWaterController;

    /// <summary>
    /// Guarded by Iniciado so that DataChange is subscribed only once.
    /// </summary>
    public override void Awake()
    {
        if (!Iniciado)
        {
            base.Awake();
            propiedadesWaterController.DataChange += PropiedadesWaterController_DataChange;
        }
    }

    private void PropiedadesWaterController_DataChange(WaterSystemKiptoFXData data)
    {
        ToPath();
    }

    /// <summary>
    /// Loads only from the first asset's controller.
    /// </summary>
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {

        base.Init(Assets, TipoPropiedad);
        ControllerAsset = Assets[0].DameController<AguaHQ_ControllerAsset>();
        ControllerAsset.DataFromWaterSystem();

        propiedadesWaterController.Init(ControllerAsset.WaterSystemKiptoFXData, ControllerAsset.Agua);
        //Simulamos que lo hemos cambiado para que lea el valor del waterSystem y lo actualice en el asset
        ControllerAsset.PropertyDirty = true;
        ToForm();

    }

    /// <summary>
    /// Cancel blocks re-entry while the form is being filled, and the method runs only when the
    /// controller reports a change.
    /// </summary>
    public override void ToForm()
    {
        if (!Cancel && ControllerAsset.PropertyDirty)
        {
            Cancel = true;
            base.ToForm();
            AguaHQ CL = ControllerAsset.PropiedadActiva;
            ControllerAsset.PropertyDirty = false;
            ToFormINT(CL);
            Cancel = false;
        }
    }

    private void ToFormINT(AguaHQ CL)
    {
        propiedadesWaterController.data = CL.Data;

        propiedadesWaterController.ToForm();
    }

    public override void ToPath()
    {

        ToPath(true);

    }
    /// <summary>
    /// Skipped while Cargando. Writes to every selected asset; with Refresh, each one is marked
    /// dirty and applied again to its object.
    /// </summary>
    public override void ToPath(bool Refresh)
    {
        if (Cargando)
        {
            return;
        }

        base.ToPath(Refresh);


        try
        {
            FromToPath = true;
            for (int i = Assets.Length, e = 0; e < i; e++)
            {
                AguaHQ CL = DameSubkeyActiva(Assets[e]);
                ToPathInt(ref CL);
                if (Refresh)
                {
                    CL.isDirty = true;
                    CL.AplicarTo(Assets[e].GameObject);
                }
                helperPTW.Refresh();

            }
        }
        catch (Exception error)
        {
            Debug.LogError("Error en ToPath: " + error.StackTrace);
        }

        FromToPath = false;


    }

    private void ToPathInt(ref AguaHQ CL)
    {
      
    }

    /// <summary>
    /// Both branches perform the same lookup.
    /// </summary>
    public AguaHQ DameSubkeyActiva(AssetBase Asset)
    {
        AguaHQ Sub;
        if (helperPTW.EditandoMeshMaker)
        {
            //Sacamos las propiedades(DameSubKeyActiva.Propiedades) del objeto seleccionado a editar extraido de 
            //su assets(Assets), los Assets vienen SelectPathActivo y de la cinta o mesh que se este usando,
            //las propiedadnes sacadas siempre hacen referencia a la key Segmentos que son las que se editan coloreadas de Naranja
            Sub = (AguaHQ)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AguaHQ);
            return Sub;
        }
        Sub = (AguaHQ)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AguaHQ);
        return Sub;
    }

}
