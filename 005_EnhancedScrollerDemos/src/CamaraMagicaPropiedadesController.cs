/*
 * Binds a property form to a Cinemachine virtual camera asset, moving values both ways between the
 * widgets and the active CineMachine subkey of each selected asset's path. ToForm fills the
 * widgets from a snapshot of the live camera, and ToPath writes the widgets into every asset's
 * subkey, applies it with ToCamera and reloads the form. The shared Cargando flag keeps these two
 * from re-entering each other while widgets are being set. Look-at and follow targets are picked
 * from the scene through a message callback by name, and copy and paste transfer only the
 * accordion section named by CopiarPegarSubkeysController.Padre.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UIWidgets;
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.UI;

public class CamaraMagicaPropiedadesController : PropiedadesFormularioController

{


    public long _LookAt_AssetID = -1;


    /// <summary>
    /// A value of -1 means no look-at target; any other value is looked up as an asset ID and its
    /// public name is written into the LookAt field, otherwise the translated placeholder is shown.
    /// </summary>
    public long LookAt_AssetID
    {

        get { return _LookAt_AssetID; }
        set
        {

            _LookAt_AssetID = value;

            if (value != -1)
            {
                LookAt.text = (helperPTW.CintaMain_MeshEditor.DameObjeto(value)).Asset.NombreAssetPublico;
            }
            else
            {
                LookAt.text = helperPTW.Traducir("Select Object");
            }
        }

    }
    public long _Follow_AssetID = -1;
    /// <summary>
    /// Same scheme as LookAt_AssetID: -1 means no follow target, and the setter keeps the Follow
    /// field text in step with the ID.
    /// </summary>
    public long Follow_AssetID
    {
        get { return _Follow_AssetID; }
        set
        {
            _Follow_AssetID = value;

            if (value != -1)
            {
                Follow.text = (helperPTW.CintaMain_MeshEditor.DameObjeto(value)).Asset.NombreAssetPublico;
            }
            else
            {
                Follow.text = helperPTW.Traducir("Select Object");
            }
        }
    }



    private CineMachinePropiedadPTW Subkey;


    public MonitorPreviewPanelController MonitorPreview;
    public Dropdown ModeFollow;
    public Accordion Acordeon;
    private AccordionItem itemActivo;

    #region AcordeonOpciones

    public Toggle ShowinMainScreen;
    public Toggle ShowGuides;

    private CinemachinePTW VCam;

    #region Target
    public InputField LookAt;
    public InputField Follow;
    #endregion Target
    #region Lens Attributes
    public TogglePTW LensAttributesEnabled;
    public SliderPTW FieldOfView;
    public SliderPTW DucthPlane;

    #endregion
    #region Composer

    public GameObject TaparComposer;
    private CinemachineComposer Composer;

    public TogglePTW ComposerEnabled;

   
    #endregion Composer

    #region Transposer
    public GameObject TaparTransposer;
    public TogglePTW TransposerEnabled;
    public PanelVectorController TrackOffsetObject;
    public PanelVectorController FollowOffsetObject;
    public Toggle AlwaysTrySeeObject;
    public SliderPTW X_Damping;
    public SliderPTW Y_Damping;
    public SliderPTW Z_Damping;

    #endregion Transposer
    #region Noise
    public TogglePTW NoiseEnabled;
    public Dropdown NoiseSetting;
    public SliderPTW Amplitude;
    public SliderPTW Frequency;
    #endregion Noise

    #region Controller

    
    public override void Awake()
    {
        base.Awake();


        // The preview panel and the main-screen toggle are taken from shared external references
        // rather than from the inspector, overwriting whatever was assigned there.
        MonitorPreview = HelperCache.ReferenciasExternas.MonitorPreviewPanel.GetComponentInChildren<MonitorPreviewPanelController>(true);
        ShowinMainScreen = HelperCache.ReferenciasExternas.ShowMainScreen;


        // Noise options are loaded before any ToForm call, so NoiseSetting.value can later be set
        // to a stored index.
        LoadNoiseSetting();

        TrackOffsetObject.ValorModificadoEvent += TrackOffsetObject_ValorModificadoEvent;
        FollowOffsetObject.ValorModificadoEvent += FollowOffsetObject_ValorModificadoEvent;
        NoiseEnabled.ValorCambiado += NoiseEnabled_ValorCambiado;
        LensAttributesEnabled.ValorCambiado += LensAttributesEnabled_ValorCambiado;
        ComposerEnabled.ValorCambiado += ComposerEnabled_ValorCambiado;
        TransposerEnabled.ValorCambiado += TransposerEnabled_ValorCambiado;

        Acordeon.OnToggleItem.AddListener(OnToogleItem_event);
    }
    #region Copiar y Pegar
    /// <summary>
    /// Builds a fresh subkey from the live virtual camera state, so the copy reflects what the
    /// camera currently uses rather than a stored subkey.
    /// </summary>
    public override PropiedadObjetoPTW CopiarPegarSubkeysController_Copiar()
    {

        CineMachinePropiedadPTW cineMachinePropiedad = new CineMachinePropiedadPTW(Assets[0].PathActivo, Assets[0].VirtualCamara);
        cineMachinePropiedad.FromVCamera(VCam);


        return cineMachinePropiedad;
    }
    /// <summary>
    /// Pastes into the active CineMachine subkey of every selected asset, but PegarSubkey limits
    /// the transfer to the section named by CopiarPegarSubkeysController.Padre.
    /// </summary>
    public override void CopiarPegarSubkeysController_Pegar(PropiedadObjetoPTW subkey)
    {
        CineMachinePropiedadPTW otraPropiedad = (CineMachinePropiedadPTW)subkey;
        for (int i = 0, len = Assets.Length; i < len; i++)
        {
            CineMachinePropiedadPTW cineMachinePropiedad = (CineMachinePropiedadPTW)Assets[i].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CineMachine, true);

            //NO pegar totalmente
            PegarSubkey(otraPropiedad, ref cineMachinePropiedad);

            Asset.Refresh();
        }

        ToForm();
    }

    /// <summary>
    /// Copies one group of fields chosen by the Padre string: "Header 2" lens values, "Header 3"
    /// look-at and composer data, "Header 4" follow and transposer data, "Header 5" noise values.
    /// Any other string copies nothing.
    /// </summary>
    private void PegarSubkey(CineMachinePropiedadPTW origen, ref CineMachinePropiedadPTW Destino)
    {
        switch (CopiarPegarSubkeysController.Padre)
        {
            case "Header 2":
                Destino.FieldOfView = origen.FieldOfView;
                Destino.DucthPlane = origen.DucthPlane;
                Destino.LensAttributesEnabled = origen.LensAttributesEnabled;
                break;            
            case "Header 3":
                Destino.LookAt_AssetID = origen.LookAt_AssetID;
                Destino.TrackerOffset = origen.TrackerOffset;
                Destino.ComposerEnabled = origen.ComposerEnabled;
                origen.ComposerSettingsData.CopyTo(ref Destino.ComposerSettingsData);
                break;
            case "Header 4":
                Destino.TransposerEnabled = origen.TransposerEnabled;
                Destino.FollowOffset = origen.FollowOffset;
                Destino.Follow_AssetID = origen.Follow_AssetID;
                Destino.ModeFollow = origen.ModeFollow;
                Destino.Damping = origen.Damping;
                Destino.AlwaysTrySeeObject = origen.AlwaysTrySeeObject;
                break;
            case "Header 5":
                Destino.NoiseEnabled = origen.NoiseEnabled;
                Destino.efectoNoise = origen.efectoNoise;
                Destino.AmplitudeGain = origen.AmplitudeGain;
                Destino.FrecuencyGain = origen.FrecuencyGain;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Applies the same partial paste to every CineMachine subkey before the pasted subkey's
    /// PorcentajeSegmento on each asset's active path; OfType drops entries of any other class.
    /// </summary>
    public override void CopiarPegarSubkeysController_PegarAnteriores(PropiedadObjetoPTW subkey)
    {
        CineMachinePropiedadPTW otraPropiedad = (CineMachinePropiedadPTW)subkey;
        for (int i = 0, len = Assets.Length; i < len; i++)
        {
            List<CineMachinePropiedadPTW> lista = Assets[i].PathActivo.DameSubkeysAnteriores(TipoPropiedadObjeto.CineMachine, subkey.PorcentajeSegmento).OfType<CineMachinePropiedadPTW>().ToList();

            for (int ic = 0, lencs = lista.Count; ic < lencs; ic++)
            {
                //NO pegar totalmente
                CineMachinePropiedadPTW cineMachinePropiedad = lista[ic];

                PegarSubkey(otraPropiedad, ref cineMachinePropiedad);
            }

            Asset.Refresh();
        }

        ToForm();
    }

    /// <summary>
    /// Mirror of the previous method for subkeys after the pasted subkey's PorcentajeSegmento.
    /// </summary>
    public override void CopiarPegarSubkeysController_PegarPosteriores(PropiedadObjetoPTW subkey)
    {
        CineMachinePropiedadPTW otraPropiedad = (CineMachinePropiedadPTW)subkey;
        for (int i = 0, len = Assets.Length; i < len; i++)
        {
            List<CineMachinePropiedadPTW> lista = Assets[i].PathActivo.DameSubkeysPosteriores(TipoPropiedadObjeto.CineMachine, subkey.PorcentajeSegmento).OfType<CineMachinePropiedadPTW>().ToList();


            for (int ic = 0, lencs = lista.Count; ic < lencs; ic++)
            {
                //NO pegar totalmente
                CineMachinePropiedadPTW cineMachinePropiedad = lista[ic];

                PegarSubkey(otraPropiedad, ref cineMachinePropiedad);
            }

            Asset.Refresh();
        }

        ToForm();
    }
    #endregion Copiar y Pegar
    #region Eventos
    private void TransposerEnabled_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }
    private void ComposerEnabled_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }
    private void LensAttributesEnabled_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }
    private void NoiseEnabled_ValorCambiado(TogglePTWValor valor, bool IsOn)
    {
        ToPath();
    }
    private void FollowOffsetObject_ValorModificadoEvent(Vector3 Valor, Vector3 Delta, SpinnerModificadoType SpinnerModificadoType)
    {
        ToPath();
    }
    /// <summary>
    /// Ends guide mode: clears the ShowGuides toggle, re-activates this form and the main-screen
    /// toggle hidden by ComprobarShowGuides, and selects this camera again. The general cursor is
    /// shown only while EditandoSix is set.
    /// </summary>
    internal void ShowGuidesEnd()
    {
        try
        {
            ShowGuides.isOn = false;
            gameObject.SetActive(true);
            ShowinMainScreen.gameObject.SetActive(true);
            helperPTW.SeleccionarCamara(VCam);



            if (helperPTW.EditandoSix)
            {

                helperPTW.CintaMain_MeshEditor.CursorGeneral.Show();
            }
        }
        catch (Exception)
        {

        }


    }
    private void TrackOffsetObject_ValorModificadoEvent(Vector3 Valor, Vector3 Delta, SpinnerModificadoType SpinnerModificadoType)
    {
        ToPath();
    }


    /// <summary>
    /// Hides the camera view, then asks the mesh editor to pick a scene object and send the result
    /// to ObjetoSeleccionadoForLookAt_MSG on this game object.
    /// </summary>
    public void SelectLooakAt_Click()
    {
        DebugPTW.Log(helperPTW.Traducir("Select object to Look at"));
        VCam.CamaraTVVisible(false);


        helperPTW.CintaMain_MeshEditor.SeleccionarDelaEscena(gameObject, "ObjetoSeleccionadoForLookAt_MSG");
    }

    public void ObjetoSeleccionadoForLookAt_MSG_Cancel()
    {
        ObjetoSeleccionadoForLookAt_MSG(null);
    }



    /// <summary>
    /// Resets the lens sliders to field of view 40 and Dutch plane 0.
    /// </summary>
    public void ResetLensAtributes_Click()
    {
        FieldOfView.value = 40f;
        DucthPlane.value = 0.0f;
    }
    /// <summary>
    /// Receives the picked object, or null from the cancel handler. A non-null object must be a
    /// DrawPoligonPTW_Controller, whose asset ID becomes the look-at target before ToPath stores
    /// it. Both paths restore the camera view and reselect this asset.
    /// </summary>
    public void ObjetoSeleccionadoForLookAt_MSG(object Objeto)
    {
        if (Objeto != null)
        {
            DrawPoligonPTW_Controller objeto = (DrawPoligonPTW_Controller)Objeto;
            objeto.CC_MouseExit();
            LookAt_AssetID = objeto.Asset.IDAsset;
            ToPath();
            UpdateTraslationGizmo();
        }
        VCam.CamaraTVVisible(true);

       
        
        helperPTW.CintaMain_MeshEditor.SeleccionarObjeto(Asset.GameObject);

        // Drawing-polygon activation is blocked here and released one frame later by SelectObject.
        helperPTW.CintaMain_MeshEditor.CancelDrawpoligonoActivo= true;
        StartCoroutine(SelectObject(Asset.DrawPoligonPTW_Controller));



    }
    public void SelectFollow_Click()
    {
        DebugPTW.Log(helperPTW.Traducir("Select object to Follow"));
        VCam.CamaraTVVisible(false);
        helperPTW.CintaMain_MeshEditor.SeleccionarDelaEscena(gameObject, "ObjetoSeleccionadoForFollow_MSG");
    }

    public void ObjetoSeleccionadoForFollow_MSG_Cancel()
    {
        ObjetoSeleccionadoForFollow_MSG(null);
    }
    /// <summary>
    /// Like the look-at callback, but the follow ID is also written straight into every asset's
    /// virtual camera, and the offset panel is loaded from VCam before ToPath reads it back.
    /// </summary>
    public void ObjetoSeleccionadoForFollow_MSG(object Objeto)
    {
        if (Objeto != null)
        {
            DrawPoligonPTW_Controller objeto = (DrawPoligonPTW_Controller)Objeto;
            objeto.CC_MouseExit();
            Follow_AssetID = objeto.Asset.IDAsset;
            for (int i = 0, len = Assets.Length; i < len; i++)
            {
                Assets[i].VirtualCamara.Follow_AssetID = Follow_AssetID;

                FollowOffsetObject.Value = VCam.FollowOffset;

                ToPath();
            }

            UpdateTraslationGizmo();
        }
        VCam.CamaraTVVisible(true);

        helperPTW.CintaMain_MeshEditor.SeleccionarObjeto(Asset.GameObject);
        helperPTW.CintaMain_MeshEditor.CancelDrawpoligonoActivo = true;
        StartCoroutine(SelectObject(Asset.DrawPoligonPTW_Controller));
    }
    /// <summary>
    /// Waits until the end of the frame before clearing CancelDrawpoligonoActivo and making this
    /// asset's polygon controller the active one.
    /// </summary>
    private IEnumerator SelectObject(DrawPoligonPTW_Controller objeto)
    {
        yield return new WaitForEndOfFrame();
        helperPTW.CintaMain_MeshEditor.CancelDrawpoligonoActivo = false;
        helperPTW.CintaMain_MeshEditor.DrawPoligonPTW_Activo = Asset.DrawPoligonPTW_Controller;
    }
    /// <summary>
    /// Detaches the two offset panel handlers that Awake attached.
    /// </summary>
    private void OnDestroy()
    {
        TrackOffsetObject.ValorModificadoEvent -= TrackOffsetObject_ValorModificadoEvent;
        FollowOffsetObject.ValorModificadoEvent -= FollowOffsetObject_ValorModificadoEvent;
    }

    /// <summary>
    /// Options are added in NoiseSettings order, so the dropdown index is the value stored in
    /// efectoNoise. AddOptions appends, so each call adds the whole list again.
    /// </summary>
    public void LoadNoiseSetting()
    {
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        List<NoiseSettings> noiseSettings = helperPTW.CineMachineCorePTW.NoiseSettings;
        for (int i = 0, len = noiseSettings.Count; i < len; i++)
        {
            Dropdown.OptionData option = new Dropdown.OptionData(noiseSettings[i].name);

            options.Add(option);
        }

        NoiseSetting.AddOptions(options);
        NoiseSetting.value = 0;
    }

    #endregion
    #endregion Controller
    #endregion AcordeonOpciones

    #region Vista Unity
    /// <summary>
    /// Reloads the form only when the refreshed property is a CineMachine one.
    /// </summary>
    public override void ToForm_FromPathGameobjectRefresh(Propiedad_BasePTW PropiedadActual)
    {
        if (PropiedadActual.TipoPropiedadObjeto == TipoPropiedadObjeto.CineMachine)
        {
            ToForm();
        }
    }



    public override void ToPath()
    {
        // Returns at once while ToForm or another ToPath is running, so change events raised while
        // widgets are being set do not write half-loaded values back.
        if (Cargando) return;

        Cargando = true;



        try
        {
            base.ToPath();

            for (int i = 0, leng = Assets.Length; i < leng; i++)
            {
                // Each selected asset receives the same widget values in its own active
                // CineMachine subkey.
                CineMachinePropiedadPTW VCamSubkey = (CineMachinePropiedadPTW)Assets[i].PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.CineMachine, true);
                
                // The main camera's field of view follows the slider directly, whether or not lens
                // attributes are enabled.
                helperPTW.Cameramain.fieldOfView = FieldOfView.value;


                VCamSubkey.LensAttributesEnabled = LensAttributesEnabled.DameValor(false);
                VCamSubkey.FieldOfView = FieldOfView.value;
                VCamSubkey.DucthPlane = DucthPlane.value;


                VCamSubkey.ComposerEnabled = ComposerEnabled.DameValor(false);
                VCamSubkey.TrackerOffset = TrackOffsetObject.Value;
                VCamSubkey.LookAt_AssetID = LookAt_AssetID;
                
                VCamSubkey.ComposerSettingsData.FromComposer(Composer);


                // The dropdown index is offset by one from the enum: index 0 is stored as
                // transposer offset type 1, and ToForm subtracts 1 again.
                VCamSubkey.ModeFollow = (CinemachineTransposer.TransposerOffsetType)(ModeFollow.value + 1);
                VCamSubkey.TransposerEnabled = TransposerEnabled.DameValor(false);


                VCamSubkey.FollowOffset = FollowOffsetObject.Value;
                VCamSubkey.Follow_AssetID = Follow_AssetID;


                VCamSubkey.AlwaysTrySeeObject = AlwaysTrySeeObject.isOn;

                VCamSubkey.Damping = new Vector3(X_Damping.value, Y_Damping.value, Z_Damping.value);


                VCamSubkey.NoiseEnabled = NoiseEnabled.DameValor(false);
                VCamSubkey.efectoNoise = NoiseSetting.value;
                VCamSubkey.AmplitudeGain = Amplitude.value;
                VCamSubkey.FrecuencyGain = Frequency.value;
                VCamSubkey.ToCamera(Assets[i]);
                // ToCamera can leave a different follow offset on the subkey; the panel is then
                // updated to match, with CancelEvent set only around that assignment.
                if (VCamSubkey.FollowOffset != FollowOffsetObject.Value)
                {
                    FollowOffsetObject.CancelEvent = true;
                    FollowOffsetObject.Value = VCamSubkey.FollowOffset;
                    FollowOffsetObject.CancelEvent = false;
                }

            }


            // The asset is refreshed at its path's current camera percentage once all subkeys are
            // written.
            Asset.Refresh(Asset.PathActivo.PorcentajeCamara);
        }
        catch (Exception)
        {

            DebugPTW.LogError("Error en ToPath()");
        }


        // Cargando is cleared before ToForm, because ToForm also returns early while it is set;
        // the form is then reloaded from the camera that was just updated.
        Cargando = false;
        ToForm();
    }



    public void ShowinMainScreen_Click()
    {


        ToForm();
    }
    public void OnToogleItem_event(AccordionItem item)
    {
        itemActivo = item;
        UpdateTraslationGizmo();
        ToForm();
    }
    public void UpdateTraslationGizmo()
    {
    }

    #region Ayuda para Elegir Limites
    /// <summary>
    /// The camera keeps updating the main or secondary view while either toggle is on, and the
    /// editor gizmo is hidden in that case.
    /// </summary>
    public void ComprobarShowGuides()
    {
        VCam.ActualizarPosicionCamaraPrincipaloSecundaria = ShowinMainScreen.isOn || ShowGuides.isOn;

        helperPTW.CintaMain_MeshEditor.GizmoVisible(!VCam.ActualizarPosicionCamaraPrincipaloSecundaria);


        // Acts only when the guide state changes. Turning guides on while the second accordion
        // item is open hides the main-screen toggle, clears the screen, logs the usage hint and
        // registers this camera as the one showing guides.
        if (VCam.ShowGuides != ShowGuides.isOn)
        {
            VCam.ShowGuides = ShowGuides.isOn;
            if (Acordeon.DataSource[1].Open && VCam.ShowGuides)
            {

                ShowinMainScreen.gameObject.SetActive(false);
                helperPTW.CintaMain_MeshEditor.ClearScreen(true);
                helperPTW.CintaMain_MeshEditor.AddLog("Use the mouse (over white zone) for frame the composition. Press Esc. for exit");
                helperPTW.CineMachineCorePTW.CamaraShowGuides = VCam;
            }
        }
    }
    #endregion Ayuda para Elegir Limites
    #region Moviendo

   

    #endregion Moviendo


    public override void ToForm()
    {
        ToForm(null);
    }

    /// <summary>
    /// With no subkey given, a snapshot is built from the live virtual camera, so the form shows
    /// the camera state rather than a stored subkey.
    /// </summary>
    public void ToForm(CineMachinePropiedadPTW Subkey)
    {
        if (Cargando) return;

        base.ToForm();


        // Set after base.ToForm and held while every widget is assigned, so any ToPath they
        // trigger returns early.
        Cargando = true;
        try
        {
            if (Subkey == null)
            {
                Subkey = new CineMachinePropiedadPTW(Assets[0].PathActivo,Assets[0].VirtualCamara);
                Subkey.FromVCamera(VCam);

            }

            ComprobarShowGuides();

            LookAt_AssetID = Subkey.LookAt_AssetID;


            // TaparComposer is active only when no look-at target is set (-1), and TaparTransposer
            // below likewise when no follow target is set.
            TaparComposer.SetActive(LookAt_AssetID == -1);

            Follow_AssetID = Subkey.Follow_AssetID;
            TaparTransposer.SetActive(Follow_AssetID == -1);

            LensAttributesEnabled.ValueBool = Subkey.LensAttributesEnabled;
            FieldOfView.value = Subkey.FieldOfView;
            DucthPlane.value = Subkey.DucthPlane;

            ComposerEnabled.ValueBool = Subkey.ComposerEnabled;

            TrackOffsetObject.Value = Subkey.TrackerOffset;


            TransposerEnabled.ValueBool = Subkey.TransposerEnabled;
            ModeFollow.value = ((int)Subkey.ModeFollow) - 1;
            FollowOffsetObject.Value = Subkey.FollowOffset;
            AlwaysTrySeeObject.isOn = Subkey.AlwaysTrySeeObject;
            X_Damping.value = Subkey.Damping.x;
            Y_Damping.value = Subkey.Damping.y;
            Z_Damping.value = Subkey.Damping.z;

            NoiseEnabled.ValueBool = Subkey.NoiseEnabled;
            NoiseSetting.value = Subkey.efectoNoise;
            Amplitude.value = Subkey.AmplitudeGain;
            Frequency.value = Subkey.FrecuencyGain;

            Asset.DrawPoligonPTW_Controller.RefreshGizmo();



        }
        catch (System.Exception ex)
        {
            DebugPTW.LogError("Error en ToForm(): " + ex.Message);
        }

        Cargando = false;

    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// VCam and the camera's back-reference to this form are set first, because ToForm, ToPath and
    /// the event handlers read VCam.
    /// </summary>
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {

        base.Init(Assets, TipoPropiedad);


        VCam = Asset.VirtualCamara;
        VCam.FormularioPropieades = this;
        VCam.Camara.enabled = true;


        AsociarEventos(true);


        // Composer is cached here for ToPath, which copies its settings into each subkey.
        Composer = VCam.Composer;


        ToForm();



        MonitorPreview.Init(VCam);
    }





    private void Asset_ToPathEvent()
    {


        ToPath();
    }

    /// <summary>
    /// Follows the asset as it is moved by writing its new local position into the follow offset
    /// panel.
    /// </summary>
    private void Asset_MoviendoEvent(Vector3 NewLocalPosition)
    {
        FollowOffsetObject.Value = NewLocalPosition;
    }

    private void OnEnable()
    {
       
    }

    private void Asset_BeforeDeleteEvent()
    {
        Hide();
    }




    public override void Hide()
    {
        base.Hide();


    }
    public void AsociarEventos(bool asociar)
    {
        if (asociar)
        {
            Asset.MoviendoEvent += Asset_MoviendoEvent;
            Asset.ToPathEvent += Asset_ToPathEvent;
        }
        else
        {
            Asset.MoviendoEvent -= Asset_MoviendoEvent;
            Asset.ToPathEvent -= Asset_ToPathEvent;
        }
    }

   
    /// <summary>
    /// Skipped entirely while guides are shown, so the asset events and the camera's form link stay
    /// in place until ShowGuidesEnd re-activates the form.
    /// </summary>
    public override void Disabled()
    {
        if (!ShowGuides.isOn)
        {
            if (Asset != null)
            {
                AsociarEventos(false);

                if (Asset.VirtualCamara != null) Asset.VirtualCamara.FormularioPropieades = null;
            }


            base.Disabled();
        }

    }


    public override void OnPostRenderPTW()
    {
        // Assets is null until Init has run, so the base post-render step is skipped before then.
        if (Assets != null) base.OnPostRenderPTW();
    }

    #endregion
}
