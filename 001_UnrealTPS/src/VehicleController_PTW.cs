/*
 * Wraps an EVP.VehicleController on the same object. Awake, or Start if setup has not yet run,
 * creates a centre-of-mass child transform and caches sibling components, and Start hands that
 * transform to the controller. The tuning properties forward to controller fields, while the brake
 * setters clamp their input and refresh the brake lights through VehicleLuces. Each Update polls
 * player input, advances the fuel tank and the speed and RPM gauges that Init took from a
 * PanelCar, toggles the lights on L and, when the timer reports done, sphere-casts ahead so nearby
 * MeshDeformer objects can react. FixedUpdate applies physics input and cuts throttle when the
 * tank is empty, and collisions spawn explosion or scrape effects.
 */
using System;
using System.Security.AccessControl;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(EVP.VehicleController))]
public class VehicleController_PTW : MonoBehaviour
{
    /// <summary>
    /// Update checks Terminado on this timer before each proximity sphere cast.
    /// </summary>
    public TimerPTW Timer = new TimerPTW(250, true, true,false);
    public EVP.VehicleViewConfig VehicleViewConfig;

    /// <summary>
    /// Setting it moves CentrodeMasas to the position PlayerTransformsUtiles.DamePosition derives
    /// from the vector, so both must already exist from Awake. The getter returns the stored vector
    /// and does not reflect later moves of the marker.
    /// </summary>
    public Vector3 CentroMasasPorcentaje
    {
        get { return _CentroMasasPorcentaje; }

        set
        {
            _CentroMasasPorcentaje = value;
            CentrodeMasas.position = this.PlayerTransformsUtiles.DamePosition(value);
        }
    }


    public TextMeshProUGUI VelocimetroDigital;

    public ExplosionesSystemController ExplosionesSystem;
    /// <summary>
    /// Cached in Awake; forwardDir, rightDir and the proximity cast read it.
    /// </summary>
    Transform tr;

    public bool ShowRaton;
    public float offsetY = 0.1f;

    public Rigidbody RigidBody;
    /// <summary>
    /// Cached in Awake; the tuning properties and input setters forward to it, so none of them work
    /// before Awake.
    /// </summary>
    EVP.VehicleController VC;
    VehicleLuces VehicleLuces;

    /// <summary>
    /// Wheel data from the controller, cached in Awake and fetched again by FrenarRuedas when the
    /// array is empty.
    /// </summary>
    EVP.WheelData[] Ruedas;
    public bool LucesEncendidas;


    EVP.VehicleStandardInput StandarInput;
    public DepositoFuelPTW Deposito;
    public VelocimetroPTW Velicimetro;
    public FuelPTW Fuel;
    public RPM_PTW RevolucionesPorMinuto;
    EVP.VehicleAudio VehicleAudio;
    public PlayerTransformsUtiles PlayerTransformsUtiles;
    public Transform CentrodeMasas;
    

    /// <summary>
    /// Reused by every UpdateVelicimetro call to pass the current speed and the top speed to the
    /// gauge.
    /// </summary>
    VelocidadPTW Velocidad = new VelocidadPTW();

    /// <summary>
    /// revoluciones maximas cuando esta circulando and To estimate the current RPM, the engine is hooked up to the axels of the driven wheels, and it takes an average of the driven wheel’s RPM.
    /// </summary>
    public float RPM_Maximas = 7000;
    /// <summary>
    /// Awake and OnExitPlayMode pass GasolinaenMetros and this value to Deposito.SetFuel_inMeters.
    /// </summary>
    public float DistanciaMaximaporDeposito = 1000;
    public float GasolinaenMetros = 800;
    /// <summary>
    /// When false, UpdateFuel stops consuming fuel but still refreshes the fuel gauge.
    /// </summary>
    public bool ControlarFuel = true;
    /// <summary>
    /// Set on the first Awake pass so setup runs only once; if it is already true before Awake,
    /// setup is skipped.
    /// </summary>
    public bool Inicializado;


    /// <summary>
    /// Explosion type passed to ExplosionesSystem.CrearExplosion on collision.
    /// </summary>
    public int TipoExplosion = 27;



    /// <summary>
    /// Writes zero directly to the controller, so the brake lights are not refreshed here; the next
    /// FixedUpdate refreshes them.
    /// </summary>
    public void ResetAll()
    {
        SetSteer(0);
        SetthrottleInput(0);
        SetEbrake(0);
        SetBrake(0);
    }

