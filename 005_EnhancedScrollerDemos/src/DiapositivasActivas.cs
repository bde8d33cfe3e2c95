/*
 * Holds a list of strings written as D child nodes inside a DiapositivasActivas node. FromXML
 * appends to the existing list without clearing it and skips nodes that read as empty.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DiapositivasActivas
{
    [SerializeField]
    List<string> Diapositivas = new List<string>();

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        var count= Diapositivas.Count;
        for (int i = 0; i < count; i++)
        {
            xml.CrearNodo("D", Diapositivas[i], true);
        }
        return xml.CrearNodoFinal("DiapositivasActivas",xml.XML);
    }

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML xml = new PTW_XML(XML1);
        while (!xml.EOF)
        {
            var nodo = xml.Nodo("D", "", "", true, false, false);
            if(nodo!="")
                Diapositivas.Add(nodo);
        }
    }
}
