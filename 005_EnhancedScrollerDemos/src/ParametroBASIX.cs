/*
 * Describes one function parameter: its MoonSharp value type, what kind of name or value it takes,
 * its raw text and its help text. FromXML fills all of these from one parameter node, mapping the
 * type and kind keywords onto enum values.
 */
using MoonSharp.Interpreter;
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class ParametroBASIX
{
    public DataType TipoVariable;
    public TipoParametro TipoParametro; 
    public string Parametro = "";
    internal string ParametroName;
    internal string Ayuda = "";
    public void FromXML(StringBuilder xml)
    {
        PTW_XML PTW_XML1 = new PTW_XML(xml);

        // Spaces and square brackets are removed before matching, so "[ string ]" becomes
        // "string". ParametroName keeps the cleaned kind text.
        string TipoVariableName = PTW_XML1.Nodo("TipoVariable").Replace(" ","").Replace("[","").Replace("]","");
        string TipoParametro = PTW_XML1.Nodo("TipoParametro").Replace(" ", "").Replace("[","").Replace("]","");
        ParametroName = TipoParametro;
        Parametro = PTW_XML1.Nodo("ParametroText");
        Ayuda = PTW_XML1.Nodo("ParametroAyuda");

        // Kind keywords are matched without regard to case. Any unrecognised kind, including an
        // empty node, falls back to variable_o_literal.
        switch (TipoParametro.ToLower())
        {
            case "classname":
                this.TipoParametro = global::TipoParametro.classname;
                break;
            case "objectname":
                this.TipoParametro = global::TipoParametro.objectname;
                break;
            case "musicname":
                this.TipoParametro = global::TipoParametro.musicname;
                break;
            case "soundname":
                this.TipoParametro = global::TipoParametro.soundname;
                break;
            case "pathname":
                this.TipoParametro = global::TipoParametro.pathname;
                break;
            default:
                this.TipoParametro = global::TipoParametro.variable_o_literal;
                break;

        }

        // Unlike the kind, an unrecognised type name adds no fallback and leaves TipoVariable at
        // its current value.
        switch (TipoVariableName.ToLower())
        {

            case "string":
                TipoVariable = DataType.String;
                break;
            case "number":
                TipoVariable = DataType.Number;
                break;
            case "bool":
                TipoVariable = DataType.Boolean;
                break;

        }
    }
}
