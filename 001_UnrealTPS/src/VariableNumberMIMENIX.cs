/*
 * Number variable stored as a float that starts at 0. Its XML holds the base fields plus an Esp
 * node with V, all wrapped in one Var node.
 */
using System;
using System.Text;
[Serializable]
public class VariableNumberMIMENIX : VariableBaseMIMENIX
{
    public VariableNumberMIMENIX() : base()
    {

        Tipo = TipoVariableSIX.Number;
        Name = "New number";
        // Goes through the float property, so the stored value is a boxed float that the getter
        // can unbox.
        value = 0;
    }

    /// <summary>
    /// The getter unboxes base.value as float; null or a boxed int stored there throws
    /// InvalidCastException.
    /// </summary>
    public new float value { get => (float)base.value; set => base.value = value; }

    public override StringBuilder ToXML()
    {
        StringBuilder XMLterminado = base.ToXML();
        XMLterminado.Append(ToXML_especifico());

        {

            PTW_XML IxxyXML = new PTW_XML();
            IxxyXML.XML = XMLterminado;
            return IxxyXML.CrearNodoFinal("Var", IxxyXML.XML);
        }
    }

    public override StringBuilder ToXML_especifico()
    {

        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("V", value, true);

        return XML.CrearNodoFinal("Esp", XML.XML);
    }
    public override void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        base.FromXML(xml);
        FromXML_Especifico(XML.Nodo("Esp", "", "0", true, false, false));

    }
    public override void FromXML_Especifico(string nodo)
    {
        PTW_XML XML = new PTW_XML(nodo);

        value = XML.Nodo("V", "", "0", true, false, false).ToFloat();

    }

}
