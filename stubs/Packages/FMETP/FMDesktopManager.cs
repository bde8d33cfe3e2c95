// Stand-in for FMETP STREAM (namespace FMETP): FMDesktopManager, the desktop capture manager with its
// monitors. Plain: no desktop is captured, so no manager exists until one is added to the scene.
// Written from the scripts' calls.
using UnityEngine;

namespace FMETP
{
    public class FMDesktopManager : MonoBehaviour
    {
        public class FMMonitor
        {
            public bool FrameTextureReady;
            public bool RequireFrameUpdate;
        }

        public static FMDesktopManager instance;
        public FMMonitor[] FMMonitors = { new FMMonitor(), new FMMonitor() };

        private void Awake()
        {
            instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }
}
