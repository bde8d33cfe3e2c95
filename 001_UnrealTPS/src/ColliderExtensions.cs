// The author's own code, missing from the tree, written from its callers: ColliderExtensions, the
// author's vector helpers (component-wise product and quotient, closeness tests, projection on a line,
// the angle at a point, a point dropped onto the ground).
using UnityEngine;

public static class ColliderExtensions
{
	/// <summary>El producto componente a componente (Vector3.Scale).</summary>
	public static Vector3 MultiplicarComponentes(this Vector3 a, Vector3 b)
	{
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}

	/// <summary>El cociente componente a componente; donde b es 0 se deja el valor de a.</summary>
	public static Vector3 DividirComponentes(this Vector3 a, Vector3 b)
	{
		return new Vector3(b.x != 0f ? a.x / b.x : a.x, b.y != 0f ? a.y / b.y : a.y, b.z != 0f ? a.z / b.z : a.z);
	}

	/// <summary>True si los puntos están a menos de Distancia (sin raíz cuadrada).</summary>
	public static bool DistanceCloseFast(this Vector3 a, Vector3 b, float Distancia)
	{
		return (a - b).sqrMagnitude < Distancia * Distancia;
	}

	/// <summary>True si los puntos están a más de Distancia (sin raíz cuadrada).</summary>
	public static bool DistanciaFast(this Vector3 a, Vector3 b, float Distancia)
	{
		return (a - b).sqrMagnitude > Distancia * Distancia;
	}

	/// <summary>El punto de la recta que pasa por a y b más cercano a p.</summary>
	public static Vector3 ProyectarenlaLinea(Vector3 a, Vector3 b, Vector3 p)
	{
		Vector3 d = b - a;
		float l2 = d.sqrMagnitude;
		if (l2 == 0f) return a;
		return a + d * (Vector3.Dot(p - a, d) / l2);
	}

	/// <summary>El punto del segmento a-b más cercano a p (la proyección, recortada a los extremos).</summary>
	public static Vector3 ProyectarenSegmento(this Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 d = b - a;
		float l2 = d.sqrMagnitude;
		if (l2 == 0f) return a;
		return a + d * Mathf.Clamp01(Vector3.Dot(p - a, d) / l2);
	}

	/// <summary>El ángulo en grados en el vértice a entre los lados a-b y a-c.</summary>
	public static float Angulo(Vector3 a, Vector3 b, Vector3 c)
	{
		return Vector3.Angle(b - a, c - a);
	}

	/// <summary>
	/// El punto bajado al suelo: el impacto de un rayo hacia abajo desde Altura por encima, contra las
	/// capas del suelo; el mismo punto si no hay suelo debajo.
	/// </summary>
	public static Vector3 PegadoAlSuelo(this Vector3 Punto, float Altura, LayerMask CapaSuelo)
	{
		RaycastHit hit;
		if (Physics.Raycast(Punto + Vector3.up * Altura, Vector3.down, out hit, Altura * 2f, CapaSuelo)) return hit.point;
		return Punto;
	}
}
