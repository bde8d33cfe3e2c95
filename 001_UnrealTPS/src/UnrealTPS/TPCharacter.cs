// Stand-in for the TPC Engine kit (author-modified; not in the tree): TPCharacter, the character component that owns the motor,
// inverse kinematics, animator handler and camera. Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public class TPCharacter : MonoBehaviour
    {
        public TPCamera characterCamera;
        private readonly TPCMotor characterMotor = new TPCMotor();
        private readonly InverseKinematics inverseKinematics = new InverseKinematics();
        private readonly TPCAnimatorHandler animatorHandler = new TPCAnimatorHandler();

        public TPCMotor GetCharacteMotor()
        {
            return characterMotor;
        }

        public InverseKinematics GetInverseKinematics()
        {
            return inverseKinematics;
        }

        public TPCAnimatorHandler GetAnimatorHandler()
        {
            return animatorHandler;
        }

        public TPCamera GetCamera()
        {
            return characterCamera;
        }
    }
}
