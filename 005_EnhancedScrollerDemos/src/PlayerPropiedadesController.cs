/*
 * Edits the player settings of the active path subkey through a Unity UI form. ToForm copies
 * values from Controller.PropiedadActual into the sliders, toggles and dropdown. ToPath writes the
 * widgets back into the Player_Propiedad subkey and then reloads the form. Several values are
 * stored as fractions and shown on the sliders multiplied by 100. Both methods share the inherited
 * Cargando flag, so neither runs while the other is in progress. For the car type, ToForm caches
 * the vehicle's centre-of-mass transform and Rigidbody; while the form is active, LateUpdate then
 * draws a marker and lets physics run, and otherwise keeps the body kinematic.
 */
using MovementEffects;
using System;
using UnityEngine;
using UnityEngine.UI;


public class PlayerPropiedadesController : PropiedadesFormularioController
{
    
    /// <summary>
    /// Its index is used both as the TipoControllerPlayer value and as the index into
    /// FormulariosPlayers. The option order must therefore match the enum order and the array
    /// order.
    /// </summary>
    public Dropdown TipoPlayer;

    public SliderPTW JumpTimer;
    public SliderPTW JumpHeigth;
    public SliderPTW JumpForward;
    public SliderPTW WalkSpeed_Extra;
    public SliderPTW RunSpeed_Extra;
    public SliderPTW SprintSpeed_Extra;
    /// <summary>
    /// The centre of mass is shown per axis as a percentage: a model value of 0.1 appears as 10 on
    /// the slider.
    /// </summary>
    public SliderPTW CetroMasas_X;
    public SliderPTW CetroMasas_Y;
    public SliderPTW CetroMasas_Z;
    /// <summary>
    /// DriveBalance, BreakBalance and TireFrictionBalance are shown ×100, and each has a front/rear
    /// image pair that ToForm tints from the balance.
    /// </summary>
    public SliderPTW DriveBalance;
    public Toggle ShowWings;
    public Image DriveBalance_Delantero, DriveBalance_Trasero;
    public SliderPTW BreakBalance;
    public Image BreakBalance_Delantero, BreakBalance_Trasero;
    public SliderPTW TireFriction;
    public SliderPTW TireFrictionBalance;
    public Image TireFrictionBalance_Delantero, TireFrictionBalance_Trasero;
    /// <summary>
    /// All four wheel arrays use the order 0 front-left, 1 front-right, 2 rear-left, 3 rear-right
    /// in both ToForm and ToPath, so each array needs at least four toggles.
    /// </summary>
    public Toggle[] Steers;
    public Toggle[] Drives;
    public Toggle[] Brakes;
    public Toggle[] HandBrakes;
    /// <summary>
    /// AntiRoll, AerodynamicDrag, AerodinamicDownForce, RollingResistance and MaxBrakeForce are
    /// shown ×100; MaxSpeedForward, MaxSpeedReverse, MaxSteerAngle and MaxDriveForce map one to
    /// one.
    /// </summary>
    public SliderPTW MaxSpeedForward, MaxSpeedReverse, AntiRoll, MaxSteerAngle, AerodynamicDrag, AerodinamicDownForce, RollingResistance, MaxDriveForce, MaxBrakeForce;
    /// <summary>
    /// Aircraft and helicopter values are copied to and from the model without scaling.
    /// </summary>
    public SliderPTW Avion_SpeedMax,Avion_Aceleracion, Avion_VelocidadGiro, Avion_Ascenso,
                     Helicoptero_EngineMaxForce, Helicoptero_FowardForce, Helicoptero_FowardTiltForce, Helicoptero_TurnTiltForce, Helicoptero_EfectiveMass;
    
    /// <summary>
    /// Holds the values that ToForm shows. It is reassigned from the first asset on each Init and
    /// read by every handler below.
    /// </summary>
    public PlayerController Controller;
     
     /// <summary>
     /// There is one panel per player type, and ToForm shows only the one at the dropdown's index.
     /// </summary>
     public GameObject[] FormulariosPlayers;

