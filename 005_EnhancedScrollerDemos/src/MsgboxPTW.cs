/*
 * Reusable message box with one or two buttons. init translates and shows the text, stores the
 * receiver and a message name for each button, and labels or hides the buttons by box type. Each
 * click sends its stored message to the receiver by name and then hides the box.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MsgboxPTW: MonoBehaviour
{
    public enum TipoMSGBOX
    {
        OKCANCEL = 1,/*OK, CANCEL*/
        OK =2, /* OK*/
        CANCEL=3,/* Cancel*/
        YESNO=4, /* Yes, No*/
    }
    public GameObject Boton1;
    public GameObject Boton2;
    public GameObject AvisarA;
    public String SendMensajeBoton1="";
    public String SendMensajeBoton2 = "";
    public TipoMSGBOX TipoMsgbox;
    public Text Texto;
    string Mensaje = "";
    public void Boton1_Click()
    {
        // An empty message name means the click only closes the box.
        if (AvisarA != null && SendMensajeBoton1 != "")
        {
            AvisarA.SendMessage(SendMensajeBoton1);
        }
        Hide();
    }

    public void Boton2_Click()
    {
        if (AvisarA != null && SendMensajeBoton2 != "")
        {
            AvisarA.SendMessage(SendMensajeBoton2);
        }
        Hide();
    }


    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The labels, the receiver and the messages are set only here, so each reuse of the box needs
    /// a fresh call. For OK and CANCEL only Boton2 stays visible, so SendMensajeBoton2 is the
    /// message that applies.
    /// </summary>
    public void init(String mensaje, TipoMSGBOX tipo, GameObject AvisarA, string SendMensajeBoton1, string SendMensajeBoton2)
    {
        this.Mensaje = helperPTW.Traducir(mensaje);
        Texto.text = Mensaje;
        this.TipoMsgbox = tipo;
        this.AvisarA = AvisarA;
        this.SendMensajeBoton1 = SendMensajeBoton1;
        this.SendMensajeBoton2 = SendMensajeBoton2;
        switch (tipo)
        {
            // OKCANCEL and YESNO turn Boton1 back on after a single-button type hid it; a value
            // outside the four cases leaves both buttons as they were.
            case TipoMSGBOX.OKCANCEL:
                Boton1.SetActive(true);
                Boton1.GetComponentInChildren<Text>().text = "OK";
                Boton2.GetComponentInChildren<Text>().text = "Cancel";
                break;

            case TipoMSGBOX.OK:
                Boton1.SetActive(false);
                Boton2.GetComponentInChildren<Text>().text = "OK";
                break;

            case TipoMSGBOX.CANCEL:
                Boton1.SetActive(false);
                Boton2.GetComponentInChildren<Text>().text = "Cancel";
                break;
            case TipoMSGBOX.YESNO:
                Boton1.SetActive(true);
                Boton1.GetComponentInChildren<Text>().text ="Yes";
                Boton2.GetComponentInChildren<Text>().text = "No";
                break;

        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
