// Stand-in for the TPC Engine kit's input wrapper (namespace UnrealTPS): UInput, handed on to
// UnityEngine.Input. Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public static class UInput
    {
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
        public static bool GetButtonUp(string name) { return Input.GetButtonUp(name); }
        public static float GetAxis(string name) { return Input.GetAxis(name); }
    }
}
