/*
 * Wraps a Cinemachine virtual camera and its composer, transposer and Perlin noise components,
 * exposes their settings as properties, and binds them to an Asset and its drawn camera object.
 * Awake finds the child components and clones a key-frame handle used to drag the composer's
 * tracked offset; Init binds the wrapper to an Asset, and Dispose undoes that binding.
 * UpdateGuides draws the composer's hard and soft zones with IMGUI and passes mouse events to
 * OnGuiHandleBarDragging, which moves or resizes those zones. Follow and look-at targets are set
 * by asset ID, with -1 meaning none, and changing the follow target or binding mode recomputes
 * FollowOffset. FromXML only parses the saved settings into SubkeyLoad, and PostCargaFichero must
 * run afterwards to apply them.
 */
using System;
using UnityEngine;
using Cinemachine;
using Cinemachine.Utility;
public class CinemachinePTW : MonoBehaviour {
    /// <summary>
    /// Holds the settings parsed by FromXML until PostCargaFichero applies them to this camera.
    /// </summary>
    public CineMachinePropiedadPTW SubkeyLoad;
    public Asset Asset;
    bool _ShowGuides;
    /// <summary>
    /// The setter also copies the flag to the mesh editor's CinemachineEditandoGizmos, so the
    /// editor and this camera agree on whether guides are being edited.
    /// </summary>
    public bool ShowGuides {
        get {
            return _ShowGuides;
        }
        set {
            _ShowGuides = value;
            helperPTW.CintaMain_MeshEditor.CinemachineEditandoGizmos = value;
        }
    }
    public CinemachineBrain CamaraAutoGenCineMachine;
    public CinemachineComposer Composer;
    public CinemachineBasicMultiChannelPerlin Noise;
    public Transform CamaraTV;
    public CameraGizmos CameraGizmos;
    public Camera Camara;
    public KeyFrameNaranjaController KeyNaranjaItem;
    public KeyFrameNaranjaController LookAtKeyNaranja;
    public DrawCamara_Controller DrawCamara_Controller;
    public CamaraMagicaPropiedadesController FormularioPropieades;
    public bool OrbitCamera = false;
    /// <summary>
    /// The enum order matches the mDragBars indices: Center is 0, the soft lines
    /// left/top/right/bottom are 1 to 4, and the hard lines are 5 to 8. NONE ends the hit-test loop
    /// and also means that no drag is active.
    /// </summary>
    private enum DragBar {
        Center,
        SoftBarLineLeft,
        SoftBarLineTop,
        SoftBarLineRight,
        SoftBarLineBottom,
        HardBarLineLeft,
        HardBarLineTop,
        HardBarLineRight,
        HardBarLineBottom,
        NONE
    }
    public CinemachineTransposer Transposer;
    DragBar mDragging = DragBar.NONE;
    /// <summary>
    /// Screen-pixel hit rectangles. UpdateGuides rebuilds them on each call, and
    /// OnGuiHandleBarDragging reads them.
    /// </summary>
    Rect[] mDragBars = new Rect[9];
    /// <summary>
    /// Each bar is centred on its guide line, so a line at x = 200 gives a bar from 198.5 to 201.5.
    /// </summary>
    const float kGuideBarWidthPx = 3f;
    void Awake () {
        // The true argument makes the lookups include inactive children. Awake then hands VCam to
        // the transposer before the clone below is set up.
        Composer = this.GetComponentInChildren<CinemachineComposer>(true);
        Transposer = this.GetComponentInChildren<CinemachineTransposer>(true);
        VCam = this.GetComponentInChildren<CinemachineVirtualCamera>(true);
        Noise = this.GetComponentInChildren<CinemachineBasicMultiChannelPerlin>(true);
        Transposer.CinemachineVirtualCamera = VCam;
        // The look-at handle is a copy of KeyNaranjaItem under the same parent. It allows
        // translation only and stays hidden until the LookAt_AssetID setter shows it for a
        // selected asset.
        LookAtKeyNaranja = Instantiate(KeyNaranjaItem).GetComponent<KeyFrameNaranjaController>();
        LookAtKeyNaranja.SoloTraslacion = true;
        LookAtKeyNaranja.SetParent(KeyNaranjaItem.transform.parent);
        LookAtKeyNaranja.Visible(false);
        LookAtKeyNaranja.LossyScale = Vector3.one;
        LookAtKeyNaranja.Dragging += LookAtKeyNaranja_Dragging;
        LookAtKeyNaranja.Asset = Asset;
    }
    /// <summary>
    /// deltaDrag is applied through the conjugate of the look-at rotation, which for a unit
    /// quaternion is its inverse. This puts the offset in the target's local frame, and
    /// TrackerOffsetOriented rotates it back.
    /// </summary>
    void LookAtKeyNaranja_Dragging(Vector3 deltaDrag) {

        // The handle position is saved here and restored after the camera update, so the handle
        // ends where the drag left it whatever ActualizarCamara does.
        Vector3 p2 = LookAtKeyNaranja.position;
        Composer.m_TrackedObjectOffset +=(VCam.LookAt.rotation.Conjugate()*deltaDrag);
       if (!FormularioPropieades.IsNull()) {

            // The form field is written with CancelEvent raised around the assignment, and ToPath
            // is then called explicitly.
            FormularioPropieades.TrackOffsetObject.CancelEvent = true;
            FormularioPropieades.TrackOffsetObject.Value = Composer.m_TrackedObjectOffset;
            FormularioPropieades.TrackOffsetObject.CancelEvent = false;
            FormularioPropieades.ToPath();
        }

        helperPTW.CineMachineCorePTW.Brain.ActualizarCamara(this);
        LookAtKeyNaranja.position = p2;
    }
    /// <summary>
    /// Clears the shared gizmo-editing flag and hides the handle, so a disabled camera leaves no
    /// editing state behind.
    /// </summary>
    void OnDisable() {
        helperPTW.CintaMain_MeshEditor.CinemachineEditandoGizmos = false;
        LookAtKeyNaranja.Hide();
    }
    /// <summary>
    /// On mouse down this picks the first bar, in enum order, whose enlarged rect holds the
    /// pointer. On mouse up it clears the selection. On drag it turns the pixel motion into a
    /// fraction of the screen and changes the composer's soft or hard rect.
    /// </summary>
    private void OnGuiHandleBarDragging(float screenWidth, float screenHeight) {
        if (Event.current == null)
            return;
        if (Event.current.type == EventType.MouseUp)
            mDragging = DragBar.NONE;
        if (Event.current.type == EventType.MouseDown) {
            mDragging = DragBar.NONE;
            for (DragBar i = DragBar.Center; i < DragBar.NONE && mDragging == DragBar.NONE; ++i) {
                // Bars are enlarged by 5 px on each side to make them easier to hit. On each axis
                // where the Center rect is wider than 15 px, it is instead shrunk by 5 px, so
                // clicks near its edges fall through to the line bars. For example, a width of 100
                // gives a 90 px hit area, while a width of 12 gives 22.
                Vector2 inflate = new Vector2(5, 5);
                if (i == DragBar.Center) {
                    if (mDragBars[(int)i].width > 3 * inflate.x)
                        inflate.x = -inflate.x;
                    if (mDragBars[(int)i].height > 3 * inflate.y)
                        inflate.y = -inflate.y;
                }
                if (mDragBars[(int)i].Inflated(inflate).Contains(Event.current.mousePosition))
                    mDragging = i;
            }
        }
        if (mDragging != DragBar.NONE && Event.current.type == EventType.MouseDrag) {
            // The delta is normalised to the screen size: a 10 px drag on a 1000 px wide view
            // becomes 0.01.
            Vector2 delta = new Vector2(
                    Event.current.delta.x / screenWidth,
                    Event.current.delta.y / screenHeight);
            Rect hard = Composer.HardGuideRect;
            Rect soft = Composer.SoftGuideRect;
            switch (mDragging) {
                case DragBar.Center:
                    // Center moves the soft rect without resizing it.
                    soft.position += delta;
                    break;
                case DragBar.SoftBarLineLeft:
                    // Inflated changes both opposite sides by the same amount, so dragging one
                    // line also moves the line facing it. With soft x from 0.4 to 0.6, a leftward
                    // drag of 0.01 gives 0.39 to 0.61.
                    soft = soft.Inflated(new Vector2(-delta.x, 0));
                    break;
                case DragBar.SoftBarLineRight:
                    soft = soft.Inflated(new Vector2(delta.x, 0));
                    break;
                case DragBar.SoftBarLineTop:
                    soft = soft.Inflated(new Vector2(0, -delta.y));

                    break;
                case DragBar.SoftBarLineBottom:
                    soft = soft.Inflated(new Vector2(0, delta.y));

                    break;
                case DragBar.HardBarLineLeft:
                    hard = hard.Inflated(new Vector2(-delta.x, 0));

                    break;
                case DragBar.HardBarLineRight:
                    hard = hard.Inflated(new Vector2(delta.x, 0));

                    break;
                case DragBar.HardBarLineBottom:
                    hard = hard.Inflated(new Vector2(0, delta.y));

                    break;
                case DragBar.HardBarLineTop:
                    hard = hard.Inflated(new Vector2(0, -delta.y));

                    break;
            }
            // The composer values read here are still the old ones, so only the rects that
            // actually changed are written. Asset.ToPath then runs on every drag event.
            SetNewBounds(Composer.HardGuideRect, Composer.SoftGuideRect, hard, soft);
            Asset.ToPath();
        }

    }
    /// <summary>
    /// Assigns each composer rect only when it differs from the current value.
    /// </summary>
    private void SetNewBounds(Rect oldHard, Rect oldSoft, Rect newHard, Rect newSoft) {
        if (oldSoft != newSoft || oldHard != newHard) {
            if (oldSoft != newSoft)
                Composer.SoftGuideRect = newSoft;
            if (oldHard != newHard)
                Composer.HardGuideRect = newHard;
        }
    }
  
