/*
 * Holds three sets of vehicle tuning values: one with four wheelDataPTW wheels plus car-wide
 * floats, one with four flight floats, and one with five helicopter floats. Each class offers the
 * same four operations. ToXML writes every field as a short-keyed node through PTW_XML and wraps
 * them in one outer node, FromXML reads the same keys back, CopyTo pushes the values into an
 * instance the caller already holds, and Interpolar overwrites the instance with a blend of two
 * others. The car class hands each of these operations down to its four wheels, so its XML nests
 * the wheels' own output.
 */
using System.Collections.Generic;

using System.Text;


using UnityEngine;



#region PROPIEDADES CLASS ==⧴ 
//====================================================================================================
//─██████████████─██████──██████─████████████───██████████████─██████──────────██████─██████████████─
//─██░░░░░░░░░░██─██░░██──██░░██─██░░░░░░░░████─██░░░░░░░░░░██─██░░██████████──██░░██─██░░░░░░░░░░██─
//─██████░░██████─██░░██──██░░██─██░░████░░░░██─██░░██████░░██─██░░░░░░░░░░██──██░░██─██░░██████████─
//─────██░░██─────██░░██──██░░██─██░░██──██░░██─██░░██──██░░██─██░░██████░░██──██░░██─██░░██─────────
//─────██░░██─────██░░██──██░░██─██░░██──██░░██─██░░██──██░░██─██░░██──██░░██──██░░██─██░░██████████─
//─────██░░██─────██░░██──██░░██─██░░██──██░░██─██░░██──██░░██─██░░██──██░░██──██░░██─██░░░░░░░░░░██─
//─────██░░██─────██░░██──██░░██─██░░██──██░░██─██░░██──██░░██─██░░██──██░░██──██░░██─████████████░░██─
//─────██░░██─────██░░██──██░░██─██░░██──██░░██─██░░██──██░░██─██░░██──██░░██──██░░██─────────██░░██─
//─────██░░██─────██░░██──██░░██─██░░████░░░░██─██░░██████░░██─██░░██████░░████░░██─██████████░░██─
//─────██░░██─────██░░░░░░░░░░██─██░░░░░░░░████─██░░░░░░░░░░██─██░░░░░░░░░░░░░░░░██─██░░░░░░░░░░██─
//─────██░░██─────██░░██████░░██─████████████───██░░██████░░██─████████████████░░██─██████████████─
//─────██░░██─────██░░██──██░░██─────────────────██░░██──██░░██─────────────────██░░██─────────────
//─────██░░██─────██░░██──██░░██─────────────────██░░██──██░░██─██████████████████░░██─────────────
//─────██░░██─────██░░██──██░░██─────────────────██░░██──██░░██─██░░░░░░░░░░░░░░░░░░██─────────────
//─────██████─────██████──██████─────────────────██████──██████─██████████████████████─────────────
//====================================================================================================
#region PTW_Vehicle Clases
public class PropiedadesCar
{
    /// <summary>
    /// Each wheel is built with the TipoRueda matching its field; SetWheelData, ToXML, FromXML,
    /// CopyTo and Interpolar all reach the wheels only through these four fields.
    /// </summary>
    public wheelDataPTW FrontLeft = new wheelDataPTW(TipoRueda.FrontLeft);
    public wheelDataPTW FrontRigth = new wheelDataPTW(TipoRueda.FrontRigth);
    public wheelDataPTW RearLeft = new wheelDataPTW(TipoRueda.RearLeft);
    public wheelDataPTW RearRigth = new wheelDataPTW(TipoRueda.RearRigth);
    /// <summary>
    /// Defaults to (0.5, 0, 0.5) and is stored, copied and blended as a whole Vector3, serialized
    /// under the key CM.
    /// </summary>
    public Vector3 CentroMasasPorcentaje = new Vector3(0.5f, 0, 0.5f);
    /// <summary>
    /// Both balances start at 0 and are saved under DB and BB; this class only stores, copies and
    /// blends them.
    /// </summary>
    public float DriveBalance = 0;
    public float BrakeBalance = 0;



    /// <summary>
    /// Serialized under TF, with its balance under TFB.
    /// </summary>
    public float TireFriction = 0.5f; // 0 Sin friccion  1 friccion total
    public float TireFrictionBalance; // LR positivo RR negativo



