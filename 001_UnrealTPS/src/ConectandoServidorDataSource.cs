/*
 * Status panel for server calls. Show displays a message with the close button and error icon
 * hidden, and ShowError displays them. Its buttons raise CloseAndDontSave or TryAgain so the
 * owning editor decides what to do.
 */
using UnityEngine;
using UnityEngine.UI;
using Michsky.UI.ModernUIPack;

public class ConectandoServidorDataSource : MonoBehaviour
{
    public  Text 				Label;
    public  Button				Cerrar;
	public Image				ErrorIcon;
    public  TooltipContent      CerrarAndDontSave;
    public event noparams       CloseAndDontSave;
    public event noparams       TryAgain;
    public void Show(string texto)
    {
        Label.text = texto;
        gameObject.SetActive(true);
        Cerrar.gameObject.SetActive(false);
        ErrorIcon.gameObject.SetActive(false);
    }

    public void ShowError(string error)
    {
        gameObject.SetActive(true);
        Label.text = error;
        Cerrar.gameObject.SetActive(true);
		ErrorIcon.gameObject.SetActive(true);
    }

    public void CloseAnddontsave_Click()
    {
        CloseAndDontSave?.Invoke();
        // Listeners run before the panel hides.
        Hide();
    }
    public void TryAgain_Click()
    {
        TryAgain?.Invoke();
    }
    public void Hide()
    {
        gameObject.SetActive(false);
        // Sends a pointer-exit with null event data to the close button's tooltip as the panel
        // hides.
        CerrarAndDontSave.OnPointerExit(null);
    }

    public delegate void noparams();
}
