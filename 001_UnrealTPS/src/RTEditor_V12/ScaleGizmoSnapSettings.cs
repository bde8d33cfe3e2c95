namespace RTEditor_V12
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Custom settings class. Encapsulates the snap value to use when scaling game objects.
    /// </summary>
    [Serializable]
    public class ScaleGizmoSnapSettings
    {
        /// <summary>
        /// Unity deserialization writes this field directly, without passing through the clamping
        /// setter.
        /// </summary>
        [SerializeField]
        private float _stepValueInWorldUnits = 1f;

        public static float MinStepValue { get { return 0.01f; } }

        public float StepValueInWorldUnits
        {
            get { return _stepValueInWorldUnits; }
            // Values below MinStepValue are raised to it, so setting 0 or a negative step stores
            // 0.01.
            set { _stepValueInWorldUnits = Mathf.Max(MinStepValue, value); }
        }
    }
}
