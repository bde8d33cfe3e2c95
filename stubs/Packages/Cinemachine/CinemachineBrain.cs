// Stand-in for Cinemachine (namespace Cinemachine) with the author's additions: CinemachineBrain, which
// picks the live virtual camera (the active one of highest Priority) for the Camera it sits on, and
// CinemachineBlend. Plain: the camera is not moved. Written from the scripts' calls.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineBrain : MonoBehaviour
    {
        public bool ActualizarPosicionCamaraPrincipaloSecundaria;
        public bool SoloShakingCamara;
        private MonoBehaviour cameraPTW;
        /// <summary>The blend used between cameras; its time is kept, as cuts are instant here.</summary>
        public CinemachineBlendDefinition m_DefaultBlend;

        public Camera OutputCamera { get { return GetComponent<Camera>(); } }

        /// <summary>The blend in progress; null, as cuts are instant here.</summary>
        public CinemachineBlend ActiveBlend { get { return null; } }

        public CinemachineVirtualCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCamera best = null;
                foreach (var v in FindObjectsOfType<CinemachineVirtualCamera>())
                    if (v.isActiveAndEnabled && (best == null || v.Priority > best.Priority)) best = v;
                return best;
            }
        }

        /// <summary>Author's call: the author's camera wrapper (a CinemachinePTW) this brain shows.</summary>
        public void ActualizarCamara(MonoBehaviour camera)
        {
            cameraPTW = camera;
        }

        /// <summary>Author's call: the author's camera wrapper to update from (null: none).</summary>
        public void UpdateVirtualCameraPTW(MonoBehaviour camera)
        {
            cameraPTW = camera;
        }
    }

    public struct CinemachineBlendDefinition
    {
        public float m_Time;
    }

    public class CinemachineBlend
    {
        public float Duration;
    }
}