    /// <summary>
    /// Only ToForm's car branch sets this. While it is non-null, LateUpdate draws a marker at it
    /// and keeps Rigidbody non-kinematic.
    /// </summary>
    private Transform CentrodeMasas;
    /// <summary>
    /// Physics body of the edited car. It is cleared on Init and for most player types, and made
    /// kinematic when the form loads, closes or is disabled.
    /// </summary>
    private Rigidbody Rigidbody;

    public override void Awake()
    {
        base.Awake();
        
    }
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
      
        // Freezes the body from the previous edit and drops both cached references, so a non-car
        // player leaves no old body for LateUpdate to switch back on.
        if(!Rigidbody.IsNull())
        {
            Rigidbody.isKinematic = true;
        }
        CentrodeMasas = null;
        Rigidbody = null;
        // A two-argument base call runs with UpdateForm false, so the form is only loaded below,
        // after Controller is assigned; ToForm reads Controller throughout.
        base.Init(Assets, TipoPropiedad);
        Controller = Assets[0].DameController<PlayerController>();
        ToForm();
        
    }

    public override void Init(PathGameObject pathObjeto, TipoPropiedadObjeto tipoPropiedad, GameObject scrollBarOpciones,float porcentaje)
    {
        if (!Rigidbody.IsNull())
        {
            Rigidbody.isKinematic = true;
        }
        CentrodeMasas = null;
        Rigidbody = null;
        // The base version makes the path active and then calls the array Init above through
        // virtual dispatch. That override's reset, Controller lookup and ToForm therefore already
        // run inside this call, and the lines after it repeat them before
        // Controller.ResetPosition.
        base.Init(pathObjeto, tipoPropiedad, scrollBarOpciones, porcentaje);
        Controller = Assets[0].DameController<PlayerController>();
        ToForm();

        Controller.ResetPosition();
    }

    public override void Show()
    {
        base.Show();
        gameObject.SetActive(true);
        // The mesh editor's gizmo system stays off while this form is open, and Hide turns it back
        // on.
        helperPTW.CintaMain_MeshEditor.EditorGizmoSystem.enabled = false;
    }
    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
        helperPTW.CintaMain_MeshEditor.EditorGizmoSystem.enabled = true;
        // Deactivating the object above fires OnDisable, which clears Assets and makes the body
        // kinematic, before this reset runs.
        ResetPosition_click();
    }

    public override void ToForm()
    {
        try
        {
            // Cargando is set while widgets are written, and ToPath returns at once while it is
            // set. Loading values into the form therefore does not write them back to the path.
            if (Cargando)
            {
                return;
            }



            base.ToForm();
            Cargando = true;

            // The enum value becomes the dropdown index; further down it also selects the visible
            // panel in FormulariosPlayers.
            TipoPlayer.value = (int)Controller.PlayerActivo;

            JumpTimer.value = Controller.PropiedadActual.PropiedadesTerceraPersona.JumpTimer;
            JumpHeigth.value = Controller.PropiedadActual.PropiedadesTerceraPersona.JumpHeigth;
            JumpForward.value = Controller.PropiedadActual.PropiedadesTerceraPersona.JumpForward;
            WalkSpeed_Extra.value = Controller.PropiedadActual.PropiedadesTerceraPersona.WalkSpeed_Extra;
            RunSpeed_Extra.value = Controller.PropiedadActual.PropiedadesTerceraPersona.RunSpeed_Extra;
            ShowWings.isOn = Controller.PropiedadActual.PropiedadesTerceraPersona.ShowWings;
            SprintSpeed_Extra.value = Controller.PropiedadActual.PropiedadesTerceraPersona.SprintSpeed_Extra;
           
            // Stored fractions are shown as percentages, so 0.35 becomes 35; ToPath multiplies by
            // 0.01 to reverse this.
            CetroMasas_X.value = Controller.PropiedadActual.PropiedadesCar.CentroMasasPorcentaje.x*100;
            CetroMasas_Y.value = Controller.PropiedadActual.PropiedadesCar.CentroMasasPorcentaje.y * 100;
            CetroMasas_Z.value = Controller.PropiedadActual.PropiedadesCar.CentroMasasPorcentaje.z * 100;
            DriveBalance.value = Controller.PropiedadActual.PropiedadesCar.DriveBalance*100;
            // Color.Lerp clamps t to 0..1. The front image goes from transparent to white with t =
            // balance + 0.5, and the rear goes from white to transparent with t = balance − 0.5.
            // At 0.5 both are white. At 1.0 the front stays white and the rear is half-faded
            // (0.5,0.5,0.5,0.5). At 0 the front is half-faded and the rear is white. The brake and
            // tire-friction pairs follow the same rule.
            DriveBalance_Delantero.color = Color.Lerp(new Color(0, 0, 0,0), Color.white, Controller.PropiedadActual.PropiedadesCar.DriveBalance + 0.5f);
            DriveBalance_Trasero.color = Color.Lerp( Color.white, new Color(0, 0, 0,0), Controller.PropiedadActual.PropiedadesCar.DriveBalance - 0.5f);
            BreakBalance.value = Controller.PropiedadActual.PropiedadesCar.BrakeBalance*100;
            BreakBalance_Delantero.color = Color.Lerp(new Color(0, 0, 0,0), Color.white, Controller.PropiedadActual.PropiedadesCar.BrakeBalance + 0.5f);
            BreakBalance_Trasero.color = Color.Lerp(Color.white, new Color(0, 0, 0,0), Controller.PropiedadActual.PropiedadesCar.BrakeBalance - 0.5f);
            TireFrictionBalance.value = Controller.PropiedadActual.PropiedadesCar.TireFrictionBalance*100;
            TireFrictionBalance_Delantero.color = Color.Lerp(new Color(0, 0, 0, 0), Color.white, Controller.PropiedadActual.PropiedadesCar.TireFrictionBalance + 0.5f);
            TireFrictionBalance_Trasero.color = Color.Lerp(Color.white, new Color(0, 0, 0, 0), Controller.PropiedadActual.PropiedadesCar.TireFrictionBalance - 0.5f);

            Steers[0].isOn = Controller.PropiedadActual.PropiedadesCar.FrontLeft.steer;
            Steers[1].isOn = Controller.PropiedadActual.PropiedadesCar.FrontRigth.steer;
            Steers[2].isOn = Controller.PropiedadActual.PropiedadesCar.RearLeft.steer;
            Steers[3].isOn = Controller.PropiedadActual.PropiedadesCar.RearRigth.steer;

            Drives[0].isOn = Controller.PropiedadActual.PropiedadesCar.FrontLeft.Drive;
            Drives[1].isOn = Controller.PropiedadActual.PropiedadesCar.FrontRigth.Drive;
            Drives[2].isOn = Controller.PropiedadActual.PropiedadesCar.RearLeft.Drive;
            Drives[3].isOn = Controller.PropiedadActual.PropiedadesCar.RearRigth.Drive;

            Brakes[0].isOn = Controller.PropiedadActual.PropiedadesCar.FrontLeft.Brake;
            Brakes[1].isOn = Controller.PropiedadActual.PropiedadesCar.FrontRigth.Brake;
            Brakes[2].isOn = Controller.PropiedadActual.PropiedadesCar.RearLeft.Brake;
            Brakes[3].isOn = Controller.PropiedadActual.PropiedadesCar.RearRigth.Brake;

            HandBrakes[0].isOn = Controller.PropiedadActual.PropiedadesCar.FrontLeft.HandBrake;
            HandBrakes[1].isOn = Controller.PropiedadActual.PropiedadesCar.FrontRigth.HandBrake;
            HandBrakes[2].isOn = Controller.PropiedadActual.PropiedadesCar.RearLeft.HandBrake;
            HandBrakes[3].isOn = Controller.PropiedadActual.PropiedadesCar.RearRigth.HandBrake;



            TireFriction.value = Controller.PropiedadActual.PropiedadesCar.TireFriction;
            MaxSpeedForward.value = Controller.PropiedadActual.PropiedadesCar.MaxSpeedForward;
            MaxSpeedReverse.value = Controller.PropiedadActual.PropiedadesCar.MaxSpeedReverse;
            AntiRoll.value = Controller.PropiedadActual.PropiedadesCar.AntiRoll*100;
            MaxSteerAngle.value = Controller.PropiedadActual.PropiedadesCar.MaxSteerAngle;
            AerodynamicDrag.value = Controller.PropiedadActual.PropiedadesCar.AerodynamicDrag * 100;
            AerodinamicDownForce.value = Controller.PropiedadActual.PropiedadesCar.AerodinamicDownForce * 100;
            RollingResistance.value = Controller.PropiedadActual.PropiedadesCar.RollingResistance*100;
            MaxDriveForce.value = Controller.PropiedadActual.PropiedadesCar.MaxDriveForce;
            MaxBrakeForce.value = Controller.PropiedadActual.PropiedadesCar.MaxBrakeForce*100;


            Avion_Aceleracion.value = Controller.PropiedadActual.PropiedadesAirCraft.Aceleracion;
            Avion_Ascenso.value = Controller.PropiedadActual.PropiedadesAirCraft.Ascenso;
            Avion_SpeedMax.value = Controller.PropiedadActual.PropiedadesAirCraft.VelocidadMaxima;
            Avion_VelocidadGiro.value = Controller.PropiedadActual.PropiedadesAirCraft.VelocidadGiro;

            Helicoptero_EngineMaxForce.value = Controller.PropiedadActual.PropiedadesHelicopter.EngineMaxForce;
            Helicoptero_FowardTiltForce.value = Controller.PropiedadActual.PropiedadesHelicopter.FowardTiltForce;
            Helicoptero_FowardForce.value = Controller.PropiedadActual.PropiedadesHelicopter.FowardForce;
            Helicoptero_TurnTiltForce.value = Controller.PropiedadActual.PropiedadesHelicopter.TurnTiltForce;
            Helicoptero_EfectiveMass.value = Controller.PropiedadActual.PropiedadesHelicopter.EfectiveMass;

            // Makes the previously cached body kinematic before the switch below replaces or drops
            // it.
            DisableRigidbody();

            // Hides every panel and then shows the one for the current type. An index past the
            // array's end throws, and through the catch this ends the load.
            int total = FormulariosPlayers.Length;
            for (int i = 0; i < total; i++)
            {
                FormulariosPlayers[i].SetActive(false);
            }
            FormulariosPlayers[TipoPlayer.value].SetActive(true);

            // Only the car branch keeps a centre of mass and a body, which switches on
            // LateUpdate's marker and physics. Third person clears only the centre of mass and
            // keeps whatever body is cached.
            switch (Controller.PlayerActivo)
            {
                case TipoControllerPlayer.Firstperson:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;
                case TipoControllerPlayer.TerceraPersona:
                    CentrodeMasas = null;
                    break;
                case TipoControllerPlayer.Vr:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;
                case TipoControllerPlayer.Coche:
                    VehicleController_PTW vehicleControllerPtw = helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<VehicleController_PTW>();
                    if (!vehicleControllerPtw.IsNull())
                    {
                        CentrodeMasas = vehicleControllerPtw.CentrodeMasas;
                        Rigidbody = vehicleControllerPtw.RigidBody;
                    }
                    else
                    {
                        DebugPTW.LogError("Objeto sin VehicleController_PTW!!!!");
                    }
                    break;
                case TipoControllerPlayer.Avion:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;
                case TipoControllerPlayer.Helicoptero:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;


            }
        }catch(Exception e)
        {

        }
        // Cleared outside the try, so an exception during the load cannot leave later ToForm and
        // ToPath calls locked out.
        Cargando = false;
    }

    public override void ToPath()
    {
        try
        {
            if (Cargando)
            {
                return;
            }
            // Set before writing, so any ToForm or ToPath call made during the write returns at
            // once.
            Cargando = true;
            base.ToPath();
            // Disabled sets Assets to null when the form is disabled; in that case the editor's
            // environment asset becomes the target.
            if (Assets == null)
            {
                Assets = new Asset[] { helperPTW.CintaMain_MeshEditor.DrawpoligonoEnviroment.Asset };
            }
            // Writes into the active subkey of the first asset's active path. If that subkey is
            // not a Player_Propiedad the cast throws, and the catch below logs it.
            Player_Propiedad subkey = (Player_Propiedad)Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Player);
            subkey.TipoPlayer = (TipoControllerPlayer)TipoPlayer.value;
            subkey.PropiedadesTerceraPersona.JumpTimer = JumpTimer.value;
            subkey.PropiedadesTerceraPersona.JumpHeigth = JumpHeigth.value;
            subkey.PropiedadesTerceraPersona.JumpForward = JumpForward.value;
            subkey.PropiedadesTerceraPersona.WalkSpeed_Extra = WalkSpeed_Extra.value;
            subkey.PropiedadesTerceraPersona.RunSpeed_Extra = RunSpeed_Extra.value;
            subkey.PropiedadesTerceraPersona.SprintSpeed_Extra = SprintSpeed_Extra.value;
            subkey.PropiedadesTerceraPersona.ShowWings = ShowWings.isOn;

            // Percent sliders are scaled back by 0.01, so 35 becomes 0.35.
            subkey.PropiedadesCar.CentroMasasPorcentaje = new Vector3(CetroMasas_X.value*0.01f, CetroMasas_Y.value*0.01f, CetroMasas_Z.value*0.01f);
            subkey.PropiedadesCar.DriveBalance = DriveBalance.value*0.01f;
            subkey.PropiedadesCar.BrakeBalance = BreakBalance.value*0.01f;
            subkey.PropiedadesCar.TireFrictionBalance = TireFrictionBalance.value*0.01f;

            subkey.PropiedadesCar.SetWheelData(TipoRueda.FrontLeft, Steers[0].isOn, Drives[0].isOn, Brakes[0].isOn, HandBrakes[0].isOn);
            subkey.PropiedadesCar.SetWheelData(TipoRueda.FrontRigth, Steers[1].isOn, Drives[1].isOn, Brakes[1].isOn, HandBrakes[1].isOn);
            subkey.PropiedadesCar.SetWheelData(TipoRueda.RearLeft, Steers[2].isOn, Drives[2].isOn, Brakes[2].isOn, HandBrakes[2].isOn);
            subkey.PropiedadesCar.SetWheelData(TipoRueda.RearRigth, Steers[3].isOn, Drives[3].isOn, Brakes[3].isOn, HandBrakes[3].isOn);

            subkey.PropiedadesCar.TireFriction = TireFriction.value;
            subkey.PropiedadesCar.MaxSpeedForward = MaxSpeedForward.value;
            subkey.PropiedadesCar.MaxSpeedReverse = MaxSpeedReverse.value;
            subkey.PropiedadesCar.AntiRoll = AntiRoll.value*0.01f;
            subkey.PropiedadesCar.MaxSteerAngle = MaxSteerAngle.value;
            subkey.PropiedadesCar.AerodynamicDrag = AerodynamicDrag.value*0.01f;
            subkey.PropiedadesCar.AerodinamicDownForce = AerodinamicDownForce.value*0.01f;
            subkey.PropiedadesCar.RollingResistance = RollingResistance.value*0.01f;
            subkey.PropiedadesCar.MaxDriveForce = MaxDriveForce.value;
            subkey.PropiedadesCar.MaxBrakeForce = MaxBrakeForce.value*0.01f;

            subkey.PropiedadesAirCraft.Aceleracion = Avion_Aceleracion.value;
            subkey.PropiedadesAirCraft.Ascenso = Avion_Ascenso.value;
            subkey.PropiedadesAirCraft.VelocidadMaxima = Avion_SpeedMax.value;
            subkey.PropiedadesAirCraft.VelocidadGiro = Avion_VelocidadGiro.value;

            subkey.PropiedadesHelicopter.EngineMaxForce = Helicoptero_EngineMaxForce.value;
            subkey.PropiedadesHelicopter.FowardForce = Helicoptero_FowardForce.value;
            subkey.PropiedadesHelicopter.FowardTiltForce = Helicoptero_FowardTiltForce.value;
            subkey.PropiedadesHelicopter.TurnTiltForce = Helicoptero_TurnTiltForce.value;
            subkey.PropiedadesHelicopter.EfectiveMass = Helicoptero_EfectiveMass.value;
           


            helperPTW.Refresh();
            helperPTW.CintaMain_MeshEditor.LayersAssetMeshNew.UpdateIconos();

            // Editing options in the type selector are enabled according to the first asset's
            // EditableVerticesyCaras.
            helperPTW.CintaMain_MeshEditor.PanelTipoSelector.HabilitarOpciones(Assets[0].DrawPoligonPTW_Controller.EditableVerticesyCaras);
        



        }
        catch (Exception e)
        {
            DebugPTW.LogError("Error en Topath PlayerPropiedadesController: "+e.Message);
        }
        // The lock is released before ToForm, which would otherwise return at once, so the widgets
        // are reloaded from Controller.PropiedadActual.
        Cargando = false;
        ToForm();
    }

    public void DeafultValues_Click()
    {
        try
        {

            // Only the car type has a defaults action; the other types fall through and do
            // nothing.
            switch (Controller.PlayerActivo)
            {
                case TipoControllerPlayer.Firstperson:
                   
                    break;
                case TipoControllerPlayer.TerceraPersona:
                 
                    break;
                case TipoControllerPlayer.Vr:
                
                    break;
                case TipoControllerPlayer.Coche:
                    VehicleController_PTW vehicleControllerPtw = helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<VehicleController_PTW>();

                    // Replaces the car settings with the editor's default car settings. ToForm
                    // loads them into the widgets first, because ToPath reads the widgets rather
                    // than the model when it writes the subkey.
                    Controller.PropiedadActual.PropiedadesCar = helperPTW.CintaMain_MeshEditor.PropiedadDefautl_Car.PropiedadesCar;
                    ToForm();
                    ToPath();
                    break;
                case TipoControllerPlayer.Avion:
             

                    break;
                case TipoControllerPlayer.Helicoptero:



                    break;


            }
        }
        catch (Exception e)
        {

        }
    }
    public void ResetPosition_click()
    {
        try
        {
            // Types other than the car only clear the cached references, which stops LateUpdate's
            // marker and physics toggling.
            switch (Controller.PlayerActivo)
            {
                case TipoControllerPlayer.Firstperson:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;
                case TipoControllerPlayer.TerceraPersona:
                    CentrodeMasas = null;
                    break;
                case TipoControllerPlayer.Vr:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;
                case TipoControllerPlayer.Coche:

                    // Moves the car's transform to its local origin and resets the body's rotation
                    // and velocities so it restarts at rest. This needs Rigidbody cached by
                    // ToForm; if it is null, the exception is swallowed by the catch.
                    helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).localPosition = Vector3.zero;
                    Rigidbody.transform.localRotation = Quaternion.identity;
                    Rigidbody.velocity = Vector3.zero;
                    Rigidbody.angularVelocity = Vector3.zero;
                    break;
                case TipoControllerPlayer.Avion:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;
                case TipoControllerPlayer.Helicoptero:
                    CentrodeMasas = null;
                    Rigidbody = null;
                    break;


            }
        }
        catch (Exception e)
        {

        }
    }


    /// <summary>
    /// Runs each frame while the form is active. A cached centre of mass means a car is being
    /// edited: a 0.25-unit green box marks the point and physics stays on. Otherwise the body is
    /// held kinematic. ToForm's car branch sets both references together, so Rigidbody is non-null
    /// whenever CentrodeMasas is.
    /// </summary>
    private void LateUpdate()
    {
        if (!CentrodeMasas.IsNull())
        {
            IMDraw.Box3D(CentrodeMasas.position, new Vector3(0.25f, 0.25f, 0.25f), Color.green, 0.0f,helperPTW.MaterialesyShaders.MaterialGizmoLineas);
            Rigidbody.isKinematic = false;
        }
        else
        {
            if (!Rigidbody.IsNull())
            {
                Rigidbody.isKinematic = true;
            }
        }
    }


    public override void OnDisable()
    {
        base.OnDisable();
        // The base call clears Assets; the body is then frozen so the car stops simulating after
        // the form closes.
        DisableRigidbody();
    }
    public void DisableRigidbody()
    {
        if (!Rigidbody.IsNull())
        {
            Rigidbody.isKinematic = true;
        }
    }
}
