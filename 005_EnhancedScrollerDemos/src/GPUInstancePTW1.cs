/*
 * Groups the instancing controllers that share one IDAssetDB, holding at most one controller per
 * IDAsset.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GPUInstancePTW1
{
	public string IDAssetDB = "";
    /// <summary>
    /// Follows only the first controller's flag, and is false while the group is empty.
    /// </summary>
    public bool CanGPUInstance => Controllers.Count > 0 && Controllers[0].CanGPUInstance;
	public List<GPUInstancingControllerPTW> Controllers = new List<GPUInstancingControllerPTW>();
	public void AddController(GPUInstancingControllerPTW Controller)
    {
	    if(Controllers.FindIndex(q=>q.Asset.IDAsset==Controller.Asset.IDAsset)==-1)
		    Controllers.Add(Controller);
	}
	internal void Draw()
    {
	}

	internal void EnterPlayMode()
	{
	}

	internal void ExitPlayMode()
	{
	}
}
