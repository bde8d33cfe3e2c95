/*
 * Editor form for volumetric water that links a SeaControllerPTW sub-form to the water properties
 * of the selected assets. Init picks the property set: the environment sea's for a Mar asset,
 * otherwise the volumetric water registered under the asset's ID. It then fills the sub-form with
 * it. The sub-form's ToData event calls ToPath, which copies sea level and properties into the
 * Water subkey of every selected asset's active path. Cargando blocks ToPath while the form is
 * being filled, so loaded values are not written back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AguaPTWController : PropiedadesFormularioController
{
    public SeaControllerPTW AguaPropiedadesController;
    public AguaVolumetricaPTW Agua;
    public AguaVolumetricaPropiedades AguaVolumetricaPropiedades { get; private set; }


    public override void Awake()
    {
        base.Awake();
        AguaPropiedadesController.ToData += Sea_ToData;
        //Lanzado desde AgueVolumetrica al crear una nueva Agua Volumetrica y sus propiedades
        AguaPropiedadesController.ToForm1 += Sea_ToForm1;
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        // Cargando covers the whole initialization, so the ToForm1 event and any ToPath raised
        // while filling controls are ignored. It is cleared again even when an exception is
        // logged.
        Cargando = true;

        try
        {

            base.Init(Assets, TipoPropiedad, false);
            Agua = Asset.GameObject.GetComponentInChildren<AguaVolumetricaPTW>(true);
            if (Asset.TipoGameObject == TipoGameObject.Mar)
            {
                AguaVolumetricaPropiedades = EnviromentPTW.Mar.AguaVolumetricaPropiedades;
            }
            else
            {
                // When no water is registered for the ID, only an error is logged and the sub-form
                // receives whatever property set was held before.
                AguaVolumetricaPTW AguaVolumetrica = EnviromentPTW.DameAgua(Asset.IDAsset);
                if (AguaVolumetrica != null)
                    AguaVolumetricaPropiedades = AguaVolumetrica.AguaVolumetricaPropiedades;
                else
                    DebugPTW.LogError("Error Asset de agua sin AguaVolumetricaPTW asociada!!!");
            }

            AguaPropiedadesController.Init(AguaVolumetricaPropiedades);

            ToForm();
        }
        catch (Exception error)
        {
            DebugPTW.LogError("Error en AguaPTWInit: " + error.StackTrace);
        }

        Cargando = false;
    }

    /// <summary>
    /// Switches to the property set of a newly created volumetric water, unless a load is in
    /// progress.
    /// </summary>
    private void Sea_ToForm1(AguaVolumetricaPropiedades AguaVolumetricaPropiedades)
    {
        if (!Cargando)
        {
            this.AguaVolumetricaPropiedades = AguaVolumetricaPropiedades;
            AguaPropiedadesController.Init(AguaVolumetricaPropiedades);
        }
    }

    public override void ToForm()
    {
        // ToForm raises Cargando itself, so updating the sub-form's controls cannot trigger
        // ToPath.
        Cargando = true;
        base.ToForm();

        AguaPropiedadesController.ToForm();

        Cargando = false;
    }

    public override void ToPath()
    {
        if (Cargando)
        {
            return;
        }

        base.ToPath();
        // Errors while writing are logged and rethrown to the caller; on success the environment
        // is flagged as modified.
        try
        {
            FromToPath = true;
            for (int i = Assets.Length, e = 0; e < i; e++)
            {
                AguaPTW_PropiedadObjeto CL = DameSubkeyActiva(Assets[e]);
                CL.NivelMar = AguaPropiedadesController.NivelMar;
                // Copies the sub-form's properties into the subkey's own Propiedades through the
                // ref parameter.
                AguaPropiedadesController.CopyTo(ref CL.Propiedades);

            }
        }
        catch (Exception error)
        {
            Debug.LogError("Error en ToPath: " + error.StackTrace);
            throw;
        }

        FromToPath = false;
        EnviromentPTW.ModificadasPropiedadesEnviroment = true;

    }

    /// <summary>
    /// Both branches return the Water subkey of the asset's active path, cast to
    /// AguaPTW_PropiedadObjeto.
    /// </summary>
    public AguaPTW_PropiedadObjeto DameSubkeyActiva(AssetBase Asset)
    {
        AguaPTW_PropiedadObjeto Sub;
        if (helperPTW.EditandoMeshMaker)
        {
            //Sacamos las propiedades(DameSubKeyActiva.Propiedades) del objeto seleccionado a editar extraido de 
            //su assets(Assets), los Assets vienen SelectPathActivo y de la cinta o mesh que se este usando,
            //las propiedadnes sacadas siempre hacen referencia a la key Segmentos que son las que se editan coloreadas de Naranja
            Sub = (AguaPTW_PropiedadObjeto)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Water);
            return Sub;
        }
        else
        {
            Sub = (AguaPTW_PropiedadObjeto)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Water);
            return Sub;
        }
    }

    /// <summary>
    /// Keeps the property set sent by the sea controller and writes it to the selected assets.
    /// </summary>
    private void Sea_ToData(AguaVolumetricaPropiedades AguaVolumetricaPropiedades)
    {
        this.AguaVolumetricaPropiedades = AguaVolumetricaPropiedades;
        ToPath();
    }

    public override void Start()
    {
        base.Start();
    }
}