    /// <summary>
    /// Pass-through properties that read and write the matching EVP.VehicleController field without
    /// validation.
    /// </summary>
    public float DriveBalance
    {
        get { return VC.driveBalance; }
        set { VC.driveBalance = value; }
    }

    public float BreakBalance
    {
        get { return VC.brakeBalance; }
        set { VC.brakeBalance = value; }
    }

    public float TireFrictionBalance
    {
        get { return VC.tireFrictionBalance; }
        set { VC.tireFrictionBalance = value; }
    }

    public float TireFriction
    {
        get { return VC.tireFriction; }
        set { VC.tireFriction = value; }
    }
    public float MaxSpeedForward
    {
        get { return VC.maxSpeedForward; }
        set { VC.maxSpeedForward = value; }
    }
    public float MaxSpeedReverse
    {
        get { return VC.maxSpeedReverse; }
        set { VC.maxSpeedReverse = value; }
    }
    public float AntiRoll
    {
        get { return VC.antiRoll; }
        set { VC.antiRoll = value; }
    }
    public float MaxSteerAngle
    {
        get { return VC.maxSteerAngle; }
        set { VC.maxSteerAngle = value; }
    }
    public float AerodynamicDrag
    {
        get { return VC.aeroDrag; }
        set { VC.aeroDrag = value; }
    }
    public float AerodinamicDownForce
    {
        get { return VC.aeroDownforce; }
        set { VC.aeroDownforce = value; }
    }
    public float RollingResistance
    {
        get { return VC.rollingResistance; }
        set { VC.rollingResistance = value; }
    }

    public float MaxDriveForce
    {
        get { return VC.maxDriveForce; }
        set { VC.maxDriveForce = value; }
    }
    /// <summary>
    ///  max break force relative del MaxDriveForce
    /// </summary>
    public float MaxBrakeForce
    {
        get
        {
            // A ratio: a brake force of 3000 over a drive force of 1500 gives 2, and a zero drive
            // force gives infinity or NaN.
            float resultado = VC.maxBrakeForce / VC.maxDriveForce;
            return resultado;
        }
        set
        {
            // Stored as an absolute force scaled from the current drive force, so set
            // MaxDriveForce first; changing it later changes what the getter reports. For example,
            // a drive force of 1500 and a value of 2 store 3000.
            VC.maxBrakeForce = VC.maxDriveForce * value;
        }
    }

    /// <summary>
    /// Each array is read as [steer, drive, brake, handbrake] for controller wheels 0 to 3 in
    /// front-left, front-right, rear-left, rear-right order. Each array needs at least four
    /// entries, and the controller needs at least four wheels.
    /// </summary>
    public void SetWheelsData(bool[] FrontLeft, bool[] FrontRight, bool[] RearLeft, bool[] RearRigth)
    {
        VC.wheels[0].steer = FrontLeft[0];
        VC.wheels[0].drive = FrontLeft[1];
        VC.wheels[0].brake = FrontLeft[2];
        VC.wheels[0].handbrake = FrontLeft[3];

        VC.wheels[1].steer = FrontRight[0];
        VC.wheels[1].drive = FrontRight[1];
        VC.wheels[1].brake = FrontRight[2];
        VC.wheels[1].handbrake = FrontRight[3];

        VC.wheels[2].steer = RearLeft[0];
        VC.wheels[2].drive = RearLeft[1];
        VC.wheels[2].brake = RearLeft[2];
        VC.wheels[2].handbrake = RearLeft[3];

        VC.wheels[3].steer = RearRigth[0];
        VC.wheels[3].drive = RearRigth[1];
        VC.wheels[3].brake = RearRigth[2];
        VC.wheels[3].handbrake = RearRigth[3];
    }

    /// <summary>
    /// Reverse of SetWheelsData: it fills caller-supplied arrays of at least four entries in the
    /// same layout.
    /// </summary>
    public void FromWheelsData(ref bool[] FrontLeft, ref bool[] FrontRight, ref bool[] RearLeft, ref bool[] RearRigth)
    {
        FrontLeft[0] = VC.wheels[0].steer;
        FrontLeft[1] = VC.wheels[0].drive;
        FrontLeft[2] = VC.wheels[0].brake;
        FrontLeft[3] = VC.wheels[0].handbrake;

        FrontRight[0] = VC.wheels[1].steer;
        FrontRight[1] = VC.wheels[1].drive;
        FrontRight[2] = VC.wheels[1].brake;
        FrontRight[3] = VC.wheels[1].handbrake;

        RearLeft[0] = VC.wheels[2].steer;
        RearLeft[1] = VC.wheels[2].drive;
        RearLeft[2] = VC.wheels[2].brake;
        RearLeft[3] = VC.wheels[2].handbrake;

        RearRigth[0] = VC.wheels[3].steer;
        RearRigth[1] = VC.wheels[3].drive;
        RearRigth[2] = VC.wheels[3].brake;
        RearRigth[3] = VC.wheels[3].handbrake;
    }

