// The author's own code, missing from the tree, written from its callers (MainCameraXR,
// MandosMandosConfiguracion): Quest2ControllerAnim, the animated model of one Quest 2 controller.
// The callers hold it and use nothing else of it.
using UnityEngine;

public class Quest2ControllerAnim : MonoBehaviour
{
}