    /// <summary>
    /// Packs the transposer's three per-axis damping fields into one vector.
    /// </summary>
    public UnityEngine.Vector3 Damping {
        get {
            return new Vector3(Transposer.m_XDamping, Transposer.m_YDamping, Transposer.m_ZDamping);
        }
        set {
            Transposer.m_XDamping = value.x;
            Transposer.m_YDamping = value.y;
            Transposer.m_ZDamping = value.z;
        }
    }
    internal float AmplitudeGain {
        get {
            return Noise.m_AmplitudeGain;
        } set {
            Noise.m_AmplitudeGain = value;
        }
    }
    /// <summary>
    /// Returns 0 when no Asset is bound.
    /// </summary>
    internal long IDCamara {
        get {
            if (Asset == null)
                return 0;
            return Asset.IDAsset;
        }
    }

    bool _ShowCameraFrustrum = false;
    public bool ShowCameraFrustrum {
        get {
            return _ShowCameraFrustrum;
        }

        set {
            _ShowCameraFrustrum = value;
            if (ShowCameraFrustrumChange != null) ShowCameraFrustrumChange();

        }
    }
    internal float FrecuencyGain {
        get {
            return Noise.m_FrequencyGain;
        } set {
            Noise.m_FrequencyGain = value;
        }
    }
    public CinemachineVirtualCamera VCam;
    public Asset AssetLookAt;
    public Asset AssetFollow;
    public delegate void SinParametros();
    public event CinemachinePTW.SinParametros ShowCameraFrustrumChange;
    public bool ObjectsEnabled {
        get {
            return true;

        }
     }
    /// <summary>
    /// -1 means no look-at target.
    /// </summary>
    long _LookAt_AssetID = -1;
    public long LookAt_AssetID {
        get {
            return _LookAt_AssetID;
        }

        set {
            // The setter always resolves the target again, even when the ID is unchanged. Any
            // other ID uses DameTransformAsset, which also fills AssetLookAt. -1 uses the shared
            // LookAtFollowNulo transform. The handle is then placed at the target plus the
            // oriented offset and shown only if the bound asset is selected; with no transform it
            // is hidden.
            _LookAt_AssetID = value;
            if (_LookAt_AssetID != -1) {
                VCam.m_LookAt = helperPTW.CintaMain_MeshEditor.DameTransformAsset(_LookAt_AssetID, out AssetLookAt);
            } else {
                VCam.m_LookAt = helperPTW.CineMachineCorePTW.LookAtFollowNulo;
            }
            if (VCam.m_LookAt != null) {
                LookAtKeyNaranja.position = VCam.m_LookAt.position + TrackerOffsetOriented;
                if (Asset != null && Asset.DrawPoligonPTW_Controller.Seleccionado) {
                    LookAtKeyNaranja.Visible(true);
                }
            } else
                LookAtKeyNaranja.Hide();
        }
    }
    public Transform LookAt {
        get {
            return VCam.m_LookAt;
        }
    }
    public Transform Follow {
        get {
            return VCam.m_Follow;
        }
    }


    
    /// <summary>
    /// Computes the camera position, then subtracts from FollowOffset how far Asset.Position has
    /// moved from PosicionActual, and computes again. Callers pass the position read before their
    /// change. If the first pass leaves the Asset at (2,0,0) and PosicionActual was (0,0,0), the
    /// offset drops by (2,0,0) before the second pass.
    /// </summary>
    public void UpdateFollowOffset(Vector3 PosicionActual) {
       
        helperPTW.CineMachineCorePTW.CalcularCamaraPosition(this);
        Vector3 delta = (Asset.Position - PosicionActual);
        FollowOffset -= delta;
       
        helperPTW.CineMachineCorePTW.CalcularCamaraPosition(this);
    }
    long _Follow_AssetID = -1;
    public long Follow_AssetID {
        get {
            return _Follow_AssetID;
        }

        set {
            // The first branch runs for a new ID other than -1, or for the same ID while no follow
            // transform is set. The second clause also holds for -1 when m_Follow is null, so -1
            // is then passed to DameTransformAsset. Setting -1 on a set target takes the clearing
            // branch instead.
            if ((value != -1 && _Follow_AssetID != value) || (_Follow_AssetID == value && VCam.m_Follow == null)) {
                _Follow_AssetID = value;
                VCam.m_Follow = helperPTW.CintaMain_MeshEditor.DameTransformAsset(_Follow_AssetID, out AssetFollow);
                Transposer.Follow_AssetID = value;
                Transposer.Asset = AssetFollow;

                // Captures the current position so UpdateFollowOffset can compensate for the new
                // target.
                UnityEngine.Vector3 p = Asset.Position;
                UpdateFollowOffset(p);
            } else if (value == -1 && _Follow_AssetID != value) {
                Transposer.Asset = null;
                Transposer.Follow_AssetID = value;
                _Follow_AssetID = value;
                VCam.m_Follow = helperPTW.CineMachineCorePTW.LookAtFollowNulo;
            }
        }
    }
    internal void ExitPlayMode(int i) {
        // Restores the state captured by EnterPlayMode. ActivaEnterPlayMode starts false, so
        // calling this without EnterPlayMode first deactivates the camera.
        enabled = ActivaEnterPlayMode;
        gameObject.SetActive(ActivaEnterPlayMode);
    }
    bool ActivaEnterPlayMode;
    internal void EnterPlayMode(int i) {
        ActivaEnterPlayMode = enabled && gameObject.activeSelf;
    }
    public Transform Following {
        get {
            return VCam.m_Follow;
        }
    }

