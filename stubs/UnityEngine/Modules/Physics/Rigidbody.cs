// Stand-in for Unity: UnityEngine.Rigidbody and its enums (ForceMode, RigidbodyConstraints,
// RigidbodyInterpolation, CollisionDetectionMode). The settings are kept, forces change velocity by Unity's formulas
// for the mode, position/rotation and Move* act on the transform; each physics step moves every body that isn't
// kinematic by its velocity (Step), plainly: no gravity, no collisions, no spin.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126,
    }

    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

    public class Rigidbody : Component
    {
        float m_Mass = 1f;
        bool m_Sleeping;

        public Rigidbody() { }

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(1e-7f, value); } }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) constraints |= RigidbodyConstraints.FreezeRotation;
                else constraints &= ~RigidbodyConstraints.FreezeRotation;
            }
        }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public bool detectCollisions { get; set; } = true;
        public Vector3 centerOfMass { get; set; }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }
        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
        /// <summary>
        /// m_Sleeping is only ever set to false, so this always returns false, while Unity puts
        /// bodies that stay still to sleep.
        /// </summary>
        public bool IsSleeping() { return m_Sleeping; }

        public void ResetCenterOfMass() { centerOfMass = Vector3.zero; }
        public void ResetInertiaTensor() { }

        Vector3 DeltaV(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f * (Time.fixedDeltaTime / m_Mass);
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / m_Mass;
                default: return f;
            }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            m_Sleeping = false;
            velocity += DeltaV(force, mode);
        }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }

        /// <summary>
        /// The change in angular velocity is worked out from mass through DeltaV; Unity scales
        /// torque by the inertia tensor instead.
        /// </summary>
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            m_Sleeping = false;
            angularVelocity += DeltaV(torque, mode);
        }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }
        public void AddRelativeTorque(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddRelativeTorque(new Vector3(x, y, z), mode); }

        // The physics step after the scripts' FixedUpdate: each active body that isn't kinematic moves by its velocity.
        internal static void Step()
        {
            foreach (Object o in EngineRuntime.FindObjectsOfType(typeof(Rigidbody), false))
            {
                Rigidbody rb = (Rigidbody)o;
                // Constraints are not applied here: a body with FreezePosition flags still moves
                // by its full velocity, while Unity holds the frozen axes.
                if (!rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - transform.TransformPoint(centerOfMass), force), mode);
        }
    }
}
