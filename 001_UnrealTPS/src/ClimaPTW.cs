/*
 * Holds one weather event type and round-trips it through XML as an integer node inside a ClimaPTW
 * element.
 */
using System.Text;

[System.Serializable]
public class ClimaPTW {
    public TipoEventoAtmosferico EventoAtmosferico;

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("EventoAtmosferico", (int)EventoAtmosferico, true, false);
        return XML.CrearNodoFinal("ClimaPTW", XML.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        EventoAtmosferico = (TipoEventoAtmosferico)XML.Nodo("EventoAtmosferico", "", "0", true).ToINT();
    }
}
