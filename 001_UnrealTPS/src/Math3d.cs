// The author's own code, missing from the tree, written from its callers (TransformExtensions):
// Math3d, 3D helpers of the transform gizmos. RotateVectorFromToMIMENIX takes a vector expressed in
// the axes of one rotation and gives it in the axes of another (fails if a rotation is not valid).
using UnityEngine;

public static class Math3d
{
	public static Vector3 RotateVectorFromToMIMENIX(Quaternion Desde, Quaternion Hasta, Vector3 Vector, out bool fails)
	{
		float n1 = Desde.x * Desde.x + Desde.y * Desde.y + Desde.z * Desde.z + Desde.w * Desde.w;
		float n2 = Hasta.x * Hasta.x + Hasta.y * Hasta.y + Hasta.z * Hasta.z + Hasta.w * Hasta.w;
		if (n1 < 1e-6f || n2 < 1e-6f || float.IsNaN(n1) || float.IsNaN(n2))
		{
			fails = true;
			return Vector;
		}
		fails = false;
		return Quaternion.Inverse(Hasta) * (Desde * Vector);
	}
}
