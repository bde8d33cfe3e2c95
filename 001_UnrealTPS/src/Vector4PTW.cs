// The author's own code, missing from the tree, written from its callers: eased interpolation of a
// Vector4 (colours go through it as Vector4).
using UnityEngine;

public static class Vector4PTW
{
	public static Vector4 Lerp(Vector4 Desde, Vector4 Hasta, float Porcentaje, EaseType Ease)
	{
		float t = FloatPTW.Curva(Porcentaje, Ease);
		return new Vector4(Desde.x + (Hasta.x - Desde.x) * t, Desde.y + (Hasta.y - Desde.y) * t, Desde.z + (Hasta.z - Desde.z) * t, Desde.w + (Hasta.w - Desde.w) * t);
	}
}
