// Stand-in for Edy's Vehicle Physics (namespace EVP): WheelData, the state of one wheel. Plain. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class WheelData
    {
        public float steerAngle;
        public Vector3 velocity;
        public Vector2 localVelocity;
        public Vector2 localRigForce;
        public bool isBraking;
        public float finalInput;
        public Vector2 tireSlip;
        public Vector2 tireForce;
        public Vector2 dragForce;
        public float angularVelocity;
        public float angularPosition;
    }
}
