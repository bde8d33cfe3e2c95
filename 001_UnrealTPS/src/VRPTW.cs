/*
 * Holds shared VR state and per-hand controller input. VRPTW exposes the Activa flag, which is
 * stored in HelperCache, and the current MainVRControllerPTW, which registers itself in Awake.
 * BotonesMando holds one controller's stick, trigger and trackpad values plus edge-style flags.
 * The X and Y toggles read true only on the first true assignment after a false one. The timed X
 * toggle reads true once per countdown of repeated true assignments. Each false assignment resets
 * a flag's state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR;
public static class VRPTW
{
    public static bool Activa { get { return HelperCache.VRPTWActiva; } set { HelperCache.VRPTWActiva = value; } }
    public static MainVRControllerPTW MainVRControllerPTW;
}
[Serializable]
public class BotonesMando
{
    public Vector2 Steering;
    public Vector2 Steering_Delta;
    public Vector2 Steering_Click;
    public float Gatillo;

    /// <summary>
    /// -1 means no true assignment is pending; otherwise it holds the frame of the last one.
    /// </summary>
    int FrameSterringX = -1;
    [SerializeField]
    private bool _SteeringX_Toogle;
    public float TimeDeltaSterringTogletime = 1;
    [SerializeField]
    private bool _SteeringX_ToogleTime;
    float TimeSterringX = 1;
    public bool SteeringX_Toogle
    {
        get
        {
            return _SteeringX_Toogle;
        }
        private set
        {
            // Setting true on frame 10 gives true and stores 10, setting true again on frame 11
            // gives false, and setting false clears the state.
            if (value)
            {
                if (FrameSterringX != -1)
                {
                    _SteeringX_Toogle = false;
                }
                else
                {
                    _SteeringX_Toogle = value;
                    FrameSterringX = Time.frameCount;

                }
            }
            else
            {
                _SteeringX_Toogle = value;
                FrameSterringX = -1;
            }
        }
    }
    public bool SteeringX_ToogleTime
    {
        get
        {
            return _SteeringX_ToogleTime;
        }
        private set
        {

            if (value)
            {

                // Each true assignment subtracts that frame's deltaTime. The counter starts at 1,
                // so with steady assignments at 60 fps the first true comes after about 60 frames;
                // the counter then restarts from TimeDeltaSterringTogletime.
                if (TimeSterringX > 0)
                {
                    _SteeringX_ToogleTime = false;
                    TimeSterringX -= Time.deltaTime;

                }
                else
                {
                    _SteeringX_ToogleTime = value;
                    TimeSterringX = TimeDeltaSterringTogletime;

                }
            }
            else
            {
                _SteeringX_ToogleTime = value;
                TimeSterringX = TimeDeltaSterringTogletime;

            }
        }
    }
    int FrameSterringY = -1;

    [SerializeField]
    private bool _SteeringY_Toogle;
    public bool SteeringY_Toogle
    {
        get
        {
            return _SteeringY_Toogle;
        }
        private set
        {
            // Same single-edge rule as the X toggle, tracked with FrameSterringY.
            if (value)
            {
                if (FrameSterringY != -1)
                {
                    _SteeringY_Toogle = false;
                }
                else
                {
                    _SteeringY_Toogle = value;
                    FrameSterringY = Time.frameCount;

                }
            }
            else
            {
                _SteeringY_Toogle = value;
                FrameSterringY = -1;
            }
        }
    }
    public Vector2 TrackPADCoords;
    public bool TrackPAD_Click;
    public BotonesMandoXBox BotonTrackPAD_Click;
    public BotonesMandoXBox BotonTrackPAD_Over;

}
public class MainVRControllerPTW : MonoBehaviour
{
    [Tooltip("GameObjects que se Activarán antes de iniciar la VR y se desactivarán despues de salir de la VR")]
    public List<GameObject> VR_ON = new List<GameObject>();
    [Tooltip("GameObjects que se Desactivarán antes de iniciar la VR y se activarán despues de salir de la VR")]
    public List<GameObject> VR_OFF = new List<GameObject>();
    public GameObject PanelNegro;


    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool ActivoSoloDefault { get { return false; } }

    [HideInInspector]
    public DebugLogScreenPTW DebugLogScreenPTW_VR;
    Camera CamaraVR;
    public BotonesMando ManoIzquierda;
    public BotonesMando ManoDerecha;
    AnchorVR_PTW PadreCamaraVR;
    Transform PadreOriginalCamaraVR;
    public bool EnabledPosicion = true;
    private void Awake()
    {

        // The most recently awakened instance replaces any earlier one in the static field.
        VRPTW.MainVRControllerPTW = this;
    }

    private void Update()
    {

    }
}
