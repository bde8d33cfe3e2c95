/*
 * Builds and drives one networked third-person avatar, for both the local player and remote
 * copies. Preinit stores the id, name, spawn pose and weapon prefab and disables the component,
 * and Init then fits Animator, Rigidbody, capsule, IK, motor, inventory and weapons onto the model
 * object. A local avatar (SoyYo) serialises its motor to bytes every late update for
 * AvatarSyncPTWController, while a remote one gets a TPCMotorPTWSync from InitsyncAvatar and is
 * driven by incoming sync messages. Both keep the capsule sized to the crouching or standing
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PorralCore;
using UnrealTPS;
using TMPro;

public class AvatarBaseController : MonoBehaviourNetPTW
{
    public GameObject WeaponsPrefabs;
    public JugadorBase Jugador;
    /// <summary>
    /// Message received in Preinit and passed to AvatarSyncPTWController.InitAvatar inside Init, so
    /// Preinit has to run before Init.
    /// </summary>
    NetCargarNuevoAvatarMensaje NCNA;
    public EstructuraAvatar EstructuraAvatar;
    public INKCanvasPTW INKCanvasPTW;
    public CanvasAvatarItemController CanvasAvatar;
    public Vector3 PosicionInicial, PosicionFinal;
    public bool CancelAvisar;
    public Transform Cabeza;
    public PTWZoomSync Zoom;
    public TPCMotorPTWSync TCPMotorPTWSync;
    /// <summary>
    /// Resolves through AvatarSyncPTWController, which Init adds to the model object, so Position,
    /// Rotation and eulerAngles only work once Init has run.
    /// </summary>
    public Transform TransformadaAvatar => AvatarSyncPTWController.transform;
    /// <summary>
    /// Offsets passed to WeaponconIKPTW in SetTranformWeapons to place the weapons for this kind of
    /// avatar.
    /// </summary>
    public Vector3 LocalRotationArmasparaEsteTipodeAvatars = Vector3.zero, LocalPositionArmasparaEsteTipodeAvatars = Vector3.zero;
    public WeaponAttackSystem ArmaSeleccionada { get; internal set; }
    /// <summary>
    /// Stores the id in the inherited IDusuario_IDRed field.
    /// </summary>
    public long IDusuario
    {
        get => IDusuario_IDRed;
        set => IDusuario_IDRed = value;
    }
    public Vector3 Position
    {
        get => TransformadaAvatar.position;
        set => TransformadaAvatar.position = value;
    }
    public Quaternion Rotation
    {
        get => TransformadaAvatar.rotation;
        set => TransformadaAvatar.rotation = value;
    }
    public Vector3 eulerAngles
    {
        get => TransformadaAvatar.eulerAngles;
        set => TransformadaAvatar.eulerAngles = value;
    }
    public CharacterInventory CharacterInventory;
    public WeaponconIKPTW WeaponconIKPTW;
    public ObjetosObligatoriosAvatarsSIX ObjetosObligatoriosSIX;
    public TPCharacter TPCharacter; 
    public TPCMotor TPCMotor;
    public Animator Animator;
    public Rigidbody Rigidbody;
    public CapsuleCollider Collider;
    public InverseKinematics IK;
    public AudioListener _AudioListener;
    public GameObject AvatarObject;
    public Vector2 ColliderCenter_y_Altura_Arrodillado;
    public Vector2 ColliderCenter_y_Altura_dePie;
    public AvatarSyncPTWController AvatarSyncPTWController;
    public string AvatarURL;
    /// <summary>
    /// Looked up lazily among the children, inactive ones included, the first time it is read while
    /// unset.
    /// </summary>
    public AudioListener AudioListener
    {
        get
        {
            if (_AudioListener == null)
            {
                _AudioListener = this.GetComponentInChildren<AudioListener>(true);
            }

            return _AudioListener;
        }
        set
        {
            _AudioListener = value;
        }
    }
    bool _cargadostodoslosavatares;
    /// <summary>
    /// Only the local avatar reports a change, sending 1 for true and 0 for false to the minigame.
    /// </summary>
    internal bool CargadosTodoslosAvatares
    {
        get { return _cargadostodoslosavatares; }
        set
        {
            _cargadostodoslosavatares = value;
            if (SoyYo)
            {
                if (_cargadostodoslosavatares)
                {
                    MetaversoController.SendMensaje(new Minijuego_MensajeIntegers(TipoMensajeMinijuego.CargadosTodoslosAvatares, 1));
                }
                else
                {
                    MetaversoController.SendMensaje(new Minijuego_MensajeIntegers(TipoMensajeMinijuego.CargadosTodoslosAvatares, 0));

                }
            }
        }
    }
    /// <summary>
    /// True only when a structure exists and its Ocultos flag is set.
    /// </summary>
    public bool AvatarOculto => EstructuraAvatar != null && EstructuraAvatar.Ocultos == true ? true : false;
    public bool Inicializado;
    bool _EditandoPreferenciasUsuario = false;
    public static AvatarBaseController MiAvatar;
    public bool EditandoPreferenciasUsuario
    {
        get => _EditandoPreferenciasUsuario;
        set
        {
            _EditandoPreferenciasUsuario = value;
            //Cerramos la camara TPC en el caso de editar las preferencias del personaje para que no haya conflicto al mover el raton
            TPCharacter.characterCamera.DefaultDistance = 1;
        }
    }

    /// <summary>
    /// Raised to forward motor messages to the network, carrying the channel, the datagram kind and
    /// the destination user.
    /// </summary>
    public delegate void MensajeSIXBaseDelegate(AvatarBaseController Avatar, MensajeSIXBase Mensaje, CanalComunicacion Canal, TipoDatagrama TipoDatagrama, long IDusuarioDestino);
    public event MensajeSIXBaseDelegate MandarMensaje;
    public override void OnDisable()
    {
        base.OnDisable();
    }   

    public TiposDeAvatares Tipo = TiposDeAvatares.NoDefinido;
    public string NombreJugador = "";  

    public AvatarBaseController(string Nombre)
    {
        NombreJugador = Nombre;       
    }
    public delegate void SinArgumentosDelegado(AvatarBaseController AvatarBaseController);
    public delegate void StringArgumentos(AvatarBaseController AvatarBaseController, string error);
    public event SinArgumentosDelegado AvatarCargado;
    public event StringArgumentos AvatarErrorcarga;

    /// <summary>
    /// Only the local avatar changes state here: it refreshes its name canvas, becomes the active
    /// audio listener, builds a bone structure from the "Armature" child if none exists, and
    /// re-enables the component that Preinit turned off.
    /// </summary>
    public virtual void EnterPlayMode()
    {
        if (SoyYo)
        {
            CanvasAvatar.EnterPlayMode();
            AudioListenerExtensions.activeAudioListener = AudioListener;           
            if(EstructuraAvatar == null)
            {
                EstructuraAvatar = new EstructuraAvatar(TPCharacter.gameObject, "Armature");
            }
            enabled = true;
        }
    }

    /// <summary>
    /// Runs only while the component is enabled, which for the local avatar means after
    /// EnterPlayMode.
    /// </summary>
    public void Update()
    {
        if(EstructuraAvatar != null)
        EstructuraAvatar.UpdatePTW(CanvasAvatar);
    }
    public void VisibleAvatar(bool valor)
    {
        if (EstructuraAvatar != null)
        {
            EstructuraAvatar.VisibilidadObjetos(valor);
        }
    }
    /// <summary>
    /// Keeps the health slider in step with the player only while the player is in the
    /// EliminadoModoDios state.
    /// </summary>
    public void UpdatePTW()
    {
        if(Jugador != null)
        if(Jugador.EstadoJugador == EstadoJugador.EliminadoModoDios)
        {
            CanvasAvatar.SliderVida.value = Jugador.Vida;
        }
    }
    /// <summary>
    /// Toggles only the model object; Hide and Show below toggle this whole game object.
    /// </summary>
    public void Desactivar()
    {
        AvatarObject.SetActive(false);
    }
    public void Activar()
    {
        AvatarObject.SetActive(true);
    }
    /// <summary>
    /// First setup step: stores the network id, the NCNA message and the weapon prefab, writes the
    /// name label, places the object at its local spawn pose, and disables the component so Update
    /// does not run before EnterPlayMode.
    /// </summary>
    public virtual void Preinit(long IDusuario, Vector3 LocalPosition, Vector3 LocalRotation, string NombreJugador, NetCargarNuevoAvatarMensaje NCNA, GameObject WeaponsPrefabs)
    {
        this.IDusuario = IDusuario;
        Init(IDusuario); 
        this.NCNA = NCNA;
        CanvasAvatar = GetComponentInChildren<CanvasAvatarItemController>(true);
        CanvasAvatar.Nombre.text = NombreJugador;
        gameObject.transform.localPosition = LocalPosition;
        gameObject.transform.localEulerAngles = LocalRotation;
        AudioListener = this.GetComponentInChildren<AudioListener>(true);
        this.WeaponsPrefabs = WeaponsPrefabs;
        enabled = false;
    }

    public void HideCanvas()
    {
        CanvasAvatar.gameObject.SetActive(false);
    }

    public virtual void PaintDecal_FromMensaje(DisparoDecal_MSG DisparoDecal_MSG)
    {
        if (ArmaSeleccionada != null)
        {
            ArmaSeleccionada.PaintDecal_FromMensaje(DisparoDecal_MSG);
        }
    }

    /// <summary>
    /// Order matters here: the INK canvas is awakened before its BoxCollider height feeds
    /// CanvasAvatar.Init, the sync controller exists before AsociarEventos, and TPCharacter exists
    /// before SetTranformWeapons uses it. Inicializado is set only at the end, so an early return
    /// on a missing TPCamara or a caught exception leaves LateUpdateClient inactive.
    /// </summary>
    public virtual void Init(ObjetosObligatoriosAvatarsSIX ObjetosObligatoriosSIX,  long IDusuario, string avatarUrl, GameObject AvatarObject, Vector2 ColliderCenter_y_Altura_Arrodillado, Vector2 ColliderCenter_y_Altura_dePie, string NombreJugador, Transform[] ManosyPies = null)
    {
        try
        {


            Animator = AvatarObject.AddComponentSiNoExiste<Animator>();
            gameObject.SetLayerRecursivo(HelperCache.PlayerLayer);
            INKCanvasPTW = AvatarObject.AddComponent<INKCanvasPTW>();
            INKCanvasPTW.AwakeINT();        

            Init(IDusuario);
            this.NombreJugador = NombreJugador;
            // Added and hooked only once, so a repeated Init does not stack animation and IK
            // handlers.
            if (AvatarSyncPTWController == null)
            {
                AvatarSyncPTWController = AvatarObject.AddComponent<AvatarSyncPTWController>();
                AvatarSyncPTWController.OnAnimationPTW += AvatarSyncPTWController_OnAnimationPTW;
                AvatarSyncPTWController.OnAnimatorIKPTW += OnAnimatorIKPTW;
            }
            AsociarEventos();
            AvatarSyncPTWController.AudioListener = AudioListener;
            AvatarSyncPTWController.InitAvatar(IDusuario, NombreJugador, NCNA, Animator);
            AvatarURL = avatarUrl;
            this.ObjetosObligatoriosSIX = ObjetosObligatoriosSIX;
            this.ColliderCenter_y_Altura_Arrodillado = ColliderCenter_y_Altura_Arrodillado;
            this.ColliderCenter_y_Altura_dePie = ColliderCenter_y_Altura_dePie;
            this.AvatarObject = AvatarObject;
            if (ObjetosObligatoriosSIX.UnrealTPRuntimeAnimatorController == null)
            {
                Debug.LogError("RuntimeAnimatorController Nulo!!!");
            }
            if (ObjetosObligatoriosSIX.TPCamara == null)
            {
                Debug.LogError("TPCamara Nulo!!! Se tiene que rellenar Objetos Obligatorios");
                return;
            }
            ObjetosObligatoriosSIX.TPCamara.Target = AvatarObject.transform;
            Animator.runtimeAnimatorController = ObjetosObligatoriosSIX.UnrealTPRuntimeAnimatorController;
            Animator.updateMode = AnimatorUpdateMode.Normal;
            Animator.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            // A heavy body with frozen rotation keeps physics from tipping the character, and
            // continuous collision detection stops fast motion from passing through thin geometry.
            Rigidbody = AvatarObject.AddComponentSiNoExiste<Rigidbody>();
            Rigidbody.mass = 90f;
            Rigidbody.useGravity = true;
            Rigidbody.interpolation = RigidbodyInterpolation.None;
            Rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
            Rigidbody.freezeRotation = true;
            Collider = AvatarObject.AddComponentSiNoExiste<CapsuleCollider>();
            // The capsule base sits at the feet: a height of 1.88 gives a centre at 0.94.
            // LateUpdateClient later replaces these with the crouching or standing values.
            Collider.height = 1.88f;
            Collider.center = new Vector3(0, Collider.height * 0.5f, 0);
            // The array must hold left hand, right hand, left foot and right foot in that order,
            // because indices 0 to 3 are used in exactly that sense below.
            if (ManosyPies == null)
            {
                ManosyPies = ObtenerManosyPiesAvatar(Animator);
            }
            TPCharacter = AvatarObject.AddComponentSiNoExiste<TPCharacter>();
            TPCharacter.characterCamera = ObjetosObligatoriosSIX.TPCamara;
            IK = TPCharacter.GetInverseKinematics();
            IK.LookTarget = ObjetosObligatoriosSIX.Head_IK_Target;
            IK.UpdateHandsTarget(ManosyPies[0], ManosyPies[1]);
            IK.LeftFootPivot = ManosyPies[2];
            IK.RightFootPivot = ManosyPies[3];
            IK.SetActive(true);
            IK.SetFootIKActive(false);
            IK.SetHeadIKActive(true);
            IK.upperBodyIKWeight = 0.5f;
            IK.bodyIKWeight = 4.5f;
            IK.headIKWeight = 0.5f;
            IK.clampWeight = 0.5f;
            IK.Init(Animator);
            TPCMotor = TPCharacter.GetCharacteMotor();
            TPCMotor.ResetBaseSpeed();
            TPCMotor.MandarMensaje += TPCMotor_MandarMensaje;
            TPCMotor.useRootMotion = true;
            TPCMotor.Init(AvatarObject.transform, Animator, Rigidbody, Collider, AvatarObject.AddComponentSiNoExiste<FlyCharacterPTW>(), IK);
            CanvasAvatar = GetComponentInChildren<CanvasAvatarItemController>(true);
            Cabeza = Animator.GetBoneTransform(HumanBodyBones.Head);
            // The name canvas is anchored only when the rig has a head bone.
            if(Cabeza != null)
            CanvasAvatar.Init(INKCanvasPTW.BoxCollider.size.y, Cabeza, AvatarSyncPTWController);
            CanvasAvatar.Nombre.text = NombreJugador;
            CharacterInventory Inventario = AvatarObject.AddComponentSiNoExiste<CharacterInventory>();
            // The weapon set is cloned and parented to the right-hand bone, and the inventory
            // takes it as its weapon parent.
            GameObject WeaponsClone = GameObject.Instantiate(WeaponsPrefabs);
            WeaponsClone.transform.SetParent(Animator.GetBoneTransform(HumanBodyBones.RightHand));
            Inventario.WeaponParent = WeaponsClone.transform;
            SetTranformWeapons(SoyYo);
            Inicializado = true;
        }
        catch(Exception e)
        {
            Debug.Log("Error en AvatarBaseController.Init: " + e.Message);
        }
    }

    /// <summary>
    /// Forwards every motor message to all peers on channel 1300 with acknowledgement requested;
    /// the destination 0 is passed unchanged.
    /// </summary>
    private void TPCMotor_MandarMensaje(MensajeSIXBase Mensaje)
    {
        MandarMensaje?.Invoke(this, Mensaje, CanalComunicacion.Canal1300, TipoDatagrama.SyncForAll_MandarAcuseRecibo, 0);
    }

    /// <summary>
    /// IK and animation callbacks only drive the sync model on remote avatars, which is the only
    /// place TCPMotorPTWSync is created.
    /// </summary>
    private void OnAnimatorIKPTW(int layer)
    {
        if (SoyYo == false && TCPMotorPTWSync != null)
        {
            TCPMotorPTWSync.OnAnimatorIK(layer);
        }

    }

    public void AvatarSyncPTWController_OnAnimationPTW()
    {
        if (SoyYo == false && TCPMotorPTWSync != null)
        {
            TCPMotorPTWSync.OnAnimationMovePTW();          
        }
    }

    /// <summary>
    /// Checks for an existing subscription first so that calling this twice does not deliver each
    /// sync message twice.
    /// </summary>
    public void AsociarEventos()
    {
        if (AvatarSyncPTWController.AsociadoEvento(TipoEventoMonoBehaviourNetPTW.MensajeSincronizacionRecibido) == false)
        {
            AvatarSyncPTWController.MensajeSincronizacionRecibido += AvatarSyncPTWController_MensajeSincronizacionRecibido;
        }
    }

    private void AvatarSyncPTWController_MensajeSincronizacionRecibido(MonoBehaviourNetPTW Mono, NetMensajeBase Mensaje)
    {
        SyncFromMensaje(Mensaje);
    }


    /// <summary>
    /// Returns the same four bones in the same order as ObtenerManosyPiesAvatar.
    /// </summary>
    public virtual Transform[] ObtenerTransformadasaSerializar(Animator Avatar)
    {
        List<Transform> ListaTransformadas = new List<Transform>();
        Transform Transformada = Avatar.GetBoneTransform(HumanBodyBones.LeftHand);
        ListaTransformadas.Add(Transformada);
        Transformada = Avatar.GetBoneTransform(HumanBodyBones.RightHand);
        ListaTransformadas.Add(Transformada);
        Transformada = Avatar.GetBoneTransform(HumanBodyBones.LeftFoot);
        ListaTransformadas.Add(Transformada);
        Transformada = Avatar.GetBoneTransform(HumanBodyBones.RightFoot);
        ListaTransformadas.Add(Transformada);       
        return ListaTransformadas.ToArray();
    }
    /// <summary>
    /// Asks the Animator for the bone first; when it has none, only LeftEye gets a name to search
    /// for among the children, and for every other bone null is returned.
    /// </summary>
    public Transform DameTransformada(HumanBodyBones bone)
    {
        Transform Transformada = Animator.GetBoneTransform(bone);
        if (Transformada == null)
        {
            string Name = "";
            switch (bone)
            {
                case HumanBodyBones.LeftEye:
                    Name = nameof(HumanBodyBones.LeftEye);
                    break;
                case HumanBodyBones.Hips:
                    break;
                case HumanBodyBones.LeftUpperLeg:
                    break;
                case HumanBodyBones.RightUpperLeg:
                    break;
                case HumanBodyBones.LeftLowerLeg:
                    break;
                case HumanBodyBones.RightLowerLeg:
                    break;
                case HumanBodyBones.LeftFoot:
                    break;
                case HumanBodyBones.RightFoot:
                    break;
                case HumanBodyBones.Spine:
                    break;
                case HumanBodyBones.Chest:
                    break;
                case HumanBodyBones.Neck:
                    break;
                case HumanBodyBones.Head:
                   
                    break;
                case HumanBodyBones.LeftShoulder:
                    break;
                case HumanBodyBones.RightShoulder:
                    break;
                case HumanBodyBones.LeftUpperArm:
                    break;
                case HumanBodyBones.RightUpperArm:
               
                    break;
                case HumanBodyBones.LeftLowerArm:
                   
                    break;
                case HumanBodyBones.RightLowerArm:
                   
                    break;
                case HumanBodyBones.LeftHand:
                   
                    break;
                case HumanBodyBones.RightHand:
                    
                    break;
                case HumanBodyBones.LeftToes:
                    break;
                case HumanBodyBones.RightToes:
                    break;
                case HumanBodyBones.RightEye:
                    break;
                case HumanBodyBones.Jaw:
                    break;
                case HumanBodyBones.LeftThumbProximal:
                    break;
                case HumanBodyBones.LeftThumbIntermediate:
                    break;
                case HumanBodyBones.LeftThumbDistal:
                    break;
                case HumanBodyBones.LeftIndexProximal:
                    break;
                case HumanBodyBones.LeftIndexIntermediate:
                    break;
                case HumanBodyBones.LeftIndexDistal:
                    break;
                case HumanBodyBones.LeftMiddleProximal:
                    break;
                case HumanBodyBones.LeftMiddleIntermediate:
                    break;
                case HumanBodyBones.LeftMiddleDistal:
                    break;
                case HumanBodyBones.LeftRingProximal:
                    break;
                case HumanBodyBones.LeftRingIntermediate:
                    break;
                case HumanBodyBones.LeftRingDistal:
                    break;
                case HumanBodyBones.LeftLittleProximal:
                    break;
                case HumanBodyBones.LeftLittleIntermediate:
                    break;
                case HumanBodyBones.LeftLittleDistal:
                    break;
                case HumanBodyBones.RightThumbProximal:
                    break;
                case HumanBodyBones.RightThumbIntermediate:
                    break;
                case HumanBodyBones.RightThumbDistal:
                    break;
                case HumanBodyBones.RightIndexProximal:
                    break;
                case HumanBodyBones.RightIndexIntermediate:
                    break;
                case HumanBodyBones.RightIndexDistal:
                    break;
                case HumanBodyBones.RightMiddleProximal:
                    break;
                case HumanBodyBones.RightMiddleIntermediate:
                    break;
                case HumanBodyBones.RightMiddleDistal:
                    break;
                case HumanBodyBones.RightRingProximal:
                    break;
                case HumanBodyBones.RightRingIntermediate:
                    break;
                case HumanBodyBones.RightRingDistal:
                    break;
                case HumanBodyBones.RightLittleProximal:
                    break;
                case HumanBodyBones.RightLittleIntermediate:
                    break;
                case HumanBodyBones.RightLittleDistal:
                    break;
                case HumanBodyBones.UpperChest:
                    break;
                case HumanBodyBones.LastBone:
                    break;
            }
            if(Name != "")
            Transformada = GetComponentsInChildren<Transform>().Where(k => k.name == Name).First();
        }
        return Transformada;
    }
    /// <summary>
    /// Finds the weapon IK component and creates the inventory on demand, then points the inventory
    /// at the weapon IK transform and applies this avatar type's weapon offsets. It needs
    /// TPCharacter to be set when the inventory is missing.
    /// </summary>
    public void SetTranformWeapons(bool SoyYo)
    {
        if(WeaponconIKPTW == null)
        {
            WeaponconIKPTW = GetComponentInChildren<WeaponconIKPTW>();
        }
        if (CharacterInventory == null)
        {
            CharacterInventory = TPCharacter.gameObject.AddComponentSiNoExiste<CharacterInventory>();
        }
        CharacterInventory.Init(WeaponconIKPTW.transform);
        WeaponconIKPTW.SetRotacionArmasParaesteTipodeAvatar(LocalPositionArmasparaEsteTipodeAvatars, LocalRotationArmasparaEsteTipodeAvatars, transform, SoyYo);
    }

    /// <summary>
    /// A null bone is still added, so the array always has four slots.
    /// </summary>
    public virtual Transform[] ObtenerManosyPiesAvatar(Animator Avatar)
    {
        List<Transform> ListaTransformadas = new List<Transform>();


        Transform Transformada = Avatar.GetBoneTransform(HumanBodyBones.LeftHand);
        ListaTransformadas.Add(Transformada);

        Transformada = Avatar.GetBoneTransform(HumanBodyBones.RightHand);
        ListaTransformadas.Add(Transformada);

        Transformada = Avatar.GetBoneTransform(HumanBodyBones.LeftFoot);
        ListaTransformadas.Add(Transformada);

        Transformada = Avatar.GetBoneTransform(HumanBodyBones.RightFoot);
        ListaTransformadas.Add(Transformada);

        return ListaTransformadas.ToArray();
    }

    /// <summary>
    /// CancelAvisar stays true during the two-second wait in AvisarError, so further errors raised
    /// in that window are dropped and only the first reaches AvatarErrorcarga.
    /// </summary>
    internal void RaiseEvent_AvatarErrorCarga(string message)
    {
        if (CancelAvisar == false)
        {
            StartCoroutine(AvisarError(message));
        }
    }

    System.Collections.IEnumerator AvisarError(string message)
    {
        CancelAvisar = true;
        yield return new WaitForSeconds(2);
        AvatarErrorcarga?.Invoke(this, message);
        CancelAvisar = false;
    }

    internal void RaiseEvent_AvatarCargado()
    {
        AvatarCargado?.Invoke(this);
    }

    /// <summary>
    /// Remote avatars step their sync motor at the physics rate, which needs InitsyncAvatar to have
    /// run already.
    /// </summary>
    public override void FixedUpdateClient()
    {
        base.FixedUpdateClient();
        if(SoyYo == false)
        {
            TCPMotorPTWSync.FixedUpdatePTW();
        }
    }

    /// <summary>
    /// Nothing runs until Init has completed. The local avatar publishes its motor bytes every
    /// frame for AvatarSyncPTWController to send.
    /// </summary>
    public override void LateUpdateClient()
    {
        if (Inicializado)
        {
            base.LateUpdateClient();
            if (SoyYo)
            {
                AvatarSyncPTWController.TPCMotorBytes = SyncToBytes();
                if (Collider.IsNull() == false)
                {
                    // In each Vector2 x is the capsule centre height and y the capsule height: for
                    // example, (0.6, 1.2) gives a centre of (0, 0.6, 0) and a height of 1.2. The
                    // radius is fixed at 0.25.
                    if (TPCMotor.isCrouching)
                    {
                        Collider.center = new Vector3(0, ColliderCenter_y_Altura_Arrodillado.x, 0);
                        Collider.height = ColliderCenter_y_Altura_Arrodillado.y;
                    }
                    else
                    {
                        Collider.center = new Vector3(0, ColliderCenter_y_Altura_dePie.x, 0);
                        Collider.height = ColliderCenter_y_Altura_dePie.y;
                    }
                    Collider.radius = 0.25f;
                }
            }
            else
            {
                if (TCPMotorPTWSync.capsuleCollider != null)
                    TCPMotorPTWSync.UpdateMotor();
                {
                    if (Collider.IsNull() == false)
                    {
                        if (TCPMotorPTWSync.isCrouching)
                        {
                            Collider.center = new Vector3(0, ColliderCenter_y_Altura_Arrodillado.x, 0);
                            Collider.height = ColliderCenter_y_Altura_Arrodillado.y;
                        }
                        else
                        {
                            Collider.center = new Vector3(0, ColliderCenter_y_Altura_dePie.x, 0);
                            Collider.height = ColliderCenter_y_Altura_dePie.y;
                        }
                        Collider.radius = 0.25f;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only for remote avatars: TPCharacter is disabled so local input and physics stop moving the
    /// model, and a sync motor is built from its motor, animator handler, IK and inventory so
    /// network data can drive them instead.
    /// </summary>
    public void InitsyncAvatar()
    {
        if (SoyYo == false)
        {
            TPCharacter.enabled = false;
            TCPMotorPTWSync = new TPCMotorPTWSync();
            TPCMotor.ResetBaseSpeed();
            CharacterInventory = TPCharacter.gameObject.AddComponentSiNoExiste<CharacterInventory>();
            TCPMotorPTWSync.FromTCPMotor(TPCMotor, TPCharacter.GetAnimatorHandler(), TPCharacter.GetInverseKinematics(),CharacterInventory);
            TCPMotorPTWSync.ResetBaseSpeed();
        }
    }
    /// <summary>
    /// Only sync payloads and whole-transform messages are handled; any other type is logged as an
    /// error and ignored.
    /// </summary>
    public void SyncFromMensaje(NetMensajeBase Mensaje)
    {
        switch (Mensaje.Tipo)
        {
            case TipoMensajeNetworkPTW.AvatarSincronizacion:
                {
                    SyncFromBytes(((AvatarSincronizacionMensaje)Mensaje).BytesSync);
                    break;
                }
            case TipoMensajeNetworkPTW.AvatarTransformada:
                {
                    SyncTramformadaFromMensaje(((AvatarTransformadaEnteraMensaje)Mensaje));
                    break;
                }
            default:
                {
                    Debug.LogError("Mensaje del tipo " + Mensaje.Tipo + " recibido en un AvatarBaseController!!!");
                    break;
                }
        }
    }

    public void SyncTramformadaFromMensaje(AvatarTransformadaEnteraMensaje TA)
    {
        TCPMotorPTWSync.FromTransformadaAvatarMensaje(TA);
    }

    void AjustandoPosicion(float valor, PTWZoomSync PTWZoom)
    {
        TCPMotorPTWSync.transform.localPosition = Vector3.Lerp(PosicionInicial, PosicionFinal, valor);        
    }
    /// <summary>
    /// Pairs with SyncToBytes: bytes from a local TPCMotor.ToBytes are applied to a remote avatar's
    /// sync motor.
    /// </summary>
    public void SyncFromBytes(byte[] bytes)
    {        
        TCPMotorPTWSync.FromBytes(bytes);
    }
    public byte[] SyncToBytes()
    {
        return TPCMotor.ToBytes();
    }

    /// <summary>
    /// When enabled, this avatar's listener is switched on and handed to the sync controller. When
    /// disabled, the active listener falls back to the main camera's.
    /// </summary>
    internal void ActivarAudioListener(bool enabled)
    {
        AvatarSyncPTWController.AudioListener = AudioListener;
        if (enabled)
        {
            AudioListener.enabled = true;
            AvatarSyncPTWController.ActivarAudioListener(AudioListener);
        }
        else
        {
            AudioListener.enabled = false;
            AudioListenerExtensions.activeAudioListener = HelperCache.MainCameraAudioListener;
        }
    }

    public void SetPositionAndRotation(Vector3 Position, Quaternion Rotation)
    {
        AvatarSyncPTWController.transform.SetPositionAndRotation(Position, Rotation);
    }

   

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
    internal void Show()
    {
        gameObject.SetActive(true);
    }
}
