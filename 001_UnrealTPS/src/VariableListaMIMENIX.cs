/*
 * List variable holding child variables. The typed list and the inherited value point to the same
 * List. Each child's Var XML is nested in an It node inside Lst, V and Esp. Loading rebuilds each
 * child as a plain base variable, which keeps its name, type and IDs but no typed value.
 */
using System;
using System.Collections.Generic;
using System.Text;
[Serializable]
public class VariableListaMIMENIX : VariableBaseMIMENIX
{
    public List<VariableBaseMIMENIX> value = new List<VariableBaseMIMENIX>();
    public VariableListaMIMENIX() : base()
    {
        Tipo = TipoVariableSIX.List;

        // Points the inherited value at the same list, so code reading either field sees the same
        // items.
        base.value = value;
    }

    public void Add(VariableBaseMIMENIX item)
    {
        value.Add(item);
        base.value = value;
    }

    public void Remove(VariableBaseMIMENIX item)
    {
        value.Remove(item);
        // Also removes the item from the global VariablesSIXMemory store, which the index overload
        // does not do.
        VariablesSIXMemory.RemoveVariable(item);
    }

    public void Remove(int index)
    {
        // An index past the end is ignored, and exceptions such as the one from a negative index
        // are swallowed.
        try
        {
            if (index < value.Count)
            {
                VariableBaseMIMENIX item = value[index];
                // List.Remove drops the first equal item, which for a duplicated entry can sit
                // before index.
                value.Remove(item);
            }
        }
        catch (Exception)
        {

        }
    }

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

        XML.CrearNodo("V", ToXML_Lista(), true);

        return XML.CrearNodoFinal("Esp", XML.XML);
    }

    public StringBuilder ToXML_Lista()
    {


        PTW_XML XML = new PTW_XML();

        for (int i = 0, c = value.Count; i < c; i++)
        {
            XML.CrearNodo("It", value[i].ToXML(), true);
        }

        return XML.CrearNodoFinal("Lst", XML.XML);


    }
    public override void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        base.FromXML(xml);
        FromXML_Especifico(XML.Nodo("Esp", "", "0", true, false, false));

    }
    public override void FromXML_Especifico(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        string item = XML.Nodo("It", "", "0", true, false, false);
        while (!XML.EOF)
        {
            VariableBaseMIMENIX tmp = new VariableBaseMIMENIX();
            tmp.FromXML(item);
            Add(tmp);
            item = XML.Nodo("It", "", "0", true, false, false);
        }

    }
}
