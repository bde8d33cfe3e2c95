/*
 * Runs the password-recovery panel. Show stores the parent panel and the email, then makes the
 * panel visible. RecuperarContraseña checks the email format and posts it to the server's recovery
 * page. The HTTP callbacks show the outcome in a message box whose OK button runs HideMsgbox,
 * which closes the box and the panel and then asks the parent to close.
 */
using PorralCore;
using TMPro;
using UnityEngine;

public class RecuperarPasswordController : MonoBehaviour
{
    private PanelCuentasSixController _Padre;
    public TMP_InputField email;

    public PanelCuentasSixController Padre
    {
        get { return _Padre; }
        set { _Padre = value; }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void init()
    {
    }

    public void RecuperarContraseña()
    {
        // Invalid addresses never reach the server; they only show an error box.
        if (email.text.EmailFormatCorrecto())
        {
            var http = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/AddUser/recoverychangePassword.aspx");

            http.AddField("email", email.text);

            http.Send(true, ChagePasswordOK, ChagePasswordKO, null);
            // With no button, this progress box stays open until a callback replaces it.
            HelperNetWork.MsgBox_Iniciar(gameObject, "Recover PassWord", "Sending recovery Request", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
        }
        else
        {
            // The "HideMsgbox" string names the method in this class to run when OK is pressed.
            HelperNetWork.MsgBox_Iniciar(gameObject, "Attention", "email mismatch format, enter a valid email", MsgboxIcon.Error, MsgboxButtons.OK, "HideMsgbox", "");
        }
    }

    public void HideMsgbox()
    {
        HelperNetWork.MsgBox_Hide();
        gameObject.SetActive(false);
        // The parent is optional, because Show may receive null.
        if (Padre != null) Padre.Cerrar_Click();
    }

    private void ChagePasswordKO(string result, HTTPPTW HTTPPTW)
    {
        // The failure text is shown as received, without decoding.
        HelperNetWork.MsgBox_Iniciar(gameObject, "Attention", "Error: " + result, MsgboxIcon.Error, MsgboxButtons.OK, "HideMsgbox", "");
    }

    internal void Show(string emailstr, PanelCuentasSixController _Padre)
    {
        Padre = _Padre;
        email.text = emailstr;
        gameObject.SetActive(true);
    }

    private void ChagePasswordOK(string result, HTTPPTW HTTPPTW)
    {
        // Expects "STATUS#message" with the message in Base64. At least one '#' is required,
        // because arr[1] is always read.
        var arr = result.Split("#");

        if (arr[0] == "OK")
        {
            HelperNetWork.MsgBox_Iniciar(gameObject, "Recovery or Change Password", (arr[1]).Decode64toString(), MsgboxIcon.Info, MsgboxButtons.OK, "HideMsgbox", "");
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(gameObject, "Attention!!!", "Error: " + (arr[1]).Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK, "HideMsgbox", "");
        }
    }
}
