/*
 * Loads, edits, publishes and unpublishes a promotion for one recent item. Init posts the user and
 * item IDs to the server. PromocionOK splits the reply on '#' and decides what happens next: it
 * loads the existing promotion, starts a new normal one, or reports that another user owns the
 * promotion. ToForm copies Promocion into the type dropdown and the YouTube field. ToData rebuilds
 * Promocion from those controls. Publicar_Click sends the promotion's XML and type. Each server
 * call shows a wait box, and the callbacks replace that box with a result or an error.
 */
using PorralCore;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelCrearPromocionController : MonoBehaviour
{
    public PromocionBase Promocion;

    public Dropdown TipoPromo;
    public TMPro.TMP_InputField URLYoutbe;

    public LightShaft.Scripts.YoutubePlayer YoutubePlayer;


    public RecienteItem_Data RecienteItem_Data;

    public GameObject DespublicarButton;

    /// <summary>
    /// Set to true while ToForm writes into the controls. ToData does nothing while it is true, so
    /// those writes do not rebuild the promotion.
    /// </summary>
    public bool Cancel;

    /// <summary>
    /// Parsed from RecienteItem_Data in Init and in Despublicar_Click, then sent with every
    /// request.
    /// </summary>
    private long IDusuario;
    private long IDsix1;



    /// <summary>
    /// The panel is not shown here. It only appears once PromocionOK accepts the server reply.
    /// </summary>
    public void Init(RecienteItem_Data RecienteItem_Data)
    {

        this.RecienteItem_Data = RecienteItem_Data;
        
        IDusuario = StringExtensions.ToLong(RecienteItem_Data.IDusuario);
        IDsix1 = StringExtensions.ToLong(RecienteItem_Data.IDSix1);

        HTTPPTW HTTPPTW = new HTTPPTW(helperPTW.ServidorURL + @"/formularios/account/Promociones/DamePromocion.aspx");

        HTTPPTW.AddField("idusuario", IDusuario);
        HTTPPTW.AddField("idsix1", IDsix1);
        HTTPPTW.AddField("idusuariopublicador", Ologin.IDUsuario);


        HelperCache.MsgBox_Iniciar(null, "Promotion", "Plase Wait...", MsgboxIcon.Sin_icono, MsgboxButtons.NoButton, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");

        HTTPPTW.Send(true, PromocionOK, this.PromocionErrorServer,null);
    }

    /// <summary>
    /// Re-reads both IDs from RecienteItem_Data before posting, so the request uses the item that
    /// the panel was initialised with.
    /// </summary>
    public void Despublicar_Click()
    {

        IDusuario = StringExtensions.ToLong(RecienteItem_Data.IDusuario);
        IDsix1 = StringExtensions.ToLong(RecienteItem_Data.IDSix1);

        HTTPPTW HTTPPTW = new HTTPPTW(helperPTW.ServidorURL + @"/formularios/account/Promociones/despublicar.aspx");

        HTTPPTW.AddField("idusuario", IDusuario);
        HTTPPTW.AddField("idsix1", IDsix1);
        HTTPPTW.AddField("idusuariopublicador", Ologin.IDUsuario);

        HTTPPTW.Send(true, DespublicarPromocionOK, this.PromocionErrorServer, null);

        HelperCache.MsgBox_Iniciar(null, "Promotion", "Disabling promotion, Plase Wait...", MsgboxIcon.Sin_icono, MsgboxButtons.NoButton, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");

    }

    /// <summary>
    /// The OK button names DespublicarPromocionOK_MSG, which hides the panel.
    /// </summary>
    private void DespublicarPromocionOK(string result, HTTPPTW HTTPPTW)
    {
        HelperCache.MsgBox_Iniciar(this.gameObject, "Promotion", "Disabling promotion OK!!!.", MsgboxIcon.Sin_icono, MsgboxButtons.OK, "DespublicarPromocionOK_MSG", "MSGBox_Cancel_Msg");

    }

    public void DespublicarPromocionOK_MSG()
    {
        this.Hide();
    }

    private void PromocionErrorServer(string result, HTTPPTW HTTPPTW)
    {
        HelperCache.MsgBox_Iniciar(null, "Promotion", "Server error... " + result, MsgboxIcon.Sin_hacer, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
    }

    /// <summary>
    /// Examples of how the reply is handled. "OK#&lt;base64&gt;" loads the existing promotion. A
    /// reply such as "X#2" means no promotion exists yet, so a blank normal one is created. Any
    /// other reply, for example "X#1" or a reply with no '#', leaves sigo false and shows the
    /// owned-by-another-user message.
    /// </summary>
    private void PromocionOK(string result, HTTPPTW HTTPPTW)
    {
        bool sigo = true;

        string[] sep = result.Split('#');

        if (sep[0] == "OK" && sep.Length > 1)
        {
            PTW_XML PTW_XML = new PTW_XML(sep[1]);

            PromocionBase Promocion = new PromocionBase();

            // The decoded XML is parsed twice. The first parse into PromocionBase only reads Tipo.
            // The second parse fills the matching subclass. For NoDefinida, this.Promocion keeps
            // whatever it held before.
            string Data = sep[1].Decode64toString();

            Promocion.FromXML(Data);
            switch (Promocion.Tipo)
            {
                case TipoPromocion.Normal:
                    this.Promocion = new PromocionNormal();
                    this.Promocion.FromXML(Data);
                    break;
                case TipoPromocion.Video:
                    this.Promocion = new PromocionVideo();
                    this.Promocion.FromXML(Data);
                    break;
                case TipoPromocion.NoDefinida:
                    break;
            }


            // The unpublish button is shown only when a promotion already exists.
            this.DespublicarButton.SetActive(true);
        }
        else if (sep.Length > 1 && sep[1] == "2")//No existe Promocion
        {
            this.Promocion = new PromocionNormal();

            this.Promocion.IDSix1 = IDsix1;
            this.Promocion.Idusaurio = IDusuario;

            this.DespublicarButton.SetActive(false);

        }
        else
        {
            sigo = false;
            HelperCache.MsgBox_Iniciar(this.gameObject, "Promotion", "Esta experiencia la está promoviendo otro usuario!!!", MsgboxIcon.Sin_hacer, MsgboxButtons.OK, "PromocionOtroUsuarioOK", "");
        
        }

        // When another user owns the promotion, the panel stays hidden and the message box closes
        // it through PromocionOtroUsuarioOK.
        if (sigo)
        {
            HelperCache.MsgBox_Hide();
            this.Promocion.RecienteItemDataXML = this.RecienteItem_Data.XML;
            this.Show();
            this.ToForm();
        }
    }

    public void PromocionOtroUsuarioOK()
    {
        this.Hide();
    }

    /// <summary>
    /// The publisher ID is taken from the current login, not from RecienteItem_Data.
    /// </summary>
    public void Publicar_Click()
    {
        Promocion.idusuariopublicador= StringExtensions.ToLong(Ologin.IDUsuario);

        HTTPPTW HTTPPTW = new HTTPPTW(helperPTW.ServidorURL + @"/formularios/account/Promociones/PublicarPromocion.aspx");

        HTTPPTW.AddField("idusuario", IDusuario);
        HTTPPTW.AddField("idsix1", IDsix1);
        HTTPPTW.AddField("promoXML", Promocion.ToXML());
        // The type is sent as its integer value, the same number ToForm uses as the dropdown
        // index.
        HTTPPTW.AddField("t", (long)Promocion.Tipo.ToInt(0));
        HTTPPTW.AddField("idusuariopublicador", Promocion.idusuariopublicador);


        HTTPPTW.Send(true, PromocionPublicadaOK, this.PromocionErrorServer, null);

        HelperCache.MsgBox_Iniciar(null, "Promotion", "Publishing Plase Wait...", MsgboxIcon.Sin_icono, MsgboxButtons.NoButton, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");

    }

    private void PromocionPublicadaOK(string result, HTTPPTW HTTPPTW)
    {
        string[] sep = result.Split('#');

        // Any reply that does not start with "OK" is treated as a failure, and sep[1] is decoded
        // from base64 as the error text.
        if (sep[0] == "OK")
        {
            HelperCache.MsgBox_Iniciar(this.gameObject, "Promotion", "Promoción publicada Correctamente ",
                MsgboxIcon.Sin_icono, MsgboxButtons.OK, "PublicadoOK_MSG", "MSGBox_Cancel_Msg");


        }
        else
        {

            HelperCache.MsgBox_Iniciar(null, "Promotion", "Error al publicar promoción!!! " + sep[1].Decode64toString()
                , MsgboxIcon.Sin_hacer, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        }

    }

    public void PublicadoOK_MSG()
    {
        this.Hide();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    private void Show()
    {
        this.gameObject.SetActive(true);

    }

    /// <summary>
    /// The dropdown index is the TipoPromocion integer, so the dropdown options must follow the
    /// enum's order. The Video case casts Promocion to PromocionVideo, so Tipo must match the
    /// concrete class.
    /// </summary>
    public void ToForm()
    {
        this.Cancel = true;
        
        this.TipoPromo.value = this.Promocion.Tipo.ToInt(0);

        switch (this.Promocion.Tipo)
        {
            case TipoPromocion.Normal:

                this.URLYoutbe.gameObject.SetActive(false);


                break;
            case TipoPromocion.Video:

                this.URLYoutbe.gameObject.SetActive(true);


                PromocionVideo p = (PromocionVideo)this.Promocion;

                this.URLYoutbe.text = p.URLYoutube;
                this.YoutubePlayer.LoadUrl(this.URLYoutbe.text);



                break;
            case TipoPromocion.NoDefinida:
                break;
        }

        this.Cancel = false;



    }

    public void Cerra_Click()
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Builds a new promotion from the dropdown instead of editing the current one. For example,
    /// switching to Video creates a PromocionVideo with the current URL text. ToForm then reveals
    /// the URL field and loads that URL into the player.
    /// </summary>
    public void ToData()
    {
        if (!this.Cancel)
        {
            TipoPromocion t = (TipoPromocion)this.TipoPromo.value;

            switch (t)
            {
                case TipoPromocion.Normal:

                    PromocionNormal p = new PromocionNormal();

                    p.IDSix1 = IDsix1;
                    p.Idusaurio = IDusuario;

                    this.Promocion = p;

                    break;
                case TipoPromocion.Video:

                    PromocionVideo p1 = new PromocionVideo();

                    p1.IDSix1 = IDsix1;
                    p1.Idusaurio = IDusuario;
                    p1.URLYoutube = this.URLYoutbe.text;

                    this.Promocion = p1;
                    break;
                case TipoPromocion.NoDefinida:
                    break;
            }

            this.Promocion.RecienteItemDataXML = this.RecienteItem_Data.XML;


            this.ToForm();
        }
    }
}
