// The author's own code, missing from the tree, written from its callers (EnviromentPTW_Controller,
// CamaraUnderWaterPTW): animatedCookie, the animated light cookie (the caustics of the water under the
// sun): the camera going under water turns it on, coming out turns it off. While on, it steps through
// its frames (Cookies) at FramesPorSegundo; FrameActual is the frame shown (lights are plain here).
using UnityEngine;

public class animatedCookie : MonoBehaviour
{
	public Texture[] Cookies;
	public float FramesPorSegundo = 25f;
	public bool Activo;
	public int FrameActual;
	private float Tiempo;

	public Texture CookieActual
	{
		get { return Cookies != null && Cookies.Length > 0 ? Cookies[FrameActual % Cookies.Length] : null; }
	}

	/// <summary>Enciende o apaga el cookie animado.</summary>
	public void Activar(bool valor)
	{
		Activo = valor;
		Tiempo = 0f;
		FrameActual = 0;
		enabled = valor;
	}

	private void Update()
	{
		if (!Activo || Cookies == null || Cookies.Length == 0)
			return;
		Tiempo += Time.deltaTime;
		FrameActual = (int)(Tiempo * FramesPorSegundo) % Cookies.Length;
	}
}
