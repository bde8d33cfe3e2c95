// The author's own code, missing from the tree, written from its callers (MainHurricanePTW):
// HVRPlayerInputsPTW, the inputs component of the VR player. The VR test scene holds it and uses
// nothing else of it.
using UnityEngine;

public class HVRPlayerInputsPTW : MonoBehaviour
{
}
