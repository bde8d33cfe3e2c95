// The author's own code, missing from the tree, written from its callers (CotaController): MeshPool,
// the shared meshes the editor draws with. ConeMesh is the cone of the arrow heads of the dimension
// lines: base radius 0.5 on y = 0, apex at y = 1, made once.
using UnityEngine;

public class MeshPool
{
	private static MeshPool _Instance;
	public static MeshPool Instance
	{
		get
		{
			if (_Instance == null)
				_Instance = new MeshPool();
			return _Instance;
		}
	}

	public int LadosCono = 16;
	private Mesh _ConeMesh;

	public Mesh ConeMesh
	{
		get
		{
			if (_ConeMesh == null)
				_ConeMesh = CrearCono(LadosCono, 0.5f, 1f);
			return _ConeMesh;
		}
	}

	private static Mesh CrearCono(int Lados, float Radio, float Alto)
	{
		Vector3[] v = new Vector3[Lados + 2];
		int[] t = new int[Lados * 6];
		v[0] = new Vector3(0f, Alto, 0f);
		v[1] = Vector3.zero;
		for (int i = 0; i < Lados; i++)
		{
			float a = 2f * Mathf.PI * i / Lados;
			v[i + 2] = new Vector3(Mathf.Cos(a) * Radio, 0f, Mathf.Sin(a) * Radio);
			int s = 2 + (i + 1) % Lados;
			t[i * 6 + 0] = 0; t[i * 6 + 1] = s; t[i * 6 + 2] = i + 2;
			t[i * 6 + 3] = 1; t[i * 6 + 4] = i + 2; t[i * 6 + 5] = s;
		}
		Mesh m = new Mesh();
		m.name = "Cone";
		m.vertices = v;
		m.triangles = t;
		m.RecalculateNormals();
		m.RecalculateBounds();
		return m;
	}
}
