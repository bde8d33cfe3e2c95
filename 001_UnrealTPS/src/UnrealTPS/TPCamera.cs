// Stand-in for the TPC Engine kit (author-modified; not in the tree): TPCamera, the third-person camera that follows a target with the
// zoom settings (height, distance, offsets, mouse sensitivity). Plain: it keeps its settings and follows
// its target's position; no camera control from input. Its default settings (defaultCameraSettings: what the weapon's
// zoom gives back, WeaponZoom 001:171) are its own starting values. Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public class TPCamera : MonoBehaviour
    {
        public Transform Target;
        public ZoomSettings defaultCameraSettings = new ZoomSettings { height = 1.4f, defaultDistance = 2.5f, xMouseSensitivity = 3f, yMouseSensitivity = 3f, fovdefault = 60f };
        public float OffsetY;
        public float Height = 1.4f;
        public float DefaultDistance = 2.5f;
        public float RightOffset;
        public float fovdefault = 60f;
        public float XMouseSensitivity = 3f;
        public float YMouseSensitivity = 3f;

        public void Awake()
        {
        }

        public void Start()
        {
            if (Target == null && defaultCameraSettings != null) Target = defaultCameraSettings.target;
        }

        public void SetMainTarget(Transform target)
        {
            Target = target;
            if (defaultCameraSettings != null) defaultCameraSettings.target = target;
        }

        private void LateUpdate()
        {
            if (Target == null) return;
            transform.position = Target.position + Vector3.up * (Height + OffsetY) - Target.forward * DefaultDistance + Target.right * RightOffset;
        }
    }
}
