/*
 * Static registry of GPUInstancePTW1 groups keyed by IDAssetDB. EnterPlayMode, ExitPlayMode and
 * Draw pass on to every group only while helperPTW.GPUInstanceElements is true.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public static class GPUInstancingPTW
{
	public static List<GPUInstancePTW1> Instancias = new List<GPUInstancePTW1>();

	/// <summary>
	/// Returns false when the asset has no AssetDB. The first asset of an IDAssetDB creates the
	/// group and returns its controller's flag. Later assets join only if the group can instance,
	/// so the first controller decides for the whole group.
	/// </summary>
	public static bool AddGPUInstancePTW(Asset Asset)
	{
		if (Asset.AssetDB == null)
			return false;

		var index = Instancias.FindIndex(q => q.IDAssetDB == Asset.IDAssetDB);
		if (index == -1)
		{
			var instance = new GPUInstancePTW1();
			instance.IDAssetDB = Asset.IDAssetDB;
			Instancias.Add(instance);
			instance.AddController(Asset.GPUInstancingControllerPTW);
			return Asset.GPUInstancingControllerPTW.CanGPUInstance;
		}
		else
		{
			if (Instancias[index].CanGPUInstance)
			{
				Instancias[index].AddController(Asset.GPUInstancingControllerPTW);
				return true;
			}
			else
				return false;
		}
	}
	public static void EnterPlayMode()
	{
		if (helperPTW.GPUInstanceElements)
		{
			for (int ctrInstancias = Instancias.Count, i = 0; i < ctrInstancias; i++)
			{
				Instancias[i].EnterPlayMode();
			}
		}
	}
	public static void ExitPlayMode()
	{
		if (helperPTW.GPUInstanceElements)
		{
			for (int ctrInstancias = Instancias.Count, i = 0; i < ctrInstancias; i++)
			{
				Instancias[i].ExitPlayMode();
			}
		}
	}
	public static void Draw()
	{
		if (helperPTW.GPUInstanceElements)
		{
			for (int ctrInstancias = Instancias.Count, i = 0; i < ctrInstancias; i++)
			{
				Instancias[i].Draw();
			}
		}
	}
}
