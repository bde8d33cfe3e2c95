/*
 * Turns an optional steering-wheel model each frame so it mirrors the vehicle controller's current
 * steer angle.
 */
using UnityEngine;

namespace EVP
{
    [RequireComponent(typeof(VehicleController))]
    public class VehicleVisuals : MonoBehaviour
    {
        public float degreesOfRotation = 420; //wheel max rotation, in degrees
        [Header("Steering wheel")]
        public Transform steeringWheel;

        private VehicleController m_vehicle;

        void OnEnable()
        {
            m_vehicle = GetComponent<VehicleController>();
        }

        void Update()
        {
            if (steeringWheel != null)
            {
                var euler = steeringWheel.localEulerAngles;
                // The steer angle as a fraction of its maximum is mapped onto half of
                // degreesOfRotation, negated. For example, full lock with 420 degrees gives a z
                // angle of -210. The other two axes keep their current values.
                euler.z = -0.5f * degreesOfRotation * m_vehicle.steerAngle / m_vehicle.maxSteerAngle;
                steeringWheel.localEulerAngles = euler;
            }
        }
    }
}
