/*
 * Serializes one path and its TipoFileItemHistory to an FHI XML node with P and T children, and
 * reads them back, storing the type as its integer value.
 */
using UnityEngine;
using System.Text;

public class FileItemHistory
{
    public string Path;
    public TipoFileItemHistory Tipo;

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();

        xml.CrearNodo("P", Path);
        xml.CrearNodo("T", (int)Tipo);

        return xml.CrearNodoFinal("FHI", xml.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML Xmlnewfile = new PTW_XML(xml);

        Path = Xmlnewfile.Nodo("P", "", "0", true, false, false);
        Tipo = (TipoFileItemHistory)StringExtensions.ToINT(Xmlnewfile.Nodo("T", "", "0", true, false, false));
    }
}