    public bool LensAttributesEnabled {
        get {
            return VCam.m_LensAttributes.LensAttributesEnabled;

        }
        set {
            VCam.m_LensAttributes.LensAttributesEnabled = value;
        }
    }

    internal void CamaraTVVisible(bool v) {
        CamaraTV.gameObject.SetActive(v);
    }

    /// <summary>
    /// The setter keeps three copies of the field of view in step: the virtual camera lens, the
    /// Unity Camera and HelperCache.FovActual.
    /// </summary>
    public float FieldOfView {
        get {
            return VCam.m_LensAttributes.FieldOfView;
        }
        set {
            VCam.m_LensAttributes.FieldOfView = value;
            Camara.fieldOfView = value;
            HelperCache.FovActual = value;
        }
    }
    public float farClipPlane {
        get {
            return 100f;
        }
    }
    public float focalLength {
        get {
            return 10;
        }
        set {
        }
    }
    public float nearClipPlane {
        get {
            return 0.1f;
        }set {
            
        }
    }
    public float DucthPlane {
        get {
            return VCam.m_LensAttributes.Dutch;
        }
        // The setter rolls CamaraTV around its local Z axis to match the lens Dutch angle.
        set {
            VCam.m_LensAttributes.Dutch = value;
            CamaraTV.localEulerAngles= new Vector3(0f, 0f , VCam.m_LensAttributes.Dutch);
        }
    }

