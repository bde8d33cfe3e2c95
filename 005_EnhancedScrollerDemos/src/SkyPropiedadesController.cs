/*
 * Property form for the scene's sky. ScrollView_Sky raises ToCieloEvent, which Awake routes to
 * ToPath, and both Init overloads initialise the view after the base setup. ToForm fills the view
 * with Cargando set. ToPath falls back to the environment asset when no assets are set, copies
 * that asset into its active sky key, applies the view to the sky and marks environment properties
 * as modified.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using I2.Loc;
using UnityEngine.Rendering;
using VacuumShaders.TextureAdjustments;

public class SkyPropiedadesController : PropiedadesFormularioController
{
    public ScrollView_Sky Sky;

    public override void Awake()
    {
        base.Awake();
        Sky.ToCieloEvent += ToPath;
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        Sky.Init();
    }

    public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones, float porcentaje)
    {
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        Sky.Init();
    }

    public override void Show()
    {
        base.Show();
        gameObject.SetActive(true);
    }
    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
    }

    //Carga del formulario
    public override void ToForm()
    {
        Cargando = true;
        base.ToForm();
        Sky.ToForm();
        Cargando = false;

    }

    //Volcado del formulario
    public override void ToPath()
    {
        // Events raised while ToForm is filling the view would otherwise write half-loaded values
        // back into the asset.
        if (Cargando)
        {
            return;
        }

        base.ToPath();
        try
        {
            if (Assets == null)
            {
                this.Assets = new Asset[] { helperPTW.CintaMain_MeshEditor.DrawpoligonoEnviroment.Asset };
            }

            this.FromToPath = true;
            DameSubkeyActiva(Assets[0]).FromAsset(Assets[0]);
            Sky.ToCielo1();
        }
        catch (Exception ex)
        {
            Debug.LogError("Error en ToPath: " + ex.StackTrace);
        }

        // Resetting outside the try means an exception in the copy does not leave FromToPath set.
        FromToPath = false;
        EnviromentPTW.ModificadasPropiedadesEnviroment = true;
    }


    public CCielo DameSubkeyActiva(AssetBase Asset)
    {
        CCielo result;
        if (helperPTW.EditandoMeshMaker)
        {
            result = (CCielo)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Cielo);
            return result;
        }
        else
        {
            result = (CCielo)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Cielo);
            return result;
        }
    }
}
