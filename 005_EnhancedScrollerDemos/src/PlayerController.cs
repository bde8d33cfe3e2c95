/*
 * Switches the scene's player among a third-person character, a car, a plane and a helicopter, and
 * moves their tuning values between a Player_Propiedad record, the live components and XML.
 * SetPlayerGizmo detaches all four player transforms, parents the chosen one under the controller
 * object and prepares its Rigidbody and colliders. EnterPlayMode and ExitPlayMode pass the mode
 * change on to each player's PlayerTransformsUtiles. AplicarTo pushes a record into the components
 * for its player type, and FromAsset reads the same values back, with ToCar and FromCar handling
 * the car's larger set. PropiedadActual is the record shared by these paths and by the XML
 * persistence, while PropiedadesTerceraPersona and wheelDataPTW are sub-records with their own
 * XML, copy and interpolation code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnrealTPS;
using Debug = DebugPTW;

/// <summary>
/// Every player lookup goes through helperPTW.DamePlayerTransform with one of the four player
/// types, and Asset supplies the controller object and mesh that the players attach to.
/// </summary>
public class PlayerController : ControllerAssets
{
    /// <summary>
    /// Starts at Nulo. SetPlayerGizmo rebuilds the player only when asked for a type different from
    /// this value, and the Collider, ResetPosition and FromAsset switches all branch on it.
    /// </summary>
    public TipoControllerPlayer PlayerActivo = TipoControllerPlayer.Nulo;
    /// <summary>
    /// Translucent green at alpha 0.1; the solid variant below is fainter at 0.05.
    /// </summary>
    public Color ColorGizmo = new Color(0, 1, 0, 0.1f);
    public Color ColorGizmoSolid = new Color(0, 1, 0, 0.05f);

    /// <summary>
    /// Backing store for PropiedadActual; null until the first read, or again after null is
    /// assigned.
    /// </summary>
    private Player_Propiedad _PropiedadActual;
    /// <summary>
    /// Lazily built: the first read, or the first read after null was assigned, creates a record
    /// filled from Asset, so the getter never returns null.
    /// </summary>
    public Player_Propiedad PropiedadActual { get 
        {
             if(_PropiedadActual==null)
            {
                _PropiedadActual = new Player_Propiedad();
                _PropiedadActual.FromAsset(Asset);
            }
            return _PropiedadActual; }
        set { _PropiedadActual = value; } }
    /// <summary>
    /// Parent for the active player transform, taken from the controller's whole-object transform
    /// in SetPlayerGizmo, or null while a presentation plays, so the player then sits at the scene
    /// root.
    /// </summary>
    public Transform T;
    /// <summary>
    /// Edit-mode colliders of the active player, or null for Nulo, Aire or any other value. The
    /// third-person lookup searches children, inactive ones included, while the three vehicles read
    /// the component on the player root itself.
    /// </summary>
    public Collider[] Collider { get {
            switch (PlayerActivo)
            {
                case TipoControllerPlayer.Nulo:                    
                    return null;
                case TipoControllerPlayer.Aire:
                    return null;
                case TipoControllerPlayer.TerceraPersona:
                    return helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<PlayerTransformsUtiles>(true).CollidersEditMode;
                case TipoControllerPlayer.Coche:
                    return helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<PlayerTransformsUtiles>().CollidersEditMode;
                case TipoControllerPlayer.Avion:
                    return helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponent<PlayerTransformsUtiles>().CollidersEditMode;
                case TipoControllerPlayer.Helicoptero:
                    return helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponent<PlayerTransformsUtiles>().CollidersEditMode;
                default:
                    return null;
            }
                                     } }



    /// <summary>
    /// Calls the base first, then SetPlayerGizmo with Nulo, which detaches and hides all four
    /// players unless Nulo is already active, and then tells each player's PlayerTransformsUtiles
    /// to enter play mode. The third-person component is searched for among inactive children too,
    /// so it is still found right after that player was deactivated.
    /// </summary>
    public override void EnterPlayMode()
    {
        base.EnterPlayMode();
        SetPlayerGizmo(TipoControllerPlayer.Nulo,null);
        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<PlayerTransformsUtiles>(true).EnterPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<PlayerTransformsUtiles>().EnterPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponent<PlayerTransformsUtiles>().EnterPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponent<PlayerTransformsUtiles>().EnterPlayMode();
    }
    /// <summary>
    /// Only the car is reset: its local position and rotation return to zero and identity relative
    /// to its current parent, and every other type is left where it is.
    /// </summary>
    internal void ResetPosition()
    {
        switch (PlayerActivo)
        {
            case TipoControllerPlayer.Nulo:
                break;
            case TipoControllerPlayer.Aire:
                break;
            case TipoControllerPlayer.TerceraPersona:
                break;
            case TipoControllerPlayer.Coche:
                helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).localPosition = Vector3.zero;
                helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).localRotation = Quaternion.identity;
                break;
            case TipoControllerPlayer.Avion:
                break;
            case TipoControllerPlayer.Helicoptero:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirror of EnterPlayMode without the switch to Nulo: the base runs first, then each of the
    /// four PlayerTransformsUtiles leaves play mode.
    /// </summary>
    public override void ExitPlayMode()
    {
        base.ExitPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<PlayerTransformsUtiles>(true).ExitPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<PlayerTransformsUtiles>().ExitPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponent<PlayerTransformsUtiles>().ExitPlayMode();
        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponent<PlayerTransformsUtiles>().ExitPlayMode();
    }

    /// <summary>
    /// Switches the active player type. Calling it with the type already active does nothing, so a
    /// new TPCamera is ignored in that case. PlayerActivo is assigned before the switch runs, so if
    /// a lookup throws, the error is only logged and the new type stays recorded while the
    /// transforms may be only partly set up.
    /// </summary>
    public void SetPlayerGizmo(TipoControllerPlayer tipo, TPCamera TPCamera)
    {
        try
        {
            if (tipo != PlayerActivo)
            {
                // All four players are detached first, so only the one chosen below ends up under
                // T; the others keep their world pose at the scene root.
                helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).SetParent(null);
                helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).SetParent(null);
                helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).SetParent(null);
                helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).SetParent(null);
                // Read again on each switch, so a change of the controller object or of
                // presentation state takes effect the next time the type changes.
                T = helperPTW.IsPlayingPresentacion ? null : Asset.DrawPoligonPTW_Controller.ObjetoEnteroTransform;
                PlayerActivo = tipo;
                switch (PlayerActivo)
                {
                    // Nulo: every Rigidbody is made non-kinematic, the car is turned to the
                    // controller's rotation, and all four players are deactivated.
                    case TipoControllerPlayer.Nulo:
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<Rigidbody>(true).isKinematic = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponentInChildren<Rigidbody>(true).isKinematic = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponentInChildren<Rigidbody>(true).isKinematic = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponentInChildren<Rigidbody>(true).isKinematic = false;


                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).rotation = Asset.DrawPoligonPTW_Controller.Rotation;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).gameObject.SetActive(false);

                        break;
                    case TipoControllerPlayer.Aire:
                        break;
                    case TipoControllerPlayer.TerceraPersona:
                        // Zeroing local position and rotation and setting unit scale puts the
                        // player exactly on T; when T is null these become world origin, identity
                        // rotation and unit scale.
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).SetParent(T);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).localPosition = Vector3.zero;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).localRotation = Quaternion.identity;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).localScale = Vector3.one;
                        // Kinematic outside a presentation, so the physics simulation does not
                        // move the player while editing; during a presentation the Rigidbody is
                        // simulated.
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<Rigidbody>(true).isKinematic = helperPTW.IsPlayingPresentacion?false:true;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).gameObject.SetActive(false);

                        // Colliders are rebuilt and the mesh bounds are flagged for recalculation
                        // before the player's Init receives the camera. The same three steps close
                        // every vehicle branch below.
                        Asset.DrawPoligonPTW_Controller.InitColliders();
                        Asset.AssetMesh.BoundCalculado = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<PlayerTransformsUtiles>(true).Init(TPCamera);
                        break;
                    case TipoControllerPlayer.Coche:
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).SetParent(T);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).localPosition = Vector3.zero;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).localRotation = Quaternion.identity;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).localScale = Vector3.one;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponentInChildren<Rigidbody>(true).isKinematic = helperPTW.IsPlayingPresentacion ? false : true;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).gameObject.SetActive(false);

                        Asset.DrawPoligonPTW_Controller.InitColliders();
                        Asset.AssetMesh.BoundCalculado = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<PlayerTransformsUtiles>().Init(TPCamera);
                        // Only the car branch also calls DefaultCarProperties on
                        // CintaMain_MeshEditor.
                        helperPTW.CintaMain_MeshEditor.DefaultCarProperties();
                        break;
                    case TipoControllerPlayer.Avion:
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).SetParent(T);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).localPosition = Vector3.zero;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).localRotation = Quaternion.identity;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).localScale = Vector3.one;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponentInChildren<Rigidbody>(true).isKinematic = helperPTW.IsPlayingPresentacion ? false : true;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).gameObject.SetActive(false);

                        Asset.DrawPoligonPTW_Controller.InitColliders();
                        Asset.AssetMesh.BoundCalculado = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponent<PlayerTransformsUtiles>().Init(TPCamera);
                        break;
                    case TipoControllerPlayer.Helicoptero:
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).SetParent(T);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).localPosition = Vector3.zero;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).localRotation = Quaternion.identity;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).localScale = Vector3.one;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponentInChildren<Rigidbody>(true).isKinematic = helperPTW.IsPlayingPresentacion ? false : true;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).gameObject.SetActive(false);
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).gameObject.SetActive(false);
                        
                        Asset.DrawPoligonPTW_Controller.InitColliders();
                        Asset.AssetMesh.BoundCalculado = false;
                        helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponent<PlayerTransformsUtiles>().Init(TPCamera);
                        break;
                    default:
                        break;
                }
            }
        }
        catch (Exception e)
        {
            // Only the exception message is logged, through the DebugPTW alias; the stack trace is
            // dropped and the caller sees no failure.
            Debug.logError("Error en SetPlayerGizmo: " + e.Message);
        }
    }




    #region PERSISTENCIA


    /// <summary>
    /// Serialises the player record, stamped with the active player type, inside a Ply node. Prop
    /// here is the record the getter returns, so stamping TipoPlayer also updates PropiedadActual.
    /// </summary>
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML xml = new PTW_XML();

        Player_Propiedad Prop;
        if (PropiedadActual == null)
        {
            Prop = new Player_Propiedad();
            Prop.FromAsset(Asset);
        }
        else
        {
            Prop = PropiedadActual;
        }
        Prop.TipoPlayer = PlayerActivo;
        xml.CrearNodo("", Prop.ToXML(), true);
       
       
        return xml.CrearNodoFinal("Ply", xml.XML);
    }

    /// <summary>
    /// Reads the Ply node, with "0" as the fallback when it is absent, into a fresh record and
    /// hands it to AplicarTo, which applies it only if it differs from the current one.
    /// </summary>
    public override void FromXML_Especifico(StringBuilder xml)
    {
        PTW_XML ptw = new PTW_XML(xml);
        var PropTemp = new Player_Propiedad();
        PropTemp.FromXML(ptw.NodotoStringBuilder("Ply", "", "0"));
        AplicarTo(PropTemp);        
    }


    #endregion

    #region Inspector


    public override void ClearValoresFormulario()
    {
      
     
        base.ClearValoresFormulario();
    }

       
   
    /// <summary>
    /// Takes effect only for Player records that differ from PropiedadActual by Esigual; other
    /// record types and equal records are ignored, so loading the same values again does not
    /// rewrite the components. The record is stored by reference, the dropdown shows its type, and
    /// then the values for that one type are pushed into its component, leaving the other types'
    /// components untouched.
    /// </summary>
    public override void AplicarTo(PropiedadObjetoPTW PropiedadObjetoPTW)
    {
        if (PropiedadObjetoPTW.TipoPropiedadObjeto == TipoPropiedadObjeto.Player)
        {
            var Prop = (Player_Propiedad)PropiedadObjetoPTW;
            if (!Prop.Esigual(PropiedadActual))
            {

                enabled = Prop.enabled;
                PropiedadActual = Prop;

                // The enum's integer value is used directly as the dropdown index, so the option
                // order follows the TipoControllerPlayer order.
                helperPTW.CintaMain_MeshEditor.TipoControllerPlayerDropDonw.value = (int)Prop.TipoPlayer;
                switch (Prop.TipoPlayer)
                {
                    case TipoControllerPlayer.Nulo:
                        break;
                    case TipoControllerPlayer.Aire:
                        break;
                    case TipoControllerPlayer.TerceraPersona:

                        // Each Extra speed is written to the crouch, free and strafe variants
                        // alike, so all three movement modes share one walk, run and sprint value.
                        // Example: a RunSpeed_Extra of 6 sets freeCrouchRunningSpeed,
                        // freeRunningSpeed and strafeRunningSpeed all to 6.
                        var d = helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona);
                        d.GetComponentInChildren<PlayerTransformsUtiles>(true).ShowWings= Prop.PropiedadesTerceraPersona.ShowWings;
                        TPCMotor motor = d.GetComponentInChildren<TPCharacter>(true).GetCharacteMotor();
                        motor.jumpHeight = Prop.PropiedadesTerceraPersona.JumpHeigth;
                        motor.jumpForward = Prop.PropiedadesTerceraPersona.JumpForward;
                        motor.jumpTimer = Prop.PropiedadesTerceraPersona.JumpTimer;                        
                        motor.freeCrouchRunningSpeed = Prop.PropiedadesTerceraPersona.RunSpeed_Extra;
                        motor.FreeCrouchSprintSpeed = Prop.PropiedadesTerceraPersona.SprintSpeed_Extra;
                        motor.freeCrouchWalkSpeed = Prop.PropiedadesTerceraPersona.WalkSpeed_Extra;
                        motor.freeRunningSpeed = Prop.PropiedadesTerceraPersona.RunSpeed_Extra;
                        motor.freeSprintSpeed = Prop.PropiedadesTerceraPersona.SprintSpeed_Extra;
                        motor.freeWalkSpeed = Prop.PropiedadesTerceraPersona.WalkSpeed_Extra;
                        motor.strafeRunningSpeed = Prop.PropiedadesTerceraPersona.RunSpeed_Extra; ;
                        motor.strafeSprintSpeed = Prop.PropiedadesTerceraPersona.SprintSpeed_Extra;
                        motor.strafeWalkSpeed = Prop.PropiedadesTerceraPersona.WalkSpeed_Extra;
                        break;
                    case TipoControllerPlayer.Coche:
                        VehicleController_PTW vc = helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<VehicleController_PTW>();
                        // The car has many more values, so the mapping lives in ToCar, the inverse
                        // of FromCar.
                        ToCar( vc, Prop);
                        break;
                    case TipoControllerPlayer.Avion:
                        var pc = helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponent<PlaneMovement>();
                        // One-to-one copies; FromAsset reads the same four plane fields back in
                        // the opposite direction.
                        pc.AceleracionDelta = Prop.PropiedadesAirCraft.Aceleracion;
                        pc.SeepUpDelta = Prop.PropiedadesAirCraft.Ascenso;
                        pc.GiroDeta = Prop.PropiedadesAirCraft.VelocidadGiro;
                        pc.SpeedMax = Prop.PropiedadesAirCraft.VelocidadMaxima;
                        break;
                    case TipoControllerPlayer.Helicoptero:
                        var HC = helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponent<HelicopterController>();
                        // FromAsset reads these five helicopter fields back with the same pairing,
                        // so any change here must be made there too.
                        HC.EngineForceMax = Prop.PropiedadesHelicopter.EngineMaxForce;
                        HC.ForwardForce = Prop.PropiedadesHelicopter.FowardForce;
                       HC.ForwardTiltForce = Prop.PropiedadesHelicopter.FowardTiltForce;
                        HC.TurnTiltForce = Prop.PropiedadesHelicopter.TurnTiltForce;
                        HC.EffectiveHeight = Prop.PropiedadesHelicopter.EfectiveMass;
                        break;
                    default:
                        break;
                }
                  
            }
        }

    }

    public override bool CopyEsPecificoTo(ControllerAssets Destino)
    {
        return base.CopyEsPecificoTo(Destino);
    }

    /// <summary>
    /// Reads the car component into Prop.PropiedadesCar. The four flags of each wheel travel
    /// through four-element arrays, which are allocated here and passed by reference to
    /// FromWheelsData, and which are then read at indexes 0 to 3 for SetWheelData.
    /// </summary>
    public void FromCar(VehicleController_PTW VC,ref Player_Propiedad Prop)
    {
        Prop.PropiedadesCar.CentroMasasPorcentaje = VC.CentroMasasPorcentaje;
        Prop.PropiedadesCar.DriveBalance = VC.DriveBalance;
        Prop.PropiedadesCar.BrakeBalance = VC.BreakBalance;
        Prop.PropiedadesCar.TireFrictionBalance= VC.TireFrictionBalance;
        bool[] FL = new bool[4];
        bool[] FR = new bool[4];
        bool[] RL = new bool[4];
        bool[] RR = new bool[4];
        VC.FromWheelsData(ref FL,ref FR,ref RL,    ref RR);
        Prop.PropiedadesCar.SetWheelData(TipoRueda.FrontLeft, FL[0], FL[1], FL[2], FL[3]);
        Prop.PropiedadesCar.SetWheelData(TipoRueda.FrontRigth, FR[0], FR[1], FR[2], FR[3]);
        Prop.PropiedadesCar.SetWheelData(TipoRueda.RearLeft, RL[0], RL[1], RL[2], RL[3]);
        Prop.PropiedadesCar.SetWheelData(TipoRueda.RearRigth, RR[0], RR[1], RR[2], RR[3]);
        Prop.PropiedadesCar.TireFriction = VC.TireFriction;
        Prop.PropiedadesCar.MaxSpeedForward = VC.MaxSpeedForward;
        Prop.PropiedadesCar.MaxSpeedReverse = VC.MaxSpeedReverse;
        Prop.PropiedadesCar.AntiRoll = VC.AntiRoll;
        Prop.PropiedadesCar.MaxSteerAngle = VC.MaxSteerAngle;
        Prop.PropiedadesCar.AerodynamicDrag = VC.AerodynamicDrag;
        Prop.PropiedadesCar.AerodinamicDownForce = VC.AerodinamicDownForce;
        Prop.PropiedadesCar.RollingResistance = VC.RollingResistance;
        Prop.PropiedadesCar.MaxDriveForce = VC.MaxDriveForce;
        Prop.PropiedadesCar.MaxBrakeForce = VC.MaxBrakeForce;
    }
    /// <summary>
    /// Inverse of FromCar. Each wheel's flags are passed to SetWheelsData as an array from ToArray,
    /// in front-left, front-right, rear-left, rear-right order.
    /// </summary>
    public void ToCar(VehicleController_PTW VC, Player_Propiedad Prop)
    {
        VC.CentroMasasPorcentaje = Prop.PropiedadesCar.CentroMasasPorcentaje;
        VC.DriveBalance = Prop.PropiedadesCar.DriveBalance;
        VC.BreakBalance = Prop.PropiedadesCar.BrakeBalance;
        VC.TireFrictionBalance = Prop.PropiedadesCar.TireFrictionBalance;
                       
        VC.SetWheelsData(Prop.PropiedadesCar.FrontLeft.ToArray(), Prop.PropiedadesCar.FrontRigth.ToArray(), Prop.PropiedadesCar.RearLeft.ToArray(), Prop.PropiedadesCar.RearRigth.ToArray());

        VC.TireFriction = Prop.PropiedadesCar.TireFriction;
        VC.MaxSpeedForward = Prop.PropiedadesCar.MaxSpeedForward;
        VC.MaxSpeedReverse = Prop.PropiedadesCar.MaxSpeedReverse;
        VC.AntiRoll = Prop.PropiedadesCar.AntiRoll;
        VC.MaxSteerAngle = Prop.PropiedadesCar.MaxSteerAngle;
        VC.AerodynamicDrag = Prop.PropiedadesCar.AerodynamicDrag;
        VC.AerodinamicDownForce = Prop.PropiedadesCar.AerodinamicDownForce;
        VC.RollingResistance = Prop.PropiedadesCar.RollingResistance;
        VC.MaxDriveForce = Prop.PropiedadesCar.MaxDriveForce;
        VC.MaxBrakeForce = Prop.PropiedadesCar.MaxBrakeForce;
    }

    /// <summary>
    /// Reverse of AplicarTo for the active type: copies the live component values into Prop, which
    /// the caller supplies. Nulo, Aire and any other value leave Prop unchanged.
    /// </summary>
    public void FromAsset(Player_Propiedad Prop )
    {
        switch (PlayerActivo)
        {
            case TipoControllerPlayer.Nulo:
                break;
            case TipoControllerPlayer.Aire:
                break;
            case TipoControllerPlayer.TerceraPersona:                
                var motor = helperPTW.DamePlayerTransform(TipoControllerPlayer.TerceraPersona).GetComponentInChildren<TPCharacter>(true).GetCharacteMotor();
                // Each Extra field is assigned three times, from the crouch, free and strafe motor
                // values in that order, so Prop ends up holding the strafe values.
                Prop.PropiedadesTerceraPersona.JumpHeigth = motor.jumpHeight;
                Prop.PropiedadesTerceraPersona.JumpForward = motor.jumpForward;
                Prop.PropiedadesTerceraPersona.JumpTimer = motor.jumpTimer;
                Prop.PropiedadesTerceraPersona.RunSpeed_Extra = motor.freeCrouchRunningSpeed;
                Prop.PropiedadesTerceraPersona.SprintSpeed_Extra = motor.FreeCrouchSprintSpeed;
                Prop.PropiedadesTerceraPersona.WalkSpeed_Extra = motor.freeCrouchWalkSpeed ;
                Prop.PropiedadesTerceraPersona.RunSpeed_Extra = motor.freeRunningSpeed ;
                Prop.PropiedadesTerceraPersona.SprintSpeed_Extra = motor.freeSprintSpeed ;
                Prop.PropiedadesTerceraPersona.WalkSpeed_Extra = motor.freeWalkSpeed ;
                Prop.PropiedadesTerceraPersona.RunSpeed_Extra = motor.strafeRunningSpeed ;
                Prop.PropiedadesTerceraPersona.SprintSpeed_Extra = motor.strafeSprintSpeed ;
                Prop.PropiedadesTerceraPersona.WalkSpeed_Extra = motor.strafeWalkSpeed ;



                break;
            case TipoControllerPlayer.Coche:
                VehicleController_PTW vc = helperPTW.DamePlayerTransform(TipoControllerPlayer.Coche).GetComponent<VehicleController_PTW>();
                FromCar(vc, ref Prop);
                break;
            case TipoControllerPlayer.Avion:
                var pc = helperPTW.DamePlayerTransform(TipoControllerPlayer.Avion).GetComponent<PlaneMovement>();
                Prop.PropiedadesAirCraft.Aceleracion = pc.AceleracionDelta;
                Prop.PropiedadesAirCraft.Ascenso = pc.SeepUpDelta;
                Prop.PropiedadesAirCraft.VelocidadGiro = pc.GiroDeta;
                Prop.PropiedadesAirCraft.VelocidadMaxima = pc.SpeedMax;
                                
                break;
            case TipoControllerPlayer.Helicoptero:
                var HC = helperPTW.DamePlayerTransform(TipoControllerPlayer.Helicoptero).GetComponent<HelicopterController>();
                Prop.PropiedadesHelicopter.EngineMaxForce = HC.EngineForceMax;
                Prop.PropiedadesHelicopter.FowardForce = HC.ForwardForce;
                Prop.PropiedadesHelicopter.FowardTiltForce = HC.ForwardTiltForce;
                Prop.PropiedadesHelicopter.TurnTiltForce = HC.TurnTiltForce;
                Prop.PropiedadesHelicopter.EfectiveMass = HC.EffectiveHeight;
                break;
            default:
                break;
        }
    }



    public override void Show_Object()
    {
        base.Show_Object();
    }
    #endregion
    public override void PostClonado()
    {
        base.PostClonado();
    }

    /// <summary>
    /// base.Awake runs only while Inicializado is false, so an object that is already initialised
    /// is not initialised twice.
    /// </summary>
    public override void Awake()
    {
        if (!Inicializado)
        {
           
            base.Awake();
        }
    }

    
    void OnDestroy()
    {

    }

}
/// <summary>
/// Third-person tuning values with their XML form, copying and interpolation. In AplicarTo the
/// three Extra speeds feed every crouch, free and strafe speed of the motor.
/// </summary>
public class PropiedadesTerceraPersona
{
    /// <summary>
    /// Defaults for a record built without XML: 0.3, 4 and 3, with the three speed extras at zero
    /// and ShowWings on.
    /// </summary>
    public float JumpTimer = 0.3f;
    public float JumpHeigth = 4;
    public float JumpForward = 3;
    /// <summary>
    /// Range only limits the Inspector slider; values loaded from XML or set in code are not
    /// clamped.
    /// </summary>
    [Range(0, 5)]
    public float WalkSpeed_Extra;
    [Range(0, 10)]
    public float RunSpeed_Extra;
    public float SprintSpeed_Extra;
    [Range(0, 10)]
    public bool ShowWings = true;
    /// <summary>
    /// Writes seven child nodes with short tags under PTP. FromXML reads the same tags back, so a
    /// tag must match on both sides for saved data to load.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("JT", JumpTimer);
        xml.CrearNodo("JH", JumpHeigth);
        xml.CrearNodo("JF", JumpForward);
        xml.CrearNodo("WSE", WalkSpeed_Extra);
        xml.CrearNodo("RSE", RunSpeed_Extra);
        xml.CrearNodo("SSE", SprintSpeed_Extra);
        xml.CrearNodo("SW", ShowWings);
        return xml.CrearNodoFinal("PTP", xml.XML);
    }
    public void FromXML(string xml)
    {
        // Input of "0", the fallback string used by the node readers in this document, or empty
        // input leaves the current values, defaults included, untouched.
        if (xml == "0" || xml == "") return;
        PTW_XML ptw = new PTW_XML( xml);

        // Each missing child falls back to "0" before conversion.
        JumpTimer = ptw.Nodo("JT", "", "0").ToFloat();
        JumpHeigth = ptw.Nodo("JH", "", "0").ToFloat();
        JumpForward = ptw.Nodo("JF", "", "0").ToFloat();
        WalkSpeed_Extra = ptw.Nodo("WSE", "", "0").ToFloat();
        RunSpeed_Extra = ptw.Nodo("RSE", "", "0").ToFloat();
        SprintSpeed_Extra = ptw.Nodo("SSE", "", "0").ToFloat();
        ShowWings = ptw.Nodo("SW", "", "0").ToBool();
    }
    /// <summary>
    /// Gives an independent copy: every field is a value type, so later changes to either instance
    /// do not affect the other.
    /// </summary>
    public PropiedadesTerceraPersona Clone()
    {
        var r = new PropiedadesTerceraPersona();
        CopyTo(ref r);
        return r;
    }
    public void CopyTo(ref PropiedadesTerceraPersona target)
    {
        target.JumpForward = JumpForward;
        target.JumpHeigth = JumpHeigth;
        target.JumpTimer = JumpTimer;
        target.WalkSpeed_Extra = WalkSpeed_Extra;
        target.RunSpeed_Extra = RunSpeed_Extra;
        target.SprintSpeed_Extra = SprintSpeed_Extra;
        target.ShowWings = ShowWings;
    }
    /// <summary>
    /// Sets this instance to a blend of From and To at the given fraction. The float fields are
    /// eased by tweenType, and ShowWings goes through boolExtensions.Lerp, which takes no easing.
    /// From and To are only read.
    /// </summary>
    internal void Interpolar(PropiedadesTerceraPersona From, PropiedadesTerceraPersona To, float porcentajeSUBsegmento, EaseType tweenType)
    {
        JumpTimer = floatExtensions.Lerp(From.JumpTimer, To.JumpTimer, porcentajeSUBsegmento, tweenType);
        JumpHeigth = floatExtensions.Lerp(From.JumpHeigth, To.JumpHeigth, porcentajeSUBsegmento, tweenType);
        JumpForward = floatExtensions.Lerp(From.JumpForward, To.JumpForward, porcentajeSUBsegmento, tweenType);
        WalkSpeed_Extra = floatExtensions.Lerp(From.WalkSpeed_Extra, To.WalkSpeed_Extra, porcentajeSUBsegmento, tweenType);
        RunSpeed_Extra = floatExtensions.Lerp(From.RunSpeed_Extra, To.RunSpeed_Extra, porcentajeSUBsegmento, tweenType);
        SprintSpeed_Extra = floatExtensions.Lerp(From.SprintSpeed_Extra, To.SprintSpeed_Extra, porcentajeSUBsegmento, tweenType);
        ShowWings = boolExtensions.Lerp(From.ShowWings, To.ShowWings, porcentajeSUBsegmento);
    }
}
/// <summary>
/// Four driving flags for one wheel, identified by Tipo, with XML, copy and a stepwise
/// interpolation.
/// </summary>
public class wheelDataPTW
{
    public TipoRueda Tipo;
    public bool steer;
    public bool Drive;
    public bool Brake;
    public bool HandBrake;
    /// <summary>
    /// Tipo is set only here. CopyTo leaves it alone, so a copy keeps the wheel position of its
    /// destination.
    /// </summary>
    public wheelDataPTW(TipoRueda Tipo)
    {
        this.Tipo = Tipo;
        
    }
    public void CopyTo(ref wheelDataPTW Destino)
    {
        Destino.steer = steer;
        Destino.Drive = Drive;
        Destino.Brake = Brake;
        Destino.HandBrake = HandBrake;
       
    }

    /// <summary>
    /// Unlike the third-person reader, there is no early return; each flag is read from its
    /// one-letter tag with "0" as the fallback.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML ptw = new PTW_XML(xml);
        steer = ptw.Nodo("s", "", "0").toBool();
        Drive = ptw.Nodo("d", "", "0").toBool();
        Brake = ptw.Nodo("b", "", "0").toBool();
        HandBrake = ptw.Nodo("h", "", "0").toBool();

    }

    /// <summary>
    /// The tags s, d, b and h under WD match the ones FromXML reads.
    /// </summary>
    public StringBuilder ToXML()
    {
        PTW_XML ptw=new PTW_XML();
        ptw.CrearNodo("s",steer);
        ptw.CrearNodo("d", Drive);
        ptw.CrearNodo("b", Brake);
        ptw.CrearNodo("h", HandBrake);
       
       return ptw.CrearNodoFinal("WD",ptw.XML);
       
    }

    /// <summary>
    /// Returns a new wheel that has this wheel's Tipo and whose flags are switched, not blended:
    /// any fraction other than exactly 1 gives this wheel's flags, and only 1 gives To's. Example:
    /// 0.999 returns the From flags, and 1.0 returns the To flags.
    /// </summary>
    public wheelDataPTW Interpolar(wheelDataPTW To, float porcentajeSUBsegmento)
    {
        wheelDataPTW i = new wheelDataPTW(Tipo);
        if (porcentajeSUBsegmento != 1)
        {
            CopyTo(ref i);
        }
        else
        {
            To.CopyTo(ref i);
        }
        return i;
    }

    /// <summary>
    /// The order is steer, Drive, Brake, HandBrake; ToCar hands this array for each wheel to
    /// SetWheelsData.
    /// </summary>
    internal bool [] ToArray()
    {
        return new bool[] { steer,Drive,Brake,HandBrake};
    }
}
