// The author's own code, missing from the tree, written from its callers
// (DrawPoligonoPTWObjeto_Controller, DrawWireFrameAndVertex_Activos): DrawWireFrameAndVertex, the
// editor overlay of one mesh of an object: its wireframe (a line mesh with one segment per edge of
// the triangles) and its vertices (a MeshVertext, one coloured point per vertex). The colours are
// kept here (v_colors, VertexColorActual); DrawWireFrameAndVertex_Activos draws the registered
// overlays every frame.
using System.Collections.Generic;
using UnityEngine;

public class DrawWireFrameAndVertex : MonoBehaviour
{
	public DrawPoligonPTW_Controller Padre;
	public int IndexMesh;
	/// <summary>La malla de líneas (null: se rehace en el próximo SetMesh).</summary>
	public Mesh wireframeMesh;
	public MeshVertext vertexMesh;
	/// <summary>El color de cada vértice.</summary>
	public Color[] v_colors = new Color[0];
	public Color VertexColorActual = Color.grey;
	public Color WireframeColorActual = Color.white;
	/// <summary>Los colores de v_colors han cambiado y hay que subirlos a vertexMesh.</summary>
	public bool DirtyVertex;
	public Material VertexBillboardMaterial;
	public Material OverlayMaterial;

	private Mesh MeshOrigen;

	/// <summary>El overlay de la malla IndexMesh de las mallas del objeto.</summary>
	public void SetMesh(MeshesPTW MeshPTW, bool ResetVertexColors, DrawPoligonPTW_Controller Padre, int IndexMesh)
	{
		this.IndexMesh = IndexMesh;
		Mesh m = null;
		if (MeshPTW != null)
		{
			List<Mesh> mallas = MeshPTW.Meshes;
			if (IndexMesh >= 0 && IndexMesh < mallas.Count)
				m = mallas[IndexMesh];
		}
		SetMesh(m, ResetVertexColors, Padre);
	}

	/// <summary>
	/// Rehace las líneas (si no hay, o si la malla ha cambiado) y los puntos de la malla. Los colores
	/// de los vértices se conservan si el número de vértices es el mismo y no se pide reiniciarlos.
	/// </summary>
	public void SetMesh(Mesh Malla, bool ResetVertexColors, DrawPoligonPTW_Controller Padre)
	{
		this.Padre = Padre;
		ComprobarMateriales();
		if (Malla == null)
			return;
		if (wireframeMesh == null || MeshOrigen != Malla)
			wireframeMesh = CrearWireframe(Malla, WireframeColorActual);
		MeshOrigen = Malla;

		Color[] anteriores = v_colors;
		if (vertexMesh != null)
		{
			helperPTW_SA.RemoveVertexMesh(vertexMesh);
			vertexMesh.Dispose();
		}
		vertexMesh = new MeshVertext(Malla, VertexColorActual);
		helperPTW_SA.AddVertexMesh(vertexMesh);
		int n = Malla.vertexCount;
		if (ResetVertexColors || anteriores == null || anteriores.Length != n)
		{
			v_colors = new Color[n];
			for (int i = 0; i < n; i++)
				v_colors[i] = VertexColorActual;
		}
		else
		{
			v_colors = anteriores;
		}
		DirtyVertex = true;
		DrawWireFrameAndVertex_Activos.Add(this);
	}

	/// <summary>Una línea por arista de los triángulos (cada arista una vez).</summary>
	private static Mesh CrearWireframe(Mesh Malla, Color Color)
	{
		Mesh Lineas = new Mesh();
		Lineas.name = Malla.name + "_Wireframe";
		Lineas.vertices = Malla.vertices;
		int[] t = Malla.triangles;
		HashSet<long> hechas = new HashSet<long>();
		List<int> indices = new List<int>();
		for (int i = 0; i + 2 < t.Length; i += 3)
		{
			for (int k = 0; k < 3; k++)
			{
				int a = t[i + k];
				int b = t[i + (k + 1) % 3];
				long clave = a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
				if (hechas.Add(clave))
				{
					indices.Add(a);
					indices.Add(b);
				}
			}
		}
		Lineas.SetIndices(indices.ToArray(), MeshTopology.Lines, 0);
		Color[] colores = new Color[Lineas.vertexCount];
		for (int i = 0; i < colores.Length; i++)
			colores[i] = Color;
		Lineas.colors = colores;
		return Lineas;
	}

	public void SetwireframeMeshColors(Color ColorWireframe)
	{
		WireframeColorActual = ColorWireframe;
		if (wireframeMesh == null)
			return;
		Color[] colores = new Color[wireframeMesh.vertexCount];
		for (int i = 0; i < colores.Length; i++)
			colores[i] = ColorWireframe;
		wireframeMesh.colors = colores;
	}

	public void SetvertexColors(Color ColorVertices)
	{
		VertexColorActual = ColorVertices;
		for (int i = 0; i < v_colors.Length; i++)
			v_colors[i] = ColorVertices;
		DirtyVertex = true;
	}

	public void SetALLColors(Color ColorWireframe, Color ColorVertices)
	{
		SetwireframeMeshColors(ColorWireframe);
		SetvertexColors(ColorVertices);
	}

	/// <summary>
	/// Los vértices de vIndex toman el color de seleccionado; con Reiniciar, los demás vuelven al normal.
	/// </summary>
	public void SetVertexSelected(List<int> vIndex, Color ColorNormal, Color ColorSeleccionado, bool Reiniciar)
	{
		if (Reiniciar)
		{
			VertexColorActual = ColorNormal;
			for (int i = 0; i < v_colors.Length; i++)
				v_colors[i] = ColorNormal;
		}
		if (vIndex != null)
		{
			for (int i = 0; i < vIndex.Count; i++)
			{
				if (vIndex[i] >= 0 && vIndex[i] < v_colors.Length)
					v_colors[vIndex[i]] = ColorSeleccionado;
			}
		}
		DirtyVertex = true;
	}

	/// <summary>Asegura los materiales del dibujo y que el MeshCollider del objeto tenga su malla.</summary>
	public void ComprobarMaterialesYColliders()
	{
		ComprobarMateriales();
		MeshCollider Collider = GetComponent<MeshCollider>();
		if (Collider != null && MeshOrigen != null && Collider.sharedMesh == null)
			Collider.sharedMesh = MeshOrigen;
	}

	private void ComprobarMateriales()
	{
		if (OverlayMaterial == null)
			OverlayMaterial = new Material(Shader.Find("Hidden/Internal-Colored"));
		if (VertexBillboardMaterial == null)
			VertexBillboardMaterial = new Material(Shader.Find("Hidden/Internal-Colored"));
	}

	private void OnDestroy()
	{
		DrawWireFrameAndVertex_Activos.Remove(this);
		if (vertexMesh != null)
		{
			helperPTW_SA.RemoveVertexMesh(vertexMesh);
			vertexMesh.Dispose();
			vertexMesh = null;
		}
	}
}
