/*
 * Flies a Rigidbody plane from keyboard input or the device accelerometer. Each FixedUpdate sets
 * velocity from Actualspeed, then recomputes heading, pitch and roll. It then handles weapon
 * choice and firing through PlaneMovementAnimacionesController, adjusts the throttle, and turns
 * tilt values into pitch and roll torque. While debugON is set, keys drive the ramped debugAccX
 * and debugAccZ instead of Input.acceleration, and Start sets it true. Start must run before
 * FixedUpdate, because it fetches or adds the Rigidbody and wires the animation controller, whose
 * explosion notices are passed on through ExplosionEvent.
 */
using System;
using System.Collections.Generic;
using EVP;
using PorralCore;
using UnityEngine;

public class PlaneMovement : MonoBehaviour
{
    public Transform AttachPivot;
    /// <summary>
    /// Objects touching the plane right now: each is added once on collision enter and removed on
    /// collision exit.
    /// </summary>
    public List<GameObject> Colisionados = new List<GameObject>();

    internal VehicleCameraController CamaraController;

    public float accX;
    public float accZ;
    Rigidbody rb;

    public float Actualspeed;
    public float SpeedMax = 100f;

    public float PorcentajeParaAnimacionMotorFast = 0.05f;
    public float rotSpeedX = 0.5f;

    public float thHold = 0.2f;
    public float refZ = 0.2f;

    [Range(0.1f, 1.5f)]
    public float VelocidadController = 1f;

    [Range(0.1f, 1f)]
    public float AceleracionDelta = 0.05f;

    bool debugON = true;
    public float GiroDeta = 0.001f;
    public float SeepUpDelta = 0.1f;
    public float SpeddDelta = 0.1f;

    public PlaneMovementAnimacionesController PlaneMovementAnimacionesController = new PlaneMovementAnimacionesController();
    public float rotSpeed;

    [Range(-1f, 1f)]
    public float debugAccX;
    [Range(-1f, 1f)]
    public float debugAccZ;

    public float heading;
    public float pitch;
    public float roll;

    public delegate void explosiondelegado(Vector3 posicion, BalaItemPTW bala, Transform Target);
    public event explosiondelegado ExplosionEvent;
    public delegate void CambioArmaDelegado(InputPTW.TipoArmaPTW TipoArmaSeleccionada);
    public event CambioArmaDelegado CambioArmaEvent;

    void UpdatePTW()
    {
        // Angle of forward in the XZ plane, measured from world +X toward +Z in degrees, so facing
        // +Z gives 90.
        heading = Mathf.Atan2(transform.forward.z, transform.forward.x) * Mathf.Rad2Deg;
        // Pitch is the angle between forward and its horizontal projection, signed about the right
        // axis; roll does the same for the right axis, signed about forward.
        var pitchVector = ProjectPointOnPlane(Vector3.up, Vector3.zero, transform.forward);
        pitch = SignedAngle(transform.forward, pitchVector, transform.right);
        var rollVector = ProjectPointOnPlane(Vector3.up, Vector3.zero, transform.right);
        roll = SignedAngle(transform.right, rollVector, transform.forward);
    }
    /// <summary>
    /// Removes the part of point that lies along the normal: with normal up and point (0, 0.5,
    /// 0.866), distance is -0.5 and the result is (0, 0, 0.866).
    /// </summary>
    private Vector3 ProjectPointOnPlane(Vector3 planeNormal, Vector3 planePoint, Vector3 point)
    {
        planeNormal.Normalize();
        var distance = -Vector3.Dot(planeNormal.normalized, (point - planePoint));
        return point + planeNormal * distance;
    }
    /// <summary>
    /// Vector3.Angle gives only 0 to 180 degrees; the sign comes from whether v2 lies along normal
    /// × v1.
    /// </summary>
    private float SignedAngle(Vector3 v1, Vector3 v2, Vector3 normal)
    {
        var perpVector = Vector3.Cross(normal, v1);
        var angle = Vector3.Angle(v1, v2);
        return angle * Mathf.Sign(Vector3.Dot(perpVector, v2));
    }

