/*
 * Holds the connection details of a lobby instance and turns them to and from XML through PTW_XML,
 * each field as one node under a LobbyConexion root. It also converts the numeric lobby ID into a
 * dashed hexadecimal code with some letters swapped, and converts that code back to a decimal
 * string.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using PorralCore;
[Serializable]
public class LobbyConexion
{
    public LobbyConexion()
    {
        // Set to the local time on creation; FromXML later overwrites it with the stored value.
        Fecha = DateTime.Now;
    }
    public string IDLobby_IDInstancia = "";
    public string IdusuarioHost;
    
    
    public string IDusuarioCreador;
    public string IP;
    public string Puerto;
    public string IDSIX;

    public bool MetaversoPublico;
    public DateTime Fecha;

    public void IDLobbyToHEX()
    {
        // Replaces the field in place, so the field must still hold a decimal Int64 string; the
        // empty default makes Convert.ToInt64 throw.
        IDLobby_IDInstancia = IDLobbyToHEX(IDLobby_IDInstancia);
    }
    
    public static string IDLobbyToHEX(string IDLobby)
    {
        string s = System.Convert.ToInt64(IDLobby).ToString("X");
        int len = s.Length;

        IDLobby = "";

        // Inserts a dash after every fourth digit except the last one: 123456789 is 75BCD15 in
        // hex, which becomes 75BC-D15.
        for (int i = 1; i < len + 1; i++)
        {
            IDLobby += s[i - 1].ToString() + (((i % 4) == 0 && i != len) ? "-" : "");
        } // Each XX Block
        // Hex output never contains T, G or U, so these swaps can be undone without ambiguity;
        // 75BC-D15 ends up as 75UT-D15.
        IDLobby = IDLobby.Replace("C", "T");
        IDLobby = IDLobby.Replace("F", "G");
        IDLobby = IDLobby.Replace("B", "U");
        return IDLobby;
    }
    public static string FromIDLobbyHEXToDecimalString(string IDlobby)
    {
        // Undoes the letter swaps and removes the dashes, then parses base 16; any parse failure
        // returns an empty string instead of throwing.
        IDlobby = IDlobby.Replace("T", "C");
        IDlobby = IDlobby.Replace("G", "F");
        IDlobby = IDlobby.Replace("U", "B");
        IDlobby = IDlobby.Replace("-", "");
        try
        {
            return System.Convert.ToInt64(IDlobby, 16).ToString();
        }
        catch
        {
            return "";
        }

    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("IDLobby_IDInstancia", IDLobby_IDInstancia, true);
        xml.CrearNodo("IdusuarioHost", IdusuarioHost, true);
        xml.CrearNodo("IDusuarioCreador", IDusuarioCreador, true);
        xml.CrearNodo("IP", IP, true);
        xml.CrearNodo("Puerto", Puerto, true);
        xml.CrearNodo("IDSIX", IDSIX, true);
        xml.CrearNodo("Fecha", Fecha, true);
        xml.CrearNodo("MetaversoPublico", MetaversoPublico, true);

        return xml.CrearNodoFinal("LobbyConexion",xml.XML);

    }

    public void FromXML(string xml)
    {
        PTW_XML mimenix_xml = new PTW_XML( xml );

        IDLobby_IDInstancia = mimenix_xml.Nodo("IDLobby_IDInstancia");
        IdusuarioHost = mimenix_xml.Nodo("IdusuarioHost");
        IDusuarioCreador = mimenix_xml.Nodo("IDusuarioCreador");
        IP = mimenix_xml.Nodo("IP");
        Puerto = mimenix_xml.Nodo("Puerto");
        IDSIX = mimenix_xml.Nodo("IDSIX");
        Fecha = mimenix_xml.Nodo("Fecha").ToDateTime();
        MetaversoPublico = mimenix_xml.Nodo("MetaversoPublico").toBool();

    }
}
