/*
 * Holds one vehicle's camera settings as two transforms and five tuning values; this component
 * never reads or changes them itself.
 */
using UnityEngine;

namespace EVP
{
    public class VehicleViewConfig : MonoBehaviour
    {
        public Transform lookAtPoint;
        public Transform driverView;

        //Config
        public float viewDistance = 10.0f;
        public float viewHeight = 3.5f;
        public float viewDamping = 3.0f;
        public float viewMinDistance = 3.8f;
        public float viewMinHeight = 0;
    }
}
