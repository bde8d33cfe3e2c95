using System;
using TMPro;
using UnityEngine;
using PorralCore;
using UnityEngine.UI;

public class CrearUsuarioController : MonoBehaviour
{
    private PanelCuentasSixController _Padre = null;
    public PanelCuentasSixController Padre { get { return (_Padre); } set { _Padre = value; } }
    public TMP_InputField Usuario;
    public TMP_InputField Pass;
    public TMP_InputField Pass1;
    public TMP_InputField UserName;
    public TMP_InputField Email;
    public TMP_InputField Email1;
    public TMP_InputField IDico;
    public TMP_InputField IDicoPadre;
    public TMP_InputField Importe;
    public GameObject PanelIco;
    public Button Crearusuario;
    public Image UserFreeIcon;
    public Sprite[] Iconos;
    public TextMeshProUGUI UserCaption;
    public Image EmailFreeIcon;
    public TextMeshProUGUI EmailCaption;
    public GameObject PanelTaparTodo;
    public bool UserFree
    {
        get
        {
            return (_userfree);
        }
        set
        {
            Crearusuario.interactable = value;
            _userfree = value;
            UserFreeIcon.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows each status icon only for a non-empty field; Iconos[0] marks available and Iconos[1]
    /// marks taken, so the array needs at least two sprites.
    /// </summary>
    public void UpdateCaptions()
    {
        if (Usuario.text != "")
        {
            UserFreeIcon.gameObject.SetActive(true);
            UserFreeIcon.sprite = UserFree ? Iconos[0] : Iconos[1];
            UserCaption.color = UserFree ? Color.green : Color.red;
            UserCaption.text = UserFree ? "Available" : "Not Available";
        }
        else
        {
            UserFreeIcon.gameObject.SetActive(false);
        }

        // Email
        if (Email.text != "")
        {
            EmailFreeIcon.gameObject.SetActive(true);
            EmailFreeIcon.sprite = EmailFree ? Iconos[0] : Iconos[1];
            EmailCaption.color = EmailFree ? Color.green : Color.red;
            EmailCaption.text = EmailFree ? "Available" : "Not Available";
        }
        else
        {
            EmailFreeIcon.gameObject.SetActive(false);
        }
    }
    public bool EmailFree
    {
        get
        {
            return (_emailfree);
        }
        set
        {
            Crearusuario.interactable = value;
            _emailfree = value;
            EmailFreeIcon.gameObject.SetActive(false);
        }
    }

    private bool _userfree;
    private bool _emailfree;

    private bool FROMURL = false;
    /// <summary>
    /// Same as Show(Padre) but with prefilled values; FROMURL makes CorreoLibreOK hide the whole
    /// form when the prefilled email is already registered.
    /// </summary>
    public void ShowFormULR(string email, string IDico, string Importe, string IDicoPadre, string Nombre, string Pais, PanelCuentasSixController Padre)
    {
        this.Padre = Padre;
        FROMURL = true;
        Show(email, IDico, Importe, IDicoPadre, Nombre, Pais);
    }
    /// <summary>
    /// Shows both password inputs as plain text; OcultarContraseña_Event is its inverse and repeats
    /// the same off-and-on cycle of the two GameObjects after the content type change.
    /// </summary>
    public void MostarContraseña_Event()
    {
        Pass.contentType = TMP_InputField.ContentType.Standard;
        Pass1.contentType = TMP_InputField.ContentType.Standard;
        Pass.gameObject.SetActive(false);
        Pass1.gameObject.SetActive(false);
        Pass.gameObject.SetActive(true);
        Pass1.gameObject.SetActive(true);
    }
    public void OcultarContraseña_Event()
    {
        Pass.contentType = TMP_InputField.ContentType.Password;
        Pass1.contentType = TMP_InputField.ContentType.Password;
        Pass.gameObject.SetActive(false);
        Pass1.gameObject.SetActive(false);
        Pass.gameObject.SetActive(true);
        Pass1.gameObject.SetActive(true);
    }
    public void Show(PanelCuentasSixController Padre)
    {
        this.Padre = Padre;
        Show("", "", "", "", "", "");
    }
    /// <summary>
    /// Clears the credential fields and fills the rest from the arguments; an empty IDico hides the
    /// PanelIco block. Both availability flags are reset to false near the end, which leaves the
    /// create button disabled until a check succeeds.
    /// </summary>
    private void Show(string email, string IDico, string Importe, string IDicoPadre, string Nombre, string Pais)
    {
        Usuario.text = "";
        Pass.text = "";
        Pass1.text = "";
        UserName.text = Nombre;
        Email.text = email;
        Email1.text = email;
        // A prefilled email is checked at once, without waiting for the user to leave the field.
        if (Email1.text != "")
        {
            Email_EndEdit();
        }
        if (IDico != "")
        {
            ICO_Show(IDico, Importe, IDicoPadre);
        }
        else
        {
            PanelIco.gameObject.SetActive(false);
        }
        UserFree = false;
        EmailFree = false;
        EmailCaption.text = "";
        UserCaption.text = "";
        gameObject.SetActive(true);
    }
    private void ICO_Show(string IDico, string importe, string IDicopadre)
    {
        PanelIco.gameObject.SetActive(true);
        this.IDico.text = IDico;
        IDicoPadre.text = IDicopadre;
        // Both separators are dropped, so "1.250,00" becomes "125000".
        Importe.text = importe.Replace(",", "").Replace(".", "");
    }
    public void CrearUsuario_click()
    {
        if (TodoCorrecto())
        {

            HTTPPTW HTTPPTW = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/AddUser/CrearCuenta.aspx");
            HTTPPTW.AddField("user", Usuario.text);
            string encrypt = HelperNetWork.has.Encode64(Pass.text);            
            HTTPPTW.AddField("pass", encrypt, false);
            HTTPPTW.AddField("email", Email.text);
            HTTPPTW.AddField("Nombrepublico", UserName.text);
            HTTPPTW.AddField("IDico", IDico.text);
            HTTPPTW.AddField("IDicopadre", IDicoPadre.text);
            HTTPPTW.AddField("Importe", Importe.text);

            // Success goes to UsuarioCreadoOK and transport failure to UsuarioCreadoError; the
            // button-less box shown next stays until one of them replaces it.
            HTTPPTW.Send(true, UsuarioCreadoOK, UsuarioCreadoError, null);
            HelperNetWork.MsgBox_Iniciar(gameObject, "Make User Account", "Sending Request", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
        }
    }
    /// <summary>
    /// Used as the OK handler name of the result boxes: it hides the box and then the form, which
    /// also closes the parent panel.
    /// </summary>
    public void HideMsgbox()
    {
        HelperNetWork.MsgBox_Hide();
        Hide();
    }
    public void Hide()
    {
        gameObject.SetActive(false);
        if (Padre != null)
        {
            Padre.Cerrar_Click();
        }
    }
    private void UsuarioCreadoError(string result, HTTPPTW HTTPPTW)
    {
        // The server error text arrives Base64-encoded and is decoded before display.
        HelperNetWork.MsgBox_Iniciar(gameObject, "Attention", "Server Error: " + result.Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK, "HideMsgbox", "");
    }
    private void UsuarioCreadoOK(string result, HTTPPTW HTTPPTW)
    {
        // A reply of the form "OK#<base64 text>" counts as success and its decoded second part is
        // shown; any other reply is decoded whole as an error message.
        string[] responses = result.Split("#");
        if (responses[0] == "OK")
        {
            // PanelTaparTodo is activated before the success box and nothing in this class
            // deactivates it.
            PanelTaparTodo.SetActive(true);
            HelperNetWork.MsgBox_Iniciar(gameObject, "Make User Account", "User Account Created: " + responses[1].Decode64toString(), MsgboxIcon.Info, MsgboxButtons.OK, "OK_msg", "KO_msg");
        }
        else
        {
            HelperNetWork.MsgBox_Iniciar(gameObject, "Attention", "User creation error: " + result.Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK, "HideMsgbox", "");
        }
    }
    public void OK_msg()
    {
        // Chains a second box after the creation notice; its OK closes the form through
        // HideMsgbox.
        HelperNetWork.MsgBox_Iniciar(gameObject, "Email Confirmation", "Check your Mail box and follow the instructions", MsgboxIcon.Info, MsgboxButtons.OK, "HideMsgbox", "KO_msg");
    }
    public void OK_msg1()
    {
    }
    /// <summary>
    /// Paints every empty input's normal color red and every filled one white; ColorBlock is a
    /// struct, so each one is copied, changed and assigned back.
    /// </summary>
    public void Text_Change()
    {
        ColorBlock ColorBlockcopy = Usuario.colors;
        ColorBlockcopy.normalColor = (Usuario.text.Length == 0) ? Color.red : Color.white;
        Usuario.colors = ColorBlockcopy;

        ColorBlockcopy = Pass.colors;
        ColorBlockcopy.normalColor = (Pass.text.Length == 0) ? Color.red : Color.white;
        Pass.colors = ColorBlockcopy;

        ColorBlockcopy = Pass1.colors;
        ColorBlockcopy.normalColor = (Pass1.text.Length == 0) ? Color.red : Color.white;
        Pass1.colors = ColorBlockcopy;

        ColorBlockcopy = UserName.colors;
        ColorBlockcopy.normalColor = (UserName.text.Length == 0) ? Color.red : Color.white;
        UserName.colors = ColorBlockcopy;

        ColorBlockcopy = Email.colors;
        ColorBlockcopy.normalColor = (Email.text.Length == 0) ? Color.red : Color.white;
        Email.colors = ColorBlockcopy;

        ColorBlockcopy = Email1.colors;
        ColorBlockcopy.normalColor = (Email1.text.Length == 0) ? Color.red : Color.white;
        Email1.colors = ColorBlockcopy;

    }
    /// <summary>
    /// Trims and writes back every field, then checks in order: the two ICO ids differ when both
    /// are set, the user name and email were found free, the password has at least six characters
    /// and equals its repeat, the email has a valid format and equals its repeat, and it is not
    /// empty. The first failing rule shows its message, usually marks the field red and returns
    /// false.
    /// </summary>
    private bool TodoCorrecto()
    {
        ColorBlock ColorBlockcopy;
        // Trimmamos los campos
        Usuario.text = Usuario.text.Trim();
        Pass.text = Pass.text.Trim();
        Pass1.text = Pass1.text.Trim();
        UserName.text = UserName.text.Trim();
        Email.text = Email.text.Trim();
        Email1.text = Email1.text.Trim();
        IDico.text = IDico.text.Trim();
        IDicoPadre.text = IDicoPadre.text.Trim();
        Importe.text = Importe.text.Trim();

        // Empty ids skip this rule, so "" and "" pass while "12" and "12" fail.
        if ((IDico.text != "") && (IDicoPadre.text != "") && (IDico.text == IDicoPadre.text))
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "Los ID coinciden, no pueden ser iguales!!!",MsgboxIcon.Error, MsgboxButtons.OK);
            return false;
        }

        if (!UserFree)
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "El nombre de usuario no está disponible, selecciona otro nombre de usaurio",MsgboxIcon.Error, MsgboxButtons.OK);
            ColorBlockcopy = Usuario.colors;
            ColorBlockcopy.normalColor = Color.red;
            Usuario.colors = ColorBlockcopy;
            return false;
        }

