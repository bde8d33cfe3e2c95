// Stand-in for Unity Standard Assets (namespace UnityStandardAssets.Characters.FirstPerson):
// FirstPersonController (the author derives from it and overrides the hit call) and its MouseLook
// (cursor lock handed on to UnityEngine.Cursor). Plain: no walking. Written from the scripts' calls.
using System;
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        public void SetCursorLock(bool value)
        {
            Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
            Cursor.visible = !value;
        }
    }

    public class FirstPersonController : MonoBehaviour
    {
        public MouseLook m_MouseLook = new MouseLook();

        public virtual void OnControllerColliderHit(ControllerColliderHit hit)
        {
        }
    }
}