    /// <summary>
    /// Saved as MS and MSR; reverse defaults far below forward, 16 against 200.
    /// </summary>
    public float MaxSpeedForward = 200; //Km/h
    public float MaxSpeedReverse = 16; //Km/h

    public float AntiRoll = 1;
    public float MaxSteerAngle = 45; //Grados de Giro



    /// <summary>
    /// Both aerodynamic values default to 0 and are saved as AD and ADF.
    /// </summary>
    public float AerodynamicDrag = 0;
    public float AerodinamicDownForce = 0;



    /// <summary>
    /// Saved as RRE, MDF and MBF respectively.
    /// </summary>
    public float RollingResistance = 0.05f;
    public float MaxDriveForce = 5000;
    public float MaxBrakeForce = 1;

    /// <summary>
    /// Sets the steer, drive, brake and handbrake flags of the single wheel picked by Tipo, leaving
    /// the other three wheels untouched. The front-left case returns where the others break, which
    /// ends the method the same way because nothing follows the switch. A Tipo value outside the
    /// four cases matches nothing and changes no wheel.
    /// </summary>
    public void SetWheelData(TipoRueda Tipo, bool steer, bool drive, bool Brake, bool handbreak)
    {
        switch (Tipo)
        {
            case TipoRueda.FrontLeft:
                FrontLeft.steer = steer;
                FrontLeft.Drive = drive;
                FrontLeft.Brake = Brake;
                FrontLeft.HandBrake = handbreak;
                return;
            case TipoRueda.FrontRigth:
                FrontRigth.steer = steer;
                FrontRigth.Drive = drive;
                FrontRigth.Brake = Brake;
                FrontRigth.HandBrake = handbreak;
                break;

            case TipoRueda.RearLeft:
                RearLeft.steer = steer;
                RearLeft.Drive = drive;
                RearLeft.Brake = Brake;
                RearLeft.HandBrake = handbreak;
                break;

            case TipoRueda.RearRigth:
                RearRigth.steer = steer;
                RearRigth.Drive = drive;
                RearRigth.Brake = Brake;
                RearRigth.HandBrake = handbreak;
                break;
        }
    }
	/// <summary>
	/// Each wheel adds its own XML as a nested node, then the car-wide values follow under short
	/// keys. FromXML finds every field by these same key strings, so a key must be renamed on both
	/// sides together or that field will no longer round-trip.
	/// </summary>
	public StringBuilder ToXML()
	{
		PTW_XML xm = new PTW_XML();
		xm.CrearNodo("FL", FrontLeft.ToXML());
        xm.CrearNodo("FR", FrontRigth.ToXML());
        xm.CrearNodo("RL", RearLeft.ToXML());
        xm.CrearNodo("RR", RearRigth.ToXML());
        xm.CrearNodo("CM", CentroMasasPorcentaje);
        //MASAS

        xm.CrearNodo("DB", DriveBalance); //DriveBalance
        xm.CrearNodo("BB", BrakeBalance); //BrakeBalance 
        //FRICION
        xm.CrearNodo("TFB", TireFrictionBalance);
        xm.CrearNodo("TF", TireFriction); //Friccion 
        //MOTOR
        xm.CrearNodo("MS", MaxSpeedForward); //MaxSpeed
        xm.CrearNodo("MSR", MaxSpeedReverse); //MaxSpeedReverse
        //STEER
        xm.CrearNodo("AR", AntiRoll); //Antiroll
        xm.CrearNodo("MSA", MaxSteerAngle); //MaxSteerAngle
        //AERODINAMICA
        xm.CrearNodo("AD", AerodynamicDrag);//AeroDinamicDrag
        xm.CrearNodo("ADF", AerodinamicDownForce);//AerodinamicDownForce
        //RESISTENCIA
        xm.CrearNodo("RRE", RollingResistance);
        xm.CrearNodo("MDF", MaxDriveForce);
        xm.CrearNodo("MBF", MaxBrakeForce);


      
        // CrearNodoFinal closes everything gathered in xm.XML into one outer PC node and returns
        // it as a StringBuilder.
        return xm.CrearNodoFinal("PC", xm.XML);
    }