        // Comprobación de correo libre
        if (!EmailFree)
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "El email ya existe en nuestra base de datos, selecciona otro email, o intente recuperar la contraseña.",MsgboxIcon.Error, MsgboxButtons.OK);
            ColorBlockcopy = Email.colors;
            ColorBlockcopy.normalColor = Color.red;
            Email.colors = ColorBlockcopy;
            return false;
        }

        // Password
        if (Pass.text.Length < 6)
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "La costraseña tiene que tener 6 caracteres como mínimo",MsgboxIcon.Error, MsgboxButtons.OK);
            ColorBlockcopy = Pass.colors;
            ColorBlockcopy.normalColor = Color.red;
            Pass.colors = ColorBlockcopy;
            return false;
        }
        // On mismatch both password fields are emptied rather than colored.
        if (Pass.text != Pass1.text)
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "La contraseña y repetir contraseña no coinciden, reintroducelas.",MsgboxIcon.Error, MsgboxButtons.OK);
            Pass.text = "";
            Pass1.text = "";
            return false;
        }



        // Mail
        if (!Email.text.EmailFormatCorrecto())
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "Este email tiene un formato inconrrecto",MsgboxIcon.Error, MsgboxButtons.OK);
            ColorBlockcopy = Email.colors;
            ColorBlockcopy.normalColor = Color.red;
            Email.colors = ColorBlockcopy;
            return false;
        }
        if (Email.text != Email1.text)
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "Email y Repetir Email no coinciden, vuelve compruébalo ;-)",MsgboxIcon.Error, MsgboxButtons.OK);
            ColorBlockcopy = Email.colors;
            ColorBlockcopy.normalColor = Color.red;
            Email.colors = ColorBlockcopy;
            ColorBlockcopy = Email1.colors;
            ColorBlockcopy.normalColor = Color.red;
            Email1.colors = ColorBlockcopy;
            return false;
        }
        if (Email.text == "")
        {
            HelperNetWork.MSGbox(null, HelperNetWork.Traducir("Atención!!!"), "El email no puede ser un campo vacio, lo necesitamos para contactar contigo ;-)",MsgboxIcon.Error, MsgboxButtons.OK);
            ColorBlockcopy = Email.colors;
            ColorBlockcopy.normalColor = Color.red;
            Email.colors = ColorBlockcopy;
            return false;
        }

        return (true);
    }
    /// <summary>
    /// Any edit invalidates the last availability result, disabling the button, until User_EndEdit
    /// checks again; the text is also passed through QuitarSQLInjection on each change.
    /// </summary>
    public void User_ValueChange()
    {
        UserFree = false;
        Usuario.text = Usuario.text.QuitarSQLInjection();
    }
    public void User_LostFocus()
    {
    }
    public void User_EndEdit()
    {
        ComprobarUsuarioLibre();
    }
    public void ComprobarUsuarioLibre()
    {
        // An empty name needs no request and is treated as not free.
        if (Usuario.text != "")
        {
            HTTPPTW HTTPPTW = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/AddUser/usuariolibre.aspx");
            HTTPPTW.AddField("user", Usuario.text);
            HTTPPTW.Send(true, UsuarioLibreOK, UsuarioLibreKO, null);
            HelperNetWork.MsgBox_Iniciar(gameObject, "Check User Account", "Checking user name Request", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
        }
        else
        {
            UserFree = false;
        }
    }
    /// <summary>
    /// A failed request counts as taken; the flag setter hides the icon and no caption is refreshed
    /// here.
    /// </summary>
    private void UsuarioLibreKO(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Hide();
        UserFree = false;
    }
    /// <summary>
    /// Only a reply whose first '#'-separated part is "OK" marks the name free, e.g. "OK" or
    /// "OK#x"; anything else marks it taken.
    /// </summary>
    private void UsuarioLibreOK(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Hide();
        string[] responses = result.Split("#");
        if (responses[0] == "OK")
        {
            UserFree = true;
        }
        else
        {
            UserFree = false;
        }
        UpdateCaptions();
    }
    /// <summary>
    /// Same invalidation as User_ValueChange, without any text filtering.
    /// </summary>
    public void Email_ValueChange()
    {
        EmailFree = false;
    }
    public void Email_LostFocus()
    {
    }
    public void Email_EndEdit()
    {
        ComprobarCorreoLibre();
    }
    public void ComprobarCorreoLibre()
    {
        if (Email.text != "")
        {
            HTTPPTW HTTPPTW = new HTTPPTW(HelperNetWork.ServidorURL + "/Formularios/Account/AddUser/correolibre.aspx");
            HTTPPTW.AddField("email", Email.text);
            HTTPPTW.Send(true, CorreoLibreOK, CorreoLibreKO, null);
            HelperNetWork.MsgBox_Iniciar(gameObject, "Check User Account", "Checking email Request", MsgboxIcon.Info, MsgboxButtons.NoButton, "", "");
        }
        else
        {
            EmailFree = false;
        }
    }
    private void CorreoLibreKO(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Hide();
        EmailFree = false;
        UpdateCaptions();
    }
    private void CorreoLibreOK(string result, HTTPPTW HTTPPTW)
    {
        HelperNetWork.MsgBox_Hide();
        string[] responses = result.Split("#");
        // When the email is taken and the form came from a link, the form is hidden instead of
        // showing the Not Available caption.
        if (responses[0] == "OK")
        {
            EmailFree = true;
        }
        else
        {
            if (FROMURL)
            {
                gameObject.SetActive(false);
            }
            else
            {
                EmailFree = false;
                UpdateCaptions();
            }
        }
    }
}
