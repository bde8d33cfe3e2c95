/*
 * Boolean column: exposes the raw object value as a bool and writes it as a V node inside the RF
 * wrapper that RecordPTW.FromXML reads.
 */
using PorralCore;
using System.Text;

public class RecordFieldDefinitionBoolean : RecordFieldDefinitionBase
{
    /// <summary>
    /// Hides the base value field. If Tobool throws, the raw value is reset to false and false is
    /// returned, so a bad stored value is replaced on its first read.
    /// </summary>
    public bool value
    {
        get
        {
            try
            {
                return ((object)base.value).Tobool();
            }
            catch (System.Exception)
            {
                base.value = false;
                return (bool)base.value;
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
                base.value = false;
            }

        }
    }
    public RecordFieldDefinitionBoolean()
    {
        Tipo = TipoVariableSIX.Boolean;
    }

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
        XML.CrearNodo("V", value);
        return XML.CrearNodoFinal("", XML.XML);
    }

    /// <summary>
    /// The base FromXML calls the overridden FromXML_Especifico, which fills value from the V node.
    /// </summary>
    public override void FromXML(string xml)
    {
        base.FromXML(xml);
    }

    public override void FromXML_Especifico(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        value = XML.Nodo("V").toBool();
    }
}