    public void FromXML(string xml)
    {
        // The strings "0" and "" mean there is nothing to load: the method returns and every field
        // keeps its current value, for example the defaults set above.
        if(xml == "0" || xml == "")
        {
            return;
        }
        PTW_XML xm = new PTW_XML(xml);
        // Each wheel parses its own nested node before the car-wide values are read.
        FrontLeft.FromXML(xm.Nodo("FL"));
        FrontRigth.FromXML(xm.Nodo("FR"));
        RearLeft.FromXML(xm.Nodo("RL"));
        RearRigth.FromXML(xm.Nodo("RR"));
        // CM is the one key parsed as a Vector3, matching the Vector3 written by ToXML; every
        // other car-wide key is parsed as a float.
        CentroMasasPorcentaje = xm.Nodo("CM").toVector3();
        //MASAS
        DriveBalance = xm.Nodo("DB").ToFloat(); //DriveBalance
        BrakeBalance = xm.Nodo("BB").ToFloat(); //BrakeBalance 
        //FRICION
        TireFrictionBalance = xm.Nodo("TFB").ToFloat();
        TireFriction = xm.Nodo("TF").ToFloat(); //Friccion 
        //MOTOR
        MaxSpeedForward = xm.Nodo("MS").ToFloat(); //MaxSpeed
        MaxSpeedReverse = xm.Nodo("MSR").ToFloat(); //MaxSpeedReverse 

        //STEER
        AntiRoll = xm.Nodo("AR").ToFloat(); //Antiroll
        MaxSteerAngle = xm.Nodo("MSA").ToFloat();

        //AERODINAMICA
        AerodynamicDrag = xm.Nodo("AD").ToFloat();
        AerodinamicDownForce = xm.Nodo("ADF").ToFloat();
        //RESISTENCIA
        RollingResistance = xm.Nodo("RRE").ToFloat();
        MaxDriveForce = xm.Nodo("MDF").ToFloat();
        MaxBrakeForce = xm.Nodo("MBF").ToFloat();

    }
    /// <summary>
    /// Writes this car's values into an existing instance instead of creating a new one, so target
    /// must be non-null because its fields are assigned directly. The wheels go through their own
    /// CopyTo, passing each target wheel field by ref.
    /// </summary>
    public void CopyTo(ref PropiedadesCar target)
    {
        target.CentroMasasPorcentaje = CentroMasasPorcentaje;
        //MASAS
        target.DriveBalance = DriveBalance; //DriveBalance
        target.BrakeBalance = BrakeBalance; //BrakeBalance 
        //FRICION
        target.TireFrictionBalance = TireFrictionBalance;
        target.TireFriction = TireFriction; //Friccion 
        //MOTOR
        FrontLeft.CopyTo(ref target.FrontLeft);
        FrontRigth.CopyTo(ref target.FrontRigth);
        RearLeft.CopyTo(ref target.RearLeft);
        RearRigth.CopyTo(ref target.RearRigth);
        target.MaxSpeedForward = MaxSpeedForward; //MaxSpeed
        target.MaxSpeedReverse = MaxSpeedReverse; //MaxSpeedReverse 

        //STEER//
        target.AntiRoll = AntiRoll; //Antiroll
        target.MaxSteerAngle = MaxSteerAngle;

        //AERODINAMICA
        target.AerodynamicDrag = AerodynamicDrag;
        target.AerodinamicDownForce = AerodinamicDownForce;
        target.RollingResistance = RollingResistance;
        target.MaxDriveForce = MaxDriveForce;
        target.MaxBrakeForce = MaxBrakeForce;
    }
    /// <summary>
    /// Overwrites this instance with a blend of From and To at the fraction porcentajeSUBsegmento,
    /// using tweenType as the easing for the Vector3 and every float, so all values move in step.
    /// Each wheel field is replaced by whatever the From wheel's Interpolar returns, and those
    /// calls receive only the fraction, not tweenType.
    /// </summary>
    internal void Interpolar(PropiedadesCar From, PropiedadesCar To, float porcentajeSUBsegmento, EaseType tweenType)
    {
        CentroMasasPorcentaje = Vector3Extensions.Lerp(From.CentroMasasPorcentaje, To.CentroMasasPorcentaje, porcentajeSUBsegmento, tweenType);
        
        DriveBalance = floatExtensions.Lerp(From.DriveBalance, To.DriveBalance, porcentajeSUBsegmento, tweenType);
        BrakeBalance = floatExtensions.Lerp(From.BrakeBalance, To.BrakeBalance, porcentajeSUBsegmento, tweenType);
        TireFrictionBalance = floatExtensions.Lerp(From.TireFrictionBalance, To.TireFrictionBalance, porcentajeSUBsegmento, tweenType);

        FrontLeft = From.FrontLeft.Interpolar(To.FrontLeft, porcentajeSUBsegmento);
        FrontRigth = From.FrontRigth.Interpolar(To.FrontRigth,porcentajeSUBsegmento); 
        RearLeft = From.RearLeft.Interpolar(To.RearLeft,porcentajeSUBsegmento);
        RearRigth = From.RearRigth.Interpolar(To.RearRigth, porcentajeSUBsegmento);

        TireFriction = floatExtensions.Lerp(From.TireFriction, To.TireFriction, porcentajeSUBsegmento, tweenType);
        MaxSpeedForward = floatExtensions.Lerp(From.MaxSpeedForward, To.MaxSpeedForward, porcentajeSUBsegmento, tweenType);
        MaxSpeedReverse = floatExtensions.Lerp(From.MaxSpeedReverse, To.MaxSpeedReverse, porcentajeSUBsegmento, tweenType);

        AntiRoll = floatExtensions.Lerp(From.AntiRoll, To.AntiRoll, porcentajeSUBsegmento, tweenType);

        MaxSteerAngle = floatExtensions.Lerp(From.MaxSteerAngle, To.MaxSteerAngle, porcentajeSUBsegmento, tweenType);
        AerodynamicDrag = floatExtensions.Lerp(From.AerodynamicDrag, To.AerodynamicDrag, porcentajeSUBsegmento, tweenType);
        AerodinamicDownForce = floatExtensions.Lerp(From.AerodinamicDownForce, To.AerodinamicDownForce, porcentajeSUBsegmento, tweenType);

        RollingResistance = floatExtensions.Lerp(From.RollingResistance, To.RollingResistance, porcentajeSUBsegmento, tweenType);
        MaxDriveForce = floatExtensions.Lerp(From.MaxDriveForce, To.MaxDriveForce, porcentajeSUBsegmento, tweenType);
        MaxBrakeForce = floatExtensions.Lerp(From.MaxBrakeForce, To.MaxBrakeForce, porcentajeSUBsegmento, tweenType);
    }
}

