/*
 * Boolean variable whose XML holds the base fields plus an Esp node with V, all wrapped in one Var
 * node. Loading reads the base fields and then the Esp node.
 */
using System;
using System.Text;

[Serializable]
public class VariableBoolMIMENIX : VariableBaseMIMENIX
{
    public VariableBoolMIMENIX() : base()
    {
        Tipo = TipoVariableSIX.Boolean;
        Name = "New bool";
    }

    /// <summary>
    /// A null stored value reads as false, so a variable that was never assigned gives false
    /// instead of failing the cast.
    /// </summary>
    public new bool value { get => base.value != null && (bool)base.value; set => base.value = value; }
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

        value = XML.Nodo("V", "", "0", true, false, false).ToBool();

    }
}
