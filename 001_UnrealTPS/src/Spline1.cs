// The author's own code, missing from the tree, written from its callers (RakuroManagerController,
// RokuroController, SplineExtrusion1): Spline1, the path of a Rokuro extrusion as a component: its
// nodes (SplineNode: a position and the direction the path leaves it with). Between two nodes the
// path is a cubic Bezier whose handles follow the nodes' directions a third of the way.
using System.Collections.Generic;
using UnityEngine;

public class SplineNode
{
	public Vector3 Position;
	public Vector3 Direction;

	public SplineNode(Vector3 Position, Vector3 Direction)
	{
		this.Position = Position;
		this.Direction = Direction;
	}
}

public class Spline1 : MonoBehaviour
{
	public List<SplineNode> nodes = new List<SplineNode>();

	/// <summary>Quita todos los nodos.</summary>
	public void Reset()
	{
		nodes.Clear();
	}

	public void AddNode(SplineNode Nodo)
	{
		nodes.Add(Nodo);
	}

	private void Controles(int i, out Vector3 a, out Vector3 b, out Vector3 c, out Vector3 d)
	{
		a = nodes[i].Position;
		d = nodes[i + 1].Position;
		float tercio = Vector3.Distance(a, d) / 3f;
		Vector3 cuerda = (d - a).sqrMagnitude > 1e-12f ? (d - a).normalized : Vector3.forward;
		Vector3 dirA = nodes[i].Direction.sqrMagnitude > 1e-12f ? nodes[i].Direction.normalized : cuerda;
		Vector3 dirD = nodes[i + 1].Direction.sqrMagnitude > 1e-12f ? nodes[i + 1].Direction.normalized : cuerda;
		b = a + dirA * tercio;
		c = d - dirD * tercio;
	}

	/// <summary>El punto del tramo i (de nodo i a nodo i+1) en t de 0 a 1.</summary>
	public Vector3 GetLocation(int i, float t)
	{
		Vector3 a, b, c, d;
		Controles(i, out a, out b, out c, out d);
		float u = 1f - t;
		return u * u * u * a + 3f * u * u * t * b + 3f * u * t * t * c + t * t * t * d;
	}

	/// <summary>La dirección (normalizada) del tramo i en t.</summary>
	public Vector3 GetTangent(int i, float t)
	{
		Vector3 a, b, c, d;
		Controles(i, out a, out b, out c, out d);
		float u = 1f - t;
		Vector3 v = 3f * u * u * (b - a) + 6f * u * t * (c - b) + 3f * t * t * (d - c);
		return v.sqrMagnitude > 1e-12f ? v.normalized : (d - a).normalized;
	}
}