    public bool ComposerEnabled {
        get {
            return Composer.Activo;
        }

        set {
            Composer.Activo = value;
        }
    }

    public Vector3 TrackerOffset {
        get {
            return Composer.m_TrackedObjectOffset;
        }

        set {
            Composer.m_TrackedObjectOffset = value;
        }
    }
    /// <summary>
    /// Rotates the local tracked offset into world space. The getter needs LookAt to be set.
    /// </summary>
    public Vector3 TrackerOffsetOriented {
        get {
            return (LookAt.rotation) * Composer.m_TrackedObjectOffset;
        }
    }
    public bool TransposerEnabled {
        get {
            return Transposer.Activo;
        }

        set {
            Transposer.Activo = value;
        }
    }
    public Vector3 FollowOffset {
        get {
            return Transposer.m_FollowOffset;
        }

        set {
            Transposer.m_FollowOffset = value;
        }
    }
    public CinemachineTransposer.TransposerOffsetType ModeFollow {
        get {
            return Transposer.m_BindingMode;
        }

        // The setter does nothing while a file is loading. It also does nothing when the mode is
        // unchanged; otherwise it uses UpdateFollowOffset to compensate for the new binding mode.
        set {

            if (helperPTW.CargandoFichero) return;
            if (Transposer.m_BindingMode != value) {

                UnityEngine.Vector3 p = Asset.Position;
                Transposer.m_BindingMode = value;
                UpdateFollowOffset(p);
            }
        }
    }

