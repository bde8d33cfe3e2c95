// The author's own code, missing from the tree, written from its callers: LinePTW, a measuring line of
// the editor gizmos (A to B, a colour), drawn each frame with an optional distance label (a TextMeshPro
// placed along it and turned to the camera), and the projection of a point onto it.
using TMPro;
using UnityEngine;

public class LinePTW
{
	public Vector3 A;
	public Vector3 B;
	public Color Color = Color.white;
	/// <summary>La etiqueta con la distancia (la pone quien crea la línea).</summary>
	public TextMeshPro Label;
	/// <summary>Dónde va la etiqueta a lo largo de la línea (0 en A, 1 en B).</summary>
	public float LabelPorcentajePosicion = 0.5f;

	public LinePTW()
	{
	}

	public LinePTW(Vector3 A, Vector3 B)
	{
		this.A = A;
		this.B = B;
	}

	public LinePTW(Vector3 A, Vector3 B, Color Color)
	{
		this.A = A;
		this.B = B;
		this.Color = Color;
	}

	public float Distancia
	{
		get { return Vector3.Distance(A, B); }
	}

	public void Draw()
	{
		Draw(Color);
	}

	public void Draw(Color Color)
	{
		Debug.DrawLine(A, B, Color);
	}

	/// <summary>
	/// Dibuja la parte PorcentajeRecta de la línea (desde A) y pone la etiqueta con la distancia,
	/// mirando a la cámara.
	/// </summary>
	public void DrawwithDistance(float PorcentajeRecta, Transform Camara)
	{
		Vector3 fin = A + (B - A) * Mathf.Clamp01(PorcentajeRecta <= 0f ? 1f : PorcentajeRecta);
		Debug.DrawLine(A, fin, Color);
		if (Label == null) return;
		if (!Label.gameObject.activeSelf) Label.gameObject.SetActive(true);
		Label.text = Distancia.ToString("0.##");
		Label.transform.position = A + (B - A) * LabelPorcentajePosicion;
		if (Camara != null) Label.transform.rotation = Quaternion.LookRotation(Label.transform.position - Camara.position);
	}

	public void DisableLabel()
	{
		if (Label != null && Label.gameObject.activeSelf) Label.gameObject.SetActive(false);
	}

	/// <summary>El punto de la recta A-B más cercano a P.</summary>
	public Vector3 ProyeccionLinea(Vector3 P)
	{
		return ColliderExtensions.ProyectarenlaLinea(A, B, P);
	}

	public void Reset()
	{
		A = Vector3.zero;
		B = Vector3.zero;
		DisableLabel();
	}
}
