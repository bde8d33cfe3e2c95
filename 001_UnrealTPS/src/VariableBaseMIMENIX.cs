using System;
using System.Text;

[Serializable]
public class VariableBaseMIMENIX
{
    public long IDvar = PTW_XML.DameKeyNumerica_SuperFast_Int64();
    public string Name = "new variable";
    public long IDAsset = -1;
    public TipoVariableSIX Tipo = TipoVariableSIX.String;
    public object value;
    public bool EsGlobal
    {
        get
        {
            return IDAsset == -1;
        }
    }
    public virtual StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();

        XML.CrearNodo("N--T", Name, true);
        XML.CrearNodo("T", (int)Tipo, true);
        XML.CrearNodo("IDvar", IDvar, true);
        XML.CrearNodo("IDAsset", IDAsset, true);

        // The typed variables add their Esp node and wrap the whole in Var themselves; a variable
        // of a type with no class of its own (Table, Function …) is wrapped here, as the loader
        // (FromXML_Variables) only reads Var nodes.
        return GetType() == typeof(VariableBaseMIMENIX) ? XML.CrearNodoFinal("Var", XML.XML) : XML.XML;
    }

    public virtual void Dispose()
    {
    }
    public virtual StringBuilder ToXML_especifico()
    {
        return new StringBuilder("");
    }

    public virtual void FromXML(string nodo)
    {
        PTW_XML XML = new PTW_XML(nodo);

        Name = XML.Nodo("N--T", "", "0", true, false, false);
        Tipo = (TipoVariableSIX)XML.Nodo("T", "", "0", true, false, false).ToINT();
        IDvar = StringExtensions.ToLong(XML.Nodo("IDvar", "", "0", true, false, false));
        IDAsset = StringExtensions.ToLong(XML.Nodo("IDAsset", "", "0", true, false, false));

    }

    public virtual void FromXML_Especifico(string nodo)
    {

    }

    /// <summary>
    /// Copies identity and name only, not type or value.
    /// </summary>
    internal void CopyBase(ref VariableBaseMIMENIX tmp)
    {
        tmp.Name = Name;
        tmp.IDvar = IDvar;
        tmp.IDAsset = IDAsset;
    }
}