    public void Awake()
    {
        if(!Inicializado)
        {
            Inicializado = true;
            // The centre-of-mass marker starts as a new child at the vehicle's origin; Start may
            // move it and then gives it to the controller.
            CentrodeMasas = new GameObject().transform;
            CentrodeMasas.name = "CentrodeMasas";
            CentrodeMasas.SetParent(this.gameObject.transform);
            CentrodeMasas.localPosition = Vector3.zero;

            tr = GetComponent<Transform>();
            VC = GetComponent<EVP.VehicleController>();
            RigidBody = this.gameObject.GetComponent<Rigidbody>();
            Ruedas = VC.wheelData;
            VehicleLuces = GetComponent<VehicleLuces>();

            Deposito = new DepositoFuelPTW();
            Deposito.SetFuel_inMeters(GasolinaenMetros, DistanciaMaximaporDeposito);

            StandarInput = GetComponent<EVP.VehicleStandardInput>();
            VehicleAudio = GetComponent<EVP.VehicleAudio>();

            PlayerTransformsUtiles=GetComponent<PlayerTransformsUtiles>();
        }
    }

    public void OnEnterPlayMode()
    {
        // Only re-enables player input; StandarInput comes from Awake.
        StandarInput.enabled = true;
    }
    public void OnExitPlayMode()
    {
        // Resets the vehicle driven by the input, refills the tank from 50000 and deactivates the
        // object; GasolinaenMetros keeps 50000 for later refills.
        StandarInput.target.ResetVehicle();
        GasolinaenMetros = 50000;
        Deposito.SetFuel_inMeters(GasolinaenMetros, DistanciaMaximaporDeposito);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The second argument must actually be a PanelCar, because otherwise the cast yields null and
    /// the next line throws. Each gauge is looked up on its RectTransform or that object's active
    /// children.
    /// </summary>
    public void Init(ExplosionesSystemController ExplosionesSystem, PanelPlayer PanelCar)
    {
        this.ExplosionesSystem = ExplosionesSystem;
        var pc = PanelCar as PanelCar;
        Velicimetro = pc.Velocimentro.GetComponentInChildren<VelocimetroPTW>();
        Fuel = pc.Fuel.GetComponentInChildren<FuelPTW>();
        RevolucionesPorMinuto = pc.Revoluciones.GetComponentInChildren<RPM_PTW>();
    }

    /// <summary>
    /// Reused hit buffer for the proximity sphere cast, so at most 20 hits are reported.
    /// </summary>
    RaycastHit[] ObjetosCercanos = new RaycastHit[20];

    private void OnCollisionEnter(Collision ObjetoColision)
    {
        // Explosions are spawned only while HelperCache.IsPlayingPresentacion is true. The
        // explosion is placed one unit behind the first contact along the vehicle's forward, or at
        // the vehicle's position when there are no contacts, and gets forward times the signed
        // speed as its velocity.
        if(HelperCache.IsPlayingPresentacion)
        {
            if (ObjetoColision.contacts.Length != 0)
            {
                ExplosionesSystem.CrearExplosion(TipoExplosion, ObjetoColision.contacts[0].point - this.transform.forward, ObjetoColision, this.transform.rotation, this.transform.forward * speed, null, false);
            }
            else
            {
                ExplosionesSystem.CrearExplosion(TipoExplosion, this.transform.position, ObjetoColision, this.transform.rotation, this.transform.forward * speed, null, false);
            }
        }
    }
    private void OnCollisionStay(Collision ObjetoColision)
    {
        // A scrape effect is spawned on every physics step of contact while the body moves at all,
        // one unit back from the first contact. Unlike OnCollisionEnter, there is no presentation
        // check.
        if (RigidBody.velocity.magnitude != 0 && ObjetoColision.contacts.Length != 0)
        {
            ExplosionesSystem.CrearEfectoRozar(ObjetoColision.contacts[0].point - this.transform.forward, ObjetoColision, this.transform.rotation);
        }
    }
    private void Start()
    {
        // Runs setup here only if Awake has not; in that case the marker is then placed at
        // PlayerTransformsUtiles.Abajo.
        if(!Inicializado) {
            Awake();
            CentrodeMasas.position = this.PlayerTransformsUtiles.Abajo.position;
        }
        // A fixed tire friction of 3 replaces whatever the controller held before Start.
        VC.tireFriction = 3;
        // Paired with centerOfMassTransform below, which receives the marker.
        VC.centerOfMassMode = EVP.VehicleController.CenterOfMassMode.Transform;

        // A marker more than 100 units from the vehicle on any local axis is moved to Abajo; for
        // example, a local x of 150 triggers the move, and 99 does not.
        if (Math.Abs(CentrodeMasas.localPosition.z) > 100 || Math.Abs(CentrodeMasas.localPosition.y) > 100 || Math.Abs(CentrodeMasas.localPosition.x) > 100)
        {
            CentrodeMasas.position = this.PlayerTransformsUtiles.Abajo.position;
        }

        VC.centerOfMassTransform = CentrodeMasas;


        if (VehicleViewConfig == null)
            VehicleViewConfig = GetComponentInChildren<EVP.VehicleViewConfig>(true);

        // Places the driver view at the eye position from the default zoom settings; when none is
        // assigned, a VehicleViewConfig must exist among the children.
        VehicleViewConfig.driverView.localPosition = this.PlayerTransformsUtiles.zoomSettingsDefault.Ojos.localPosition;
    }

    Vector3 _CentroMasasPorcentaje = new Vector3(0.5f, 0, 0.5f);

    public Vector3 forwardDir { get { return tr.forward; } }
    public Vector3 rightDir { get { return tr.right; } }
    public Vector3 localVelocity { get { return VC.localImpactVelocity; } }

    public float velMag { get { return VC.speed; } }
    /// <summary>
    /// Reports VC.wheels.Length, the total number of wheels, whatever their ground contact.
    /// </summary>
    public int groundedWheels
    {
        get
        {
            return VC.wheels.Length;
        }
    }
    public float speed
    {
        get
        {
            return VC.speed;
        }
    }


    public float brakeInput
    {
        get
        {
            return VC.brakeInput;
        }
        internal set
        {
            // Clamped to 0..1 before reaching the controller, so 1.4 becomes 1; the brake lights
            // are refreshed on every set.
            value = Mathf.Clamp01(value);
            VC.brakeInput = value;
            UpdateLucesFreno();
        }
    }
    public float handbrakeInput
    {
        get
        {
            return VC.handbrakeInput;
        }
        internal set
        {
            value = Mathf.Clamp01(value);
            VC.handbrakeInput = value;
            UpdateLucesFreno();
        }
    }
    /// <summary>
    /// The lights turn on when either brake input exceeds 0.25; for example, 0.3 lights them and
    /// 0.2 does not.
    /// </summary>
    public void UpdateLucesFreno()
    {
        if (VehicleLuces)
            VehicleLuces.LucesFrenoActivas(brakeInput > 0.25f || handbrakeInput > 0.25f);
    }
    /// <summary>
    /// Same as UpdateLucesFreno except that any handbrake above 0 lights them; FixedUpdate calls
    /// this one on every step.
    /// </summary>
    public void UpdateLucesFreno_FromStandarInput()
    {
        if (VehicleLuces)
            VehicleLuces.LucesFrenoActivas(brakeInput > 0.25f || handbrakeInput > 0f);
    }
    public float throttleInput
    {
        get
        {
            return VC.throttleInput;
        }
        internal set
        {
            VC.throttleInput = value;
        }
    }

    /// <summary>
    /// Zeroes throttle and steering, stops the rigidbody and clears each wheel's motion and force
    /// state; it does nothing if no controller is cached.
    /// </summary>
    public void FrenarRuedas(float VelocidadTramo)
    {
        if (!VC)
            return;

        throttleInput = 0;
        steerInput = 0;

        // Fetches the wheel data again when the cached array is empty.
        if (Ruedas.Length == 0)
            Ruedas = VC.wheelData;

        for (int i = 0; i < Ruedas.Length; i++)
        {
            // With zero wheels the loop never runs, and the rigidbody velocity is left as it is.
            RigidBody.velocity = Vector3.zero;
            Ruedas[i].steerAngle = 0;
            Ruedas[i].velocity = Vector3.zero;
            Ruedas[i].localVelocity = Vector2.zero;

            Ruedas[i].localRigForce = Vector2.zero;
            Ruedas[i].isBraking = false;
            Ruedas[i].finalInput = 0;
            Ruedas[i].tireSlip = Vector2.zero;
            Ruedas[i].tireForce = Vector2.zero;
            Ruedas[i].dragForce = Vector2.zero;
            Ruedas[i].angularVelocity = 0;
            Ruedas[i].angularPosition = 0;
        }
    }

    public float steerInput
    {
        get
        {
            return VC.steerInput;
        }
        internal set
        {
            VC.steerInput = value;
        }
    }
    public void SetAccel(float v)
    {
    }
    /// <summary>
    /// These direct setters skip the clamping and brake-light refresh that the brakeInput and
    /// handbrakeInput setters do.
    /// </summary>
    public void SetBrake(float v)
    {
        VC.brakeInput = v;
    }
    public void SetSteer(float v)
    {
        VC.steerInput = v;
    }
    public void SetEbrake(float v)
    {
        VC.handbrakeInput = v;
    }

    /// <summary>
    /// Copies the speed and the forward top speed into the shared VelocidadPTW, updates the needle
    /// gauge (which may also advance the distance), then writes the speed rounded to a whole number
    /// to the digital text.
    /// </summary>
    public void UpdateVelicimetro()
    {
        Velocidad.Velocidad = VC.speed;
        Velocidad.VelocidadMax = VC.maxSpeedForward;

        if (Velicimetro)
        {
            Velicimetro.UpdateRotation(Velocidad, this);
        }

        if (VelocimetroDigital)
        {
            VelocimetroDigital.text = Velocidad.Velocidad.ToString("0");
        }
    }

    /// <summary>
    /// Burns fuel by the distance the speedometer recorded on its last update. Because Update calls
    /// this before UpdateVelicimetro, that delta comes from the previous frame. The RPM gauge reads
    /// engine state from VehicleAudio, with RPM_Maximas as its top.
    /// </summary>
    public void UpdateFuel()
    {
        if (ControlarFuel && Velicimetro && Deposito != null)
        {
            Deposito.UpdateGasolina(Velicimetro.DistanciaRecorrida_rawDelta);
        }

        if (Fuel)
        {
            Fuel.UpdateRotation(Deposito);
        }


        if (RevolucionesPorMinuto)
        {
            RevolucionesPorMinuto.UpdateRotation(VehicleAudio, RPM_Maximas);
        }
    }

    public void FixedUpdate()
    {
        // Input is polled in the physics step first, so zeroing throttle afterwards overrides it
        // whenever the tank is empty.
        StandarInput.FixedUpdate_PTW();

        if (Deposito.Empty)
        {
            throttleInput = 0;
        }
        UpdateLucesFreno_FromStandarInput();
    }

    public void UpdateFromPathBar(int keyindex, float porcentajeTramo)
    {
    }

    /// <summary>
    /// Refreshes fuel and gauges in the same order as Update, without polling player input or keys.
    /// </summary>
    public void UpdateIA()
    {
        UpdateFuel();
        UpdateVelicimetro();
    }

    public void Update()
    {
        StandarInput.Update_PTW();

        UpdateFuel();
        UpdateVelicimetro();

        // L flips the stored light state, and the lights are switched only when VehicleLuces
        // disagrees with it.
        if (InputPTW.GetKeyDown(KeyCode.L, name, false, true))
        {
            LucesEncendidas = !LucesEncendidas;

            if (VehicleLuces && VehicleLuces.LucesEncendidas != LucesEncendidas)
            {
                VehicleLuces.EncenderLuces(LucesEncendidas);
            }
        }

        if (Timer.Terminado)
        {
            // Fills ObjetosCercanos from the vehicle's position along its forward, and only the
            // first contador entries are read.
            var contador = PhysicsPTW.SphereCastNonAlloc(tr.position, 3, tr.forward, ObjetosCercanos);
            if (contador != 0)
            {
                for (int i = 0; i < contador; i++)
                {
                    MeshDeformer MD = ObjetosCercanos[i].transform.GetComponent<MeshDeformer>();
                    if (MD != null)
                        MD.CrearFisicaPorCercaniaVehiculo(ObjetosCercanos[i]);
                }
            }
        }
    }



    /// <summary>
    /// Turns player input on or off without changing the controller's current inputs.
    /// </summary>
    public void ActivarControlUsuario(bool v)
    {
        StandarInput.enabled = v;
    }


    public void SetthrottleInput(float v)
    {
        VC.throttleInput = v;
    }
}
