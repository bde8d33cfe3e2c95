/*
 * Holds one renderer's shared mesh, shared materials and world matrix for instanced drawing;
 * EnterPlayMode hides the renderer and ExitPlayMode shows it again.
 */
using UnityEngine;

public class GPUObject
{
	public Mesh Mesh;
	MeshRenderer MR;
	public Material[] Materials;
	public Matrix4x4 Matriz;
	public bool CanGPUInstance;
	Transform Transformada;
	public GPUObject(MeshRenderer Mesh, MeshFilter MF)
	{
		Transformada = MF.gameObject.transform;
		this.Mesh = MF.sharedMesh;
		MR = Mesh;
		Materials = Mesh.sharedMaterials;
		for (int ctr = Materials.Length, i = 0; i < ctr; i++)
		{
			// Every material must use the shader named "Standard". At the first one that does not,
			// the constructor returns with CanGPUInstance false and Matriz unset. The earlier
			// shared materials keep instancing enabled.
			if (Materials[i].shader.name == "Standard")
			{
				Materials[i].enableInstancing = true;
			}
			else 
			{				
				return;
			}

		}
		CanGPUInstance = true;
		Matriz = Matrix4x4.TRS(Transformada.position, Quaternion.Euler(Transformada.eulerAngles), Transformada.lossyScale);
	}
	internal void RefreshMatriz()
	{
		// The matrix is rebuilt only when the transform reports a change.
		if (Transformada.hasChanged)
		{
			Matriz = Matrix4x4.TRS(Transformada.position, Quaternion.Euler(Transformada.eulerAngles), Transformada.lossyScale);
		}
	}

	internal void EnterPlayMode()
	{
		MR.enabled = false;
	}
	internal void ExitPlayMode()
	{
		MR.enabled = true;
	}
}
