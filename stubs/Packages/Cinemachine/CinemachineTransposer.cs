// Stand-in for Cinemachine (namespace Cinemachine) with the author's additions (Activo, Asset,
// Follow_AssetID, ModificandoOffset, AtravesarObjetosMientrasSeOrbita): CinemachineTransposer, the
// follow settings. Plain: the camera is not moved. Written from the scripts' calls.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineTransposer : MonoBehaviour
    {
        public enum TransposerOffsetType
        {
            LockToTargetOnAssign,
            LockToTargetWithWorldUp,
            LockToTargetNoRoll,
            LockToTarget,
            WorldSpace,
            SimpleFollowWithWorldUp,
        }

        public bool Activo = true;
        /// <summary>The author's scene asset being followed.</summary>
        public object Asset;
        public long Follow_AssetID;
        public bool ModificandoOffset;
        public bool AtravesarObjetosMientrasSeOrbita;
        public CinemachineVirtualCamera CinemachineVirtualCamera;
        public TransposerOffsetType m_BindingMode = TransposerOffsetType.LockToTargetWithWorldUp;
        public Vector3 m_FollowOffset = new Vector3(0f, 0f, -10f);
        public float m_XDamping = 1f;
        public float m_YDamping = 1f;
        public float m_ZDamping = 1f;

        /// <summary>The rotation the offset is taken in: the followed target's (yaw only with world up), or none in world space.</summary>
        public Quaternion GetReferenceOrientation()
        {
            var vcam = CinemachineVirtualCamera != null ? CinemachineVirtualCamera : GetComponentInParent<CinemachineVirtualCamera>();
            Transform target = vcam != null ? vcam.m_Follow : null;
            if (target == null || m_BindingMode == TransposerOffsetType.WorldSpace) return Quaternion.identity;
            if (m_BindingMode == TransposerOffsetType.LockToTargetWithWorldUp || m_BindingMode == TransposerOffsetType.SimpleFollowWithWorldUp)
                return Quaternion.Euler(0f, target.rotation.eulerAngles.y, 0f);
            return target.rotation;
        }
    }
}
