/*
 * Flies the object by keyboard input, moving along its forward vector or the main camera's. Each
 * frame it proposes a move and validates it with the base class's checks. It tracks an unsmoothed
 * controller position and shows a position averaged from recent frames.
 */
namespace Voxeland5
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using Object = UnityEngine.Object;

    public class FlyController : MoveController
    {
        public float smothness = 0.2f;
        private List<Vector3> poses = new List<Vector3>();
        private List<float> times = new List<float>();

        private Vector3 controllerPos;

        public void OnEnable()
        {
            // Re-enabling restarts from the object's current position, not from a stale controller
            // position.
            controllerPos = transform.position;
        }

        public void Update()
        {
            float dt = Time.deltaTime;

            Vector3 dir = transform.forward;

            if(cameraSpace)
            {
                dir = Camera.main.transform.forward;
                transform.rotation = Quaternion.LookRotation(dir);
            }

            float s = speed;
            if (Input.GetKey(KeyCode.LeftShift))
                s = shiftSpeed;

            Vector3 offset = ReadControls(dir) * s;

            Vector3 newPos = GetMove(controllerPos, offset * dt, 20);

            // If pushing out still gives a rejected position, or the step itself is rejected, the
            // object stays where it is for this frame.
            if (!AuthorizePos(newPos))
                newPos = PushOut(newPos);
            
            if (!AuthorizePos(newPos))
                newPos = transform.position;

            if (!AuthorizeMove(transform.position, newPos))
                newPos = transform.position;

            controllerPos = newPos;
            // Each frame adds one position and its frame time, so entries at the same index stay
            // paired for AvgPos.
            poses.Add(controllerPos);
            times.Add(dt);

            Vector3 newPos1 = AvgPos(poses, times, smothness, true);

            transform.position = newPos1;
        }
    }
}
