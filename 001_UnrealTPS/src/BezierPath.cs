// The author's own code, missing from the tree, written from its callers (PathPoint,
// SplineEditor2DController): Bezier, one cubic Bezier curve (start, two control points, end), and
// BezierPath, the list of nodes (PathPoint) of a 2D spline, each with the curve to the next node.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Bezier
{
	public Vector3 p0;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 p3;

	public Bezier(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		this.p0 = p0;
		this.p1 = p1;
		this.p2 = p2;
		this.p3 = p3;
	}

	/// <summary>El punto de la curva en t (0: inicio, 1: final).</summary>
	public Vector3 GetPointAtTime(float t)
	{
		t = Mathf.Clamp01(t);
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
}

[Serializable]
public class BezierPath
{
	public List<PathPoint> points = new List<PathPoint>();
}
