/*
 * Shows one server notice as a scroller row and carries out its buttons. Init picks the icon and
 * the texts from the notice's Tipo and decides which of the Aceptar, Ignorar and MoreInfo buttons
 * are visible. Where the notice type needs it, a click handler posts a request to the server. The
 * cancel and accept handlers then remove the notice from the parent's list and hide the row. The
 * parent is the CentroNotificacionesController passed to SetData.
 */
using EnhancedUI.EnhancedScroller;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class NotificacionItemController : EnhancedScrollerCellView
{
    public SelectedDelegate selected;
    public UnityEngine.UI.Image Imagen;
    public TMPro.TextMeshProUGUI Titulo;
    public TMPro.TMP_InputField SubTitulo;
    public UnityEngine.UI.Button Aceptar;
    public UnityEngine.UI.Button Ignorar;
    public UnityEngine.UI.Button MoreInfo;
    public AvisoServidor avisoServidor;
    /// <summary>
    /// Colour used for the date and the sender name in the title.
    /// </summary>
    public Color AccentColor = new Color(0f, 0f, 0f, 0.25f);

    /// <summary>
    /// Indexed by the notice type's integer value, so it needs an entry for each type that can
    /// arrive.
    /// </summary>
    public System.Collections.Generic.List<Sprite> Sprites = new System.Collections.Generic.List<Sprite>();

    private CentroNotificacionesController Padre;
    private RectTransform MyRect;

    /// <summary>
    /// Cached on first use. GetComponentInChildren checks this GameObject before its children, so
    /// this is normally the row's own RectTransform, and its height is read fresh on each call.
    /// </summary>
    public float Alto
    {
        get
        {
            if (MyRect == null)
            {
                MyRect = gameObject.GetComponentInChildren<RectTransform>(true);
            }
            return MyRect.rect.height;
        }
    }


    /// <summary>
    /// Set by SetData; the parent reads it to know which notice a selected row shows.
    /// </summary>
    public int DataIndex
    {
        get;
        set;
    }

    private void SelectedChanged(bool selected)
    {

    }

    /// <summary>
    /// Hands this row to the callback the parent set, which marks the matching notice as selected.
    /// </summary>
    public void OnSelected()
    {
        if (this.selected != null)
        {
            this.selected(this);
        }
    }


    public void SetData(int dataIndex, AvisoServidor data, CentroNotificacionesController Padre)
    {


        // Init runs first; DataIndex is set and the row activated only afterwards.
        this.Init(data, Padre, dataIndex);
        this.DataIndex = dataIndex;
        gameObject.SetActive(true);
    }

    private void Update()
    {


    }

    internal void Init(AvisoServidor avisoServidor, CentroNotificacionesController Padre, int dataindex)
    {

        this.avisoServidor = avisoServidor;
        // The scale is reset each time the row is filled.
        this.gameObject.transform.localScale = Vector3.one;
        this.Padre = Padre;
        // For example, a type whose ToInt() is 2 takes Sprites[2].
        this.Imagen.sprite = this.Sprites[avisoServidor.Tipo.ToInt()];
        // Each known type casts the notice to its own class to read the sender name. Nulo leaves
        // the texts and buttons unchanged.
        switch (avisoServidor.Tipo)
        {
            case TipoAvisoServidor.InviatacionRecibida:
                var inv = (InvitacionRecibida)avisoServidor;

                // The title is the short date, then " ::", the translated label and the sender
                // name, with the date and the name in AccentColor.
                this.Titulo.text = avisoServidor.Fecha.ToShortDateString().TostringWithColor(this.AccentColor) + " ::" + HelperNetWork.traducir("Friend's Request From ") + inv.NombreUsuarioyPublico.TostringWithColor(this.AccentColor);
                this.SubTitulo.text = inv.NombreUsuarioyPublico + ", has sent you an invitation of friendship. Do you want to accept it?";
                this.Aceptar.gameObject.SetActive(true);
                this.Ignorar.gameObject.SetActive(true);
                this.MoreInfo.gameObject.SetActive(true);
                break;
            case TipoAvisoServidor.Nulo:
                break;
            case TipoAvisoServidor.MensajedelServidor:
                var msg = (MensajeServidor)avisoServidor;

                this.Titulo.text = avisoServidor.Fecha.ToShortDateString().TostringWithColor(this.AccentColor) + " ::" + HelperNetWork.traducir("Notification From ") + msg.NombreUsuarioyPublico.TostringWithColor(this.AccentColor);
                this.SubTitulo.text = msg.Mensaje;
                this.Aceptar.gameObject.SetActive(true);
                this.Ignorar.gameObject.SetActive(false);
                this.MoreInfo.gameObject.SetActive(false);
                break;
            case TipoAvisoServidor.FollowerAdicional:
                var follower = (FollowerAddicional)avisoServidor;

                this.Titulo.text = avisoServidor.Fecha.ToShortDateString().TostringWithColor(this.AccentColor) + " ::" + HelperNetWork.traducir("Notification From ") + follower.NombreUsuarioyPublico.TostringWithColor(this.AccentColor);
                this.SubTitulo.text = "Congratulations!!! You have a new Follower!!!";
                this.Aceptar.gameObject.SetActive(true);
                this.Ignorar.gameObject.SetActive(false);
                this.MoreInfo.gameObject.SetActive(false);
                break;
        }

        // Checked after the switch, so an archived notice loses all three buttons whatever its
        // type set.
        if (avisoServidor.Historico)
        {
            this.Aceptar.gameObject.SetActive(false);
            this.Ignorar.gameObject.SetActive(false);
            this.MoreInfo.gameObject.SetActive(false);
        }





    }

    /// <summary>
    /// Only an invitation sends a request, carrying the session's user id, login name, public name
    /// and the invitation as XML. The notice is then removed and the row hidden at once, without
    /// waiting for the reply.
    /// </summary>
    public void Cancel_Click()
    {
        switch (avisoServidor.Tipo)
        {
            case TipoAvisoServidor.Nulo:
                break;
            case TipoAvisoServidor.InviatacionRecibida:
                var inv = (InvitacionRecibida)avisoServidor;

                var http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/InvitacionCancel.aspx");
                http.AddField("IDS", Ologin.IDUsuario);
                http.AddField("NU", Ologin.NombreUsuario_Login);
                http.AddField("NPU", Ologin.NombrePublico);
                http.AddField("inv", inv.ToXML());
                http.Send(true, this.CancelInvitacionOK, null, null);

                break;
            case TipoAvisoServidor.MensajedelServidor:
                break;
            case TipoAvisoServidor.FollowerAdicional:
                break;
        }
        Padre.QuitarAviso(this);
        Hide();
    }


    /// <summary>
    /// Invitations go to the accept form with the same fields used for cancelling. Server messages
    /// and follower notices are archived by their id. In every case the notice leaves the list and
    /// the row is hidden before any reply arrives.
    /// </summary>
    public void Aceptar_Click()
    {
        switch (avisoServidor.Tipo)
        {
            case TipoAvisoServidor.Nulo:
                break;
            case TipoAvisoServidor.InviatacionRecibida:
                var inv = (InvitacionRecibida)avisoServidor;

                var httinv = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/InvitacionAceptar.aspx");
                httinv.AddField("IDS", Ologin.IDUsuario);
                httinv.AddField("NU", Ologin.NombreUsuario_Login);
                httinv.AddField("NPU", Ologin.NombrePublico);
                httinv.AddField("inv", inv.ToXML());
                httinv.Send(true, this.CancelInvitacionOK, null, null);
                break;
            case TipoAvisoServidor.MensajedelServidor:
            case TipoAvisoServidor.FollowerAdicional:

                var httMsg = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/ArchivarMensaje.aspx");
                httMsg.AddField("IDS", Ologin.IDUsuario);
                httMsg.AddField("IDM", avisoServidor.IDAviso.ToString());
                httMsg.AddField("Del", false.ToStringPTW("1"));
                httMsg.Send(true, this.MensajeServidorAceptarOK, null, null);
                break;
        }
        Padre.QuitarAviso(this);
        Hide();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    void MensajeServidorAceptarOK(string result, HTTPPTW HTTPPTW)
    {





    }
    /// <summary>
    /// Only invitations send a request. Unlike the other buttons, this keeps the notice in the list
    /// and leaves the row visible.
    /// </summary>
    public void MasInfo_Click()
    {
        switch (avisoServidor.Tipo)
        {
            case TipoAvisoServidor.Nulo:
                break;
            case TipoAvisoServidor.InviatacionRecibida:
                var inv = (InvitacionRecibida)avisoServidor;

                var http = new HTTPPTW(HelperNetWork.ServidorURL + "/formularios/Account/social/InvitacionMasInfo.aspx");
                http.AddField("IDS", Ologin.IDUsuario);
                http.AddField("NU", Ologin.NombreUsuario_Login);
                http.AddField("NPU", Ologin.NombrePublico);
                http.AddField("inv", inv.ToXML());
                http.Send(true, this.CancelInvitacionOK, null, null);

                break;
            case TipoAvisoServidor.MensajedelServidor:
                break;
            case TipoAvisoServidor.FollowerAdicional:
                break;
        }
    }


    private void CancelInvitacionOK(string result, HTTPPTW HTTPPTW)
    {
    }


}
