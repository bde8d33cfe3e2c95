/*
 * Depth-of-field form for camera assets. ToPath copies the enable toggle and sliders into each
 * asset's FocalsCamera sub-key, applies it to that asset's camera and then reloads the form.
 * ToForm reads the first asset's camera back into the controls and shows covering panels when the
 * effect is off or auto focus is off. Cargando stops the two from re-entering each other. The
 * auto-focus event of the camera's PostProcessVolumePTW moves the distance slider without writing
 * back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CielaSpike;
using UnityEngine.Video;
using VacuumShaders.TextureAdjustments;
using I2.Loc;
using Debug = UnityEngine.Debug;

public class FocalsCamera : PropiedadesFormularioController {
    public PostProcessVolumePTW PostProcessVolumePTW;
    public TogglePTW Enabled;
    public SliderPTW focusDistance;
    public SliderPTW aperture;
    public SliderPTW focalLength;
    public Toggle AutoFocus;
    public SliderPTW SpeedFocus;


    public GameObject TaparManualFocus;
    public GameObject TaparTodo;
    public GameObject TaparAutoFocus;


    public override void Awake() {
        base.Awake();
        // Of the form's controls, only Enabled is subscribed to ToPath in this class.
        Enabled.ValorCambiado += Enabled_ValorCambiado;
    }

    void OnDestroy() {
        Enabled.ValorCambiado -= Enabled_ValorCambiado;
    }
    void Enabled_ValorCambiado(TogglePTWValor valor, Boolean IsOn) {

        ToPath();
    }


    public override void ToPath() {
        if (Cargando) return;

        // Cargando is raised before writing, so a ToPath or ToForm triggered during the writes
        // returns early.
        Cargando = true;
        try {
            base.ToPath();
            int numAssets = Assets.Length;
            for (int i = 0; i < numAssets; ++i) {
                FocalCameraPTW FocalCameraPTW = (FocalCameraPTW)Assets[i].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.FocalsCamera);
                FocalCameraPTW.enabled = Enabled.isOn;
                FocalCameraPTW.focusDistance = this.focusDistance.value;
                FocalCameraPTW.aperture = this.aperture.value;
                FocalCameraPTW.focalLength = this.focalLength.value;
                FocalCameraPTW.AutoFocus = AutoFocus.isOn;
                FocalCameraPTW.SpeedFocus = this.SpeedFocus.value;
                FocalCameraPTW.ToCamera(((Asset)Assets[i]).Camara);
            }
            helperPTW.Refresh( );
        } catch (Exception e) {

        }

        // Reached even after a caught error, so Cargando is always cleared and the form is always
        // reloaded.
        Cargando = false;


        // Reloading shows what the first asset's camera actually holds after the writes.
        ToForm();
    }

    public override void ToForm() {

        if (Cargando) return;
        Cargando = true;
        try {

            // A fresh property is built from the first asset's camera rather than from the stored
            // sub-key. With several assets only the first is shown, and an empty or null Assets
            // ends in the catch.
            FocalCameraPTW FocalCameraPTW = new FocalCameraPTW(Assets[0].PathActivo);
            FocalCameraPTW.FromCamera(((Asset)Assets[0]).Camara);
            Enabled.isOn = FocalCameraPTW.enabled;
            this.focusDistance.value= FocalCameraPTW.focusDistance;
            this.aperture.value=FocalCameraPTW.aperture;
            this.focalLength.value=FocalCameraPTW.focalLength;
            AutoFocus.isOn = FocalCameraPTW.AutoFocus;
            this.SpeedFocus.value=FocalCameraPTW.SpeedFocus;
            this.TaparTodo.SetActive(!FocalCameraPTW.enabled);
            this.TaparAutoFocus.SetActive(!FocalCameraPTW.AutoFocus);
        } catch (Exception e) {

        }
        Cargando = false;
    }

    public override void Start() {
        base.Start();
    }

    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad) {
        // Looked up before AsociarEventos subscribes to it. If the camera has no such component
        // this is null, and the failed subscription is caught there.
        PostProcessVolumePTW = ((Asset)Assets[0]).Camara.GetComponentInChildren<PostProcessVolumePTW>();
        base.Init(Assets, TipoPropiedad);

        ToForm();
        AsociarEventos(true);

    }

    private void OnEnable() {


    }







    public void AsociarEventos(bool value) {
        try {
            if (value) {
                PostProcessVolumePTW.AutoFocosCambiado += PostProcessVolumePTW_AutoFocosCambiado;
            } else {
                PostProcessVolumePTW.AutoFocosCambiado -= PostProcessVolumePTW_AutoFocosCambiado;
            }
        } catch (Exception e) {
        }

    }

    void PostProcessVolumePTW_AutoFocosCambiado(float valor) {
        // Cargando brackets the slider write, so a ToPath reached from it returns early and the
        // auto-focus distance is not written to the assets.
        Cargando = true;
        focusDistance.value = valor;
        Cargando = false;
    }

    void Color_CambiandoColor() {

        ToPath();

    }


    void ToggleEnable_ValorCambiado(TogglePTWValor valor, bool IsOn) {

        ToPath();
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
    void Asset_MovidoEvent(Vector3 NewLocalPosition) {

    }
    void Asset_MoviendoEvent(Vector3 NewLocalPosition) {

    }

    /// <summary>
    /// Returns the first asset's position, with each axis replaced by floatExtensions.nullvalue
    /// wherever an asset differs by PracticamenteIgual. For example, positions (1,2,3) and (1,5,3)
    /// give (1, nullvalue, 3). The loop includes asset 0, which always matches itself. Returns
    /// (-1,-1,-1) when Assets is null.
    /// </summary>
    public Vector3 PosicionestoVector3Nulo() {
        if (Assets != null) {
            Vector3 Original = Assets[0].GetPositionOrLocalPosition();
            Vector3 Final = Original;


            int numAssets = Assets.Length;
            for (int i = 0; i < numAssets; ++i) {
                Vector3 Actual = Assets[i].GetPositionOrLocalPosition();
                if (!Original.x.PracticamenteIgual(Actual.x))
                    Final.x = floatExtensions.nullvalue;
                if (!Original.y.PracticamenteIgual(Actual.y))
                    Final.y = floatExtensions.nullvalue;
                if (!Original.z.PracticamenteIgual(Actual.z))
                    Final.z = floatExtensions.nullvalue;
            }
            return Final;
        }
        return Vector3.one * -1f;

    }
    public override void OnPostRenderPTW() {
        // The base post-render step runs only once assets have been set.
        if (Assets != null) {
            base.OnPostRenderPTW();

        }
    }
}
