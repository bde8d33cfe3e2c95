// The author's own code, missing from the tree, written from its callers (MainCameraXR,
// MainHurricanePTW, VRHurricanePTW): HVRCameraRigPTW, the camera rig of the VR player. It is the
// parent of the VR camera (MainCameraXR finds it among its children and enables it with itself);
// the callers use nothing else of it.
using UnityEngine;

public class HVRCameraRigPTW : MonoBehaviour
{
}
