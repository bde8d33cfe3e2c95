/*
 * A panel that edits one numeric value with a UI Slider. Show fills in the labels and range, sets
 * the starting value and plays the panel's tween inward, while Hide plays it outward.
 * PTWTweenGui_Fin, reached as a Unity message, deactivates the panel after leaving and keeps it
 * active otherwise. Aplicar_Click sends the Filtro name to AvisarA under the method name held in
 * Mensaje.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleSlider : MonoBehaviour
	{
		public Slider Slider;
		public string Filtro = "";
		public Text ValorLabel;
		public GameObject AvisarA;
		public string Mensaje = "SimpleSlider_AplicarFiltro";
		public Text CaptionText;
		public Text SliderText;
		public PTWTweenGui_Rectransform PTWTweenGui_Rectransform;


		public float Valor
		{
			get { return Slider.value; }
			set { Slider.value = value; }

		}

		public void Slider_Change()
		{
			if (ValorLabel != null)
				ValorLabel.text = (Slider.value).ToString();
		}

		public void Aplicar_Click()
		{
			if (AvisarA != null)
				AvisarA.SendMessage(Mensaje, Filtro);			
		}

		public void Show(string Filtro, string CaptionText, string sliderText, float ValorInicial, float valorMin, float ValorMax, bool wholeNumbers = false)
		{
			gameObject.SetActive(true);
			this.Filtro = Filtro;
			this.SliderText.text = sliderText;
			this.CaptionText.text = CaptionText != null ? CaptionText : "";
			Slider.maxValue = ValorMax;
			Slider.minValue = valorMin;
			Slider.wholeNumbers = wholeNumbers;
			Valor = ValorInicial;
			ValorLabel.text = Valor.ToString();
			// Saliendo false selects the entering tween, and the notify flag is what leads to
			// PTWTweenGui_Fin when it ends.
			PTWTweenGui_Rectransform.Saliendo = false;
			PTWTweenGui_Rectransform.AvisaraGameObjectalTerminar = true;
			PTWTweenGui_Rectransform.init();
		}

		public void Hide()
		{
			PTWTweenGui_Rectransform.Saliendo = true;
			PTWTweenGui_Rectransform.AvisaraGameObjectalTerminar = true;
			PTWTweenGui_Rectransform.init();
		}

		void PTWTweenGui_Fin()
		{
			if (PTWTweenGui_Rectransform.Saliendo)
				gameObject.SetActive(false);
			else
				gameObject.SetActive(true);
		}

		void Awake()
		{
			// Replaces any inspector-assigned value with the tween component on this same
			// GameObject.
			PTWTweenGui_Rectransform = gameObject.GetComponent<PTWTweenGui_Rectransform>();
		}

		// Use this for initialization
		void Start()
		{

		}

		// Update is called once per frame
		void Update()
		{
		}

		
	}
