using System.Collections.Generic;
using UnityEngine;

public class GPUInstancingObjectPTW
{
	public long IDAsset;
	public Asset Asset;
	public string IDAssetDB="";
	public List<GPUObject> Objects = new List<GPUObject>();
	public bool CanGPUInstance;
	/// <summary>
	/// Collects every MeshFilter under the asset that has a MeshRenderer. If any one cannot be
	/// instanced, CanGPUInstance is false and Objects stays empty.
	/// </summary>
	public GPUInstancingObjectPTW(Asset Asset)
	{
		IDAssetDB = Asset.IDAssetDB;
		IDAsset = Asset.IDAsset;

		var aux = Asset.GameObject.GetComponentsInChildren<MeshFilter>();
		var ctr = aux.Length;
		List<GPUObject> gpuObjects = new List<GPUObject>();
		for (int i = 0; i < ctr; i++)
		{
			var mr = aux[i].GetComponent<MeshRenderer>();
			if (mr != null)
			{
				var go = new GPUObject(mr, aux[i]);
                if (go.CanGPUInstance)
                {
					gpuObjects.Add(go);
				}
				else
                {
					CanGPUInstance = false;
					return;
				}
			}
		}
		// Filled only after every object passes, so a partial list is never kept.
		Objects.AddRange(gpuObjects);
		CanGPUInstance = true;
	}

    /// <summary>
    /// Matrices are gathered fresh on each call, and every object is drawn with its own mesh and
    /// materials. This needs one material per submesh.
    /// </summary>
    internal void Draw()
    {
		var ctr = Objects.Count;
		List< Matrix4x4> Matrices= new List< Matrix4x4>();
		for (int i = 0; i < ctr; i++)
		{
			Objects[i].RefreshMatriz();
			Matrices.Add(Objects[i].Matriz);
		}


		// One instanced draw per object and submesh, with material i paired with submesh i.
		for (int o = 0; o < Objects.Count; o++)
		{
			var mesh = Objects[o].Mesh;
			ctr = mesh.subMeshCount;
			for (int i = 0; i < ctr; i++)
			{
				Graphics.DrawMeshInstanced(mesh, i, Objects[o].Materials[i], new Matrix4x4[] { Matrices[o] });
			}
		}
	}

    internal void EnterPlayMode()
    {
		for (int ctrObjects = Objects.Count, i = 0; i < ctrObjects; i++)
		{
			Objects[i].EnterPlayMode();
		}
	}

    internal void ExitPlayMode()
    {
		for (int ctrObjects = Objects.Count, i = 0; i < ctrObjects; i++)
		{
			Objects[i].ExitPlayMode();
		}
	}
}
