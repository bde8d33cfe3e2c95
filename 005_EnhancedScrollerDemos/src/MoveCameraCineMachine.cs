/*
 * Turns mouse drags into camera moves: a right-button drag rotates and a middle-button drag pans,
 * both by changing the debug panel's FollowOffset, and a left+right drag dollies the target
 * transform along its forward axis. Each frame the mouse movement since mouseOrigin is converted
 * to viewport units, applied to each active mode, and then the origin is reset. When a drag
 * reaches a screen edge, the cursor is moved to the opposite edge and the next frame only records
 * the new origin, so the jump is not counted as movement. Activar switches control between this
 * component and MoveCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveCameraCineMachine : MonoBehaviour
{
    public MoveCamera MoveCamera;
    public PanelCineMachineDebug_Controller PanelCineMachineDebug_Controller;
    public bool RefresRateEnabled;
    public float RefreshRateDelta;
    public bool AutoSpeed = true;
    public float RefreshRate = 0.16f;
    public float turnSpeed = 4.0f;
    public float turnSpeedPlayMode = 10f;
    public float panSpeed = 4.0f;

    public float panSpeedPlayMode = 4f;
    public float PanSpeedMultiplicador = 1;
    public float zoomSpeedWheel = 4.0f;
    public float zoomSpeedSmooth = 10.0f;
    public float zoomSpeedSmoothPlayMode = 10.0f;

    public bool Disabled = false;
    public bool isPanning;
    public bool _isRotating = false;
    public bool isZooming;
    public Transform TransformadaParaMover;
    Vector3 mouseOrigin0 = new Vector3(22, 9, 1974);
    public bool MouseWheel = false;
    public Camera Camara;
    public float PanningSensibilidad = 2f;

    /// <summary>
    /// Setting this also publishes the rotating state to helperPTW.RotandoCamara.
    /// </summary>
    public bool isRotating { get { return _isRotating; } set { _isRotating = value; helperPTW.RotandoCamara = value; } }


    public Vector3 mouseOrigin = new Vector3(22, 9, 1974);


    // Use this for initialization
    void Start()
    {
        if (TransformadaParaMover == null)
        {
            TransformadaParaMover = transform;
        }
    }
    bool UpdateMouseOriginNextFrame;
    bool DespuesdeUpdateMouseOriginNextFrame;
    bool Down;
    // Update is called once per frame
    public void Update()
    {
        // Set before the presentation check, so Shift is tracked even during a presentation.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            PanSpeedMultiplicador = 10;
        }
        else
        {
            PanSpeedMultiplicador = 1;
        }

        if (helperPTW.IsPlayingPresentacion)
        {
            return;
        }
        // The frame after a cursor move only re-reads the origin and flags the next frame to skip
        // too.
        if (UpdateMouseOriginNextFrame)
        {
            mouseOrigin = Input.mousePosition;
            UpdateMouseOriginNextFrame = false;
            DespuesdeUpdateMouseOriginNextFrame = true;
            return;
        }
        RefreshRateDelta += Time.deltaTime;
        // Overwrites the public speed fields every frame, picking one set above 60 FPS and another
        // at or below it.
        if (AutoSpeed)
        {
            if (helperPTW.FPS > 60)
            {
                turnSpeed = 5f;
                panSpeed = 1;
                zoomSpeedWheel = 0.15f;
                zoomSpeedSmooth = 1;
            }
            else
            {
                turnSpeed = 25;
                panSpeed = 5f;
                zoomSpeedWheel = 0.15f;
                zoomSpeedSmooth = 10;
            }
        }

        if (Camara == null)
        {
            Camara = Camera.main;
        }
        if (Disabled)
        {
            return;
        }
        helperPTW.MoviendoCamara = false;
        helperPTW.MoverCamaraEnable=true;
        // Right button alone starts rotation; right plus left below switches to zooming and stops
        // rotation.
        if (Input.GetMouseButton(1) && !Input.GetMouseButton(0))
        {
            isRotating = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            helperPTW.ObjetoArrastrando = null;
        }

        // Middle button pans unless three touches are present or an object is being dragged.
        if (Input.GetMouseButton(2) && Input.touchCount != 3 && helperPTW.ObjetoArrastrando == null)
        {
            isPanning = true;
            helperPTW.PanningCamera = true;
        }
        if (Input.GetMouseButton(1) && Input.GetMouseButton(0)
            || Input.GetMouseButton(1) && Input.GetMouseButton(0)
            || Input.GetMouseButton(1) && Input.GetMouseButton(0))
        {
            isZooming = true;
            isRotating = false;
            helperPTW.isZooming = true;
        }
        if (!Input.GetMouseButton(1))
        {
            isRotating = false;
        }
        if (!Input.GetMouseButton(2))
        {
            isPanning = false;
            helperPTW.PanningCamera = false;
        }
        if (!Input.GetMouseButton(1) || (!Input.GetMouseButton(0)))
        {
            isZooming = false;
        }

        // Mouse delta in viewport units; for a full-screen camera 1920 pixels wide, moving 96
        // pixels right gives x = 0.05.
        Vector3 pos = Camara.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
        // With no movement it returns before the origin reset and edge wrapping.
        if (pos == Vector3.zero)
        {


            return;
        }
        // Jumps beyond 10 viewport units on an axis, and the frame after a cursor move, only
        // re-base the origin without moving the camera.
        if (pos.x > 10 || pos.y > 10 || pos.z > 10 || DespuesdeUpdateMouseOriginNextFrame)
        {

            mouseOrigin = Input.mousePosition;

            DespuesdeUpdateMouseOriginNextFrame = false;
            return;
        }

        if (isRotating)
        {
            helperPTW.MoviendoCamara = true;
            // E.g. pos (0.05, 0.02) with turnSpeed 25 adds (1.25, -0.5, 0) to FollowOffset.
            this.PanelCineMachineDebug_Controller.FollowOffset += new Vector3(pos.x * turnSpeed, -pos.y * turnSpeed, 0);
        }
        if (isPanning)
        {
            helperPTW.MoviendoCamara = true;
            // Horizontal movement goes to z and vertical to -y, scaled by turnSpeed like rotation.
            Vector3 dif = new Vector3(0,-pos.y * turnSpeed, pos.x * turnSpeed);
            
            this.PanelCineMachineDebug_Controller.FollowOffset += dif;
        }
        if (isZooming)
        {
            helperPTW.MoviendoCamara = true;
            pos = Camara.ScreenToViewportPoint(Input.mousePosition - mouseOrigin);
            float posZ = pos.y * zoomSpeedSmoothPlayMode;
            // Only vertical mouse movement moves the transform, scaled by zoomSpeedSmoothPlayMode.
            Vector3 posicion = posZ * TransformadaParaMover.forward;
            TransformadaParaMover.Translate(posicion, Space.World);
        }
        // reset origin to current mouse position.        
        mouseOrigin = Input.mousePosition;
        // Cleared here and set again below only if the cursor is moved this frame.
        UpdateMouseOriginNextFrame = false;
        if (isZooming || isPanning || isRotating)
        {
            // Unity screen y grows upward, so leaving the bottom moves the cursor to the top and
            // vice versa; left and right swap the same way.
            if (mouseOrigin.x <= 0)
            {
                ProMouse.Instance.SetCursorPosition(Screen.currentResolution.width, (int)mouseOrigin.y);
                UpdateMouseOriginNextFrame = true;
            }
            if (mouseOrigin.x >= Screen.currentResolution.width - 1)
            {
                ProMouse.Instance.SetCursorPosition(0, (int)mouseOrigin.y);
                UpdateMouseOriginNextFrame = true;
            }
            if (mouseOrigin.y <= 0)
            {
                ProMouse.Instance.SetCursorPosition((int)mouseOrigin.x, Screen.currentResolution.height);
                UpdateMouseOriginNextFrame = true;
            }

            Down = pos.y < 0;
            // The top wrap starts 150 pixels below the edge and only while the mouse is not moving
            // down.
            if (mouseOrigin.y >= Screen.currentResolution.height - 150 && !Down)
            {
                ProMouse.Instance.SetCursorPosition((int)mouseOrigin.x, 0);
                UpdateMouseOriginNextFrame = true;
            }
        }
    }

    internal void Activar(bool v)
    {
        // Enabling this component disables MoveCamera, and disabling it enables MoveCamera, so
        // only one of them drives the camera.
        enabled = v;
        MoveCamera.enabled= !v;
    }
}
