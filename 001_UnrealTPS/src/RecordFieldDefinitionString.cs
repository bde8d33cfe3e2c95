/*
 * Text column: exposes the raw object value as a string and stores it in a V--T node, unlike the V
 * node used by the other two types.
 */
using PorralCore;
using System.Text;

public class RecordFieldDefinitionString : RecordFieldDefinitionBase
{
    /// <summary>
    /// A null raw value makes ToString throw; the catch stores "" and returns it, so readers get an
    /// empty string instead of null.
    /// </summary>
    public string value
    {
        get
        {
            try
            {
                return base.value.ToString();
            }
            catch (System.Exception)
            {
                base.value = "";
                return (string)base.value;
            }
        }
        set
        {
            try
            {
                base.value = value;
            }
            catch (System.Exception)
            {
                base.value = "";
            }
        }
    }
    public RecordFieldDefinitionString()
    {
        Tipo = TipoVariableSIX.String;
    }
    /// <summary>
    /// Same layout as the other types: the base metadata, then the value node, all in one RF node.
    /// </summary>
    public override StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.XML.Append(base.ToXML());
        XML.XML.Append(ToXML_Especifico());
        return XML.CrearNodoFinal("RF", XML.XML);
    }
    public override StringBuilder ToXML_Especifico()
    {
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("V--T", value);
        return XML.CrearNodoFinal("", XML.XML);
    }

    public override void FromXML(string xml)
    {
        base.FromXML(xml);
    }

    public override void FromXML_Especifico(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        value = XML.Nodo("V--T");
    }
}
