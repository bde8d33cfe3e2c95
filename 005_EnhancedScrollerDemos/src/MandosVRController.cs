// The author's own code, missing from the tree, written from its callers (CintaMain_MeshEditor):
// MandosVRController, the VR controllers of the editor: the object that holds their models, shown
// only while VR is active.
using UnityEngine;

public static class MandosVRController
{
	public static GameObject MandosPadre;
	private static bool _VRActiva;

	public static bool VRActiva
	{
		get { return _VRActiva; }
		set
		{
			_VRActiva = value;
			if (MandosPadre != null)
				MandosPadre.SetActive(value);
		}
	}
}
