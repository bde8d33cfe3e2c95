/*
 * Drives a third-person player. Init binds the avatar target, camera, inventory and zoom
 * components and shares them through HelperCache, and Start looks up health and inventory. Each
 * frame, Update refreshes the health and ammo bars, handles weapon select and deselect input, and
 * then adjusts the camera through UpdateCamara. FixedUpdate calls UpdateGiro, which flags a turn
 * correction on the motor when the camera is close to the avatar and its yaw has drifted past
 * AngleDeltaRango from the avatar's yaw. Weapon changes go to MandarMensaje listeners as
 * SeleccionadaArma_MSG messages, and messages from the selected weapon system are passed on the
 * same way.
 */
using System.Collections;
using UnityEngine;
using UnrealTPS;

public class PlayerControllerThirdPersonPTW : PlayerControllerPTW
{
    public delegate void MensajeSIXBaseDelegate(MensajeSIXBase Mensaje);
    /// <summary>
    /// Raised with each weapon-selection message built in Update and with every message relayed
    /// from the selected weapon system; the null-conditional invoke makes having no listener
    /// harmless.
    /// </summary>
    public event MensajeSIXBaseDelegate MandarMensaje;
    /// <summary>
    /// Camera distance above which UpdateGiro leaves the camera free and applies no turn
    /// correction.
    /// </summary>
    public float DistanciaParaDejarLibrelaCamara = 2;
    /// <summary>
    /// Half-width in degrees of the yaw dead zone: with the default 25, an AngleDelta outside
    /// -25..25 triggers a correction.
    /// </summary>
    public float AngleDeltaRango = 25;

    private UnrealTPS.WeaponAttackSystem _armaSeleccionada;
    /// <summary>
    /// Assigning a non-null weapon registers MensajeArmaFromWeaponSystem with it, so that weapon's
    /// messages reach MandarMensaje listeners.
    /// </summary>
    public UnrealTPS.WeaponAttackSystem ArmaSeleccionada
    {
        get { return _armaSeleccionada; }
        set
        {
            _armaSeleccionada = value;
            if (_armaSeleccionada != null)
            {
                _armaSeleccionada.RegistrarMensajes(MensajeArmaFromWeaponSystem);
            }
        }
    }
    private void MensajeArmaFromWeaponSystem(MensajeSIXBase Mensaje)
    {
        MandarMensaje?.Invoke(Mensaje);
    }
    /// <summary>
    /// Last yaw difference from avatar to camera computed by UpdateGiro, in degrees within
    /// -180..180.
    /// </summary>
    public float AngleDelta;
    /// <summary>
    /// Distance threshold compared in UpdateCamara when it sets the motor's locomotion type.
    /// </summary>
    public float DistanciaCamaraParaEntrarStrafe = 1.5f;
    [HideInInspector]
    public CharacterInventory CharacterInventory;

    /// <summary>
    /// The camera's own default settings; PonerFirtsPerson falls back to them when the target has
    /// no WeaponZoom.
    /// </summary>
    private ZoomSettings zoomSettingsDefault
    {
        get
        {
            return PlayerTPS.defaultCameraSettings;
        }
    }
    public TPCamera PlayerTPS;
    public TPCMotor TPCMotor;
    public TPCharacter TPCharacter;
    [HideInInspector]
    public WeaponZoom WeaponZoom;
    [HideInInspector]
    public CharacterHealth CharacterHealth;

    /// <summary>
    /// Distance the camera snaps to when the reset input is pressed in UpdateCamara.
    /// </summary>
    public float DefaultDistance_CamaraReset = -0.13f;

