// The author's own code, missing from the tree, written from its callers (helperPTW,
// CintaMain_MeshEditor, KeyMontaje, EscenaMM, CameraFadeOnStart): CameraFade, the fade of the whole
// screen to a colour. InitPTW gives it the full-screen Image it tints. Fade(colour, amount) sets the
// fade at once (0: clear, 1: all colour); StartAlphaFade animates it over some seconds (fading in from
// the colour, or out to it). While a Six plays (PlaySix) the montage keys drive it; StopSix clears it.
using UnityEngine;
using UnityEngine.UI;

public class CameraFade : MonoBehaviour
{
	private static CameraFade _instance;

	/// <summary>La de la escena; si no hay, se crea una.</summary>
	public static CameraFade instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<CameraFade>();
				if (_instance == null)
					_instance = new GameObject("CameraFade").AddComponent<CameraFade>();
			}
			return _instance;
		}
	}

	public Image FadeImage;
	public Color ColorActual = new Color(0, 0, 0, 0);
	public bool ReproduciendoSix;

	private Color ColorFade;
	private float Desde;
	private float Hasta;
	private float Duracion;
	private float Tiempo;
	private bool Animando;

	private void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	public void InitPTW(Image FadeImage)
	{
		this.FadeImage = FadeImage;
		Fade(ColorActual, ColorActual.a);
	}

	/// <summary>Fundido inmediato: Porcentaje 0 deja ver la escena, 1 la tapa con el color.</summary>
	public void Fade(Color Color, float Porcentaje)
	{
		Animando = false;
		Aplicar(Color, Porcentaje);
	}

	/// <summary>Fundido animado en Segundos: de entrada (del color a la escena) o de salida (de la escena al color).</summary>
	public static void StartAlphaFade(Color Color, bool isFadeIn, float Segundos)
	{
		CameraFade c = instance;
		c.ColorFade = Color;
		c.Desde = isFadeIn ? 1f : 0f;
		c.Hasta = isFadeIn ? 0f : 1f;
		c.Duracion = Mathf.Max(Segundos, 0f);
		c.Tiempo = 0f;
		c.Animando = true;
		c.enabled = true;
		c.Aplicar(Color, c.Desde);
	}

	private void Update()
	{
		if (!Animando)
			return;
		Tiempo += Time.deltaTime;
		float t = Duracion > 0f ? Mathf.Clamp01(Tiempo / Duracion) : 1f;
		Aplicar(ColorFade, Mathf.Lerp(Desde, Hasta, t));
		if (t >= 1f)
			Animando = false;
	}

	private void Aplicar(Color Color, float Porcentaje)
	{
		ColorActual = new Color(Color.r, Color.g, Color.b, Mathf.Clamp01(Porcentaje));
		if (FadeImage != null)
		{
			FadeImage.color = ColorActual;
			FadeImage.enabled = ColorActual.a > 0f;
		}
	}

	public void PlaySix()
	{
		ReproduciendoSix = true;
		enabled = true;
	}

	public void StopSix()
	{
		ReproduciendoSix = false;
		Fade(ColorActual, 0f);
	}
}
