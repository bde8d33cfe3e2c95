// The author's own code, missing from the tree, written from its callers (SplineExtrusionPTW,
// RakuroManagerController): SplinePTW, the smooth curve through the points of a path (a Catmull-Rom
// curve; a closed BezierCurveController closes it too). Positions along it go from 0 (the first node)
// to nodes.Count - 1 (the last): the whole part is the node, the fraction the way to the next one.
// CubicBezierCurvePTW.GetRotationFromTangent turns a tangent into the rotation of a point on it.
using System.Collections.Generic;
using UnityEngine;

public class SplinePTW
{
	public List<Vector3> nodes = new List<Vector3>();
	public bool Cerrada;

	public SplinePTW(List<Vector3> Puntos, BezierCurveController Curva)
	{
		if (Puntos != null)
			nodes.AddRange(Puntos);
		Cerrada = Curva != null && Curva.Closed;
	}

	private Vector3 Nodo(int i)
	{
		int n = nodes.Count;
		if (Cerrada)
			return nodes[((i % n) + n) % n];
		return nodes[Mathf.Clamp(i, 0, n - 1)];
	}

	private void Tramo(float t, out int i, out float u)
	{
		int tramos = Cerrada ? nodes.Count : nodes.Count - 1;
		t = Mathf.Clamp(t, 0f, tramos);
		i = Mathf.Min(Mathf.FloorToInt(t), Mathf.Max(tramos - 1, 0));
		u = t - i;
	}

	public Vector3 GetLocationAlongSpline(float t)
	{
		if (nodes.Count == 0) return Vector3.zero;
		if (nodes.Count == 1) return nodes[0];
		int i; float u;
		Tramo(t, out i, out u);
		Vector3 p0 = Nodo(i - 1), p1 = Nodo(i), p2 = Nodo(i + 1), p3 = Nodo(i + 2);
		float u2 = u * u, u3 = u2 * u;
		return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
	}

	/// <summary>La dirección de la curva en t (normalizada).</summary>
	public Vector3 GetTangentAlongSpline(float t)
	{
		if (nodes.Count < 2) return Vector3.forward;
		int i; float u;
		Tramo(t, out i, out u);
		Vector3 p0 = Nodo(i - 1), p1 = Nodo(i), p2 = Nodo(i + 1), p3 = Nodo(i + 2);
		float u2 = u * u;
		Vector3 d = 0.5f * ((-p0 + p2) + 2f * (2f * p0 - 5f * p1 + 4f * p2 - p3) * u + 3f * (-p0 + 3f * p1 - 3f * p2 + p3) * u2);
		if (d.sqrMagnitude < 1e-12f)
			d = p2 - p1;
		return d.sqrMagnitude < 1e-12f ? Vector3.forward : d.normalized;
	}
}

public static class CubicBezierCurvePTW
{
	/// <summary>El giro de un punto que mira en la dirección de la tangente (arriba, el eje Y).</summary>
	public static Quaternion GetRotationFromTangent(Vector3 Tangente)
	{
		if (Tangente.sqrMagnitude < 1e-12f)
			return Quaternion.identity;
		Vector3 arriba = Mathf.Abs(Vector3.Dot(Tangente.normalized, Vector3.up)) > 0.999f ? Vector3.forward : Vector3.up;
		return Quaternion.LookRotation(Tangente, arriba);
	}
}