    public bool AlwaysTrySeeObject {
        get {
            return Transposer.AtravesarObjetosMientrasSeOrbita;
        }

        set {

            Transposer.AtravesarObjetosMientrasSeOrbita = value;

        }
    }
    public bool NoiseEnabled {
        get {
            return Noise.Activo;
        }

        set {
            Noise.Activo = value;
        }
    }
    /// <summary>
    /// An index passed to DameNoise. It starts at -1, and Noise.m_Definition is left untouched
    /// until the setter runs.
    /// </summary>
    public int efectoNoise {
        get {
            return _efectoNoise;
        }

        set {
            _efectoNoise = value;
            Noise.m_Definition = helperPTW.CineMachineCorePTW.DameNoise(_efectoNoise);
        }
    }
    int _efectoNoise = -1;

    public bool ActualizarPosicionCamaraPrincipaloSecundaria {
        get {
            return helperPTW.CineMachineCorePTW.Brain.ActualizarPosicionCamaraPrincipaloSecundaria;
        }

        // The setter disables CameraGizmos whenever the brain takes over updating the main or
        // secondary camera position.
        set {
            helperPTW.CineMachineCorePTW.Brain.ActualizarPosicionCamaraPrincipaloSecundaria = value;
            CameraGizmos.enabled = !value; 
        }
    }
    public Transform TransformadaCaramaPrincipal;
    public Transform TransformadaCamaraSecond;

    internal void SetPriority(int v) {
        VCam.Priority = v;
        // Priority 1 also applies the active FX and lights to the camera through ToMainCamera.
        if (v == 1) {
            ToMainCamera();
        }
    }


