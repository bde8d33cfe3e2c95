/*
 * A Unity panel that loads a metaverse budget from the server for one selected item, shows it in
 * input fields and region toggles, takes user edits back, and posts the data to publish it. It can
 * also unpublish the item. Init sends the budget request. RecuperarPresupuestoOK parses the reply
 * into MetaversoData, then shows the panel and fills it through ToForm. ToData copies edits into
 * MetaversoData and redraws the panel, and Publicar_Click sends MetaversoData as XML. The public
 * *_MSG methods are named by string in the message box calls, and each one hides the panel.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;
using UnityEngine;
using PorralCore;

public class PanelPublicarMetaversoController : MonoBehaviour
{
    /// <summary>
    /// RecuperarPresupuestoOK fills this from the server reply and ToData writes user edits into
    /// it. Publicar_Click then sends all of it as one XML field.
    /// </summary>
    public MeetusVerseData MetaversoData = new MeetusVerseData();

    public Dropdown TipoPromo;

    public TMP_InputField UsuariosMaximosTotales;
    public TMP_InputField UsuariosMaximosporServidor;
    public TMP_InputField ServidoresNecesarios;
    public TMP_InputField PrecioPorServidor;
    public TMP_InputField CosteTotalPorRegion;
    /// <summary>
    /// The two fields ending in 1 mirror CosteTotalPorRegion and TotalRegiones, and ToForm writes
    /// the same value into both fields of each pair.
    /// </summary>
    public TMP_InputField CosteTotalPorRegion1;
    public TMP_InputField TotalRegiones;
    public TMP_InputField TotalRegiones1;
    public TMP_InputField CosteTotal;

    /// <summary>
    /// The toggle at index i stands for RegionesMetaversos value i. ToForm_Regiones and
    /// ToData_Regiones both depend on this list order.
    /// </summary>
    public List<Toggle> Regiones = new List<Toggle>();


    public RecienteItem_Data RecienteItem_Data;
    public GameObject DespublicarButton;

    /// <summary>
    /// This is true only while ToForm is writing the fields. Any ToData call made during that time
    /// returns without reading the form.
    /// </summary>
    public bool Cancel;

    long IDusuario, IDsix1;

    /// <summary>
    /// Init only starts the request. The panel becomes visible after RecuperarPresupuestoOK handles
    /// the reply.
    /// </summary>
    public void Init(RecienteItem_Data RecienteItem_Data)
    {
        this.RecienteItem_Data = RecienteItem_Data;

        IDusuario = RecienteItem_Data.IDusuario.ToLong();
        IDsix1 = RecienteItem_Data.IDSix1.ToLong();
        // Validamos que el usuario seleccionado no lo ha creado otro distinto

        HTTPPTW http = new HTTPPTW(helperPTW.ServidorURL + "/formularios/Metaversos/DamePresupuestoMetaverso.aspx");
        http.AddField("idcreador", IDusuario);
        http.AddField("idsix1", IDsix1);
        // This is the logged-in user, sent beside the creator id. A KO reply is shown to the user
        // as the metaverse belonging to someone else.
        http.AddField("idpublicador", Ologin.IDUsuario);



        HelperCache.MsgBox_Iniciar(null, "Metaverse Creation", "Plase Wait...", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        // The reply goes to RecuperarPresupuestoOK. PromocionErrorServer handles the failure case
        // here and for the other two requests.
        http.Send(true, RecuperarPresupuestoOK, PromocionErrorServer);


    }
    public void Despublicar_Click()
    {

        // This rereads the ids from the item stored by Init, so Init must have run before this
        // button is used.
        IDusuario = RecienteItem_Data.IDusuario.ToLong();
        IDsix1 = RecienteItem_Data.IDSix1.ToLong();

        HTTPPTW http = new HTTPPTW(helperPTW.ServidorURL + "/formularios/account/Promociones/despublicar.aspx");
        http.AddField("idusuario", IDusuario);
        http.AddField("idsix1", IDsix1);
        http.AddField("idusuariopublicador", Ologin.IDUsuario);

        http.Send(true, DespublicarPromocionOK, PromocionErrorServer);

        HelperCache.MsgBox_Iniciar(null, "Promotion", "Disabling promotion, Plase Wait...", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");

    }
    void DespublicarPromocionOK(string result, HTTPPTW HTTPPTW)
    {
        // This gameObject is passed so the box can call DespublicarPromocionOK_MSG on this panel
        // by name.
        HelperCache.MsgBox_Iniciar(gameObject, "Promotion", "Disabling promotion OK!!!.", MsgboxIcon.Warning, MsgboxButtons.OK, "DespublicarPromocionOK_MSG", "MSGBox_Cancel_Msg");


    }
    public void DespublicarPromocionOK_MSG()
    {
        Hide();
    }

    void PromocionErrorServer(string result, HTTPPTW HTTPPTW)
    {
        // This is the shared failure callback for the budget, unpublish and publish requests, and
        // it adds the server text to the message.
        HelperCache.MsgBox_Iniciar(null, "Promotion", "Server error... " + result, MsgboxIcon.Error, MsgboxButtons.OK, "ErrorServidorOK_MSG", "MSGBox_Cancel_Msg");

    }
    public void ErrorServidorOK_MSG()
    {
        Hide();
    }

    /// <summary>
    /// Recibe los datos del presupuesto, lo relleno y muestro el formulario
    /// </summary>
    void RecuperarPresupuestoOK(string result, HTTPPTW HTTPPTW)
    {

        // A reply that is neither OK nor KO leaves this true, so the form is shown with
        // MetaversoData unchanged.
        bool correcto = true;
        // Obtengo los datos que me ha enviado el servidor
        string[] Datos = result.Split("#");

        // The reply has fields split by '#'. On OK, Datos[1] is Base64 text that decodes to the
        // XML of the budget.
        if (Datos[0] == "OK")
        {
            // Rellenamos los campos relacionados
            MetaversoData.FromXML(Datos[1].Decode64toString());

        }
        else
        // Caso de error
        if (Datos[0] == "KO")
        {
            correcto = false;
            // On KO the unpublish button is hidden and the panel is not shown.
            DespublicarButton.SetActive(false);
            HelperCache.MsgBox_Iniciar(gameObject, "Metaverse Publishing", "This Metaverse it's created by another user!!!", MsgboxIcon.Error, MsgboxButtons.OK, "PromocionOtroUsuarioOK", "");


        }

        // Todo ok mostramos los datos
        if (correcto)
        {
            HelperCache.MsgBox_Hide();


            // The panel is activated before ToForm fills its fields.
            Show();
            ToForm();

        }

    }




    public void Publicar_Click()
    {



        HTTPPTW http = new HTTPPTW(helperPTW.ServidorURL + "/formularios/Metaversos/PublicarMetaverso.aspx");
        http.AddField("MetaversoData", MetaversoData.ToXML().ToString());


        http.Send(true, PublicarMetaversoOK, PromocionErrorServer);

        HelperCache.MsgBox_Iniciar(null, "Publish Metaverse", "Publishing Plase Wait...", MsgboxIcon.Warning, MsgboxButtons.OK_Cancel, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");

    }
    void PublicarMetaversoOK(string result, HTTPPTW HTTPPTW)
    {
        string[] Datos = result.Split("#");
        // Caso OK
        if (Datos[0] == "OK")
        {
            // The OK button calls PublicadoOK_MSG, which closes the panel. On error the panel
            // stays open and shows the decoded server text from Datos[1].
            HelperCache.MsgBox_Iniciar(gameObject, "Publishing Metaverse", "Metaverse Publishing OK", MsgboxIcon.Warning, MsgboxButtons.OK, "PublicadoOK_MSG", "MSGBox_Cancel_Msg");
            return;



        }
        else
        // Caso de error
        {
            HelperCache.MsgBox_Iniciar(null, "Publishing Metaverse", "Error publishing Metaverse " + Datos[1].Decode64toString(), MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        }
    }
    public void PublicadoOK_MSG()
    {
        Hide();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    void Show()
    {
        this.gameObject.SetActive(true);

    }

    public void ToForm()
    {
        Cancel = true;
        UsuariosMaximosTotales.text = MetaversoData.UsuariosMaximosTotales.ToString();
        UsuariosMaximosporServidor.text = MetaversoData.UsuariosMaximosporInstancia.ToString();
        ServidoresNecesarios.text = MetaversoData.ServidoresNecesarios.ToString();
        // Money values are written with two decimals through ToStringSeparacion, and counts use
        // plain ToString.
        PrecioPorServidor.text = MetaversoData.PrecioPorServidor.ToStringSeparacion(2);
        CosteTotalPorRegion.text = MetaversoData.CosteTotalPorRegion.ToStringSeparacion(2);
        CosteTotalPorRegion1.text = MetaversoData.CosteTotalPorRegion.ToStringSeparacion(2);
        TotalRegiones.text = MetaversoData.TotalRegiones.ToString();
        TotalRegiones1.text = MetaversoData.TotalRegiones.ToString();
        CosteTotal.text = MetaversoData.CosteTotal.ToStringSeparacion(2);


        ToForm_Regiones();

        Cancel = false;




    }

    /// <summary>
    /// Every toggle is cleared first, then each stored region value is used as a toggle index. For
    /// example, stored regions {0, 2} switch on toggles 0 and 2 only.
    /// </summary>
    public void ToForm_Regiones()
    {
        int i;
        // Desmarcamos todas
        for ( i = 0; i < Regiones.Count; i++)
        {
            Regiones[i].isOn = false;

        }
     
        for( i = 0; i < MetaversoData.Regiones.Count; i++)
        {
            Regiones[MetaversoData.Regiones[i].ToInt()].isOn = true;
        }

     
    }
    public void Cerra_Click()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only total users, users per server, price per server and the regions are read back. The
    /// closing ToForm rewrites every field from MetaversoData, so edits to the other fields are
    /// replaced by the stored values.
    /// </summary>
    public void ToData()
    {
        if (!Cancel)
        {
            MetaversoData.UsuariosMaximosTotales = UsuariosMaximosTotales.text.ToInt();
            MetaversoData.UsuariosMaximosporInstancia = UsuariosMaximosporServidor.text.ToInt();
            MetaversoData.PrecioPorServidor = PrecioPorServidor.text.ToFloat();


            ToData_Regiones();

            ToForm();
        }

    }
    public void ToData_Regiones()
    {
        // Clearing first means unchecked regions are dropped. The list is then rebuilt in toggle
        // index order.
        MetaversoData.Regiones.Clear();
        int i;
        // Marcamos todas los que tengan check
        for (i = 0; i < Regiones.Count; i++)
        {
            if (Regiones[i].isOn)
            {
                MetaversoData.Regiones.Add((RegionesMetaversos)i);
            }

        }

    }


}
