/*
 * Wraps a TiempoYClimaController in the property-form lifecycle. Init, Show, Hide, ToForm and
 * ToPath each run the base step and then the matching step on the inner controller. Calendar
 * changes reported by the inner controller are copied from the asset into the active path's
 * CDateyGPS sub-key, unless that controller is loading.
 */
using UnityEngine;
using UnityEngine.UI;

public class DateyGPSPropiedadesController : PropiedadesFormularioController {
    #region UnityMetodos
    public TiempoYClimaController TiempoYClimaController;
    public override void Awake() {
        base.Awake();
        // The ToForm event handler has an empty body, so only calendar changes act on the path.
        TiempoYClimaController.ToForm_Event +=TiempoYClimaController_ToForm_Event;
        TiempoYClimaController.ToPathCalendarioChange_Event += TiempoYClimaController_ToPath_Event;
    }
    void TiempoYClimaController_ToPath_Event() {
        if (!TiempoYClimaController.Cargando) {
            // Values come from the asset through FromAsset, not from form controls.
            var codigoHora = (CDateyGPS)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CDateyGPS);
            codigoHora.FromAsset(Asset);
        }
    }
    #endregion

    void TiempoYClimaController_ToForm_Event() {

    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad) {
        base.Init(Assets, TipoPropiedad);
        TiempoYClimaController.Init();
    }
    public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones, float porcentaje) {
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        TiempoYClimaController.Init();
    }

    public override void Show() {
        base.Show();
        gameObject.SetActive(true);
        TiempoYClimaController.Show();
    }

    public override void Hide() {
        base.Hide();
        gameObject.SetActive(false);
        TiempoYClimaController.Hide();


    }
    public override void ToForm() {
        base.ToForm();
      
        TiempoYClimaController.ToForm();

    }
    public override void ToPath() {
        base.ToPath();
 
        TiempoYClimaController.ToEnviroment();
        // Flags the environment as modified after the inner controller writes its values to it.
        EnviromentPTW.ModificadasPropiedadesEnviroment = true;
    }
}
