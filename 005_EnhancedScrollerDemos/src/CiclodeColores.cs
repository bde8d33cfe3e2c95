// The author's own code, missing from the tree, written from its callers: CiclodeColores, the colour
// that cycles through a list (the highlight of a drop target in the Lua block editor), one step every
// Retardo seconds of game time.
using UnityEngine;

public class CiclodeColores
{
	public Color[] Colores = new Color[0];
	/// <summary>Segundos que dura cada color.</summary>
	public float Retardo = 0.25f;

	private int Indice;
	private float Siguiente;

	public void Init(Color[] Colores, float Retardo)
	{
		this.Colores = Colores ?? new Color[0];
		this.Retardo = Retardo;
		Indice = 0;
		Siguiente = Time.time + Retardo;
	}

	/// <summary>El color de ahora (pasa al siguiente cuando toca).</summary>
	public Color UpdateColor()
	{
		if (Colores == null || Colores.Length == 0) return Color.white;
		if (Time.time >= Siguiente)
		{
			Indice = (Indice + 1) % Colores.Length;
			Siguiente = Time.time + Retardo;
		}
		return Colores[Indice % Colores.Length];
	}
}
