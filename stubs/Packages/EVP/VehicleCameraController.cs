// Stand-in for Edy's Vehicle Physics (namespace EVP) with the author's additions: VehicleCameraController,
// the vehicle camera (mode, target, follow/attach settings) raising CambioCamaraEvent when the mode
// changes. Plain: the camera is not moved. Written from the scripts' calls.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleCameraController : MonoBehaviour
    {
        public enum Mode
        {
            AttachTo,
            SmoothFollow,
            MouseOrbit,
            LookAt,
            FirstPerson,
            ThirdPerson,
            ThirdPersonCinemachine,
            Tv,
            DefaultDomePointOfView,
        }

        /// <summary>Other names the scripts use for some modes.</summary>
        public static class CameraMode
        {
            public const Mode ATTACH = Mode.AttachTo;
            public const Mode DefaultDomePointOfView = Mode.DefaultDomePointOfView;
        }

        [Serializable]
        public class SmoothFollowSettings
        {
            public float distance = 10f;
            public float height = 5f;
        }

        [Serializable]
        public class AttachToSettings
        {
            public Transform attachTarget;
        }

        public Transform target;
        public SmoothFollowSettings smoothFollow = new SmoothFollowSettings();
        public AttachToSettings attachTo = new AttachToSettings();
        public event Action<Mode> CambioCamaraEvent;
        [SerializeField] private Mode m_mode = Mode.SmoothFollow;

        public Mode mode
        {
            get { return m_mode; }
            set
            {
                if (m_mode == value) return;
                m_mode = value;
                CambioCamaraEvent?.Invoke(value);
            }
        }
    }
}
