/*
 * Keeps a path's bloom entries and converts them to and from XML. ToXML joins each item's own XML
 * under a "Blooms" node, and FromXML rebuilds the list from the "Bloom" nodes it finds.
 */
using UnityEngine;

using System.Text;

public class CBlooms : Propiedades_BasePTW
{
    Camera Camara;
    Camera CamaraZoom;

    public CBlooms()
    {
        Nodo = new StringBuilder("Bloom");
        NodoLista = new StringBuilder("Blooms");
    }

    public StringBuilder ToXML()
    {
        PTW_XML Padre = new PTW_XML();
        StringBuilder SB = new StringBuilder();
        foreach (Propiedad_BasePTW Item in items) 
            SB.Append(Item.ToXML());

        
        return Padre.CrearNodo(NodoLista, SB);
    }

    public void FromXML(StringBuilder XML, PathGameObject Path, int KeyIndex)
    {
        items.Clear();

        PTW_XML PTW_xml = new PTW_XML();
        PTW_xml.XML = XML;

        StringBuilder Item = PTW_xml.NodoForXML(Nodo, "", "0");
        while (!PTW_xml.EOF)
        {
            FXyLuces Nuevo = new FXyLuces();
            // The list was cleared above, so indexes run 0, 1, 2 in read order.
            Nuevo.index = items.Count;
            Nuevo.FromXML(Item);
            ADDorModify(Nuevo);

            Item = PTW_xml.NodoForXML(Nodo, "", "0");
        }
    }
}
