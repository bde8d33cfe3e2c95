// The author's own code, missing from the tree, written from its callers (helperPTW_SA,
// DrawWireFrameAndVertex_Activos): MeshVertext, the point mesh that draws the vertices of one mesh of
// the editor (one point per vertex, each with its colour). helperPTW_SA keeps them by name.
using UnityEngine;

public class MeshVertext
{
	public Mesh mesh;
	public string name = "";

	/// <summary>Hace la malla de puntos de los vértices de Origen, todos de color Color.</summary>
	public MeshVertext(Mesh Origen, Color Color)
	{
		mesh = new Mesh();
		name = Origen != null ? Origen.name : "";
		mesh.name = name + "_Vertices";
		Vector3[] vertices = Origen != null ? Origen.vertices : new Vector3[0];
		mesh.vertices = vertices;
		int[] indices = new int[vertices.Length];
		Color[] colores = new Color[vertices.Length];
		for (int i = 0; i < indices.Length; i++)
		{
			indices[i] = i;
			colores[i] = Color;
		}
		mesh.SetIndices(indices, MeshTopology.Points, 0);
		mesh.colors = colores;
	}

	/// <summary>El color del primer vértice (negro transparente si no tiene).</summary>
	public Color Color0
	{
		get
		{
			Color[] c = mesh != null ? mesh.colors : null;
			return c != null && c.Length > 0 ? c[0] : new Color(0, 0, 0, 0);
		}
	}

	public Color[] colors
	{
		get { return mesh != null ? mesh.colors : new Color[0]; }
		set { if (mesh != null) mesh.colors = value; }
	}

	public void UploadMeshData(bool markNoLongerReadable)
	{
		if (mesh != null)
			mesh.UploadMeshData(markNoLongerReadable);
	}

	public void Dispose()
	{
		if (mesh != null)
			Object.Destroy(mesh);
		mesh = null;
	}
}
