/*
 * Serializes a Unity Matrix4x4 to XML through PTW_XML and back: ToXML writes rows 0 to 3 as nodes
 * m0 to m3 inside an M4 node, and FromXML parses those nodes with toVector4 into the caller's
 * matrix in place.
 */
using UnityEngine;
using System.Text;

public static class Matrix4x4Extensions
{

    public static StringBuilder ToXML(this Matrix4x4 M)
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("m0", M.GetRow(0), true);
        xml.CrearNodo("m1", M.GetRow(1), true);
        xml.CrearNodo("m2", M.GetRow(2), true);
        xml.CrearNodo("m3", M.GetRow(3), true);
        return xml.CrearNodoFinal("M4", xml.XML);
    }
    public static void FromXML(this ref Matrix4x4 M,string xml)
    {
        PTW_XML lxml = new PTW_XML(xml);
        M.SetRow(0,lxml.Nodo("m0").toVector4());
        M.SetRow(1, lxml.Nodo("m1").toVector4());
        M.SetRow(2, lxml.Nodo("m2").toVector4());
        M.SetRow(3, lxml.Nodo("m3").toVector4());
    }
}
