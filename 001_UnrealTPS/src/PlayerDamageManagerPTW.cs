// The author's own code, missing from the tree, written from its callers (GameAssembly):
// PlayerDamageManagerPTW, the damage the local player sees when a paintball hits him: CrearDamage adds
// a splash of the shot's colour to his screen overlay (its Image), which fades out in TiempoVida
// seconds. Item is the one of the scene (made if there is none).
using UnityEngine;
using UnityEngine.UI;

public class PlayerDamageManagerPTW : MonoBehaviour
{
	private static PlayerDamageManagerPTW _Item;

	public static PlayerDamageManagerPTW Item
	{
		get
		{
			if (_Item == null)
			{
				_Item = FindObjectOfType<PlayerDamageManagerPTW>();
				if (_Item == null)
					_Item = new GameObject("PlayerDamageManagerPTW").AddComponent<PlayerDamageManagerPTW>();
			}
			return _Item;
		}
	}

	public Image Overlay;
	public float TiempoVida = 1.5f;
	public int Impactos;
	public Color UltimoColor;
	private float Tiempo;

	private void Awake()
	{
		if (_Item == null)
			_Item = this;
	}

	public void CrearDamage(Color Color)
	{
		Impactos++;
		UltimoColor = Color;
		Tiempo = TiempoVida;
		Aplicar(1f);
	}

	private void Update()
	{
		if (Tiempo <= 0f)
			return;
		Tiempo -= Time.deltaTime;
		Aplicar(Mathf.Clamp01(Tiempo / TiempoVida));
	}

	private void Aplicar(float Alfa)
	{
		if (Overlay == null)
			return;
		Overlay.color = new Color(UltimoColor.r, UltimoColor.g, UltimoColor.b, UltimoColor.a * Alfa);
		Overlay.enabled = Alfa > 0f;
	}
}
