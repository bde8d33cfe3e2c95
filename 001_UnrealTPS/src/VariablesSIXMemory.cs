/*
 * Static entry point to the current VariableMemoryState; Init must give it a state before any
 * forwarding method runs, since those methods dereference it. It passes adds, removals,
 * serialization and data-source lookups on to that state. It also keeps its own copy of the typed
 * variable factory and variable lookups. It tracks the result of data loads through two error
 * flags, an error list and the last loaded record XML.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MovementEffects;
[Serializable]
public static class VariablesSIXMemory
{
    public static VariableMemoryState VariableMemoryState;
    public static string IDSix = "";
    public static string IDPropietarioSIX = "";
    public static string IDjugador = "";
    /// <summary>
    /// Set by CargarDatosError and cleared by CargarDatosCorrecto or Dispose, but not by
    /// InitCargarDato, unlike ErrorEnCargarDato.
    /// </summary>
    public static bool ErroresEnCargarDatos = false;
    public static bool ErrorEnCargarDato;
    /// <summary>
    /// Collects each CargarDatosError message until Dispose; a successful load does not clear it.
    /// </summary>
    public static List<string> ErroresCargarDatos = new List<string>();
    /// <summary>
    /// Record XML from the last successful load, emptied by Dispose and InitCargarDato.
    /// </summary>
    public static string RecsCargados;

    public static void AddDataSource(DataSourcePTW data)
    {
        VariableMemoryState.DataSourcesAdd(data);
    }

    public static void RemoveDataSource(DataSourcePTW data)
    {
        VariableMemoryState.DataSourcesRemove(data);
    }

    public static void RemoveVariable(VariableBaseMIMENIX item)
    {
        VariableMemoryState.VariablesRemove(item);
    }

    public static void AddVariable(VariableBaseMIMENIX variable)
    {
        // VariablesAdd repeats this check, so a variable already present is never added twice.
        if (!VariableMemoryState.Variables.Contains(variable))
        {
            VariableMemoryState.VariablesAdd(variable);
        }
    }

    public static StringBuilder ToXML()
    {
        return VariableMemoryState.ToXML();
    }

    public static void Dispose()
    {
        VariableMemoryState.Dispose();
        ErrorEnCargarDato = false;
        RecsCargados = "";
        ErroresEnCargarDatos = false;
        ErroresCargarDatos.Clear();
    }

    /// <summary>
    /// Clears everything, loads the variables, then waits for the data sources.
    /// </summary>
    public static IEnumerator<float> FromXML(string xml)
    {
        // Empties the shared state and the error tracking first, so a load replaces data instead
        // of merging with it.
        Dispose();
        PTW_XML XML = new PTW_XML(xml);
        VariableMemoryState.FromXML_Variables(XML.Nodo("VariablesSIX", "", "0", true, false, false));
        // A caller running this as a coroutine resumes only after every DatS node has been loaded
        // and added.
        yield return Timing.WaitUntilDone(Timing.RunCoroutine(VariableMemoryState.FromXML_DataSources(XML.Nodo("DataSources", "", "0", true, false, false))));
    }

    public static VariableBaseMIMENIX CrearVariableSinAdd(TipoVariableSIX tipo)
    {
        // Empty name, no value, and the variable is not registered.
        return CrearVariable("", tipo, null, false);
    }

    public static VariableBaseMIMENIX CrearVariableSinAdd(string name, TipoVariableSIX tipo, object valor)
    {
        return CrearVariable(name, tipo, valor, false);
    }
    public static VariableBaseMIMENIX CrearVariable(string name, TipoVariableSIX tipo, object valor)
    {
        return CrearVariable(name, tipo, valor, true);
    }
    /// <summary>
    /// Same type mapping and cast rules as VariableMemoryState.CrearVariable; registration goes
    /// through AddVariable on the current state.
    /// </summary>
    private static VariableBaseMIMENIX CrearVariable(string name, TipoVariableSIX tipo, object valor, bool AddToLista)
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
            AddVariable(tmp);
        }

        return tmp;
    }

    public static VariableBaseMIMENIX DameVariable(long ID, int index)
    {

        // An unknown ID logs twice and returns null; a variable that is not a list is logged and
        // returned itself.
        VariableBaseMIMENIX variable = DameVariable(ID);
        if (variable != null)
        {
            if (variable.Tipo == TipoVariableSIX.List)
            {
                try
                {
                    // An index out of range is caught, logged, and gives null.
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
    public static VariableBaseMIMENIX DameVariable(long ID)
    {
        // Returns the first variable with this IDvar in the current state and logs when none
        // matches.
        VariableBaseMIMENIX variable = VariableMemoryState.Variables.Find(e => e.IDvar == ID);
        if (variable == null)
        {
            DebugPTW.logError("Variable no encontrada!!!");

        }

        return variable;
    }
    internal static DataSourcePTW DameDataSource(long IDDataSource)
    {
        // Returns null without logging when no data source has this ID.
        return VariableMemoryState.DataSources.Find(e => e.IDDataSource == IDDataSource);
    }

    internal static void Init(VariableMemoryState variableMemoryState)
    {
        // Replaces the state that every forwarding method acts on from now on.
        VariableMemoryState = variableMemoryState;
    }

    internal static void CargarDatosCorrecto(string recs)
    {
        ErroresEnCargarDatos = false;
        ErrorEnCargarDato = false;
        RecsCargados = recs;
    }

    internal static void CargarDatosError(string v)
    {
        ErroresEnCargarDatos = true;
        ErrorEnCargarDato = true;
        ErroresCargarDatos.Add(v);
    }

    internal static void InitCargarDato()
    {
        // Resets only the per-load flag and the record XML, leaving the error list and
        // ErroresEnCargarDatos from earlier loads.
        ErrorEnCargarDato = false;
        RecsCargados = "";
    }
}
