/*
 * Holds one set of script variables and data sources and writes them as VariablesSIX and
 * DataSources nodes inside TablaVariables. It rebuilds each variable from XML by creating the
 * typed class its T node names and then letting that object read its own fields. Data sources load
 * through a MovementEffects coroutine, and each one is added only after its own loading coroutine
 * ends. Variables are found by IDvar and data sources by IDDataSource, and adds skip items already
 * in the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MovementEffects;
[Serializable]
public class VariableMemoryState
{
    public List<VariableBaseMIMENIX> Variables = new List<VariableBaseMIMENIX>();
    public List<DataSourcePTW> DataSources = new List<DataSourcePTW>();
    public void Dispose()
    {
        Variables.Clear();
        DataSources.Clear();

    }

    public void DataSourcesAdd(DataSourcePTW Datasource)
    {
        // Duplicates, as judged by Contains, are skipped, so adding the same source twice keeps
        // one entry.
        if (!DataSources.Contains(Datasource))
        {
            DataSources.Add(Datasource);
        }
    }

    internal void DataSourcesRemove(DataSourcePTW data)
    {
        DataSources.Remove(data);
    }

    internal void VariablesRemove(VariableBaseMIMENIX item)
    {
        Variables.Remove(item);
    }

    internal void VariablesAdd(VariableBaseMIMENIX variable)
    {
        if (!Variables.Contains(variable))
        {
            Variables.Add(variable);
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML XML = new PTW_XML();
        XML.XML.Append(ToXML_Variables());
        XML.XML.Append(ToXML_DataSources());

        return XML.CrearNodoFinal("TablaVariables", XML.XML);
    }

    public StringBuilder ToXML_DataSources()
    {
        PTW_XML XML = new PTW_XML();
        for (int i = 0, c = DataSources.Count; i < c; i++)
        {
            XML.XML.Append(DataSources[i].ToXML());
        }
        return XML.CrearNodoFinal("DataSources", XML.XML);
    }

    public StringBuilder ToXML_Variables()
    {
        PTW_XML XML = new PTW_XML();
        for (int i = 0, c = Variables.Count; i < c; i++)
        {
            XML.XML.Append(Variables[i].ToXML());
        }
        return XML.CrearNodoFinal("VariablesSIX", XML.XML);
    }

    public void FromXML(string xml)
    {
        // An empty string loads nothing; only the VariablesSIX node is read here, and data sources
        // need FromXML_DataSources.
        if (xml != "")
        {
            PTW_XML XML = new PTW_XML(xml);
            FromXML_Variables(XML.Nodo("VariablesSIX", "", "0", true, false, false));
        }
    }
    public IEnumerator<float> FromXML_DataSources(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);

        string DataSource = XML.Nodo("DatS", "", "0", true, false, false);

        while (!XML.EOF)
        {
            DataSourcePTW tmp = new DataSourcePTW();
            // Waits for this source to finish loading before adding it and reading the next DatS
            // node, so sources load one at a time in XML order.
            yield return Timing.WaitUntilDone(Timing.RunCoroutine(tmp.FromXML(DataSource)));
            DataSourcesAdd(tmp);
            DataSource = XML.Nodo("DatS", "", "0", true, false, false);
        }
    }
    public void FromXML_Variables(string xml)
    {

        PTW_XML XML = new PTW_XML(xml);

        string variable = XML.Nodo("Var", "", "0", true, false, false);

        while (!XML.EOF)
        {
            PTW_XML XMLVARIABLE = new PTW_XML(variable);

            string nombrevariable = XMLVARIABLE.Nodo("N--T", "", "0", true, false, false);
            // Name and type are read first so that the matching typed class is built.
            TipoVariableSIX tipo = (TipoVariableSIX)XMLVARIABLE.Nodo("T", "", "0", true, false, false).ToINT();

            // Created with no value and added to Variables at once; the FromXML call after it then
            // overwrites the name, IDs and value from the node.
            VariableBaseMIMENIX variablecreada = CrearVariable(nombrevariable, tipo, null);

            variablecreada.FromXML(variable);

            variable = XML.Nodo("Var", "", "0", true, false, false);
        }
    }

    public VariableBaseMIMENIX CrearVariableSinAdd(string name, TipoVariableSIX tipo, object valor)
    {
        return CrearVariable(name, tipo, valor, false);
    }
    public VariableBaseMIMENIX CrearVariable(string name, TipoVariableSIX tipo, object valor)
    {
        return CrearVariable(name, tipo, valor, true);
    }
    /// <summary>
    /// Boolean, Number, String and List get their typed subclasses, with valor cast to bool, float,
    /// string or a List of variables. Every other type gets a plain base variable that keeps the
    /// type and ignores valor. valor must already be that exact type: for example, a boxed int
    /// passed for Number throws InvalidCastException.
    /// </summary>
    private VariableBaseMIMENIX CrearVariable(string name, TipoVariableSIX tipo, object valor, bool AddToLista)
    {
        VariableBaseMIMENIX tmp;

        switch (tipo)
        {
            case TipoVariableSIX.Boolean:
                tmp = new VariableBoolMIMENIX();
                if (valor != null)
                {
                    tmp.value = (bool)valor;
                }
                tmp.Name = name;
                break;
            case TipoVariableSIX.Number:
                tmp = new VariableNumberMIMENIX();
                if (valor != null)
                {
                    tmp.value = (float)valor;
                }
                tmp.Name = name;
                break;
            case TipoVariableSIX.String:
                tmp = new VariableStringMIMENIX();
                if (valor != null)
                {
                    tmp.value = (string)valor;
                }

                tmp.Name = name;
                break;

            case TipoVariableSIX.List:
                tmp = new VariableListaMIMENIX();
                if (valor != null)
                {
                    ((VariableListaMIMENIX)tmp).value = (List<VariableBaseMIMENIX>)valor;
                    // Also sets the inherited value, so both fields share the caller's list.
                    tmp.value = valor;
                }
                tmp.Name = name;
                break;
            case TipoVariableSIX.Nil:
            case TipoVariableSIX.Void:
            case TipoVariableSIX.Function:
            case TipoVariableSIX.Table:
            case TipoVariableSIX.Tuple:
            case TipoVariableSIX.UserData:
            case TipoVariableSIX.Thread:
            case TipoVariableSIX.ClrFunction:
            case TipoVariableSIX.TailCallRequest:
            case TipoVariableSIX.YieldRequest:
            case TipoVariableSIX.BasixObject:
            default:
                tmp = new VariableBaseMIMENIX();
                tmp.Tipo = tipo;
                tmp.Name = name;
                break;
        }

        if (AddToLista)
        {
            VariablesAdd(tmp);
        }

        return tmp;
    }

    public VariableBaseMIMENIX DameVariable(long ID, int index)
    {

        // An unknown ID logs twice, once inside the lookup and once here, and returns null.
        VariableBaseMIMENIX variable = DameVariable(ID);
        if (variable != null)
        {
            if (variable.Tipo == TipoVariableSIX.List)
            {
                try
                {
                    // An index out of range is caught, logged, and gives null; a variable that is
                    // not a list is logged and returned itself.
                    return ((VariableListaMIMENIX)variable).value[index];

                }
                catch (Exception error)
                {
                    DebugPTW.logError("Error en DameVariable!!! " + error.Message);
                }


                return null;
            }
            else
            {
                DebugPTW.logError("La variable no es una lista!!!");
                return variable;
            }
        }
        else
        {
            DebugPTW.logError("Variable no encontrada!!!");
            return null;
        }
    }
    public VariableBaseMIMENIX DameVariable(long ID)
    {
        // Returns the first variable with this IDvar and logs when none matches.
        VariableBaseMIMENIX variable = Variables.Find(e => e.IDvar == ID);
        if (variable == null)
        {
            DebugPTW.logError("Variable no encontrada!!!");

        }

        return variable;
    }
    internal DataSourcePTW DameDataSource(long IDDataSource)
    {
        return DataSources.Find(e => e.IDDataSource == IDDataSource);
    }

}
