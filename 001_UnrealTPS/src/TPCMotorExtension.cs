/*
 * Extension methods for TPCMotor that clear its movement speeds and carry its state over the
 * network. ToBytes packs the input axes, seven state flags in one byte, the rotation, the
 * locomotion type, the velocity or flight direction, and the look target. FromBytes reads the same
 * fields in the same order and marks the motor Dirty. FromTransformadaAvatarMensaje applies a
 * position and rotation message directly to the transform.
 */
using PorralCore;
using UnityEngine;
using UnrealTPS;
/// <summary>
/// Class extension to reset speeds and get/set bytes of TPCMotor
/// </summary>
public static class TPCMotorExtension
{
    /// <summary>
    /// Reset base speed
    /// </summary>
    public static void ResetBaseSpeed(this TPCMotor Motor)
    {
        // Enables root motion and zeroes the free and strafe speeds, both standing and crouched,
        // that are listed below.
        Motor.useRootMotion = true;
        Motor.FreeWalkSpeed = 0;
        Motor.FreeRunningSpeed = 0;
        Motor.StrafeWalkSpeed = 0;
        Motor.StrafeRunningSpeed = 0;
        Motor.strafeSprintSpeed = 0;
        Motor.FreeCrouchWalkSpeed = 0;
        Motor.FreeCrouchRunningSpeed = 0;
        Motor.FreeCrouchSprintSpeed = 0;
        Motor.StrafeCrouchWalkSpeed = 0;
        Motor.StrafeCrouchRunningSpeed = 0;
        Motor.StrafeCrouchSprintSpeed = 0;
    }

    /// <summary>
    /// Get a byte array from TPCMotor
    /// </summary>
    /// <returns>byte[]</returns>
    public static byte[] ToBytes(this TPCMotor Motor)
    {
        try
        {
            BytesWriterPTW BW = default(BytesWriterPTW);
            BW.WriteBytes(Motor.Vertical);
            BW.WriteBytes(Motor.Horizontal);
            
            
            // Flags use bits 0 to 6 in the same order that FromBytes reads them with GetBit, and
            // bit 7 stays zero.
            byte myByte = 0;
            myByte = myByte.SetBit(0, Motor.isGrounded);
            myByte = myByte.SetBit(1, Motor.isJumping);
            myByte = myByte.SetBit(2, Motor.isSprinting);
            myByte = myByte.SetBit(3, Motor.isCrouching);
            myByte = myByte.SetBit(4, Motor.IsSliding);
            myByte = myByte.SetBit(5, Motor.isWeapon);
            myByte = myByte.SetBit(6, Motor.isFlying);
            BW.WriteBytes(myByte);

            
            BW.WriteBytes(Motor.transform.localEulerAngles);
            BW.WriteBytes((byte)Motor.locomotionType);
            // The same vector slot carries rigidbody velocity on the ground and the camera's
            // forward direction in flight. Sync motors store it in
            // rigidbodyvelocity_or_flyForward, and each use picks the meaning it needs.
            if (!Motor.FlyCharacterPTW.fly)//como no estoy volando la velocidad de rigidbody es la normal
            {
                BW.WriteBytes(Motor.rigidbody.velocity);
            }
            else//Estoy volando, el rigidbody es el vuelo
            {
                BW.WriteBytes(Motor.FlyCharacterPTW.playerCameraTransform.TransformDirection(Vector3.forward));
            }

            
            BW.WriteBytes(Motor.InverseKinematics.LookTarget.position);

                
            return BW.Bytes;
        }
        catch (System.Exception)
        {
            // Any exception while writing yields an empty array instead of a partial message.
            return new byte[0];
        }
        
    }

 
    public static void FromTransformadaAvatarMensaje(this TPCMotor Motor,AvatarTransformadaEnteraMensaje TA)
    {
        try
        {
            // Grounded motors take the full position. Airborne ones keep their current local y and
            // take only x and z, so their own vertical motion continues.
            if (Motor.IsGrounded)
            {
                Motor.transform.localPosition =new Vector3(TA.LP.x,TA.LP.y,TA.LP.z);
            }
            else
            {
                Motor.transform.localPosition=new Vector3(TA.LP.x,Motor.transform.localPosition.y,TA.LP.z);
            }
            
          Motor.transform.localEulerAngles = TA.LR;
        }
        catch (System.Exception)
        {
        }
    }
    
    public static void FromBytes(this TPCMotor Motor,byte[] bytes)
    {
            BytesReaderPTW BW = new BytesReaderPTW(bytes);

            
            // Must read in exactly the order ToBytes writes: two floats, the flag byte, the
            // rotation, the locomotion byte, then two vectors.
            Motor._vertical=BW.Float_Read();
            Motor._horizontal=BW.Float_Read();

            byte myByte = BW.Byte_Read();
            Motor.isGrounded = myByte.GetBit(0);
            bool SaltoTemporal = Motor.isJumping;
            Motor.isJumping = myByte.GetBit(1);
            // A change of the jump flag in either direction restarts the jump counter at
            // jumpTimer.
            if (SaltoTemporal != Motor.isJumping)
            {
                Motor.jumpCounter = Motor.jumpTimer;
            }
            Motor.isSprinting = myByte.GetBit(2);
            Motor.isCrouching = myByte.GetBit(3);
            Motor.isSliding = myByte.GetBit(4);
            Motor.isWeapon = myByte.GetBit(5);
            Motor.isFlying = myByte.GetBit(6);
            
            Motor.transform.localEulerAngles = BW.Vector3_Read();
            Motor.locomotionType = (LocomotionType)BW.Byte_Read();
            // Motors with IsSync set must be TPCMotorPTWSync instances, or the cast fails. They
            // keep the vector for StepOffset and flight, while other motors apply it directly as
            // velocity.
            if (Motor.IsSync)//En el caso de los remotos envia la FlyForward y en el caso de los locales el rigidbody.velocity normalal
            {
                var TPCsincro = (TPCMotorPTWSync)Motor;
                TPCsincro.rigidbodyvelocity_or_flyForward = BW.Vector3_Read();
            }
            else
            {
                    Motor.rigidbody.velocity = BW.Vector3_Read();
            }

            Motor.InverseKinematics.lookTargetposition = BW.Vector3_Read();
            // Dirty is cleared by TPCMotorPTWSync.UpdateMotor after its ground handlers run.
            Motor.Dirty = true;
           
    }



}