    public Vector3 VelocidadRigidBody { get { return rb.velocity; } }
    public float Altura { get { return transform.position.y; } }

    private void Start()
    {
        debugON = true;
        // An added Rigidbody gets interpolation, gravity and continuous dynamic collision; an
        // existing one is forced to interpolate, logging an error if it was not, and switched to
        // continuous dynamic detection.
        rb = GetComponent<Rigidbody>();
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
            rb.interpolation = RigidbodyInterpolation.Interpolate;
            rb.useGravity = true;
            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        }
        else
        {
            if (rb.interpolation != RigidbodyInterpolation.Interpolate)
            {
                rb.interpolation = RigidbodyInterpolation.Interpolate;
                DebugPTW.LogError("Los aviones tienen que tener el RigidBody como interpolate. Ponendo interpolate manualmente!!!");
            }

            rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

        }

        // Passes CamaraController as it is at Start, since this class never assigns it.
        PlaneMovementAnimacionesController.init(GetComponentInChildren<AnimacionesAnim3d_Controller>(), CamaraController);

        PlaneMovementAnimacionesController.Explosion += PlaneMovementAnimacionesController_Explosion;
    }

    private void PlaneMovementAnimacionesController_Explosion(Vector3 position, BalaItemPTW bala, Transform Target)
    {
        ExplosionEvento(position, bala, Target);
    }

    public void UpdateAnimaciones()
    {
        PlaneMovementAnimacionesController.StopAll();
    }

    private void OnCollisionEnter(Collision collision)
    {
        Colisionados.AddIfnoExist(collision.gameObject);
    }

    private void OnCollisionExit(Collision collision)
    {
        Colisionados.Remove(collision.gameObject);
    }


    // syncronizo para que los calculos sean igual para todos
    private void FixedUpdate()
    {
        //forward speed
        rb.velocity = transform.forward * Actualspeed * 0.1f;

        // The angles are read after the velocity is set, so they show the rotation left by the
        // previous physics step.
        UpdatePTW();

        #region Disparar arma y seleccionar arma
        // A weapon key selects InputPTW.TipoArma on the animation controller and tells
        // CambioArmaEvent listeners.
        if (InputPTW.GetKeyDown_Arma)
        {
            PlaneMovementAnimacionesController.SeleccionarArma(InputPTW.TipoArma);

            if (CambioArmaEvent != null)
            {
                CambioArmaEvent.Invoke(InputPTW.TipoArma);
            }
        }
        // Holding Z fires; otherwise firing is switched off again on every step.
        if (InputPTW.GetKey(KeyCode.Z, name))
        {
            PlaneMovementAnimacionesController.Disparar_Arma(true);
        }
        else
        {
            PlaneMovementAnimacionesController.Disparar_Arma(false);
        }
        #endregion

        #region throtle manual
        // Shift and Control call AddDelta and RestarDelta with limits SpeedMax and 0, stepping by
        // SpeddDelta × VelocidadController, which is 0.1 with the defaults.
        if (InputPTW.Shift)
        {
            Actualspeed = Actualspeed.AddDelta(SpeedMax, SpeddDelta * VelocidadController);
        }

        if (InputPTW.Control)
        {
            Actualspeed = Actualspeed.RestarDelta(0, SpeddDelta * VelocidadController);
        }
        #endregion

        #region debug accelerometer
        // The tilt step grows with speed: with the defaults at Actualspeed 50 it is 0.1 + 0.05 ×
        // 50 × 0.1 = 0.35.
        float aZmultiplierX = SeepUpDelta + AceleracionDelta * Actualspeed * 0.1f;
        // Down and Up ramp debugAccZ with limits 1 and -1; with neither held it moves toward 0 by
        // Time.deltaTime each step before going through ZeroSiMayorQueZero or ZeroSiMenorQueZero.
        if (InputPTW.Down)
        {
            debugAccZ = debugAccZ.AddDelta(1, aZmultiplierX);
        }
        else if (InputPTW.Up)
        {
            debugAccZ = debugAccZ.RestarDelta(-1, aZmultiplierX);
        }
        else if (debugAccZ < 0)
        {
            debugAccZ += Time.deltaTime;
            debugAccZ = debugAccZ.ZeroSiMayorQueZero();
        }
        else if (debugAccZ > 0)
        {
            debugAccZ -= Time.deltaTime;
            debugAccZ = debugAccZ.ZeroSiMenorQueZero();
        }

        // Roll starts from GiroDeta (0.001) rather than SeepUpDelta (0.1), so at low speed the
        // left and right ramp is much slower than pitch.
        float aXmultiplierX = GiroDeta + AceleracionDelta * Actualspeed * 0.1f;
        if (InputPTW.Right)
        {
            debugAccX = debugAccX.AddDelta(1, aXmultiplierX);
        }
        else
        if (InputPTW.Left)
        {
            debugAccX = debugAccX.RestarDelta(-1, aXmultiplierX);
        }
        else if (debugAccX < 0)
        {
            debugAccX += Time.deltaTime;
            debugAccX = debugAccX.ZeroSiMayorQueZero();
        }
        else if (debugAccX > 0)
        {
            debugAccX -= Time.deltaTime;
            debugAccX = debugAccX.ZeroSiMenorQueZero();
        }

        #endregion

        // Both sources are negated before they are used as the pitch and roll inputs below.
        if (!debugON)
        {
            accX = -Input.acceleration.x;
            accZ = -Input.acceleration.z;
        }
        else
        {
            accX = -debugAccX;
            accZ = -debugAccZ;
        }

        // This force is added on top of the velocity set at the start of the step.
        rb.AddForce(transform.forward * Actualspeed);

        // Torque applies only while moving and outside a dead zone: with thHold and refZ both 0.2,
        // accZ must be below 0 or above 0.4, or the absolute value of accX above 0.2.
        if (Actualspeed > 0)
        {
            if (Mathf.Abs(accX) > thHold || Mathf.Abs(accZ - refZ) > thHold)
            {
                rb.AddRelativeTorque(
                    (accZ - refZ) * rotSpeed * GiroDeta,   //pitch
                    0,
                    accX * rotSpeedX * GiroDeta);          //roll

            }
        }

        //Plane statements:P
        if (Actualspeed == 0)
        {
            // At zero speed the plane spins about world Y and falls at 5 units per second, keeping
            // its horizontal velocity.
            rb.AddTorque(new Vector3(0, -10, 0), ForceMode.Acceleration);
            rb.velocity = new Vector3(rb.velocity.x, -5, rb.velocity.z);
        }
        else
        {

            // Below PorcentajeParaAnimacionMotorFast of SpeedMax (5 of 100 by default) the engines
            // run normal. Above it they run fast unless the camera is in DefaultDomePointOfView,
            // and with no camera controller no engine call is made.
            if (Actualspeed < SpeedMax * PorcentajeParaAnimacionMotorFast)
            {
                PlaneMovementAnimacionesController.MotoresNormal(true, Actualspeed, SpeedMax);
            }
            else
            {
                if (!CamaraController.IsNull())
                {
                    if (CamaraController.mode != VehicleCameraController.CameraMode.DefaultDomePointOfView)
                    {
                        PlaneMovementAnimacionesController.Motores_Fast(true, Actualspeed, SpeedMax);
                    }
                    else
                    {
                        PlaneMovementAnimacionesController.MotoresNormal(true, Actualspeed, SpeedMax);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raised from the animation controller's Explosion handler, and does nothing when there are no
    /// subscribers.
    /// </summary>
    internal void ExplosionEvento(Vector3 position, BalaItemPTW bala, Transform Target)
    {
        if (ExplosionEvent != null)
        {
            ExplosionEvent.Invoke(position, bala, Target);
        }
    }

    public void Reset()
    {
        // A small non-zero speed keeps the next step out of the zero-speed falling branch, while
        // the rotation is levelled.
        Actualspeed = 0.001f;
        transform.rotation = Quaternion.identity;
    }

    internal void OnExitPlayMode()
    {

    }

    internal void OnEnterPlayMode()
    {
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