    /// <summary>
    /// Skipped while a file is loading. It looks up the FXyLuces subkey active on the asset's
    /// current path and applies it to the asset's camera.
    /// </summary>
    public void ToMainCamera() {

        if (helperPTW.CargandoFichero) return;

        if (Asset != null && Asset.Camara != null) {
            FXyLuces f = (FXyLuces)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.FXyLuces, false);
            if (f != null) {
                f.ToCamera(Asset.Camara);
            }
        }

    }

    public bool AtravesarObjetosMientrasSeOrbita = false;
    /// <summary>
    /// Applies a CineMachinePropiedadPTW built from no source to the game object, unbinds the Asset
    /// and the drawn camera, and turns the cameras off. The follow and look-at IDs are reset last.
    /// At that point Asset is null, so the look-at handle is not shown again.
    /// </summary>
    internal void Dispose() {
        new CineMachinePropiedadPTW(null, this).AplicarTo(gameObject);

        if (Asset != null) {
            Asset.VirtualCamara = null;
            Asset = null;
        }
        // Init gave the camera item this virtual camera; once disposed it is no longer the item's, so a
        // later CloseEscena does not dispose it again.
        if (DrawCamara_Controller != null && DrawCamara_Controller.VCam == this) {
            DrawCamara_Controller.VCam = null;
        }

        CamaraTV = null;
        this.enabled = false;
        Camara.targetTexture = null;
        Camara.enabled = false;

        gameObject.SetActive(false);
        VCam.enabled = false;

        Follow_AssetID = -1;
        LookAt_AssetID = -1;

    }


    /// <summary>
    /// Binds this wrapper to the asset. CamaraTV becomes the asset's drawn object, and the camera
    /// and gizmos are found under it, including inactive ones. The Unity Camera is enabled in
    /// ModoRealizador, keeps its current state in DirectorMode, and is off otherwise. The cast on
    /// DrawPoligonPTW_Controller throws InvalidCastException unless it is a DrawCamara_Controller.
    /// </summary>
    internal void Init(Asset Asset,bool Enabled) {
        this.Asset = Asset;
        this.enabled = true;
        CamaraTV = Asset.DrawPoligonPTW_Controller.gameObject.transform;
        Camara = CamaraTV.GetComponentInChildren<Camera>(true);
        CameraGizmos = CamaraTV.GetComponentInChildren<CameraGizmos>(true);
        VCam.CamaraPTW = CameraGizmos.transform;
        CameraGizmos.Vcam = this;
        Camara.enabled = helperPTW.ModoRealizador || (helperPTW.DirectorMode? Camara.enabled : false);
        Asset.VirtualCamara = this;
        if (Enabled) {
            gameObject.SetActive(true);
            VCam.enabled = true;

        }
        DrawCamara_Controller = (DrawCamara_Controller)Asset.DrawPoligonPTW_Controller;
        DrawCamara_Controller.LookAtKeyNaranja = LookAtKeyNaranja;
        DrawCamara_Controller.VCam = this;

    }
    public void UpdateGuides() {
        // Does nothing during a presentation. Otherwise it first brings the editor's gizmo flag in
        // line with ShowGuides and returns early when guides are hidden.
        if (helperPTW.IsPlayingPresentacion) return;
        if (!ShowGuides) {
            helperPTW.CintaMain_MeshEditor.CinemachineEditandoGizmos = false;
            return;
        } else {
            if (!helperPTW.CintaMain_MeshEditor.CinemachineEditandoGizmos) {
                helperPTW.CintaMain_MeshEditor.CinemachineEditandoGizmos = true;
            }

        }
        var brain = CinemachineCore.Instance.FindPotentialTargetBrain(Composer.VirtualCamera);
        if (brain == null)
            return;
        bool isLive = CinemachineCore.Instance.IsLive(Composer.VirtualCamera);

        var rect = brain.OutputCamera.pixelRect;
        float screenWidth = rect.width;
        float screenHeight = rect.height;

        // pixelRect is measured from the bottom and GUI from the top, so the rect is flipped. With
        // a screen height of 1080 and a pixelRect of y 0, height 540, the result is yMin 540 and
        // yMax 1080.
        rect.yMax = Screen.height - rect.yMin;
        rect.yMin = rect.yMax - screenHeight;

        var oldMatrix = GUI.matrix;
        // Rotates the GUI by the lens Dutch angle so the guides match the rolled view. The matrix
        // is restored after the bars are drawn.
        GUIUtility.RotateAroundPivot(Composer.VirtualCamera.State.Lens.Dutch, rect.center);
        Color camColor = Color.red;
        Color targetColor = Color.cyan;

        if (brain != null && !isLive) {
            targetColor = Color.cyan;
            camColor = Color.red;
        }
        // Both colours keep their RGB values and get an alpha of 0.1.
        float fade = .1f;
        Vector4 mask = new Vector4(1, 1, 1, fade);
        camColor *= mask;
        targetColor *= mask;

        Rect hard = Composer.HardGuideRect;
        // Guide rects are in 0 to 1 screen fractions: a hard xMin of 0.25 on a 1920 px view gives
        // 480.
        float hardX = hard.xMin * screenWidth;
        float hardY = hard.yMin * screenHeight;
        float hardR = hard.xMax * screenWidth;
        float hardT = hard.yMax * screenHeight;

        mDragBars[5] = new Rect(hardX - kGuideBarWidthPx / 2, 0, kGuideBarWidthPx, screenHeight);
        mDragBars[6] = new Rect(0, hardY - kGuideBarWidthPx / 2, screenWidth, kGuideBarWidthPx);
        mDragBars[7] = new Rect(hardR - kGuideBarWidthPx / 2, 0, kGuideBarWidthPx, screenHeight);
        mDragBars[8] = new Rect(0, hardT - kGuideBarWidthPx / 2, screenWidth, kGuideBarWidthPx);

        Rect soft = Composer.SoftGuideRect;
        float softX = soft.xMin * screenWidth;
        float softY = soft.yMin * screenHeight;
        float softR = soft.xMax * screenWidth;
        float softT = soft.yMax * screenHeight;

        mDragBars[1] = new Rect(softX - kGuideBarWidthPx / 2, 0, kGuideBarWidthPx, screenHeight);
        mDragBars[2] = new Rect(0, softY - kGuideBarWidthPx / 2, screenWidth, kGuideBarWidthPx);
        mDragBars[3] = new Rect(softR - kGuideBarWidthPx / 2, 0, kGuideBarWidthPx, screenHeight);
        mDragBars[4] = new Rect(0, softT - kGuideBarWidthPx / 2, screenWidth, kGuideBarWidthPx);

        mDragBars[0] = new Rect(softX, softY, softR - softX, softT - softY);
        // Hit-testing runs after the bars are rebuilt, but the drawing below uses the values
        // computed earlier, so a drag shows on the next call.
        OnGuiHandleBarDragging(screenWidth, screenHeight);

        GUI.color = camColor;
        // These four red bands cover everything outside the hard rect. The Min and Max calls keep
        // the sizes from going negative and stretch the top and bottom bands when the hard rect
        // extends past the screen.
        var r2 = new Rect(0, hardY, Mathf.Max(0, hardX), hardT - hardY);
        var r4 = new Rect(hardR, hardY, Mathf.Max(0, screenWidth - hardR), hardT - hardY);
        var r1 = new Rect(Mathf.Min(0, hardX), 0, Mathf.Max(screenWidth, hardR) - Mathf.Min(0, hardX), Mathf.Max(0, hardY));
        var r3 = new Rect(Mathf.Min(0, hardX), hardT, Mathf.Max(screenWidth, hardR) - Mathf.Min(0, hardX), Mathf.Max(0, screenHeight - hardT));
        GUI.DrawTexture(r2, Texture2D.whiteTexture);
        GUI.DrawTexture(r1, Texture2D.whiteTexture);
        GUI.DrawTexture(r4, Texture2D.whiteTexture);
        GUI.DrawTexture(r3, Texture2D.whiteTexture);

        GUI.color = targetColor;
        // These four cyan bands fill the space between the soft and hard rects.
        var t1 = new Rect(hardX, softY, softX - hardX, softT - softY);
        var t2 = new Rect(hardX, hardY, hardR - hardX, softY - hardY);
        var t3 = new Rect(softR, softY, hardR - softR, softT - softY);
        var t4 = new Rect(hardX, softT, hardR - hardX, hardT - softT);
        GUI.DrawTexture(t1, Texture2D.whiteTexture);
        GUI.DrawTexture(t2, Texture2D.whiteTexture);
        GUI.DrawTexture(t3, Texture2D.whiteTexture);
        GUI.DrawTexture(t4, Texture2D.whiteTexture);

        GUI.DrawTexture(mDragBars[1], Texture2D.whiteTexture);
        GUI.DrawTexture(mDragBars[2], Texture2D.whiteTexture);
        GUI.DrawTexture(mDragBars[3], Texture2D.whiteTexture);
        GUI.DrawTexture(mDragBars[4], Texture2D.whiteTexture);

        GUI.color = camColor;
        GUI.DrawTexture(mDragBars[5], Texture2D.whiteTexture);
        GUI.DrawTexture(mDragBars[6], Texture2D.whiteTexture);
        GUI.DrawTexture(mDragBars[7], Texture2D.whiteTexture);
        GUI.DrawTexture(mDragBars[8], Texture2D.whiteTexture);
        GUI.matrix = oldMatrix;

        // Only for a live camera with a target, this marks the tracked point: the target's
        // position plus its local offset, projected to the screen with y flipped for GUI. The mark
        // is a red 8 px square with a black 2 px centre.
        if (Composer.VirtualCamera.LookAt != null && isLive) {
            Vector2 c = brain.OutputCamera.WorldToScreenPoint(Composer.VirtualCamera.LookAt.TransformPoint(Composer.m_TrackedObjectOffset));
            c.y = Screen.height - c.y;
            GUI.color = Color.red;
            Rect r = new Rect(c, Vector2.zero);
            float size = 4;
            GUI.DrawTexture(r.Inflated(new Vector2(size, size)), Texture2D.whiteTexture);
            size -= 3;
            if (size > 0) {
                GUI.color = Color.black * mask;
                GUI.DrawTexture(r.Inflated(new Vector2(size, size)), Texture2D.whiteTexture);
            }
        }
    }

    /// <summary>
    /// Wraps the serialized properties in a "CMPTW" node.
    /// </summary>
    public string ToXML() {


        PTW_XML xml = new PTW_XML();
        CineMachinePropiedadPTW s = new CineMachinePropiedadPTW(null,this);
        s.FromVCamera(this);
        
        return xml.CrearNodoFinal("CMPTW", s.ToXML()).ToString();

    }

    public void FromXML(System.Text.StringBuilder xml)
    {
        SubkeyLoad = new CineMachinePropiedadPTW(null, this);
        SubkeyLoad.FromXML(xml);
    }
    public void PostCargaFichero() {
        SubkeyLoad.ToVCamera(this);
    }

    /// <summary>
    /// Uses the duration of the look-at asset's active path when there is a look-at target and it
    /// has a path, and otherwise this asset's own path duration. With an ID other than -1,
    /// AssetLookAt must be set.
    /// </summary>
    public float DuracionPathLookAt {
        get {
            if (LookAt_AssetID != -1) {
                PathGameObject P = AssetLookAt.PathActivo;
                if (P != null) return P.duracion;
                return Asset.PathActivo._duracion;
            }
            return Asset.PathActivo._duracion;
        }
    }
    /// <summary>
    /// Follows the same fallback as the duration, using the global helperPTW.Porcentaje. The setter
    /// writes only when the look-at asset has an active path.
    /// </summary>
    public float PorcentajePathLookAt {
        get {
            if (LookAt_AssetID != -1) {
                PathGameObject P = AssetLookAt.PathActivo;
                if (P != null) return P._porcentaje;
                return helperPTW.Porcentaje;
            }
            return helperPTW.Porcentaje;
        }

        set {
            if (LookAt_AssetID != -1) {
                PathGameObject P = AssetLookAt.PathActivo;
                if (P != null) P.Porcentaje = value;
            }
        }
    }
}
