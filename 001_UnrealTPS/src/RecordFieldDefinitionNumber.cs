/*
 * Number column: exposes the raw object value as a float and writes it as a V node inside an RF
 * wrapper.
 */
using PorralCore;
using System.Text;

public class RecordFieldDefinitionNumber : RecordFieldDefinitionBase
{
    /// <summary>
    /// If ToNumber throws, the raw value becomes 0f and 0 is returned. The setter stores a boxed
    /// float, which is what the direct (float) unbox in CreateField_ChangeType needs.
    /// </summary>
    public float value
    {
        get
        {
            try
            {
                return ((object)base.value).ToNumber();
            }
            catch (System.Exception)
            {
                base.value = 0f;
                return (float)base.value;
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
                base.value = 0f;
            }

        }
    }
    public RecordFieldDefinitionNumber()
    {
        Tipo = TipoVariableSIX.Number;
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
        // Writes the float property, so a raw value that fails to convert is saved as 0.
        XML.CrearNodo("V", value);
        return XML.CrearNodoFinal("", XML.XML);
    }

    public override void FromXML(string xml)
    {
        base.FromXML(xml);
    }

    public override void FromXML_Especifico(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        // Parsed as a number, so a saved fraction survives a reload through this path.
        value = ((object)XML.Nodo("V")).ToNumber();
    }
}
