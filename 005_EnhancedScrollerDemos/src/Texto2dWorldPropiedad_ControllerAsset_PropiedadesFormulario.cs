/*
 * Form for Texto2dWorldPropiedad that binds the first selected asset's controller. ToForm runs
 * only when that controller's PropertyDirty is set, with Cancel guarding against re-entry. ToPath
 * fetches each selected asset's subkey, marks it dirty, applies it to that asset's GameObject, and
 * then refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Texto2dWorldPropiedad_ControllerAsset_PropiedadesFormulario : PropiedadesFormularioController
{

    public Texto2dWorldPropiedad_ControllerAsset ControllerAsset;

    public override void Awake()
    {
        if (!Iniciado)
            base.Awake();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        ControllerAsset = Assets[0].DameController<Texto2dWorldPropiedad_ControllerAsset>();
        // Marked dirty so the ToForm call below runs.
        ControllerAsset.PropertyDirty = true;
        ToForm();
    }

    public override void ToForm()
    {
        if (!Cancel && ControllerAsset.PropertyDirty)
        {
            Cancel = true;
            base.ToForm();
            Texto2dWorldPropiedad CL = ControllerAsset.PropiedadActiva;
            ControllerAsset.PropertyDirty = false;
            ToFormINT(CL);
            Cancel = false;
        }
    }

    void ToFormINT(Texto2dWorldPropiedad CL)
    {
    }

    public override void ToPath()
    {
        ToPath(true);
    }

    public override void ToPath(bool Refresh)
    {
        // Returns immediately while a load is in progress.
        if (Cargando)
            return;

        base.ToPath(Refresh);
        try
        {
            FromToPath = true;
            int Len = Assets.Length;

            for (int i = 0; i < Len; i++)
            {
                Texto2dWorldPropiedad CL = DameSubkeyActiva(Assets[i]);
                ToPathInt(ref CL);
                if (Refresh)
                {
                    CL.isDirty = true;
                    CL.AplicarTo(Assets[i].GameObject);
                }
                // Refresh runs once per asset, inside the loop.
                helperPTW.Refresh();
            }
        }
        catch (System.Exception ex)
        {
            // Errors are logged with the stack trace only, and FromToPath is still cleared
            // afterwards.
            Debug.LogError("Error en ToPath: " + ex.StackTrace);
        }
        FromToPath = false;
    }

    void ToPathInt(ref Texto2dWorldPropiedad CL)
    {
    }

    public Texto2dWorldPropiedad DameSubkeyActiva(AssetBase Asset)
    {
        Texto2dWorldPropiedad SPP;

        if (helperPTW.EditandoMeshMaker)
        {
            SPP = FromAsset();
            SPP.PorcentajeSubSegmento = 0;
            Asset.PathActivo.AddorModifySubkey(SPP, true);
            return SPP;
        }

        // Outside MeshMaker editing, reads the active Texto2dWorldPropiedad subkey from the
        // asset's PathActivo. The cast throws for another type.
        SPP = (Texto2dWorldPropiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Texto2dWorldPropiedad);

        return SPP;
    }

    Texto2dWorldPropiedad FromAsset()
    {
        return null;
    }

}
