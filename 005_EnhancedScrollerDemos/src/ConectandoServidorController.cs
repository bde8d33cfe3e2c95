/*
 * Controls a modal status panel for server work. Show sets translated text, shows the busy
 * indicator L53, resets the progress slider, configures the button and brings the panel forward.
 * ShowMsg builds a message dialog on top of Show and remembers an object and a message name;
 * Boton_Click sends that message and hides the panel. Error replaces the text and swaps the busy
 * indicator for the error icon without activating the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using PorralCore;

public class ConectandoServidorController : MonoBehaviour
{
	public GameObject L53;
	public GameObject ErrorIcon;
	[SerializeField]
	public Text Texto;
	[SerializeField]
	public Button Boton;
	private GameObject AvisarA;
	private string MensajeSend;
	public Text BotonText;

    public GameObject ComprobandoCompra;
	public Slider Progreso;

	#region Pubicos
	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Calls Show first and then overrides it: L53 is hidden and a non-empty TextoBoton becomes the
	/// untranslated button text. The stored target and message are used by Boton_Click. The
	/// purchase-check indicator is hidden unless ProgresoCircular is true.
	/// </summary>
	public void ShowMsg(string Mensaje, string TextoBoton, GameObject AvisarA, string MensajeSend, bool ProgresoCircular)
    {
		Show(Mensaje, "Aceptar", false);
		L53.gameObject.SetActive(false);
		if (TextoBoton!="")
		{
			Boton.GetComponentInChildren<Text>(true).text = TextoBoton;
			Boton.gameObject.SetActive(true);
		}else
        {
			Boton.gameObject.SetActive(false);
        }
		this.AvisarA = AvisarA;
		this.MensajeSend = MensajeSend;
        if (ComprobandoCompra && ProgresoCircular==false)
        {
            ComprobandoCompra.SetActive(false);
        }
	}
    /// <summary>
    /// Sends the stored message name to the stored object, if any, and always hides the panel.
    /// </summary>
    public void Boton_Click()
	{
		if (AvisarA)
		{
			AvisarA.SendMessage(MensajeSend);
		}
		Hide();
	}

	#endregion

	private void Update()
    {

    }

    internal void BotonVisible(bool v)
    {
        Boton.gameObject.SetActive(v);
    }

    /// <summary>
    /// The text and button label pass through helperPTW.Traducir. The progress slider is reset to 0
    /// and shown only when mostrarprogreso is true.
    /// </summary>
    internal void Show(string Texto, string TextoBoton = "Aceptar", bool BotonVisible1 = false, bool mostrarprogreso = false)
    {
		if (ErrorIcon)
		{
			ErrorIcon.gameObject.SetActive(false);
		}
		L53.gameObject.SetActive(true);
		this.Texto.text = helperPTW.Traducir(Texto);
		gameObject.SetActive(true);
		if (ComprobandoCompra)
		{
			ComprobandoCompra.SetActive(true);
		}
        Boton.gameObject.SetActive(false);
		Boton.GetComponentInChildren<Text>(true).text = helperPTW.Traducir(TextoBoton);
		this.BotonVisible(BotonVisible1);
		gameObject.ZOrder(0);
		Progreso.gameObject.SetActive(mostrarprogreso);
		Progreso.value = 0;

	}

    /// <summary>
    /// The text is not translated here. The panel is not activated either, so this is only visible
    /// if Show has already run.
    /// </summary>
    internal void Error(string v)
    {
		Texto.text = v;
		L53.SetActive(false);
		ErrorIcon.SetActive(true);

	}
}
