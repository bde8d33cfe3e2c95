/*
 * String variable whose XML holds the base fields plus an Esp node with V--T, all wrapped in one
 * Var node. Loading reads the base fields and then that node.
 */
using System;
using System.Text;

[Serializable]
public class VariableStringMIMENIX : VariableBaseMIMENIX
{
    public VariableStringMIMENIX() : base()
    {
        Tipo = TipoVariableSIX.String;
        Name = "New string";
    }

    /// <summary>
    /// A value that was never set reads as null, because casting a null object to string gives
    /// null.
    /// </summary>
    public new string value { get => (string)base.value; set => base.value = value; }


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

        // Uses the V--T tag rather than the V tag of the bool and number variables;
        // FromXML_Especifico reads the same tag back.
        XML.CrearNodo("V--T", value, true);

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

        value = XML.Nodo("V--T", "", "0", true, false, false);

    }
}
