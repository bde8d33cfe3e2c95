/*
 * Shows a playback cursor: an mm:ss readout, a separate text for fractions of a second, a slider
 * position, and Show/Hide for the whole object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class CursorGeneralController : MonoBehaviour
{
	public Text Tiempo;
	public Text Centesimas;

	public Slider Cursor;


	// Start is called before the first frame update
	void Start()
	{

	}



	public void UpdateTiempo(float Tiempo0)
	{
		NumberFormatInfo Formato = CultureInfo.InvariantCulture.NumberFormat;

		float minutos = Tiempo0 / 60;
		float segundos = Tiempo0 % 60;

		Tiempo.text = ((int)minutos).ToString("00") + ":" + ((int)segundos).ToString("00");
		// Fractional part of the seconds with at most two decimals; 65.37 gives 5.37 seconds and
		// shows .37.
		Centesimas.text = (segundos - System.Math.Truncate(segundos)).ToString(".##");
	}

	public void SetPorcentaje(float Porcentaje)
	{
		Cursor.value = Porcentaje;
	}

	// Update is called once per frame
	void Update()
	{

	}

	internal void Show()
	{
		this.gameObject.SetActive(true);
	}

	internal void Hide()
	{
		this.gameObject.SetActive(false);
	}
}
