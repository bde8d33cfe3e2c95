// Stand-in for Unity: UnityEngine.SpatialTracking.TrackedPoseDriver (with no XR device it never moves its
// transform).
namespace UnityEngine.SpatialTracking
{
    public class TrackedPoseDriver : MonoBehaviour
    {
    }
}
