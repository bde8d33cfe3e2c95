using PorralCore;
using UnityEngine;

// Necesario para que se pueda serializar
[System.Serializable]
public class ColorHDR
{
    // color y su intensidad para poder hacer HDR
    public Color color;
    public float intensidad;

    // paso a HDR
    public Color HDRColor
    {
        // Recomputed from color and intensidad on every read; nothing is cached.
        get { return color.HDRIntensidad(intensidad, true); }
    }

    // creadores varios
    public ColorHDR()
    {
        color = Color.black;
        intensidad = 0;
    }

    public ColorHDR(float r, float g, float b, float a, float i)
    {
        color = new Color(r, g, b, a);
        intensidad = i;
    }

    public ColorHDR(Color c, float i)
    {
        color = c;
        intensidad = i;
    }

    // desde un fichero XML
    public void FromXML(string xml)
    {
        PTW_XML xmltmp = new PTW_XML(xml);
        color = xmltmp.Nodo("C", "").ToColor();
        intensidad = xmltmp.Nodo("I", "", "0").ToFloat();
    }

    // a fichero XML
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML xmltmp = new PTW_XML();
        xmltmp.CrearNodo("C", color);
        xmltmp.CrearNodo("I", intensidad);
        return xmltmp.CrearNodoFinal("HDRC");
    }

    /// <summary>
    /// Color is a struct, so the clone shares no state with this instance.
    /// </summary>
    public ColorHDR Clone()
    {
        return new ColorHDR(color, intensidad);
    }
}