    /// <summary>
    /// Registers this controller and camera in HelperCache before base.Init. It then binds the
    /// camera to Target, sets its height from the avatar's eye offset, finds the character and its
    /// motor, places camera and avatar at PosicionInicial when one is given, and adds every
    /// ArmasPerson weapon to the inventory. Any exception is logged and swallowed, so a failure
    /// part way leaves the later steps undone without stopping the caller.
    /// </summary>
    public override void Init(Transform PosicionInicial, Transform Target, Vector3 LookAt , DebugLogScreenPTW DebugLogScreenPTW)
    {
        try
        {
            HelperCache.PlayerControllerThirdPersonPTW = this;
            HelperCache.TPCamera = PlayerTPS;

            base.Init(PosicionInicial, Target, LookAt, DebugLogScreenPTW);
            PlayerTPS.Target = Target;
            PlayerTPS.Target.gameObject.SetActive(true);
            PlayerTransformsUtiles = Target.GetComponentInChildren<PlayerTransformsUtiles>(true);

            gameObject.SetActive(true);
            PlayerTPS.RightOffset = 0;
            // Height is the eye position relative to the rig's parent transform, not a world
            // height.
            PlayerTPS.Height = PlayerTransformsUtiles.HumanoideRigPTW.OjosPosition.y;
            TPCharacter = Target.gameObject.GetComponentInChildren<TPCharacter>();
            TPCMotor = TPCharacter.GetCharacteMotor();

            if (PosicionInicial != null)
            {
                PlayerTPS.gameObject.transform.position = PosicionInicial.position;
                PlayerTPS.Target.transform.position = PosicionInicial.position;
                // Only the yaw of the start pose is kept so the avatar stands upright, and that
                // rotation is stored in HelperCache.RotacionInicialAvatar.
                PlayerTPS.Target.transform.localEulerAngles = new Vector3(0, PosicionInicial.eulerAngles.y, 0);
                HelperCache.RotacionInicialAvatar = PlayerTPS.Target.transform.localEulerAngles;
            }
            else
            {
                // With no start point, the camera only takes on the target's yaw and keeps its
                // position.
                PlayerTPS.transform.eulerAngles = new Vector3(0, Target.eulerAngles.y, 0);
            }


            CharacterInventory = PlayerTPS.Target.GetComponentInChildren<CharacterInventory>();

            // With an empty ArmasPerson no weapons are added.
            for (int i = 0, cantidad = ArmasPerson.Count; i < cantidad; i++)
            {
                CharacterInventory.AddWeapon(ArmasPerson[i].WeaponID.Weapon);
            }

            WeaponZoom = PlayerTPS.Target.GetComponentInChildren<WeaponZoom>();
            Camara = PlayerTPS.GetComponentInChildren<Camera>();
            // The camera renders as a flat, non-stereo view.
            Camara.stereoTargetEye = StereoTargetEyeMask.None;

        }
        catch (System.Exception e)
        {

            DebugPTW.logError("Error en PlayerControllerThirdPersonPTW:", e);
        }
    }
    /// <summary>
    /// Finds the TPCamera among children, including inactive ones, and calls its Awake directly so
    /// PlayerTPS is usable before Init or Start touch it.
    /// </summary>
    internal override void Awake()
    {
        base.Awake();

        PlayerTPS = GetComponentInChildren<TPCamera>(true);
        PlayerTPS.Awake();



    }
    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);
    }

    internal override void OnEnterPlayMode(bool VR, float PorcentajeResolucion)
    {
        base.OnEnterPlayMode(VR, PorcentajeResolucion);
    }

    /// <summary>
    /// Hides controller and avatar, refills bullets and sets health back to 100 for the next
    /// session; needs CharacterInventory and CharacterHealth from Init or Start.
    /// </summary>
    internal override void OnExitPlayMode()
    {
        base.OnExitPlayMode();
        gameObject.SetActive(false);
        PlayerTPS.Target.gameObject.SetActive(false);
        CharacterInventory.ResetBullets();
        CharacterHealth.Health = 100;
    }


    /// <summary>
    /// Looks up inventory and health on the target, including inactive children, and hands health
    /// the inherited damageImage.
    /// </summary>
    internal override void Start()
    {
        base.Start();
        CharacterInventory = PlayerTPS.Target.GetComponentInChildren<CharacterInventory>(true);
        CharacterHealth = PlayerTPS.Target.GetComponentInChildren<CharacterHealth>(true);
        CharacterHealth.damageImage = damageImage;

    }
    /// <summary>
    /// Camera distance under which UpdateGiro applies a correction; HorizontalCorregirGiro is the
    /// horizontal value it injects, with its sign flipped for a positive AngleDelta.
    /// </summary>
    public float DistanciaMinimimaCorregirGiro = 1;
    public float HorizontalCorregirGiro = -1;
    /// <summary>
    /// Runs at physics rate. It exits early when VR is on, user preferences are being edited, or
    /// the camera is beyond DistanciaParaDejarLibrelaCamara. Example with defaults: distance 0.5,
    /// AngleDelta -40, not flying or crawling, and no movement input gives HorizontalGiroCorregido
    /// = -1; AngleDelta 40 gives 1. With movement input present, HelperCache.HorizontalCorregido is
    /// still set true but the motor value stays 0.
    /// </summary>
    public void UpdateGiro()
    {
        try
        {

            // Cleared first so a correction from the previous step never carries over when no
            // branch below sets a new one.
            TPCMotor.HorizontalGiroCorregido = 0;
            HelperCache.HorizontalCorregido = false;
            if (HelperCache.VRActiva || HelperCache.EditandoPreferenciasUsuario || PlayerTPS.DefaultDistance > DistanciaParaDejarLibrelaCamara)
            {
                return;
            }
            // Signed yaw difference wrapped to -180..180: yaws of 350 and 10 give -20, inside the
            // 25 range.
            AngleDelta = Mathf.DeltaAngle(Target.transform.eulerAngles.y, Camara.transform.eulerAngles.y);

            if (PlayerTPS.DefaultDistance < DistanciaMinimimaCorregirGiro)
            {
                if (AngleDelta < -AngleDeltaRango || AngleDelta > AngleDeltaRango)
                {
                    if (!TPCMotor.FlyCharacterPTW.fly && !TPCMotor.isCrawling)
                    {
                        if (InputPTW.Horizontal == 0 && InputPTW.Vertical == 0)
                        {
                            if (AngleDelta < 0)
                            {
                                TPCMotor.HorizontalGiroCorregido = HorizontalCorregirGiro;
                            }
                            else
                            {
                                TPCMotor.HorizontalGiroCorregido = -HorizontalCorregirGiro;

                            }
                        }
                        HelperCache.HorizontalCorregido = true;
                    }


                }
            }

        }
        catch (System.Exception e)
        {
            DebugPTW.logError("Error UpdateGiro:" + e.Message);
        }
    }


    /// <summary>
    /// If Target is missing, it recovers motor, character and target from HelperCache.MiAvatar; on
    /// failure it logs and skips the rest of the frame. Then it re-points the camera at Target,
    /// updates the health and ammo bars, handles weapon input and finally calls UpdateCamara.
    /// </summary>
    internal override void Update()
    {
        base.Update();
        if (Target == null)
        {
            try
            {
                AvatarBaseController AvatarBaseController = HelperCache.MiAvatar;
                TPCMotor = AvatarBaseController.TPCMotor;
                TPCharacter = AvatarBaseController.TPCharacter;
                Target = AvatarBaseController.TPCharacter.transform;
                PlayerTransformsUtiles = Target.GetComponent<PlayerTransformsUtiles>();
            }
            catch (System.Exception)
            {
                DebugPTW.logError("Error en ThirdPersonPlayerController!!!");
                return;
            }

        }
        PlayerTPS.Target = Target;
        PlayerTPS.defaultCameraSettings.target = Target;

        if (CharacterHealth != null)
        {
            Vida.value = CharacterHealth.Health;
            Vida.gameObject.SetActive(true);
        }
        else
        {
            Vida.gameObject.SetActive(false);
        }
        if (CharacterInventory != null && CharacterInventory.WeaponReloadSystemActivo != null)
        {
            // The ammo bar shows a 0..1 fraction: 12 of 30 bullets gives 0.4.
            Balas.value = (float)CharacterInventory.WeaponReloadSystemActivo.BulletCount / (float)CharacterInventory.WeaponReloadSystemActivo.MaxBulletCount;
            Balas.gameObject.SetActive(true);
        }
        else
        {
            Balas.gameObject.SetActive(false);
        }

        if (InputPTW.GetKeyDown_Arma)
        {
            // In paintball mode only the paint weapon type may be selected; outside paintball any
            // type is allowed.
            if ((HelperCache.GameOptions.PaintBall && InputPTW.TipoArma == InputPTW.TipoArmaPTW.Pintura) || !HelperCache.GameOptions.PaintBall)
            {


                Weapon Arma;
                // The numeric value of TipoArma indexes ArmasPerson, so the list order must match
                // the enum order.
                Arma = ArmasPerson[(int)InputPTW.TipoArma].WeaponID.Weapon;
                CharacterInventory.SelectWeapon(Arma, this, AvatarBaseController.MiAvatar);
                DebugLogScreenPTW.AddLog("Weapon ", ArmasPerson[(int)InputPTW.TipoArma].WeaponID.Weapon.name, TipodeLog.info, 2);

                // The message carries the weapon type as a byte plus this user's network id.
                SeleccionadaArma_MSG Mensaje = new SeleccionadaArma_MSG((byte)InputPTW.TipoArma, HelperNetWork.IDUsuario);
                HelperCache.MetaversoController.MiAvatarSyncController.TPCMotor.isWeapon = true;
                MandarMensaje?.Invoke(Mensaje);
            }

        }

        if (InputPTW.DesactivarArma)
        {
            CharacterInventory.DeactivateActiveWeapon();
            ArmaSeleccionada = null;
            DebugLogScreenPTW.AddLog("Weapon ", "No Weapon", TipodeLog.info, 2);
            HelperCache.MetaversoController.MiAvatarSyncController.TPCMotor.isWeapon = false;

            // Type 255 marks "no weapon", so the message sent below carries byte 255 when the
            // weapon is put away.
            InputPTW.TipoArma = (InputPTW.TipoArmaPTW)255;
            SeleccionadaArma_MSG Mensaje = new SeleccionadaArma_MSG((byte)InputPTW.TipoArma, HelperNetWork.IDUsuario);
            MandarMensaje?.Invoke(Mensaje);
        }
        bool IKActivo = CharacterInventory.ArmaSelecionadaIK != null;


        UpdateCamara();
    }


    /// <summary>
    /// Runs the turn correction at physics rate rather than once per frame.
    /// </summary>
    private void FixedUpdate()
    {
        UpdateGiro();
    }


    /// <summary>
    /// Copies mouse sensitivity and default field of view from the zoom settings to the camera;
    /// distance and height are left untouched.
    /// </summary>
    public virtual void UpdateCameraSettings(ZoomSettings zoomSettings)
    {
        TPCamera playerTPSCharacterCamera = PlayerTPS;

        PlayerTPS.XMouseSensitivity = zoomSettings.xMouseSensitivity;
        PlayerTPS.YMouseSensitivity = zoomSettings.xMouseSensitivity;
        PlayerTPS.fovdefault = zoomSettings.fovdefault;

    }

    /// <summary>
    /// Coroutine that moves distance and height toward the zoom targets by at most smooth per frame
    /// and ends once both match exactly. Example: distance 2 to 0.5 with smooth 0.5 gives 1.5, 1.0,
    /// 0.5 over three frames. MoveTowards lands exactly on the target, which lets the equality
    /// check end the loop; with smooth 0 nothing moves and the coroutine runs on until stopped.
    /// </summary>
    public virtual IEnumerator SetSmoothFloat(TPCamera characterCamera, ZoomSettings zoomSettings, float smooth)
    {
        while (true)
        {
            if (characterCamera.DefaultDistance != zoomSettings.defaultDistance)
            {
                characterCamera.DefaultDistance = Mathf.MoveTowards(characterCamera.DefaultDistance, zoomSettings.defaultDistance, smooth);
            }

            if (characterCamera.Height != zoomSettings.height)
            {
                characterCamera.Height = Mathf.MoveTowards(characterCamera.Height, zoomSettings.height, smooth);
            }
            if (characterCamera.DefaultDistance == zoomSettings.defaultDistance
                && characterCamera.Height == zoomSettings.height)
            {
                yield break;
            }
            else
            {

                yield return null;
            }
        }
    }




    /// <summary>
    /// Applies the camera offset input in steps of 0.25 per unit. Zoom (z) is skipped while
    /// HelperCache.WeaponZoom is set. Positive z moves the camera in, and the distance is clamped
    /// at 0 unless flying or lying down. Negative z moves it out, capped at 10 only during a
    /// minigame. x shifts RightOffset between roughly -1.5 and 1.5, and y adjusts height.
    /// </summary>
    public void UpdateCamara()
    {
        try
        {

            if (!HelperCache.WeaponZoom)
            {

                if (InputPTW.CamaraOffset.z != 0)
                {
                    if (InputPTW.CamaraOffset.z > 0)
                    {
                        // Example: distance 0.2 with z 1 passes the guard and becomes -0.05, which
                        // the clamp below raises to 0 unless flying or lying down.
                        if (PlayerTPS.DefaultDistance > -0.5f)
                        {
                            PlayerTPS.DefaultDistance = PlayerTPS.DefaultDistance - InputPTW.CamaraOffset.z * 0.25f;
                        }
                        if (!FlyCharacterPTW.Flying && !TPCMotor.EstaTumbado)
                        {
                            if (PlayerTPS.DefaultDistance < 0)
                            {
                                PlayerTPS.DefaultDistance = 0;
                            }
                        }
                    }
                    else
                    {
                        PlayerTPS.DefaultDistance = PlayerTPS.DefaultDistance - InputPTW.CamaraOffset.z * 0.25f;
                        if (HelperCache.PlayingMinijuego)
                        {
                            if (PlayerTPS.DefaultDistance > 10)
                            {
                                PlayerTPS.DefaultDistance = 10;
                            }
                        }

                    }
                }


            }
            if (InputPTW.CamaraOffset.x > 0)
            {
                // The bound is checked before the step, so the offset can pass it by up to one
                // step: -1.4 with x 1 becomes -1.65.
                if (PlayerTPS.RightOffset > -1.5f)
                {
                    PlayerTPS.RightOffset = PlayerTPS.RightOffset - InputPTW.CamaraOffset.x * 0.25f;
                }
            }
            if (InputPTW.CamaraOffset.x < 0)
            {
                if (PlayerTPS.RightOffset < 1.5f)
                {
                    PlayerTPS.RightOffset = PlayerTPS.RightOffset - InputPTW.CamaraOffset.x * 0.25f;
                }
            }
            if (InputPTW.CamaraOffset.y < 0)
            {
                if (PlayerTPS.Height > 5.5f)
                {
                    PlayerTPS.Height = PlayerTPS.Height - InputPTW.CamaraOffset.y * 0.25f;
                }
            }
            if (InputPTW.CamaraOffset.y > 0)
            {
                if (PlayerTPS.RightOffset < -0.5f)
                {
                    PlayerTPS.Height = PlayerTPS.Height - InputPTW.CamaraOffset.y * 0.25f;

                }
            }



            if (PlayerTPS.DefaultDistance > DistanciaCamaraParaEntrarStrafe)
            {
                if (!HelperCache.VRActiva)
                {
                    TPCMotor.locomotionType = LocomotionType.Strafe;

                }
                else
                {
                    TPCMotor.locomotionType = LocomotionType.Strafe;

                }
            }
            else
            {
                TPCMotor.locomotionType = LocomotionType.Strafe;
            }

            // The reset input restores a centred offset, the eye height and the
            // DefaultDistance_CamaraReset distance.
            if (InputPTW.CamaraOffsetReset)
            {
                PlayerTPS.RightOffset = 0;
                PlayerTPS.Height = PlayerTransformsUtiles.HumanoideRigPTW.OjosPosition.y;
                PlayerTPS.DefaultDistance = DefaultDistance_CamaraReset;
                TPCMotor.locomotionType = LocomotionType.Strafe;
            }
            else
            {
                // Without a reset, height still follows the avatar's eye offset every frame.
                PlayerTPS.Height = PlayerTransformsUtiles.HumanoideRigPTW.OjosPosition.y;

            }

        }
        catch (System.Exception e)
        {
            DebugPTW.logError("Error: " + e.Message);
        }
    }
    /// <summary>
    /// Refreshes WeaponZoom from the target and lets it switch to first person; without one, only
    /// the camera's default sensitivity and field of view are reapplied.
    /// </summary>
    internal void PonerFirtsPerson()
    {
        WeaponZoom = PlayerTPS.Target.GetComponentInChildren<WeaponZoom>();
        if (WeaponZoom != null)
        {
            WeaponZoom.PonerFirtsPerson();
        }
        else
        {
            UpdateCameraSettings(zoomSettingsDefault);
        }
    }
}
