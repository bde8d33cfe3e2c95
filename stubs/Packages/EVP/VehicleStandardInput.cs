// Stand-in for Edy's Vehicle Physics (namespace EVP): VehicleStandardInput, the player's keys on the vehicle controller
// (VehicleController_PTW 001:535, :556 call it each frame and physics step). While enabled: the input axes, read each frame,
// go to its target each physics step: "Horizontal" steers; "Vertical" forward is the throttle, back brakes while the vehicle
// rolls forward, else reverses. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;
        float steer, forward;

        public void FixedUpdate_PTW()
        {
            if (!enabled || target == null) return;
            target.steerInput = steer;
            bool brake = forward < 0f && target.speed > 0.1f;
            target.throttleInput = brake ? 0f : forward;
            target.brakeInput = brake ? -forward : 0f;
        }

        public void Update_PTW()
        {
            steer = Input.GetAxis("Horizontal");
            forward = Input.GetAxis("Vertical");
        }
    }
}
