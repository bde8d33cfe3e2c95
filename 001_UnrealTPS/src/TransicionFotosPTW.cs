/*
 * Holds the serializable settings of one photo transition: blend shader, dissolve thickness, and
 * ramp and gradient texture indices, plus a numeric ID. ToXML writes the four settings as nodes
 * inside a TransicionFotosPTW element, and FromXML reads the same node names back, so the two
 * methods must change together.
 */
using static PhotoshopRealTimeController;
using System.Text;

[System.Serializable]
public class TransicionFotosPTW
{
    public BlendShadersPTW_Type BlendFilter = BlendShadersPTW_Type.NoTransition;
    public long ID;
    public float Thickness = 0.034f;
    public int RampTexture_ID = 2;
    public int GradientTexture_ID = 0;
    public bool Dirty = true;

    public TransicionFotosPTW()
    {
        // ID is assigned at construction and is not written to XML, so FromXML keeps the
        // instance's own ID.
        ID = PTW_XML.DameKeyNumerica_SuperFast_Int64();
    }



    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        // BlendFilter is saved as its integer value, so reordering the enum changes which shader
        // saved data points to.
        xml.CrearNodo("BlendFilter", ((int) BlendFilter).ToString());
        xml.CrearNodo("Thickness", Thickness);
        xml.CrearNodo("RampTexture_ID", RampTexture_ID);
        xml.CrearNodo("GradientTexture_ID", GradientTexture_ID);

        return xml.CrearNodoFinal("TransicionFotosPTW", xml.XML);
    }

    public void FromXML(StringBuilder XML1)
    {
        PTW_XML xml = new PTW_XML();
        xml.XML = XML1;
        BlendFilter = (PhotoshopRealTimeController.BlendShadersPTW_Type) xml.Nodo("BlendFilter").ToINT();
        Thickness = xml.Nodo("Thickness").ToFloat();
        RampTexture_ID = xml.Nodo("RampTexture_ID").ToINT();
        GradientTexture_ID = xml.Nodo("GradientTexture_ID").ToINT();
    }
}
