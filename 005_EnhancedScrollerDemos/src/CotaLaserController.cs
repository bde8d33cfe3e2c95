/*
 * Form for the CotaLaser property of one or more selected assets. Every toggle and the Space
 * spinner route their change events to ToPath. ToPath writes the form into each asset's active
 * CotaLaser sub-key and then refreshes. ToForm does the reverse and holds Cargando while it sets
 * controls, so the events it raises are not written back. When several assets are selected, a
 * control whose value differs between them is shown as undefined.
 */
using UnityEngine;
using UnityEngine.UI;

public class CotaLaserController : PropiedadesFormularioController {

    public TogglePTW X, Y, Z, LocalGizmo, OneSize;

    public SpinnerFloatPTW Space;

    public override void Awake() {
        base.Awake();

        // One handler serves all five toggles, because any single change rewrites every field of
        // every selected asset.
        X.ValorCambiado += X_ValorCambiado;
        Y.ValorCambiado += X_ValorCambiado;
        Z.ValorCambiado += X_ValorCambiado;

        Space.ValorModificadoEvent += Space_ValorModificadoEvent;

        LocalGizmo.ValorCambiado += X_ValorCambiado;
        OneSize.ValorCambiado += X_ValorCambiado;



    }

    private void Space_ValorModificadoEvent(float Valor, float step, SpinnerModificadoType SpinnerModificadoType) {
        ToPath();
    }


    void X_ValorCambiado(TogglePTWValor valor, System.Boolean IsOn) {

        ToPath();
    }

    public override void ToPath() {
        // Cargando is true while ToForm fills the controls, so their change events cannot write
        // half-loaded values back to the assets.
        if (Cargando)
            return;
        base.ToPath();
        int numAssets = Assets.Length;
        for (int i = 0; i < numAssets; ++i) {
            CotaLaser CotaLaser = (CotaLaser)Assets[i].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CotaLaser);

            CotaLaser.X = X.DameValor(CotaLaser.X);
            CotaLaser.Y = Y.DameValor(CotaLaser.Y);
            CotaLaser.Z = Z.DameValor(CotaLaser.Z);
            CotaLaser.LocalGizmo = LocalGizmo.DameValor(CotaLaser.LocalGizmo);
            CotaLaser.OneSize = OneSize.DameValor(CotaLaser.OneSize);
            CotaLaser.Space = Space.DameValor(CotaLaser.Space);
        }
        helperPTW.Refresh();
    }

    public override void Start() {
        base.Start();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad) {
        // Events are detached before the base Init replaces the asset set, then the form is
        // refilled from the new assets.
        AsociarEventos(false);
        base.Init(Assets, TipoPropiedad);
        int numAssets = Assets.Length;


        ToForm();
    }

    private void OnEnable() {


    }







    public void AsociarEventos(bool value) {

    }





    void Asset_BeforeDeleteEvent() {
        AsociarEventos(false);
        Hide();

    }
    public override void Hide() {


        base.Hide();
    }
    public override void Disabled() {
        AsociarEventos(false);
        base.Disabled();
    }

    public void ToForm() {
        // Assets[0] is read unconditionally. With an empty array the index throws and the catch
        // below handles it.
        try {
            if (Assets != null) {
                Cargando = true;
                // The first asset provides the values shown. Each later asset that differs turns
                // that control undefined.
                CotaLaser CotaLaserOriginal = (CotaLaser)Assets[0].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CotaLaser);
                X.SetValor(CotaLaserOriginal.X);
                Y.SetValor(CotaLaserOriginal.Y);
                Z.SetValor(CotaLaserOriginal.Z);
                LocalGizmo.SetValor(CotaLaserOriginal.LocalGizmo);
                OneSize.SetValor(CotaLaserOriginal.OneSize);
                Space.Value = CotaLaserOriginal.Space;
                int numAssets = Assets.Length;
                for (int i = 1; i < numAssets; ++i) {
                    CotaLaser CotaLaser = (CotaLaser)Assets[i].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CotaLaser);

                    if (CotaLaserOriginal.X != CotaLaser.X) {

                        X.Value = TogglePTWValor.Nulo;
                    }
                    if (CotaLaserOriginal.Y != CotaLaser.Y) {

                        Y.Value = TogglePTWValor.Nulo;
                    }
                    if (CotaLaserOriginal.Z != CotaLaser.Z) {

                        Z.Value = TogglePTWValor.Nulo;
                    }
                    if (CotaLaserOriginal.LocalGizmo != CotaLaser.LocalGizmo) {
                        LocalGizmo.Value = TogglePTWValor.Nulo;
                    }
                    if (CotaLaserOriginal.OneSize != CotaLaser.OneSize) {

                        OneSize.Value = TogglePTWValor.Nulo;
                    }
                    if (CotaLaserOriginal.Space != CotaLaser.Space) {
                        Space.SetNull();
                    }
                }

                Cargando = false;
            }
        } catch (System.Exception e) {
            // Any failure clears Cargando so later change events can write again; controls set
            // before the failure keep their new values.
            Cargando = false;
        }
    }
}