/// <summary>
/// Contenedor de los datos de un vehiculo aereo
/// </summary>
public class PropiedadesAirCraft
{
    /// <summary>
    /// Aceleracion is public and the other three are internal, but all four go through ToXML,
    /// FromXML, CopyTo and Interpolar alike.
    /// </summary>
    public float Aceleracion = 0.214f;
    internal float Ascenso = 0.1f;
    internal float VelocidadMaxima = 100;
    internal float VelocidadGiro = 0.10f;
    #region PTW_VehicleSTD

    /// <summary>
    /// Copies all four floats into an existing target, which must be non-null.
    /// </summary>
    public void CopyTo(ref PropiedadesAirCraft target)
    {
        target.Aceleracion = Aceleracion;
        target.Ascenso = Ascenso;
        target.VelocidadMaxima = VelocidadMaxima;
        target.VelocidadGiro = VelocidadGiro;
    }
	/// <summary>
	/// Writes four floats under AC, AS, VM and VG and wraps them in a PAC node; FromXML reads back
	/// the same four keys.
	/// </summary>
	public StringBuilder ToXML()
	{
		PTW_XML xm = new PTW_XML();
		xm.CrearNodo("AC", Aceleracion);
        xm.CrearNodo("AS", Ascenso);
        xm.CrearNodo("VM", VelocidadMaxima);
        xm.CrearNodo("VG", VelocidadGiro);
       
        return xm.CrearNodoFinal("PAC", xm.XML);
    }

