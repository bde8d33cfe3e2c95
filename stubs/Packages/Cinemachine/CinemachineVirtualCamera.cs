// Stand-in for Cinemachine (namespace Cinemachine) as the author's scenes use it: CinemachineVirtualCamera
// (follow/look-at targets, priority, lens, the pipeline components found on it) and its lens and state
// values. Plain camera work: nothing drives a real camera. Written from the scripts' calls.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_Follow;
        public Transform m_LookAt;
        public int Priority = 10;
        /// <summary>The author's camera transform that shows this virtual camera.</summary>
        public Transform CamaraPTW;
        public LensAttributes m_LensAttributes = new LensAttributes();

        public Transform LookAt { get { return m_LookAt; } set { m_LookAt = value; } }

        public CameraState State
        {
            get { return new CameraState { Lens = m_LensAttributes }; }
        }

        /// <summary>The pipeline component of that type on this camera (added when missing).</summary>
        public T GetCinemachineComponent<T>() where T : MonoBehaviour
        {
            var c = GetComponent<T>();
            if (c == null) c = gameObject.AddComponent<T>();
            return c;
        }
    }

    public class LensAttributes
    {
        public float FieldOfView = 60f;
        public float Dutch;
        public bool LensAttributesEnabled = true;
    }

    public struct CameraState
    {
        public LensAttributes Lens;
    }
}
