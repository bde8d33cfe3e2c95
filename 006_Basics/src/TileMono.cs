// The author's own code, missing from the tree, written from its callers (GridMono): TileMono, the
// component of one hexagonal tile of the grid (its CubeIndex), and GetHexMesh, the mesh every tile
// shares: a hexagonal prism of the given radius and height, flat-topped or pointy-topped.
using System.Collections.Generic;
using UnityEngine;

public class TileMono : MonoBehaviour
{
	public CubeIndex index;

	/// <summary>
	/// Hace (si es null) o rellena la malla de una pieza: hexágono de radio radius, de y = 0 a y = alto,
	/// con la tapa de arriba, la de abajo y los seis lados. Flat tiene un vértice en el eje X; Pointy,
	/// en el eje Z.
	/// </summary>
	public static void GetHexMesh(float radius, HexOrientation orientation, float alto, ref Mesh mesh)
	{
		if (mesh == null)
			mesh = new Mesh();
		mesh.name = "Hex";
		Vector3[] esquinas = new Vector3[6];
		float inicio = orientation == HexOrientation.Flat ? 0f : 30f;
		for (int i = 0; i < 6; i++)
		{
			float angulo = (inicio + 60f * i) * Mathf.Deg2Rad;
			esquinas[i] = new Vector3(radius * Mathf.Cos(angulo), 0f, radius * Mathf.Sin(angulo));
		}
		Vector3 arriba = new Vector3(0f, alto, 0f);
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangulos = new List<int>();

		// Tapa de arriba (mirando hacia +Y) y tapa de abajo (hacia -Y).
		for (int tapa = 0; tapa < 2; tapa++)
		{
			Vector3 altura = tapa == 0 ? arriba : Vector3.zero;
			int centro = vertices.Count;
			vertices.Add(altura);
			uv.Add(new Vector2(0.5f, 0.5f));
			for (int i = 0; i < 6; i++)
			{
				vertices.Add(esquinas[i] + altura);
				uv.Add(new Vector2(0.5f + esquinas[i].x / (2f * radius), 0.5f + esquinas[i].z / (2f * radius)));
			}
			for (int i = 0; i < 6; i++)
			{
				int a = centro + 1 + i;
				int b = centro + 1 + (i + 1) % 6;
				if (tapa == 0)
				{
					triangulos.Add(centro); triangulos.Add(b); triangulos.Add(a);
				}
				else
				{
					triangulos.Add(centro); triangulos.Add(a); triangulos.Add(b);
				}
			}
		}

		// Los seis lados, cada uno con sus cuatro vértices (normales planas).
		if (alto > 0f)
		{
			for (int i = 0; i < 6; i++)
			{
				Vector3 p0 = esquinas[i];
				Vector3 p1 = esquinas[(i + 1) % 6];
				int b = vertices.Count;
				vertices.Add(p0); vertices.Add(p1); vertices.Add(p1 + arriba); vertices.Add(p0 + arriba);
				uv.Add(new Vector2(0f, 0f)); uv.Add(new Vector2(1f, 0f)); uv.Add(new Vector2(1f, 1f)); uv.Add(new Vector2(0f, 1f));
				triangulos.Add(b); triangulos.Add(b + 2); triangulos.Add(b + 1);
				triangulos.Add(b); triangulos.Add(b + 3); triangulos.Add(b + 2);
			}
		}

		mesh.Clear();
		mesh.vertices = vertices.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangulos.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
	}
}
