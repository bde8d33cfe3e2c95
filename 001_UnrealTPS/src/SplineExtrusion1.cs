// The author's own code, missing from the tree, written from its callers (RakuroManagerController,
// RokuroController): SplineExtrusion1, the mesh of a Rokuro piece: the section (ShapeVertices, points
// in the section's plane) swept along the Spline1 of the same object. Each stretch between nodes is
// cut in PasosPorTramo steps; at each step the section is placed facing the path, and consecutive
// sections are joined (the last point of the section joins the first, closing it).
using System.Collections.Generic;
using UnityEngine;

public class SplineExtrusion1 : MonoBehaviour
{
	public List<Vertex> ShapeVertices = new List<Vertex>();
	public MeshFilter mf;
	public Spline1 Spline;
	public int PasosPorTramo = 8;
	public float TextureScale = 1f;

	public void Init()
	{
		if (Spline == null)
			Spline = GetComponent<Spline1>();
		if (mf == null)
		{
			mf = GetComponent<MeshFilter>();
			if (mf == null)
				mf = gameObject.AddComponent<MeshFilter>();
		}
		if (GetComponent<MeshRenderer>() == null)
			gameObject.AddComponent<MeshRenderer>();
		if (ShapeVertices == null)
			ShapeVertices = new List<Vertex>();
	}

	public void GenerateMesh()
	{
		Init();
		Mesh Malla = mf.sharedMesh;
		if (Malla == null)
		{
			Malla = new Mesh();
			Malla.name = gameObject.name + "_Extrusion";
			mf.sharedMesh = Malla;
		}
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangulos = new List<int>();
		int n = ShapeVertices.Count;
		int nodos = Spline != null ? Spline.nodes.Count : 0;
		if (n >= 2 && nodos >= 2)
		{
			int pasos = Mathf.Max(1, PasosPorTramo);
			int anillos = 0;
			for (int i = 0; i < nodos - 1; i++)
			{
				for (int k = 0; k <= pasos; k++)
				{
					if (i > 0 && k == 0) continue;
					float t = (float)k / pasos;
					Vector3 pos = Spline.GetLocation(i, t);
					Quaternion rot = CubicBezierCurvePTW.GetRotationFromTangent(Spline.GetTangent(i, t));
					float v = (i + t) / (nodos - 1) * TextureScale;
					for (int j = 0; j < n; j++)
					{
						vertices.Add(pos + rot * ShapeVertices[j].point);
						uv.Add(new Vector2(n > 1 ? (float)j / (n - 1) : 0f, v));
					}
					anillos++;
				}
			}
			for (int r = 0; r < anillos - 1; r++)
			{
				for (int j = 0; j < n; j++)
				{
					int j2 = (j + 1) % n;
					int a = r * n + j, b = r * n + j2, c = (r + 1) * n + j, d = (r + 1) * n + j2;
					triangulos.Add(a); triangulos.Add(c); triangulos.Add(b);
					triangulos.Add(b); triangulos.Add(c); triangulos.Add(d);
				}
			}
		}
		Malla.Clear();
		Malla.vertices = vertices.ToArray();
		Malla.uv = uv.ToArray();
		Malla.triangles = triangulos.ToArray();
		Malla.RecalculateNormals();
		Malla.RecalculateBounds();
	}
}
