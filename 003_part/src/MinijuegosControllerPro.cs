/*
 * Poses a winning team's avatars in front of a camera and later gives them back. Constructing a
 * CamaraCampeonesAvatar saves the avatar's parent, local pose and kinematic flag and forces the
 * body kinematic; ReleaseAvatar restores all of these. CamaraCampeonesController makes one such
 * record per avatar, places each avatar at a random spot near the photo point, and releases every
 * record when it is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public struct CamaraCampeonesAvatar
{
    public GameObject Avatar;
    public Transform Padre;
    public Vector3 LocalEulerAngle0;
    public Vector3 LocalPosition0;
    public bool RigidbodyisKinematic;
    public Rigidbody Rigidbody;

    /// <summary>
    /// The avatar or one of its children must have a Rigidbody. Its kinematic flag is read before
    /// it is forced to true.
    /// </summary>
    public CamaraCampeonesAvatar(GameObject Avatar)
    {
        this.Avatar = Avatar;
        this.Padre = Avatar.transform.parent;
        Rigidbody = Avatar.GetComponentInChildren<Rigidbody>();
        RigidbodyisKinematic = Rigidbody.isKinematic;
        Rigidbody.isKinematic = true;

        LocalEulerAngle0 = Avatar.transform.localEulerAngles;
        LocalPosition0 = Avatar.transform.localPosition;
    }

    public void ReleaseAvatar()
    {
        Avatar.transform.SetParent(Padre);
        Avatar.transform.localEulerAngles = LocalEulerAngle0;
        Avatar.transform.localPosition = LocalPosition0;
        Rigidbody.isKinematic = RigidbodyisKinematic;
    }
}

public class CamaraCampeonesController : MonoBehaviour
{
    public Transform PhotoPoint;
    public List<CamaraCampeonesAvatar> Avatares = new List<CamaraCampeonesAvatar>();
    public void Init(EquipoBase EquipoGanador)
    {
        var avatares = EquipoGanador.DameAvataresEquipo();
        if (avatares != null)
        {

            for (int i = avatares.Count, n = 0; n < i; n++)
            {

                SetInfrontCamera(avatares[n]);


            }
        }
    }

    public void SetInfrontCamera(GameObject Avatar)
    {

        CamaraCampeonesAvatar newAvatar = new CamaraCampeonesAvatar(Avatar);
        newAvatar.Avatar.transform.SetParent(PhotoPoint);
        // insideUnitCircle gives only x and y, so the offset lies in the photo point's local XY
        // plane with z equal to zero.
        newAvatar.Avatar.transform.localPosition = UnityEngine.Random.insideUnitCircle;
        // Turns the avatar to face this controller's own transform.
        newAvatar.Avatar.transform.LookAt(gameObject.transform);
        newAvatar.Rigidbody.isKinematic = true;
        Avatares.Add(newAvatar);
    }
    public void ReleaseAvatars()
    {
        for (int i = Avatares.Count, n = 0; n < i; n++)
        {
            Avatares[n].ReleaseAvatar();
        }
        // Clearing after restoring means a later call, such as from OnDisable, finds no records
        // and restores nothing twice.
        Avatares.Clear();
    }

    private void OnDisable()
    {
        ReleaseAvatars();
    }
}
