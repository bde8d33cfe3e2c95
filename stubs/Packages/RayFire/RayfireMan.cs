// Stand-in for RayFire (namespace RayFire): RayfireMan, the scene's RayFire manager (fragment pools).
// Plain. Written from the scripts' calls.
using UnityEngine;

namespace RayFire
{
    public class RayfireMan : MonoBehaviour
    {
        public static RayfireMan inst;

        private void Awake()
        {
            inst = this;
        }

        private void OnDestroy()
        {
            if (inst == this) inst = null;
        }
    }
}
