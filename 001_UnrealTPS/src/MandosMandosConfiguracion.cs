// The author's own code, missing from the tree, written from its callers (MainCameraXR,
// VRHurricanePTW): MandosMandosConfiguracion, the configuration of the VR controllers: the player's
// body they move, the two controller models and the teleporter.
using UnityEngine;

public class MandosMandosConfiguracion : MonoBehaviour
{
	public Transform TransformadaPlayer;
	public Quest2ControllerAnim Quest2ControllerAnim_Izquierdo;
	public Quest2ControllerAnim Quest2ControllerAnim_Derecho;
	public VRTeleporter VRTeleporter;
}
