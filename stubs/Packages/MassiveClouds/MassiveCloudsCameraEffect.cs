// Stand-in for Massive Clouds (namespace Mewlist.MassiveClouds): MassiveCloudsCameraEffect, the camera
// component that holds the cloud renderer settings. Plain. Written from the scripts' calls.
using UnityEngine;

namespace Mewlist.MassiveClouds
{
    public class MassiveCloudsCameraEffect : MonoBehaviour
    {
        public MassiveCloudsPhysicsCloud MassiveClouds;
    }
}
