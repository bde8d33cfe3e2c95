// The author's own code, missing from the tree, written from its callers (DrawPoligonPTW_Controller,
// RendereresPTW, RendererPTW): LODGROUPPTW, the levels of detail of an editor object (its LODGroup),
// and LODPTW, one level: its renderers (MR) and its vertex count. RenderersPrincipales are the
// renderers of the first level, the ones whose materials the editor shows; a renderer of the editor
// reaches its materials through its level and its index in it.
using System.Collections.Generic;
using UnityEngine;

public class LODGROUPPTW
{
	public LODGroup LODGroup;
	public List<LODPTW> Lods = new List<LODPTW>();
	public bool Inicializado;

	public LODGROUPPTW(LODGroup LODGroup)
	{
		this.LODGroup = LODGroup;
		if (LODGroup == null)
			return;
		LOD[] Niveles = LODGroup.GetLODs();
		for (int i = 0; i < Niveles.Length; i++)
			Lods.Add(new LODPTW(Niveles[i]));
		Inicializado = Lods.Count > 0;
	}

	/// <summary>Los renderers del primer nivel (vacío si no hay niveles).</summary>
	public List<Renderer> RenderersPrincipales
	{
		get { return Lods.Count > 0 ? new List<Renderer>(Lods[0].MR) : new List<Renderer>(); }
	}
}

public class LODPTW
{
	public List<Renderer> MR = new List<Renderer>();

	public LODPTW(LOD Nivel)
	{
		if (Nivel.renderers == null)
			return;
		for (int i = 0; i < Nivel.renderers.Length; i++)
		{
			if (Nivel.renderers[i] != null)
				MR.Add(Nivel.renderers[i]);
		}
	}

	/// <summary>Los vértices de todas las mallas del nivel.</summary>
	public int VertextCount
	{
		get
		{
			int n = 0;
			for (int i = 0; i < MR.Count; i++)
			{
				MeshFilter mf = MR[i].GetComponent<MeshFilter>();
				if (mf != null && mf.sharedMesh != null)
					n += mf.sharedMesh.vertexCount;
				else if (MR[i] is SkinnedMeshRenderer smr && smr.sharedMesh != null)
					n += smr.sharedMesh.vertexCount;
			}
			return n;
		}
	}

	private Renderer Render(int Indice)
	{
		if (MR.Count == 0)
			return null;
		return MR[Mathf.Clamp(Indice, 0, MR.Count - 1)];
	}

	public Material[] sharedMaterials(int Indice)
	{
		Renderer r = Render(Indice);
		return r != null ? r.sharedMaterials : new Material[0];
	}

	/// <summary>Los materiales propios del renderer (como Renderer.materials).</summary>
	public Material[] materials(int Indice)
	{
		Renderer r = Render(Indice);
		return r != null ? r.materials : new Material[0];
	}

	public void SetsharedMaterials(int Indice, Material[] Materiales)
	{
		Renderer r = Render(Indice);
		if (r != null)
			r.sharedMaterials = Materiales;
	}

	/// <summary>El renderer pasa a tener copias propias de sus materiales.</summary>
	public void Clonematerials(int Indice)
	{
		Renderer r = Render(Indice);
		if (r == null)
			return;
		Material[] mats = r.sharedMaterials;
		for (int i = 0; i < mats.Length; i++)
		{
			if (mats[i] != null)
				mats[i] = new Material(mats[i]);
		}
		r.sharedMaterials = mats;
	}
}
