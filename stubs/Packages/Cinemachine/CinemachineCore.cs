// Stand-in for Cinemachine (namespace Cinemachine): CinemachineCore.Instance, which finds the brain of
// a virtual camera and tells whether it is live. Written from the scripts' calls.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineCore
    {
        public static CinemachineCore Instance { get; } = new CinemachineCore();

        public CinemachineBrain FindPotentialTargetBrain(CinemachineVirtualCamera vcam)
        {
            return Object.FindObjectOfType<CinemachineBrain>();
        }

        public bool IsLive(CinemachineVirtualCamera vcam)
        {
            var brain = FindPotentialTargetBrain(vcam);
            return vcam != null && brain != null && brain.ActiveVirtualCamera == vcam;
        }
    }
}
