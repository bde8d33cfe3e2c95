// The author's own code, missing from the tree, written from its callers (Ground_PatrollingBase,
// CanvasSpacePTW): WorldSpaceLabelPTWController, a text in world space (the damage or the attack over
// an enemy). Init places it with its text and colour; OffSet moves it from that place (the label
// animation raises it) and text changes what it says.
using UnityEngine;
using UnityEngine.UI;

public class WorldSpaceLabelPTWController : MonoBehaviour
{
	public Text Texto;
	public Vector3 Posicion;
	private Vector3 _OffSet;

	public Vector3 OffSet
	{
		get { return _OffSet; }
		set
		{
			_OffSet = value;
			transform.position = Posicion + _OffSet;
		}
	}

	public string text
	{
		get { return Texto != null ? Texto.text : ""; }
		set { if (Texto != null) Texto.text = value; }
	}

	public void Init(Vector3 Posicion, string Texto, Color Color)
	{
		if (this.Texto == null)
			this.Texto = GetComponentInChildren<Text>(true);
		this.Posicion = Posicion;
		_OffSet = Vector3.zero;
		transform.position = Posicion;
		text = Texto;
		if (this.Texto != null)
			this.Texto.color = Color;
		gameObject.SetActive(true);
	}
}
