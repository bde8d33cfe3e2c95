/*
 * Keeps ambient occlusion and indoor and outdoor sky intensity in step across the environment
 * state, this panel's sliders and the Voxeland panel's sliders. ToForm reads EnviromentPTW and
 * mirrors the values into both slider sets. ToPath writes this panel's values into the active
 * SceneIlumination subkey. Both methods use the Cargando flag to return early while either is
 * running.
 */
using UnityEngine;
using UnityEngine.UI;
using PorralCore;

public class TerraionPropiedadesController : PropiedadesFormularioController
{
    public SliderPTW AmbientOcclusion;
    public SliderPTW AmbientOcclusionVolexlandController;
    public SliderPTW AmbientSkyColorIntensity_InDoor;
    public SliderPTW AmbientSkyColorIntensity_InDoor_Voxelland;
    public SliderPTW AmbientSkyColorIntensity_OutDoor;
    public SliderPTW AmbientSkyColorIntensity_OutDoor_Voxelland;

    public override void Awake()
    {
        base.Awake();
        // The Voxeland slider references are replaced at Awake with the ones held by
        // HelperCache.ReferenciasExternas.
        AmbientOcclusionVolexlandController = HelperCache.ReferenciasExternas.AmbientOcclusionVolexlandController;
        AmbientSkyColorIntensity_InDoor_Voxelland = HelperCache.ReferenciasExternas.AmbientSkyColorIntensity_InDoor_Voxelland;
        AmbientSkyColorIntensity_OutDoor_Voxelland = HelperCache.ReferenciasExternas.AmbientSkyColorIntensity_OutDoor_Voxelland;
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        ToForm();
    }

    public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones, float porcentaje)
    {
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        ToForm();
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

    public override void ToForm()
    {
        try
        {
            // This return happens inside the try, so the reset of Cargando below is skipped and
            // the flag keeps its value.
            if (Cargando) return;
            base.ToForm();
            // Set after base.ToForm. Any ToPath reached while the sliders are being filled returns
            // immediately.
            Cargando = true;

            AmbientOcclusion.value = EnviromentPTW.Voxeland.landTypes.ambientOcclusion;

            AmbientSkyColorIntensity_InDoor.value = EnviromentPTW.Cielo.AmbientSkyColorIntensity_InDoor;
            AmbientSkyColorIntensity_OutDoor.value = EnviromentPTW.Cielo.AmbientSkyColorIntensity_OutDoor;

            AmbientOcclusionVolexlandController.value = AmbientOcclusion.value;
            AmbientSkyColorIntensity_InDoor_Voxelland.value = AmbientSkyColorIntensity_InDoor.value;
            AmbientSkyColorIntensity_OutDoor_Voxelland.value = AmbientSkyColorIntensity_OutDoor.value;

        }
        catch (System.Exception)
        {
        }
        // Reached after both success and a swallowed exception, so a failed fill still clears the
        // flag.
        Cargando = false;
    }

    /// <summary>
    /// Copies the Voxeland panel's values into this panel's sliders only; nothing is written to the
    /// path here.
    /// </summary>
    public void ToPath_FromVoxelandController()
    {
        AmbientOcclusion.value = AmbientOcclusionVolexlandController.value;
        AmbientSkyColorIntensity_InDoor.value = AmbientSkyColorIntensity_InDoor_Voxelland.value;
        AmbientSkyColorIntensity_OutDoor.value = AmbientSkyColorIntensity_OutDoor_Voxelland.value;
    }

    public override void ToPath()
    {
        try
        {
            if (Cargando) return;
            base.ToPath();
            Cargando = true;

            // With no assets selected, the environment polygon's asset is used.
            if (Assets == null)
            {
                Assets = new AssetBase[] { helperPTW.CintaMain_MeshEditor.DrawpoligonoEnviroment.Asset };
            }

            // Reads the SceneIlumination subkey from Asset's active path. The cast throws on
            // another type, and the exception is swallowed below.
            CSceneIlumination Prop = (CSceneIlumination)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.SceneIlumination);
            Prop.AmbienOclussionVoxelland = AmbientOcclusion.value;
            Prop.AmbientSkyColorIntensity_InDoor = AmbientSkyColorIntensity_InDoor.value;
            Prop.AmbientSkyColorIntensity_OutDoor = AmbientSkyColorIntensity_OutDoor.value;

            helperPTW.Refresh();
        }
        catch (System.Exception)
        {

        }
        Cargando = false;
    }



}
