// Stand-in for Edy's Vehicle Physics (namespace EVP): VehicleController, the car controller (settings, inputs and per-wheel state). Plain:
// holds what the scripts set; each physics step its inputs drive it along its forward axis through its body's velocity: the
// throttle's drive force and the brakes' force over the body's mass change its speed (within its top speeds), the steering
// turns it as a bicycle of 2.5 m between axles (no tyres, suspension or wheels simulated; a kinematic body stays). Written
// from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public enum CenterOfMassMode
        {
            Transform,
            Parametric,
        }

        [Serializable]
        public class Wheel
        {
            public bool steer;
            public bool drive;
            public bool brake;
            public bool handbrake;
        }

        public float driveBalance;
        public float brakeBalance;
        public float tireFrictionBalance;
        public float tireFriction;
        public float maxSpeedForward;
        public float maxSpeedReverse;
        public float antiRoll;
        public float maxSteerAngle;
        public float aeroDrag;
        public float aeroDownforce;
        public float rollingResistance;
        public float maxDriveForce;
        public float maxBrakeForce;
        public Wheel[] wheels = new Wheel[0];
        public EVP.WheelData[] wheelData;
        public CenterOfMassMode centerOfMassMode;
        public Transform centerOfMassTransform;
        public Vector3 localImpactVelocity;
        public float speed;
        public float brakeInput;
        public float handbrakeInput;
        public float throttleInput;
        public float steerInput;
        public float steerAngle;

        Rigidbody body;

        void FixedUpdate()
        {
            if (body == null) body = GetComponent<Rigidbody>();
            if (body == null || body.isKinematic) return;
            float dt = Time.deltaTime;
            speed += throttleInput * maxDriveForce / body.mass * dt;
            speed = Mathf.MoveTowards(speed, 0f, Mathf.Max(brakeInput, handbrakeInput) * maxBrakeForce / body.mass * dt);
            speed = Mathf.Clamp(speed, -maxSpeedReverse, maxSpeedForward);
            steerAngle = steerInput * maxSteerAngle;
            transform.Rotate(0f, speed * Mathf.Tan(steerAngle * Mathf.Deg2Rad) / 2.5f * Mathf.Rad2Deg * dt, 0f);
            body.velocity = transform.forward * speed + Vector3.up * body.velocity.y;
        }

        /// <summary>Puts the vehicle back upright and stops it.</summary>
        public void ResetVehicle()
        {
            Vector3 e = transform.eulerAngles;
            transform.rotation = Quaternion.Euler(0f, e.y, 0f);
            speed = 0f;
            var body = GetComponent<Rigidbody>();
            if (body != null)
            {
                body.velocity = Vector3.zero;
                body.angularVelocity = Vector3.zero;
            }
        }
    }
}
