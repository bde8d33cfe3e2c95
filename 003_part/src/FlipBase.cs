// The author's own code, missing from the tree, written from its callers (FlipSentence,
// FlipRandomSentence, TemporizadorMinijuego): FlipBase, one cell of a split-flap board. It shows one
// of the texts of contentText in its Text. Changing it with effect flips through the texts one by one
// (one step every TiempoFlip seconds) until it reaches the new one; without effect it jumps there.
using UnityEngine;
using UnityEngine.UI;

public class FlipBase : MonoBehaviour
{
	/// <summary>Los textos de la tablilla, en el orden en que pasan al girar.</summary>
	public string[] contentText = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", " ",
		"A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
	/// <summary>Donde se muestra (si no se pone, el primer Text de sus hijos).</summary>
	public Text Texto;
	/// <summary>Segundos de cada paso del giro.</summary>
	public float TiempoFlip = 0.05f;

	private int IndiceActual;
	private int IndiceDestino;
	private float Tiempo;

	/// <summary>El texto que se ve ahora.</summary>
	public string GetCurrentText()
	{
		if (contentText == null || contentText.Length == 0)
			return "";
		return contentText[Mathf.Clamp(IndiceActual, 0, contentText.Length - 1)];
	}

	/// <summary>Pasa al texto t (si no está en contentText, no cambia).</summary>
	public void ChangeToCountText(string t, bool efecto = true)
	{
		if (contentText == null)
			return;
		int indice = System.Array.IndexOf(contentText, t);
		if (indice == -1 && t != null)
			indice = System.Array.FindIndex(contentText, e => string.Equals(e, t, System.StringComparison.OrdinalIgnoreCase));
		if (indice != -1)
			ChangeToCountIndex(indice, efecto);
	}

	/// <summary>Pasa al texto de índice Indice: girando con efecto, o de golpe sin él.</summary>
	public void ChangeToCountIndex(int Indice, bool efecto = true)
	{
		if (contentText == null || contentText.Length == 0)
			return;
		IndiceDestino = Mathf.Clamp(Indice, 0, contentText.Length - 1);
		if (!efecto)
		{
			IndiceActual = IndiceDestino;
			Mostrar();
		}
		Tiempo = 0f;
	}

	private void Update()
	{
		if (IndiceActual == IndiceDestino || contentText == null || contentText.Length == 0)
			return;
		Tiempo += Time.deltaTime;
		while (Tiempo >= TiempoFlip && IndiceActual != IndiceDestino)
		{
			Tiempo -= TiempoFlip;
			IndiceActual = (IndiceActual + 1) % contentText.Length;
			Mostrar();
		}
	}

	private void Mostrar()
	{
		if (Texto == null)
			Texto = GetComponentInChildren<Text>(true);
		if (Texto != null)
			Texto.text = GetCurrentText();
	}
}
