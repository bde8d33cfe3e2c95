/*
 * Rotates the camera at a pivot from mouse input and manages cursor lock. Each late update reads
 * the mouse, recomputes the pivot from the hero, and can ease the yaw toward the camera's
 * direction of travel. It then places the camera at the pivot itself with the resulting angles.
 */
namespace Voxeland5
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Object = UnityEngine.Object;

    public class CameraController : MonoBehaviour
    {
        public Camera cam; //if null - use Camera.main instead
        public Transform hero;
        public int rotateMouseButton = 0;
        public float sensitivity = 1;
        public bool lockCursor = false;

        private Vector3 pivot = new Vector3(0, 0, 0);
        
        public float rotationX = 0; //vertical
        public float rotationY = 190;//horizontal
        public float elevation = 1.5f;

        public float follow = 0.1f;
        private Vector3 oldCamPos;

        public void Start()
        {
            if (cam == null)
                cam = Camera.main;
            
            // The first frame starts from the camera's own placement, so nothing jumps when the
            // component starts.
            pivot = cam.transform.position;
            rotationX = cam.transform.rotation.eulerAngles.x;
            rotationY = cam.transform.rotation.eulerAngles.y;
        }

        public void LateUpdate()
        {
            if (lockCursor)
            {
                CursorPTW.lockState = CursorLockMode.Locked;
                CursorPTW.visible = false;
            }
            else
            {
                CursorPTW.lockState = CursorLockMode.None;
                CursorPTW.visible = true;
            }

            // With a locked cursor, the mouse steers the view without any button held.
            if (Input.GetMouseButton(rotateMouseButton) || lockCursor)
            {
                rotationY += Input.GetAxis("Mouse X") * sensitivity;
                rotationX -= Input.GetAxis("Mouse Y") * sensitivity;

                // Pitch is kept between -89.9 and 89.9, so the view never reaches straight
                // down or straight up.
                rotationX = Mathf.Clamp(rotationX, -89.9f, 89.9f);
            }

            // Without a hero, the pivot stays where the camera started.
            if (hero != null)
                pivot = hero.position + new Vector3(0, elevation, 0);

            // The yaw is moved toward the Angle() of the camera's displacement since the last
            // frame, by at most follow times deltaTime degrees per frame. With follow 0.1 and a
            // 0.02 s frame, that is 0.002 degrees. A smaller gap snaps to the value exactly.
            if (follow > 0.000001f)
            {
                float angle = (cam.transform.position - oldCamPos).Angle();
                float delta = Mathf.DeltaAngle(rotationY, angle);

                if (Mathf.Abs(delta) > follow * Time.deltaTime)
                    rotationY = rotationY + (follow * Time.deltaTime) * (delta > 0 ? 1 : -1);
                else
                    rotationY = angle;

                oldCamPos = cam.transform.position;
            }
                
            // Rotation is set before position so that next frame's displacement reflects this
            // frame's placement.
            cam.transform.localEulerAngles = new Vector3(rotationX, rotationY, 0);
            cam.transform.position = pivot;
        }
    }
}
