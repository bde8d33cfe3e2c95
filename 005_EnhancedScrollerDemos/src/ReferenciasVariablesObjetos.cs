/*
 * Maps object variables to the Lua global names used for them in generated code. Each
 * ReferenciaVariablesObjeto pairs an object with a variable. ReferenciasVariablesObjetos holds a
 * list of these pairs, searchable by public asset name and variable name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ReferenciaVariablesObjeto
{
    public BasixObject Objeto;
    public VariableLUA Variable;
    string _NombreVariableenCodigo = "";
    /// <summary>
    /// Built on first read from the two ids and then cached. For example, object id 7 and variable
    /// id 3 give var7_3. Setting it to an empty string makes the next read rebuild it.
    /// </summary>
    public string NombreVariableenCodigo
    {
        get
        {
            if(_NombreVariableenCodigo=="")
            {
                _NombreVariableenCodigo = $"var{Objeto.IDBasixObject}_{ Variable.IdVariable }";
            }
            return _NombreVariableenCodigo;
        }


        set { _NombreVariableenCodigo = value; }
    }

}

[Serializable]
public class ReferenciasVariablesObjetos
{
    List<ReferenciaVariablesObjeto> Referencias;

    public ReferenciasVariablesObjetos()
    {
        Referencias = new List<ReferenciaVariablesObjeto>();
    }
    public ReferenciaVariablesObjeto Item(int Index)
    {
        return Referencias[Index];
    }

    public int Count
    {
        get
        {
            return Referencias.Count;
        }
    }

    public void AddReferencia(ReferenciaVariablesObjeto Referencia)
    {
        Referencias.Add(Referencia);
    }

    public void ClearAll()
    {
        Referencias.Clear();
    }

    internal string DameNombreVariableEnCodigo(string objeto, string var)
    {
        // Returns the code name of the first matching pair, or an empty string when no pair
        // matches.
        var Referencia = Referencias.Find(e => (e.Objeto.NombreAssetPublico == objeto) && (e.Variable.Nombre == var));
        if (Referencia == null)
        {
            return "";
        }
        return Referencia.NombreVariableenCodigo;
    }
}