    public void FromXML(string xml)
    {
        // As with the car, "0" or "" leaves every field at its current value.
        if (xml == "0" || xml == "" )
        {
            return;
        }

        PTW_XML xm = new PTW_XML(xml);
        Aceleracion = xm.Nodo("AC").ToFloat();
        Ascenso = xm.Nodo("AS").ToFloat();
        VelocidadMaxima = xm.Nodo("VM").ToFloat();
        VelocidadGiro = xm.Nodo("VG").ToFloat();

    }
    /// <summary>
    /// Blends each of the four floats between From and To with the same fraction and easing.
    /// </summary>
    internal void Interpolar(PropiedadesAirCraft From, PropiedadesAirCraft To, float porcentajeSUBsegmento, EaseType tweenType)
    {
        Aceleracion = floatExtensions.Lerp(From.Aceleracion, To.Aceleracion, porcentajeSUBsegmento, tweenType);
        Ascenso = floatExtensions.Lerp(From.Ascenso, To.Ascenso, porcentajeSUBsegmento, tweenType);
        VelocidadMaxima = floatExtensions.Lerp(From.VelocidadMaxima, To.VelocidadMaxima, porcentajeSUBsegmento, tweenType);
        VelocidadGiro = floatExtensions.Lerp(From.VelocidadGiro, To.VelocidadGiro, porcentajeSUBsegmento, tweenType);

    }
    #endregion
}

public class PropiedadesHelicopter
{
    /// <summary>
    /// All five values are internal and go through every operation below; the two tilt values carry
    /// a degrees-per-second note.
    /// </summary>
    internal float EngineMaxForce = 100;
    internal float FowardForce = 10;
    internal float FowardTiltForce = 20; //degrees/s

    internal float TurnTiltForce = 30;   //degrees/s
    internal float EfectiveMass = 100;
	/// <summary>
	/// Writes the five floats under EMF, FF, FTF, TTF and EM and wraps them in a PH node.
	/// </summary>
	public StringBuilder ToXML()
	{
		PTW_XML xm = new PTW_XML();
		xm.CrearNodo("EMF", EngineMaxForce);
        xm.CrearNodo("FF", FowardForce);
        xm.CrearNodo("FTF", FowardTiltForce);
        xm.CrearNodo("TTF", TurnTiltForce);
        xm.CrearNodo("EM", EfectiveMass);

        return xm.CrearNodoFinal("PH", xm.XML);
    }

    public void FromXML(string xml)
    {
        // Returns without reading on "0" or "", so the current values stay in place.
        if (xml == "0" || xml == "")
        {
            return;
        }
        PTW_XML xm = new PTW_XML(xml);

        EngineMaxForce = xm.Nodo("EMF").ToFloat();
        FowardForce = xm.Nodo("FF").ToFloat();
        FowardTiltForce = xm.Nodo("FTF").ToFloat();
        TurnTiltForce = xm.Nodo("TTF").ToFloat();
        EfectiveMass = xm.Nodo("EM").ToFloat();
    }
    /// <summary>
    /// Copies all five floats into an existing target, which must be non-null.
    /// </summary>
    public void CopyTo(ref PropiedadesHelicopter target)
    {
        target.EngineMaxForce = EngineMaxForce;
        target.FowardForce = FowardForce;
        target.FowardTiltForce = FowardTiltForce;
        target.TurnTiltForce = TurnTiltForce; //degrees/s
        target.EfectiveMass = EfectiveMass;
    }
    /// <summary>
    /// Blends all five floats from From to To with one shared fraction and easing.
    /// </summary>
    internal void Interpolar(PropiedadesHelicopter From, PropiedadesHelicopter To, float porcentajeSUBsegmento, EaseType tweenType)
    {
        EngineMaxForce = floatExtensions.Lerp(From.EngineMaxForce, To.EngineMaxForce, porcentajeSUBsegmento, tweenType);
        FowardForce = floatExtensions.Lerp(From.FowardForce, To.FowardForce, porcentajeSUBsegmento, tweenType);
        FowardTiltForce = floatExtensions.Lerp(From.FowardTiltForce, To.FowardTiltForce, porcentajeSUBsegmento, tweenType);
        TurnTiltForce = floatExtensions.Lerp(From.TurnTiltForce, To.TurnTiltForce, porcentajeSUBsegmento, tweenType);
        EfectiveMass = floatExtensions.Lerp(From.EfectiveMass, To.EfectiveMass, porcentajeSUBsegmento, tweenType);

    }

}




#endregion
#endregion
