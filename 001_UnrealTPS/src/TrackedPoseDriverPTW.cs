// The author's own code, missing from the tree, written from its callers (MainCameraXR):
// TrackedPoseDriverPTW, the component of one tracked VR hand (left or right). The callers hold it
// and use nothing else of it.
using UnityEngine;

public class TrackedPoseDriverPTW : MonoBehaviour
{
}
