/*
 * Keeps a path's zoom entries and converts them to and from XML. It joins each item's own XML
 * under a "Zooms" node and rebuilds the list as CZoom objects from the "Zoom" nodes.
 */
using UnityEngine;

using System.Text;

public class CZooms : Propiedades_BasePTW
{
    Camera Camara;
    Camera CamaraZoom;

    public CZooms()
    {
        this.Nodo = new StringBuilder("Zoom");
        this.NodoLista = new StringBuilder("Zooms");
    }

    public StringBuilder ToXML()
    {
        PTW_XML padre = new PTW_XML();
        StringBuilder SB = new StringBuilder();
        foreach (Propiedad_BasePTW Item in items)
            SB.Append(Item.ToXML());


        return padre.CrearNodo(NodoLista, SB);
    }

    public void FromXML(StringBuilder XML)
    {
        items.Clear();

        PTW_XML ptw_xml = new PTW_XML();
        ptw_xml.XML = XML;

        StringBuilder Item = ptw_xml.NodoForXML(Nodo, "", "0");
        while (!ptw_xml.EOF)
        {
            CZoom Nuevo = new CZoom();
            // Because the list is cleared first, each new entry's index equals its position in
            // read order, starting at 0.
            Nuevo.index = items.Count;
            Nuevo.FromXML(Item);
            ADDorModify(Nuevo);

            Item = ptw_xml.NodoForXML(Nodo, "", "0");
        }
    }
}
