/*
 * Applies a per-avatar local position and rotation to Me, reparents WeaponIK under the given
 * transform, then points every child WeaponZoom's zoom target there and passes SoyYo to each
 * WeaponAttackSystem, inactive children included.
 */
using UnityEngine;
using UnrealTPS;

public class WeaponconIKPTW : MonoBehaviour
{
    public Transform WeaponIK;
    public Transform Me;

    public void SetRotacionArmasParaesteTipodeAvatar(Vector3 LocalPosition, Vector3 LocalRotation, Transform PadreWeaponIK, bool SoyYo)
    {
        Me.localEulerAngles = LocalRotation;
        Me.localPosition = LocalPosition;
        WeaponIK.SetParent(PadreWeaponIK);
        WeaponZoom[] WeaponsZoomPelele = GetComponentsInChildren<WeaponZoom>(true);
        foreach (WeaponZoom A in WeaponsZoomPelele)
        {
            A.zoomCameraSettings.target = PadreWeaponIK;
        }

        WeaponAttackSystem[] WeaponsAttackSystem = GetComponentsInChildren<WeaponAttackSystem>(true);
        foreach (WeaponAttackSystem A in WeaponsAttackSystem)
        {
            A.SoyYo = SoyYo;
        }
    }
}
