// Stand-in for the TPC Engine kit (author-modified; not in the tree): TPCharacter, the character component that owns the motor,
// inverse kinematics, animator handler and camera. Each frame the input wrapper's axes (UInput "Horizontal"/"Vertical") go to
// the motor, which moves the character (TPCMotor.UpdateMotor); a motor nobody set up (AvatarBaseController.Init does, 001:316)
// is set up at Start with the character's own parts. Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public class TPCharacter : MonoBehaviour
    {
        public TPCamera characterCamera;
        private readonly TPCMotor characterMotor = new TPCMotor();
        private readonly InverseKinematics inverseKinematics = new InverseKinematics();
        private readonly TPCAnimatorHandler animatorHandler = new TPCAnimatorHandler();

        void Start()
        {
            if (characterMotor.transform == null)
                characterMotor.Init(transform, GetComponent<Animator>(), GetComponent<Rigidbody>(), GetComponent<CapsuleCollider>(), GetComponent<FlyCharacterPTW>(), inverseKinematics);
        }

        void Update()
        {
            characterMotor.Horizontal = UInput.GetAxis("Horizontal");
            characterMotor.Vertical = UInput.GetAxis("Vertical");
            characterMotor.UpdateMotor();
        }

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
