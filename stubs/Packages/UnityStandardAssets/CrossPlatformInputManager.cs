// Stand-in for Unity Standard Assets (namespace UnityStandardAssets.CrossPlatformInput):
// CrossPlatformInputManager, handed on to UnityEngine.Input. Written from the scripts' calls.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name)
        {
            return Input.GetButtonDown(name);
        }
    }
}
