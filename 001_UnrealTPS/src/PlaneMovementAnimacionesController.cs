/*
 * Drives an aircraft's engine, engine-damage, engine-fire and weapon animations through an
 * AnimacionesAnim3d_Controller, and passes its explosion events on to subscribers. init must be
 * called first: it stores the controllers, subscribes to explosions, resets the animation
 * controller and fills the clip lists by animation type. The motor and firing methods keep flags
 * for what is running, so repeated calls with the same request do not restart anything. While a
 * motor mode stays on, later calls only update audio with the current speed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

[Serializable]
public class PlaneMovementAnimacionesController
{
    public delegate void ExplosionEvento(Vector3 position, BalaItemPTW bala, Transform Target);

    [SerializeField] private List<AnimationClipPTW> Motores = new List<AnimationClipPTW>();
    [SerializeField] private List<AnimationClipPTW> MotoresFast = new List<AnimationClipPTW>();
    [SerializeField] private List<AnimationClipPTW> Motores_Damage = new List<AnimationClipPTW>();
    [SerializeField] private List<AnimationClipPTW> Motores_Fire = new List<AnimationClipPTW>();
    /// <summary>
    /// Holds the clips for the selected weapon. SeleccionarArma replaces this list, and the list's
    /// particle size follows the camera mode.
    /// </summary>
    [SerializeField] private List<AnimationClipPTW> Gun = new List<AnimationClipPTW>();
    [SerializeField] private List<AnimationClipPTW> Rockets = new List<AnimationClipPTW>();
    /// <summary>
    /// Particle scale for the weapon clips while the camera is in ATTACH mode; every other mode
    /// uses 1.
    /// </summary>
    public float SizeParticlesGuninAttachMode = .1f;
    private EVP.VehicleCameraController VehicleCameraController;
    private AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;
    private PlaneMovement PlaneMovement;
    /// <summary>
    /// Running flags: a start or stop call reaches the animation controller only when the request
    /// differs from the flag.
    /// </summary>
    private bool Ejecutandose_Motores_On;
    private bool Ejecutandose_Motores_Fast_On;
    private bool Ejecutandose_Disparo;
    public int ArmaSeleccionada;
    public event ExplosionEvento Explosion;

    public void init(AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller,
        EVP.VehicleCameraController VehicleCameraController)
    {
        this.VehicleCameraController = VehicleCameraController;
        this.AnimacionesAnim3d_Controller = AnimacionesAnim3d_Controller;
        // Calling init again subscribes a second time, and then each explosion is relayed twice.
        this.AnimacionesAnim3d_Controller.ExplosionEvento += AnimacionesAnim3d_Controller_ExplosionEvento;
        AnimacionesAnim3d_Controller.Reset();
        // The general motor clips and the clips for engines one to four are collected into a
        // single list and handled together.
        Motores.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.Motor_On));
        Motores.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR1_ON));
        Motores.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR2_ON));
        Motores.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR3_ON));
        Motores.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR4_ON));

        MotoresFast.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.Motor_On_fast));

        Motores_Damage.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.Motor_damage_on));
        Motores_Damage.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR1_Damage_ON));
        Motores_Damage.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR2_Damage_ON));
        Motores_Damage.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR3_Damage_ON));
        Motores_Damage.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR4_Damage_ON));

        Motores_Fire.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.Motor_fire_on));
        Motores_Fire.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR1_FIRE_ON));
        Motores_Fire.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR2_FIRE_ON));
        Motores_Fire.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR3_FIRE_ON));
        Motores_Fire.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.MOTOR4_FIRE_ON));

        // Weapon 0 is selected before the Gun_on clips are added, so those clips are appended to
        // whatever list Gun holds after the selection.
        SeleccionarArma(0);
        Gun.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.Gun_on));
        Rockets.AddRange(AnimacionesAnim3d_Controller.DameClipsTipo(TipoAnimacionAnim3D.Rockets_on));
    }

    private void AnimacionesAnim3d_Controller_ExplosionEvento(Vector3 position, BalaItemPTW bala, Transform Target)
    {
        // The event is re-raised only when someone has subscribed; with no subscribers the
        // explosion is dropped.
        if (Explosion != null) Explosion(position, bala, Target);
    }

    public void SeleccionarArma(InputPTW.TipoArmaPTW TipoArma)
    {
        SeleccionarArma((int)TipoArma);
    }

    public void SeleccionarArma(int Arma)
    {
        // Negative indices are ignored. If the weapon has no animations, the current Gun list is
        // kept, but its particle size is still refreshed.
        if (Arma >= 0)
        {
            var animacionesArmaNueva = AnimacionesAnim3d_Controller.Armas.DameAnimacionesArma(Arma);
            if (animacionesArmaNueva != null)
            {
                Gun = animacionesArmaNueva;
            }

            UpdateSizeParticles();
        }
    }

    public void UpdateSizeParticles()
    {
        // Does nothing until init has supplied a camera controller. In ATTACH mode with the
        // default value, the particles of each weapon clip are scaled to 0.1; in other modes they
        // are scaled to 1.
        if (VehicleCameraController)
            UpdateSizePaticlesAnimaciones(Gun, VehicleCameraController.mode ==
                                               EVP.VehicleCameraController.CameraMode.ATTACH
                ? SizeParticlesGuninAttachMode
                : 1);
    }

    private void UpdateSizePaticlesAnimaciones(List<AnimationClipPTW> gun, float PorcentajeSize)
    {
        var A = gun.Count;
        for (var i = 0; i < A; i++) gun[i].UpdateSizeParticles(PorcentajeSize);
    }

    public void MotoresNormal(bool Encender, float Velocidad, float VelocidadMaxima)
    {
        if (Encender)
        {
            // Only the first call after the engines were off or in fast mode stops the fast clips
            // and starts the normal ones, passing 0.5. Later calls only update the normal audio
            // with the current speed.
            if (!Ejecutandose_Motores_On)
            {
                Ejecutandose_Motores_On = true;
                Ejecutandose_Motores_Fast_On = false;
                AnimacionesAnim3d_Controller.EjecutarAnimaciones(MotoresFast, false, .5f, Velocidad, VelocidadMaxima);
                AnimacionesAnim3d_Controller.EjecutarAnimaciones(Motores, true, .5f, Velocidad, VelocidadMaxima);
            }
            else
            {
                AnimacionesAnim3d_Controller.UpdateAudios(Motores, true, .5f, Velocidad, VelocidadMaxima);
            }
        }
        else
        {
            if (Ejecutandose_Motores_On)
            {
                Ejecutandose_Motores_On = false;
                AnimacionesAnim3d_Controller.EjecutarAnimaciones(MotoresFast, false, .5f, Velocidad, VelocidadMaxima);
            }
        }
    }

    public void Motores_Fast(bool Encender, float Velocidad, float VelocidadMaxima)
    {
        if (Encender)
        {
            // On the switch into fast mode the normal clips are stopped and the fast ones started.
            // The flags are set after those calls.
            if (!Ejecutandose_Motores_Fast_On)
            {
                AnimacionesAnim3d_Controller.EjecutarAnimaciones(Motores, false, .5f, Velocidad, VelocidadMaxima);
                AnimacionesAnim3d_Controller.EjecutarAnimaciones(MotoresFast, true, .5f, Velocidad, VelocidadMaxima);
                Ejecutandose_Motores_Fast_On = true;
                Ejecutandose_Motores_On = false;
            }
            else
            {
                AnimacionesAnim3d_Controller.UpdateAudios(MotoresFast, true, .5f, Velocidad, VelocidadMaxima);
            }
        }
        else
        {
            // Stops the fast clips only if fast mode was running, then clears its flag.
            if (Ejecutandose_Motores_Fast_On)
            {
                AnimacionesAnim3d_Controller.EjecutarAnimaciones(MotoresFast, false, .5f, Velocidad, VelocidadMaxima);
                Ejecutandose_Motores_Fast_On = false;
            }
        }
    }

    public void Disparar_Arma(bool Encender)
    {
        if (Gun != null)
        {
            if (Encender)
            {
                // Firing starts on the first true and stops on the first false, and repeated calls
                // with the same value do nothing. A null Gun list turns the whole call into a
                // no-op.
                if (!Ejecutandose_Disparo)
                {
                    Ejecutandose_Disparo = true;
                    AnimacionesAnim3d_Controller.EjecutarAnimaciones(Gun, Encender);
                }
            }
            else
            {
                if (Ejecutandose_Disparo)
                {
                    Ejecutandose_Disparo = false;
                    AnimacionesAnim3d_Controller.EjecutarAnimaciones(Gun, Encender);
                }
            }
        }
    }

    internal void StopAll()
    {
        // Only the motor flags are reset, so the next motor call with true starts those animations
        // again.
        Ejecutandose_Motores_On = false;
        Ejecutandose_Motores_Fast_On = false;
        AnimacionesAnim3d_Controller.StopAllAnimations();
    }
}
