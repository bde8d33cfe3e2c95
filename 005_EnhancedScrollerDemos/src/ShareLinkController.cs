/*
 * Copies a recent item's ids and the form's toggle states into the static ArgumentosSIX settings,
 * then shows ArgumentosSIX.SharedLink in the input field for copying. Init fills the ids, calls
 * ToForm and shows the panel. Closing the panel hides it and calls ArgumentosSIX.Dispose.
 */
using UnityEngine;
using PorralCore;
using UnityEngine.UI;

public class ShareLinkController : MonoBehaviour
{
    public Toggle LoginasGuest;
    public Toggle AutoRun;
    public Toggle CrearNuevaEscena;
    public Toggle CargarEscena;
    public InputField ShareLink;
    public Toggle CambiarJugador;
    public Toggle UsarArmas;
    public Toggle RomperObjetos;
    public Toggle MatarGente;
    /// <summary>
    /// The ids are written before ToForm, so they are already set when ToForm reads SharedLink.
    /// </summary>
    public void Init(RecienteItem_Data recienteItem)
    {
        ArgumentosSIX.IDSix1 = recienteItem.IDSix1;
        ArgumentosSIX.IDusuario = recienteItem.IDusuario;
        ToForm();
        gameObject.SetActive(true);
    }
    public void ToForm()
    {
        ArgumentosSIX.LoginasGuest = LoginasGuest.isOn;
        ArgumentosSIX.CrearNuevaEscena = CrearNuevaEscena.isOn;
        ArgumentosSIX.CargarEscena = CargarEscena.isOn;
        ArgumentosSIX.OpcionesJuego.AutoRun = AutoRun.isOn;
        ArgumentosSIX.OpcionesJuego.CambiarJugador = CambiarJugador.isOn;
        ArgumentosSIX.OpcionesJuego.UsarArmas = UsarArmas.isOn;
        ArgumentosSIX.OpcionesJuego.RomperObjetos = RomperObjetos.isOn;
        ArgumentosSIX.OpcionesJuego.MatarGente = MatarGente.isOn;
        // SharedLink is read last, after every flag above has been assigned.
        ShareLink.text = ArgumentosSIX.SharedLink;
    }
    public void Cerrar_Click()
    {
        gameObject.SetActive(false);
        ArgumentosSIX.Dispose();

    }
    /// <summary>
    /// Copies the field's current text rather than reading SharedLink again, then shows an OK-only
    /// message with no owning object.
    /// </summary>
    public void Copiar_Click()
    {
        ClipboardHelper.clipBoard = ShareLink.text;
        HelperCache.MsgBox_Iniciar(null,"Share link", "Share link copy to clipboard", MsgboxIcon.Info, MsgboxButtons.OK, "", "");
    }
}
