/*
 * On Awake, gives its serialized Instancias list to GPUInstancingPTW, so both use one list.
 */
using UnityEngine;

public class GPUInstancingManagerPTW : MonoBehaviour
{
	public System.Collections.Generic.List<GPUInstancePTW1> Instancias = new System.Collections.Generic.List<GPUInstancePTW1>();

	private void Awake()
	{
		GPUInstancingPTW.Instancias = Instancias;
	}
}
