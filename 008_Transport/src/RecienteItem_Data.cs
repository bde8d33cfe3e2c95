/*
 * Holds the metadata of one saved item and fills it from an XML string. FromXML reads named nodes
 * into the fields, parses the creation date through the FechaCreacion setter and loads game
 * options into the shared HelperNetWork.GameOptions. SaveAs swaps in a new numeric ID when a
 * save-as starts and keeps the previous one in IDSix1_Old. MakeOwnerToLoguinUser turns the item
 * into a fresh copy owned by the logged-in user.
 */
using PorralCore;
using System;
using UnityEngine;
using static HelperNetWork;

[Serializable]
public class RecienteItem_Data
{
    [SerializeField]
    Texture _IconoPresentacion;
    public Texture IconoPresentacion
    {
        get
        {
            return _IconoPresentacion;
        }
        set
        {
            _IconoPresentacion = value;
        }
    }


    public int Likes = 0;
    public int DisLikes = 0;


    public string XML = "";
    public string IDusuario = "";
    public string DescripcionCaption = "";

    public string NombreUsuario_Login = "";
    public string NombreSixCaption = "";





    public string FechaCreacion
    {
        get
        {
            return _FechaCreacion;
        }
        set
        {
            // Keeps only the text before the first space and reads it as day/month/year. For
            // example, "D/M/Y hh:mm" stores "D/M/Y" and builds DateTime(Y, M, D). Fewer than three
            // parts, or parts outside the Int16 range, make the setter throw.
            _FechaCreacion = value.Split(" ".ToCharArray())[0];
            string[] V = _FechaCreacion.Split("/".ToCharArray());
            FechaCreacionDateTime = new DateTime(Convert.ToInt16(V[2]), Convert.ToInt16(V[1]), Convert.ToInt16(V[0]));
        }
    }

    string _FechaCreacion = "";
    public long LongitudBytes;
    public long LongitudBytesEnviroment;

    public bool publico = true;
    public bool eliminado;
    public DateTime FechaCreacionDateTime;

    public string DirectorioMultimierda = "multimierda";
    bool _saveAs;

    public bool SaveAs
    {
        get
        {
            return _saveAs;
        }
        set
        {
            // Setting false clears the old ID. Setting true while it was false saves the current
            // IDSix1 as IDSix1_Old and generates a new one. Setting true again while already true
            // changes no IDs.
            if (!value)
                IDSix1_Old = "";
            else
            if (!_saveAs == value && value)
            {
                IDSix1_Old = IDSix1;
                IDSix1 = PTW_XML.DameKeyNumerica_SuperFast_Int64().ToString();
            }
            _saveAs = value;
        }
    }
    public string IDSix1_Old = "";
    public string IDSix1 = "-1";

    public int Views = 0;




    /// <summary>
    /// When loading a backup, the file name is the ID with "_BackUp" added; saving always uses the
    /// plain ID.
    /// </summary>
    public string NombreFicheroSIXCargar => CargandoBackUP ? IDSix1 + "_BackUp" : IDSix1;
    public string NombreFicheroSIXGuardar => IDSix1;
    public bool CargandoBackUP;

    public long MiniaturaKB = 0;
    public bool Plantilla = false;
    public float version = 0;
    public long IDMetaverso;




    /// <summary>
    /// Reads and writes one global options object, so every instance shares the same GameOptions.
    /// </summary>
    public OpcionesJuego GameOptions
    {
        get
        {
            return HelperNetWork.GameOptions;
        }
        set
        {
            HelperNetWork.GameOptions = value;
        }
    }
    public bool SoyCreador
    {
        get
        {
            return Ologin.IDUsuario == IDusuario;
        }
    }
    public ProfileIconData ProfileIconData;
    public RecienteItem_Data()
    {
        // Today's date is built in the same day/month/year form and passed through the setter, so
        // FechaCreacionDateTime is set as well.
        _FechaCreacion = DateTime.Now.Day.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Year.ToString();
        FechaCreacion = _FechaCreacion;

    }


    public void FromXML(string xml)
    {
        PTW_XML oXML = new PTW_XML(xml);
        XML = xml;

        IDusuario = oXML.Nodo("IDusuario");
        string _NombreSixCaption = oXML.Nodo("NombreSixCaption");
        NombreSixCaption = _NombreSixCaption;
        if (NombreSixCaption == "")
            NombreSixCaption = _NombreSixCaption;
        NombreUsuario_Login = oXML.Nodo("NombreCreador");

        FechaCreacion = oXML.Nodo("FechaCreacion");

        DescripcionCaption = oXML.Nodo("DescripcionCaption");


        // Parsed as Int32, matching the int fields.
        Likes = Convert.ToInt32(oXML.Nodo("Likes"));
        DisLikes = Convert.ToInt32(oXML.Nodo("DisLikes"));
        Views = Convert.ToInt32(oXML.Nodo("Views"));
        MiniaturaKB = Convert.ToInt64(oXML.Nodo("MiniaturaKB"));
        Plantilla = PTW_XML.String2Bool(oXML.Nodo("Plantilla"));


        LongitudBytes = Convert.ToInt64(oXML.Nodo("LongitudBytes"));
        LongitudBytesEnviroment = Convert.ToInt64(oXML.Nodo("LongitudBytesEnviroment"));
        IDSix1 = oXML.Nodo("IDsix1");

        // Three different helpers read these flags: toBool, PTW_XML.String2Bool and Tobool.
        eliminado = oXML.Nodo("del").toBool();

        version = oXML.Nodo("ver").ToFloat();

       // Writes into the shared HelperNetWork.GameOptions, so loading one item changes the options
       // seen by every instance.
       GameOptions.FromXML(oXML.Nodo("GO"));

        publico = oXML.Nodo("publico").Tobool();

        IDMetaverso = oXML.Nodo("IDMetaverso", "0").ToLong();

        DirectorioMultimierda = "multimierda";
        // Profile data is parsed from its own nested XML node.
        ProfileIconData = ProfilesData.FromXML(oXML.Nodo("ProfileIconData"));
    }

    public void MakeOwnerToLoguinUser()
    {
        // Ownership moves to the logged-in user with today's date, zeroed counters, "_Clone" added
        // to the caption, and the template flag cleared; IDSix1 is left as it is.
        IDusuario = Ologin.IDUsuario;
        NombreUsuario_Login = Ologin.NombreUsuario_Login;
        FechaCreacion = DateTime.Now.Day.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + DateTime.Now.Year.ToString();
        Likes = 0;
        DisLikes = 0;
        Views = 0;
        NombreSixCaption += "_Clone";
        Plantilla = false;

    }
}
