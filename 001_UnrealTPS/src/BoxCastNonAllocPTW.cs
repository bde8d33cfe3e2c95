/*
 * Holds the inputs of a box cast (center, half extents and direction) along with a hit count and a
 * hit array, which start as -1 and null. Two instances are equal when all three vectors match
 * within 0.001.
 */
using System;
using UnityEngine;

public class BoxCastNonAllocPTW : IEquatable<BoxCastNonAllocPTW>
{
	public Vector3 Center, halfExtents, direction;
	public int result;
	public RaycastHit[] results;
    public int Peticiones;
    public BoxCastNonAllocPTW(Vector3 Center, Vector3 half, Vector3 direction)
    {
        this.Center = Center;
        this.halfExtents = half;
        this.direction = direction;
        this.result = -1;
        this.results = null;
    }

    public bool Equals(BoxCastNonAllocPTW other)
    {
        return Vector3Extensions.EsExatamenteIgual(other.Center, this.Center, false, 0.001f) && Vector3Extensions.EsExatamenteIgual(other.halfExtents, this.halfExtents, false, 0.001f) &&
        Vector3Extensions.EsExatamenteIgual(other.direction, this.direction, false, 0.001f);
    }
}
