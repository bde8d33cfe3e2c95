/*
 * Serializable data for camera zoom defaults and a humanoid rig's key bones, read by
 * PlayerTransformsUtiles and the third-person controller.
 */
using System;
using UnityEngine;
[Serializable]
public class ZoomSettingsPTW
{
    public float rightOffset = 0;
    public Transform Ojos;
    /// <summary>
    /// Eye height as a world y value; logs and returns 0 when Ojos is unset.
    /// </summary>
    public float height
    {
        get
        {
            if (Ojos != null)
            {
                return Ojos.position.y;
            }
            else
            {
                DebugPTW.logError("Error en ZoomSettings no están establecidos los ojos");
                return 0;
            }

        }
    }
    public float defaultDistance = -0.38f;
}
[Serializable]
public class HumanoideRigPTW
{
    public Transform Cabeza;
    public Transform Ojos;
    public Transform Cadera;
    public Transform ManoDerecha;
    public Transform ManoIzquierda;
    public Transform PieDerecho;
    public Transform PieIzquiedo;
    internal Transform Padre;

    /// <summary>
    /// Eye position relative to Padre; both must be set, which PlayerTransformsUtiles does in Awake
    /// or FromAvatarBaseController.
    /// </summary>
    public Vector3 OjosPosition
    {
        get
        {
            return Ojos.position - Padre.position;
        }
    }

    internal void FromAvatarBaseController(AvatarBaseController avatar)
    {
        Cabeza = avatar.DameTransformada(HumanBodyBones.Head);
        // The left eye bone serves as the eye point, and Cadera takes the spine bone.
        Ojos = avatar.DameTransformada(HumanBodyBones.LeftEye);
        Cadera = avatar.DameTransformada(HumanBodyBones.Spine);
        ManoDerecha = avatar.DameTransformada(HumanBodyBones.RightHand);
        ManoIzquierda = avatar.DameTransformada(HumanBodyBones.LeftHand);
        PieDerecho = avatar.DameTransformada(HumanBodyBones.RightFoot);
        PieIzquiedo = avatar.DameTransformada(HumanBodyBones.LeftFoot);
    }
}
