// The author's own code, missing from the tree, written from its callers (EnviromentPTW,
// EnviromentPTW_Controller, RoadSplinePTW): GPUInstancePrefabManagerPTW, the manager of the prefabs
// drawn with GPU instancing. While it is enabled, the road assets register their copies with it, one
// list per prototype (AddInstancesToPrefabPrototypeAtRuntime); it keeps how many instances each
// prototype has.
using System.Collections.Generic;
using GPUInstancer;
using UnityEngine;

public class GPUInstancePrefabManagerPTW : MonoBehaviour
{
	public Dictionary<GPUInstancerPrefabPrototype, List<GPUInstancerPrefab>> Instancias = new Dictionary<GPUInstancerPrefabPrototype, List<GPUInstancerPrefab>>();

	/// <summary>Registra esas copias en el prototipo (cada copia una vez).</summary>
	public void AddInstancesToPrefabPrototypeAtRuntime(GPUInstancerPrefabPrototype Prototipo, IEnumerable<GPUInstancerPrefab> Copias)
	{
		if (Prototipo == null || Copias == null)
			return;
		List<GPUInstancerPrefab> Lista;
		if (!Instancias.TryGetValue(Prototipo, out Lista))
		{
			Lista = new List<GPUInstancerPrefab>();
			Instancias.Add(Prototipo, Lista);
		}
		foreach (GPUInstancerPrefab c in Copias)
		{
			if (c != null && !Lista.Contains(c))
				Lista.Add(c);
		}
	}

	/// <summary>Cuántas copias tiene registradas ese prototipo.</summary>
	public int NumeroInstancias(GPUInstancerPrefabPrototype Prototipo)
	{
		List<GPUInstancerPrefab> Lista;
		return Prototipo != null && Instancias.TryGetValue(Prototipo, out Lista) ? Lista.Count : 0;
	}
}
