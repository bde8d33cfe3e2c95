// The author's own code, missing from the tree, written from its callers (Ground_PatrollingBase,
// CanvasSpacePTW): FilledHealthBarPTWController, a bar in world space over an enemy (its life or the
// time it has left). Init sets the range, the value, the transform it follows and its colour; Vida
// sets the value, and the bar's Image shows (Vida - Minimo) / (Maximo - Minimo) as its fill.
using UnityEngine;
using UnityEngine.UI;

public class FilledHealthBarPTWController : MonoBehaviour
{
	public Image Barra;
	public float Minimo;
	public float Maximo = 1f;
	public Transform Seguir;
	private float _Vida;

	public float Vida
	{
		get { return _Vida; }
		set
		{
			_Vida = value;
			if (Barra != null)
				Barra.fillAmount = Porcentaje;
		}
	}

	/// <summary>La parte llena (0 a 1).</summary>
	public float Porcentaje
	{
		get { return Maximo > Minimo ? Mathf.Clamp01((_Vida - Minimo) / (Maximo - Minimo)) : 0f; }
	}

	public void Init(float Minimo, float Maximo, float Vida, Transform Seguir, Color Color)
	{
		this.Minimo = Minimo;
		this.Maximo = Maximo;
		this.Seguir = Seguir;
		if (Barra == null)
			Barra = GetComponentInChildren<Image>(true);
		if (Barra != null)
			Barra.color = Color;
		this.Vida = Vida;
		gameObject.SetActive(true);
		LateUpdate();
	}

	private void LateUpdate()
	{
		if (Seguir != null)
			transform.position = Seguir.position;
	}
}
