/*
 * One overload of a Lua-exposed function: its syntax text and its typed parameters. The parameters
 * come from either of two sources. CrearListadeParametros parses them from Sintaxis, and FromXML
 * reads them from "Parametro" nodes after decoding the stored syntax. ParsearFuncion and
 * ParsearFuncion_TOXML escape and unescape the syntax for XML. Seleccionada decides whether a list
 * of argument types fits this overload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class SobreCargasFuncionLuaPTW
{
    public string Sintaxis = "";

    public List<ParametroBASIX> Parametros = new List<ParametroBASIX>();
    internal bool Activa = false;


    /// <summary>
    /// Logical functions take no parameter list. Removing the function name from Sintaxis leaves
    /// the argument text, so "f(number x, string y)" gives "number x" and "string y" once "(" and
    /// ")" are stripped; whatever precedes the name stays in the first piece.
    /// </summary>
    public void CrearListadeParametros(string funcion, TipoFuncionLuaPTW Tipo)
    {
        try

        {


            if (Tipo == TipoFuncionLuaPTW.Logical)
            {
                return;
            }



            string[] ListaNombreParametros = Sintaxis.Replace(funcion, "").Replace("(", "").Replace(")", "").Split(",".ToCharArray());

            // A syntax with nothing between the brackets splits into one empty string, which means
            // no parameters.
            if (ListaNombreParametros.Length == 1)
            {
                if (ListaNombreParametros[0] == "")
                {
                    return;
                }
            }


            for (int j = 0; j < ListaNombreParametros.Length; j++)
            {
                ListaNombreParametros[j] = ListaNombreParametros[j].Replace(")", "");
                ListaNombreParametros[j] = ListaNombreParametros[j].Trim();
                // Running the replacement twice collapses runs of up to four spaces: four spaces
                // become two, then one.
                ListaNombreParametros[j] = ListaNombreParametros[j].Replace("  ", " ");
                ListaNombreParametros[j] = ListaNombreParametros[j].Replace("  ", " ");




                ParametroBASIX NuevoParam = new ParametroBASIX();

                string[] TipoyNombre = ListaNombreParametros[j].Split(" ".ToCharArray());

                // The second word is read as the kind keyword, so "string objectname" is an
                // object-name parameter and "number x" falls back to variable_o_literal. A piece
                // with a single word has no second word and throws here.
                switch (TipoyNombre[1].Trim().ToLower())
                {
                    case "classname":
                        NuevoParam.TipoParametro = TipoParametro.classname;
                        break;
                    case "objectname":
                        NuevoParam.TipoParametro = TipoParametro.objectname;
                        break;
                    case "musicname":
                        NuevoParam.TipoParametro = TipoParametro.musicname;
                        break;
                    case "soundname":
                        NuevoParam.TipoParametro = TipoParametro.soundname;
                        break;
                    case "pathname":
                        NuevoParam.TipoParametro = TipoParametro.pathname;
                        break;
                    default:

                        NuevoParam.TipoParametro = TipoParametro.variable_o_literal;

                        break;

                }

                // The first word gives the value type. An unknown type leaves TipoVariable at its
                // default.
                switch (TipoyNombre[0].Trim().ToLower())
                {

                    case "string":
                        NuevoParam.TipoVariable = MoonSharp.Interpreter.DataType.String;
                        break;
                    case "number":
                        NuevoParam.TipoVariable = MoonSharp.Interpreter.DataType.Number;
                        break;
                    case "bool":
                        NuevoParam.TipoVariable = MoonSharp.Interpreter.DataType.Boolean;
                        break;

                }

                // Parametro keeps the whole cleaned "type name" text, not just the name.
                NuevoParam.Parametro = ListaNombreParametros[j];

                Parametros.Add(NuevoParam);

            }
        }
        catch (Exception)
        {
            // After an exception, parameters parsed before the bad piece stay in the list, and the
            // rest are dropped.
            Debug.LogError("Error Creando Lista de Parametros de: '" + Sintaxis);
        }
    }

    /// <summary>
    /// Parameters read here are appended to any already in the list, and the list is not cleared
    /// first.
    /// </summary>
    public void FromXML(StringBuilder xml1, string funcion, TipoFuncionLuaPTW Tipo)
    {
        PTW_XML PTW_XML1 = new PTW_XML(xml1);

        Sintaxis = ParsearFuncion(PTW_XML1.Nodo("Sintaxis"));

        FromXML_Parametros(xml1);
    }
    /// <summary>
    /// Each "Parametro" node is read by ParametroBASIX.FromXML. The loop ends when the reader
    /// reports EOF.
    /// </summary>
    public void FromXML_Parametros(StringBuilder xml1)
    {
        PTW_XML PTW_XML1 = new PTW_XML(xml1);

        StringBuilder lista = PTW_XML1.NodotoStringBuilder("Parametro");



        while (!PTW_XML1.EOF)
        {

            ParametroBASIX NuevoParam = new ParametroBASIX();
            NuevoParam.FromXML(lista);
            Parametros.Add(NuevoParam);

            lista = PTW_XML1.NodotoStringBuilder("Parametro");
        }
    }
    public string ParsearFuncion(string funcion)
    {
        funcion = funcion.Replace("@38", "&");

        funcion = funcion.Replace("&lt;", "<");
        funcion = funcion.Replace("&gt;", ">");

        return funcion;
    }
    public string ParsearFuncion_TOXML(string funcion)
    {
        // "&" is encoded before "<" and ">", so the ampersands that those escapes introduce are
        // not turned into "@38" as well.
        funcion = funcion.Replace("&", "@38");

        funcion = funcion.Replace("<", "&lt;");
        funcion = funcion.Replace(">", "&gt;");

        return funcion;
    }

    /// <summary>
    /// Fewer arguments than parameters is accepted, but more is rejected. A Nil argument matches
    /// any parameter.
    /// </summary>
    internal bool Seleccionada(List<MoonSharp.Interpreter.DataType> ListaParametrosTipo)
    {
        if (ListaParametrosTipo.Count > Parametros.Count)
        {
            return false;
        }

        for (int i = 0; i < ListaParametrosTipo.Count; i++)
        {
            if (ListaParametrosTipo[i] != MoonSharp.Interpreter.DataType.Nil)
            {
                if (ListaParametrosTipo[i] != Parametros[i].TipoVariable)
                {
                    // A type mismatch rejects the overload only when one side is String. For
                    // example, Boolean against Number passes, while Number against String fails.
                    if (Parametros[i].TipoVariable == MoonSharp.Interpreter.DataType.String || ListaParametrosTipo[i] == MoonSharp.Interpreter.DataType.String)
                    {
                        return false;
                    }
                }
            }
        }

        return true;
    }
}
