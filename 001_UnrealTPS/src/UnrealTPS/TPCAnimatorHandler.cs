/*
 * Feeds a character's movement and weapon state into an Animator each frame and builds a readable
 * list of the current states. Init must run first: it stores the animator, transform, motor and
 * inventory and hashes the parameter names that UpdateAnimator then writes through. AnimatorMove
 * copies the root rotation onto the transform while grounded and calls the motor's SpeedObserver.
 * CurrectCharacterState derives states from the motor and input on every read, and
 * ClampedCurrentCharacterState joins them into text.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnrealTPS
{
    [System.Serializable]
    public class TPCAnimatorHandler
    {
        private Animator animator;
        private Transform transform;
        private TPCMotor characterMotor;
        private CharacterInventory characterInventory;

        /// <summary>
        /// When true, UpdateAnimator turns root motion off, so the animator stops moving the
        /// transform itself.
        /// </summary>
        public bool IsSync = false; // Control to root motion animator

        // Variables ID to set params
        private int SpeedID, DirectionID, MoveAmountID, VerticalVelocityID, GroundDistanceID, IsGroundedID, IsCrouchingID, IsCrawlingID;
        private int IsWeaponID,WeaponStateID;
        public void Init(Animator animator, Transform transform, TPCMotor characterMotor, CharacterInventory characterInventory)
        {
            this.animator = animator;
            this.transform = transform;
            this.characterMotor = characterMotor;
            this.characterInventory = characterInventory;

            SpeedID = Animator.StringToHash("Speed");
            DirectionID = Animator.StringToHash("Direction");
            MoveAmountID = Animator.StringToHash("MoveAmount");
            VerticalVelocityID = Animator.StringToHash("VerticalVelocity");
            GroundDistanceID = Animator.StringToHash("GroundDistance");
            IsGroundedID = Animator.StringToHash("IsGrounded");
            IsCrouchingID = Animator.StringToHash("IsCrouching");
            IsCrawlingID = Animator.StringToHash("IsCrawling");
            IsWeaponID = Animator.StringToHash("IsWeapon");
            WeaponStateID = Animator.StringToHash("WeaponState");
        }

        public virtual void UpdateAnimator()
        {

            // Returns before the motor is read, so a missing or disabled animator skips every
            // parameter write.
            if (animator == null|| !animator.enabled)
                return;

            animator.applyRootMotion = !IsSync;

            // The 0.1 damp time eases Speed toward the motor value over frames; Direction is
            // damped the same way but written only while strafing, so otherwise it keeps its last
            // value.
            animator.SetFloat(SpeedID, characterMotor.Speed, 0.1f, Time.deltaTime);
            if (characterMotor.IsStrafing)
                animator.SetFloat(DirectionID, characterMotor.Direction, 0.1f, Time.deltaTime);


            animator.SetFloat(MoveAmountID, characterMotor.MoveAmount);

            // VerticalVelocity is written only while airborne, so after landing the animator keeps
            // the last airborne value.
            if (!characterMotor.IsGrounded)
                animator.SetFloat(VerticalVelocityID, characterMotor.VerticalVelocity);

            animator.SetFloat(GroundDistanceID, characterMotor.GroundDistance);
            animator.SetBool(IsGroundedID, characterMotor.IsGrounded);
            animator.SetBool(IsCrouchingID, characterMotor.IsCrouching);
            animator.SetBool(IsCrawlingID, characterMotor.isCrawling);
            // Both weapon parameters are written only when an inventory exists, though IsWeapon
            // itself is read from the motor.
            if (characterInventory != null)
            {
                animator.SetBool(IsWeaponID,characterMotor.isWeapon);
                animator.SetInteger(WeaponStateID, characterInventory.WeaponState);
            }
            
        }

        public virtual void AnimatorMove()
        {
            // Any exception, such as from a null motor, transform or animator before Init, is
            // swallowed, so that frame's rotation and speed update are skipped silently.
            try
            {
                
                if (!characterMotor.IsGrounded)
                    return;

                transform.rotation = animator.rootRotation;
                characterMotor.SpeedObserver();
            }
            catch (System.Exception)
            {
            }
        }

        public Animator GetAnimator() => animator;


        public List<CharacterState> CurrectCharacterState
        {
            get
            {
                // A new list is built on every read, so no state carries over between calls.
                List<CharacterState> characterStates = new List<CharacterState>();

                // Movement states are exclusive and tried in order: Idle at zero MoveAmount, then
                // Sprint, then Run when |Speed| or |Direction| is in [1, 2), then Walk when either
                // is at most 0.5; Speed 0.7 with Direction 0.8 matches none and gives no movement
                // state.
                if (characterMotor.MoveAmount == 0)
                {
                    characterStates.Clear();
                    characterStates.Add(CharacterState.Idle);
                }
                else if (characterMotor.IsSprinting)
                {
                    characterStates.Clear();
                    characterStates.Add(CharacterState.Sprint);
                }
                else if ((Mathf.Abs(characterMotor.Speed) >= 1 && Mathf.Abs(characterMotor.Speed) < 2) || (Mathf.Abs(characterMotor.Direction) >= 1 && Mathf.Abs(characterMotor.Direction) < 2))
                {
                    characterStates.Clear();
                    characterStates.Add(CharacterState.Run);
                }
                else if (Mathf.Abs(characterMotor.Speed) <= .5f || Mathf.Abs(characterMotor.Direction) <= .5f)
                {
                    characterStates.Clear();
                    characterStates.Add(CharacterState.Walk);
                }

                // Each flag below appends on its own, so one read can hold several states, such as
                // Walk, Crouch and Fire together.
                if (characterMotor.IsCrouching)
                    characterStates.Add(CharacterState.Crouch);
                else if (characterStates.Contains(CharacterState.Crouch))
                    characterStates.Remove(CharacterState.Crouch);

                if (characterMotor.IsJumping)
                    characterStates.Add(CharacterState.Jump);
                else if (characterStates.Contains(CharacterState.Jump))
                    characterStates.Remove(CharacterState.Jump);

                if (characterMotor.IsSliding)
                    characterStates.Add(CharacterState.Sliding);
                else if (characterStates.Contains(CharacterState.Sliding))
                    characterStates.Remove(CharacterState.Sliding);

                if (global::InputPTW.Fire1)
                    characterStates.Add(CharacterState.Fire);
                else if (characterStates.Contains(CharacterState.Fire))
                    characterStates.Remove(CharacterState.Fire);

                if (UInput.GetButton("Sight"))
                    characterStates.Add(CharacterState.Sight);
                else if (characterStates.Contains(CharacterState.Sight))
                    characterStates.Remove(CharacterState.Sight);

                // Reload is added only on the frame the button goes down.
                if (UInput.GetButtonDown("Reload"))
                    characterStates.Add(CharacterState.Reload);
                else if (characterInventory != null && characterInventory.GetActiveWeapon() != null && !characterInventory.GetActiveWeapon().GetComponent<WeaponReloadSystem>().IsReloading && characterStates.Contains(CharacterState.Reload))
                    characterStates.Remove(CharacterState.Reload);

                return characterStates;
            }

        }

        public string ClampedCurrentCharacterState
        {
            get
            {
                string CompleteStateText = "";

                // Each access to CurrectCharacterState in this loop rebuilds the list from current
                // motor and input values; Idle with Crouch gives "Idle + Crouch", and no states
                // give an empty string.
                for (int i = 0; i < CurrectCharacterState.Count; i++)
                {
                    if (i > 0)
                        CompleteStateText += " + "; // icluding + to print

                    CompleteStateText += CurrectCharacterState[i];
                }
                return CompleteStateText;
            }
        }
    }
}
