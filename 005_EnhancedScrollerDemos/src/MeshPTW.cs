// The author's own code, missing from the tree, written from its callers: MeshPTW, one mesh record of a
// MeshMaker file as LoadMeshMakerFile reads it (the Mesh with its kind, name and material names, the
// ProBuilder faces and shared indices as bytes, the XML of the special kinds: road, grass, trees ...),
// and the MeshRenderer holding its materials once CargarMaterialesalMeshRenderer has found them.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MeshPTW
{
	public string Nombre;
	public Mesh Mesh;
	public TipodeMayaMeshMaker TipodeMayaMeshMaker;
	/// <summary>El AssetDB del bundle de donde sale la malla (MeshMakerPTWSinMesh).</summary>
	public AssetDB AssetDB;
	/// <summary>El XML propio de los tipos que no son una malla (carretera, hierba, árboles...).</summary>
	public string XMLEspecifico;
	public string[] _MaterialsName = new string[0];
	public byte[] FacesBytes;
	public byte[] SharedIndices;
	public bool GenerarUVpintarRealTime;
	public bool VerticesSoldados;
	public bool FromShape;
	/// <summary>El MeshRenderer (en un objeto oculto) con los materiales de la malla.</summary>
	[NonSerialized]
	public MeshRenderer MeshRenderer;

	public string[] MaterialsName
	{
		get { return _MaterialsName ?? (_MaterialsName = new string[0]); }
		set { _MaterialsName = value ?? new string[0]; }
	}

	/// <summary>
	/// Busca cada material por su nombre, primero entre los ya cargados del fichero y si no en los del
	/// programa (MaterialesyShadersController.DameMaterial, que añade a la lista), y los pone en el
	/// MeshRenderer.
	/// </summary>
	public void CargarMaterialesalMeshRenderer(List<Material> MaterialesEnFichero, MaterialesyShadersController MaterialesyShaders)
	{
		string[] nombres = MaterialsName;
		Material[] materiales = new Material[nombres.Length];
		for (int i = 0; i < nombres.Length; i++)
		{
			string nombre = nombres[i];
			Material m = MaterialesEnFichero != null ? MaterialesEnFichero.Find(e => e != null && (e.name == nombre || e.nameOriginal() == nombre)) : null;
			if (m == null && MaterialesyShaders != null)
			{
				m = MaterialesyShaders.DameMaterial(nombre);
				if (m != null && MaterialesEnFichero != null && !MaterialesEnFichero.Contains(m)) MaterialesEnFichero.Add(m);
			}
			materiales[i] = m;
		}
		if (MeshRenderer == null)
		{
			GameObject go = new GameObject("MeshPTW_" + (Nombre ?? ""));
			go.SetActive(false);
			MeshRenderer = go.AddComponent<MeshRenderer>();
		}
		MeshRenderer.sharedMaterials = materiales;
	}

	/// <summary>Suelta la malla y el objeto del MeshRenderer.</summary>
	public void Dispose()
	{
		if (MeshRenderer != null) UnityEngine.Object.Destroy(MeshRenderer.gameObject);
		MeshRenderer = null;
		Mesh = null;
		AssetDB = null;
		FacesBytes = null;
		SharedIndices = null;
	}
}
