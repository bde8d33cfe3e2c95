// The author's own code, missing from the tree, written from its callers: eased interpolation of a
// Vector3 (the curve given as EaseType or by its name) and the Catmull-Rom point of a path.
using UnityEngine;

public static class Vector3PTW
{
	public static Vector3 Lerp(Vector3 Desde, Vector3 Hasta, float Porcentaje, EaseType Ease)
	{
		float t = FloatPTW.Curva(Porcentaje, Ease);
		return new Vector3(Desde.x + (Hasta.x - Desde.x) * t, Desde.y + (Hasta.y - Desde.y) * t, Desde.z + (Hasta.z - Desde.z) * t);
	}

	/// <summary>
	/// La curva por su nombre ("linear", "easeOutBounce", o su número): la lista del selector de curvas.
	/// </summary>
	public static Vector3 Lerp(Vector3 Desde, Vector3 Hasta, float Porcentaje, string Ease)
	{
		return Lerp(Desde, Hasta, Porcentaje, Curva(Ease));
	}

	private static EaseType Curva(string Nombre)
	{
		EaseType ease;
		if (!string.IsNullOrEmpty(Nombre) && System.Enum.TryParse(Nombre.Trim(), false, out ease)) return ease;
		return EaseType.none;
	}

	/// <summary>
	/// Punto del tramo p1-p2 de una spline Catmull-Rom (p0 y p3 son los vecinos), t de 0 a 1.
	/// </summary>
	public static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return new Vector3(
			CatmullRom(p0.x, p1.x, p2.x, p3.x, t, t2, t3),
			CatmullRom(p0.y, p1.y, p2.y, p3.y, t, t2, t3),
			CatmullRom(p0.z, p1.z, p2.z, p3.z, t, t2, t3));
	}

	private static float CatmullRom(float p0, float p1, float p2, float p3, float t, float t2, float t3)
	{
		return 0.5f * (2f * p1 + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
	}
}
