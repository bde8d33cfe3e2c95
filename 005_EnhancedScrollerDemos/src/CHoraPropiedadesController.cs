/*
 * Shows an environment asset's time text: Init reads the controller of the first selected asset
 * and fills the label, and Update copies HoraString into it again every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CHoraPropiedadesController : PropiedadesFormularioController
{
   
    public TextMeshProUGUI Hora; 
    public EnviromentAssetController EnviromentAssetController;
    #region Controller
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {

        base.Init(Assets, TipoPropiedad);

        // Only the first asset is read, and the cast requires its ControllerAsset to be an
        // EnviromentAssetController.
        EnviromentAssetController = (EnviromentAssetController)Assets[0].ControllerAsset;

        ToForm();



    }

    public override void ToForm()
    {
        base.ToForm();
        Hora.text = EnviromentAssetController.HoraString;
    }

    private void Update()
    {
        Hora.text = EnviromentAssetController.HoraString;
    }

    public override void ToPath(bool Refresh)
    {
        base.ToPath(Refresh);

    }

    public override void Hide()
    {
        base.Hide();
        
    }
    #endregion
}
