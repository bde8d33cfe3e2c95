/*
 * Instructions bar shown above the download-folder panel while a folder is picked. Show saves that
 * panel's top and size, moves it to y 0 and stretches it by the old offset; Hide restores both.
 * Accept and cancel send the stored message names to AvisarA with SendMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInstruccionesCarpetaDescargasController : MonoBehaviour
{


    public RectTransform PanelCarptetaDescargas;
    public Text Texto;
	[SerializeField]private Text Directorio;
    public Text FinalizarText;
    public GameObject AvisarA;
    public Text Titulo;
    public GameObject PanelInstruccioneSeleccionarDirectorio;
	public Button Finalizar;
    private string Msg_OK = "";
    private string Msg_KO = "";

	private float PanelCarpetaDescargasTop0;
	private Vector2 PanelCarptetaDescargasSizeDelta0;



	/// <summary>
	/// The message names default to the handlers CarritodelaCompraController defines.
	/// </summary>
	public void Show(string TextoSinTraducir, GameObject AvisarA, string BotonFinalizarText, string Titulo, string Msg_OK = "OK_DirectorioMSG", string Msg_KO = "KO_DirectorioMSG")
    {
        this.gameObject.SetActive(true);
        this.Titulo.text = helperPTW.Traducir(Titulo);

		PanelCarpetaDescargasTop0 = PanelCarptetaDescargas.anchoredPosition.y;
		PanelCarptetaDescargasSizeDelta0= PanelCarptetaDescargas.sizeDelta;

		// Example: top -80 and size (300, 500) become top 0 and size (300, 580), so the panel
		// keeps its bottom edge.
		PanelCarptetaDescargas.anchoredPosition = new Vector2(PanelCarptetaDescargas.anchoredPosition.x,0);
		PanelCarptetaDescargas.sizeDelta = PanelCarptetaDescargasSizeDelta0 +new Vector2(0,-PanelCarpetaDescargasTop0);




        this.AvisarA = AvisarA;
        Texto.text = helperPTW.Traducir(TextoSinTraducir);
        this.Msg_OK = Msg_OK;
        this.Msg_KO = Msg_KO;

        FinalizarText.text = helperPTW.Traducir(BotonFinalizarText);
		// Finalizar stays disabled until Ponerdirectorio or the caller enables it.
		Finalizar.interactable = false;

        Directorio.text = helperPTW.Traducir(" Ningún directorio seleccionado ");
		PanelInstruccioneSeleccionarDirectorio.gameObject.SetActive(true);

    }

    /// <summary>
    /// Does not hide the panel; the receiver of Msg_OK does that.
    /// </summary>
    public void Aceptar_Click()
    {
        AvisarA.SendMessage(Msg_OK);

    }
    public void Cancel_Click()
    {
        AvisarA.SendMessage(Msg_KO);
		Hide();

    }

    /// <summary>
    /// Restores the values saved by Show; pass false to leave the folder tree visible.
    /// </summary>
    internal void Hide(bool OcultarPanelCarptetaDescargas=true)
    {
		PanelInstruccioneSeleccionarDirectorio.SetActive(false);

		PanelCarptetaDescargas.anchoredPosition = new Vector2(PanelCarptetaDescargas.anchoredPosition.x,PanelCarpetaDescargasTop0);
		PanelCarptetaDescargas.sizeDelta = PanelCarptetaDescargasSizeDelta0;

		if (OcultarPanelCarptetaDescargas) PanelCarptetaDescargas.GetComponentInChildren< PanelCarpetasDescargasController>(true).Hide();

    }

    internal void Ponerdirectorio(string nombre)
    {
        Directorio.text = nombre;
		Finalizar.interactable = true;   
    }
}
