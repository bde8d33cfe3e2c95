/*
 * Keeps a list of VariablePTW entries matched by name without regard to case. Adding, deleting,
 * lookup and renaming all find entries that way, and CambiarValor parses text into the variable's
 * type. ToXML wraps each variable's XML in a VariablesPTW node, and FromXML reads it back one node
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

[System.Serializable]
public class VariablesPTW
{
    public List<VariablePTW> Variables = new List<VariablePTW>();

    /// <summary>
    /// A name already present in any case is replaced at the same index; for example, adding "Vida"
    /// over "vida" keeps that slot. Otherwise the variable is appended.
    /// </summary>
    public void AddVariable(VariablePTW Variable)
    {
        int index = Variables.FindIndex(e => e.nombre.ToLower() == Variable.nombre.ToLower());
        if(index !=-1)
        {
            Variables[index] = Variable;
            return;
        }
        Variables.Add(Variable);
    }
    
    public void DelVariable(string NombreVariable)
    {
        // Removes only the first case-insensitive match, and does nothing when there is none.
        VariablePTW Varable = Variables.Find(e => e.nombre.ToLower() == NombreVariable.ToLower());
        if(Varable != null)
        {
            Variables.Remove(Varable);
        }
    }

    public StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        for (int k = 0; k < Variables.Count; k++)
        {
            xml.XML.Append(Variables[k].ToXML());
        }
        return xml.CrearNodoFinal("VariablesPTW");
    }

    /// <summary>
    /// Appends to the current list without checking names, so call Clear first for a fresh load;
    /// empty node text is skipped.
    /// </summary>
    public void FromXML(StringBuilder xml1)
    {
        var xml = new PTW_XML(xml1);
        StringBuilder vTemporal = xml.NodotoStringBuilder("VariablePTW");
        while(!xml.EOF)
        {          
            VariablePTW v = new VariablePTW();
            v.FromXML(vTemporal);
            if (vTemporal.Length != 0)
                Variables.Add(v);
            vTemporal = xml.NodotoStringBuilder("VariablePTW");
        }
    }

    public VariablePTW DameVariable(string NombreVariable)
    {
        return Variables.Find(e => e.nombre.ToLower() == NombreVariable.ToLower());
    }

    /// <summary>
    /// The new name is not checked, so renaming onto an existing name leaves two entries, and
    /// lookups return the earlier one.
    /// </summary>
    internal void CambiarNombre(string nombreAntiguo, string NombreNuevo)
    {
        VariablePTW v = DameVariable(nombreAntiguo);
        if(v != null)
        {
            v.nombre = NombreNuevo;
        }
    }

    internal void CambiarValor(ref VariablePTW v, string valor)
    {
        if(v != null)
        {
            switch(v.Tipo)
            {
                case TipodeVariablePTW.Entero:
                    v.Valor = helperPTW.ToINT(valor);
                    break;
                case TipodeVariablePTW.Decimal:
                    v.Valor = helperPTW.ToFloat(valor);
                    break;
                case TipodeVariablePTW.Texto:
                    v.Valor = valor;
                    break;
            }
        }
    }

    internal void Clear()
    {
        Variables.Clear();
    }
}
