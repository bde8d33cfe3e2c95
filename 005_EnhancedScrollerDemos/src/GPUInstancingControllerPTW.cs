/*
 * Gathers the mesh filters, renderers and transforms of an AssetMesh's colliders that have a
 * renderer, links itself to the asset, and registers that asset with GPUInstancingPTW.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class GPUInstancingControllerPTW : MonoBehaviour
{
	public List<MeshFilter> MFs = new List<MeshFilter>();
	public List<Renderer> MRs = new List<Renderer>();
	public List<Transform> TR = new List<Transform>();
	internal void Init(AssetMesh AssetMesh)
	{
		for (int ctr = AssetMesh.Colliders.Count, i = 0; i < ctr; i++)
		{
			if (AssetMesh.Colliders[i].MR != null)
			{
				MFs.Add(AssetMesh.Colliders[i].MF);
				MRs.Add(AssetMesh.Colliders[i].MR);
				TR.Add(AssetMesh.Colliders[i].MR.transform);
			}
		}

        // Asset must be set before registering, because GPUInstancePTW1.AddController compares
        // controllers by Asset.IDAsset.
        Asset = AssetMesh.Asset;
		AssetMesh.Asset.GPUInstancingControllerPTW = this;
		GPUInstancingPTW.AddGPUInstancePTW(AssetMesh.Asset);
	}
	public Asset Asset;
	internal bool CanGPUInstance = true;
}
