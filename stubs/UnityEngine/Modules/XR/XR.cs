// Stand-in for Unity: UnityEngine.XR as the scripts use it (InputTracking, XRDevice). No headset exists here:
// nothing is tracked, no device is present.
namespace UnityEngine.XR
{
    public static class InputTracking
    {
        public static bool disablePositionalTracking { get; set; }
        public static void Recenter() { }
    }

    public static class XRDevice
    {
        public static void DisableAutoXRCameraTracking(Camera camera, bool disabled) { }
    }
}
