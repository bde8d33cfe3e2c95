/*
 * Describes one scripting function for the editor: its text, help, type and overloads. It turns
 * them into a compact XML form and reads them back. Text fields go through ParsearFuncion_TOXML on
 * the way out and ParsearFuncion on the way in. FromXML has to load the overloads before
 * CargarValorDevuelto, because the return type is read from the first overload's syntax.
 * DameSintaxis chooses an overload from the argument text typed so far, and as it does so it sets
 * each overload's Activa flag, which other code reads later.
 */
using MoonSharp.Interpreter;

using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

[System.Serializable]
public class FuncionLUAPTW
{
    public string funcion = "";
    public string Ayuda = "";
    public TipoFuncionLuaPTW Tipo;
    [SerializeField]
    public List<SobreCargasFuncionLuaPTW> SobreCargasFuncion = new List<SobreCargasFuncionLuaPTW>();

    /// <summary>
    /// Stays Nil until CargarValorDevuelto finds an " as " type it recognises.
    /// </summary>
    public DataType ValorDevuelto = DataType.Nil;


    public List<ParametroBASIX> DameParametros(string[] ListaParametrosescritos)
    {
        // Assumes at least one overload exists, since an empty list throws here.
        return SobreCargasFuncion[0].Parametros;
    }

    /// <summary>
    /// Mira si tiene parámetros de entrada
    /// </summary>
    public bool TieneParametros()
    {
        // Checks only that overloads exist; an overload with zero parameters still counts as true.
        if (SobreCargasFuncion == null || SobreCargasFuncion.Count == 0)
            return false;
        else
            return true;
    }

    public string DameAyuda(string[] ListaParametrosescritos)
    {
        return "";
    }

    public StringBuilder ToXML(TipoFuncionLuaPTW tipo)
    {
        // Stores the type on the instance before serialising, so the "t" node and later reads
        // agree.
        Tipo = tipo;
        return ToXML();
    }
    public StringBuilder ToXML()
    {



        PTW_XML strXML = new PTW_XML();

        // Nodes are written in the order t, f, a and then Sobrecargas, and all of them are wrapped
        // in a "func" node; the type is stored as its integer value.
        strXML.CrearNodo("t", (int)Tipo, true);
        strXML.CrearNodo("f", ParsearFuncion_TOXML(funcion), true);
        strXML.CrearNodo("a", ParsearFuncion_TOXML(Ayuda), true);
        strXML.XML.Append(SobreCargasFuncionToXML());
        return strXML.CrearNodoFinal("func", strXML.XML);

    }


    public StringBuilder SobreCargasFuncionToXML()
    {
        PTW_XML XML = new PTW_XML();

        for (int i = 0; i < SobreCargasFuncion.Count; i++)
        {
            StringBuilder strXML = new StringBuilder();
            // The calls that pass false return their node text into the local builder; each
            // finished SobreCarga is then added to the helper's buffer with true, and that buffer
            // is wrapped in Sobrecargas.
            strXML.Append(XML.CrearNodo("Sintaxis", ParsearFuncion_TOXML(SobreCargasFuncion[i].Sintaxis), false));
            strXML.Append(XML.CrearNodo("Parametros", ParametrosToXML(SobreCargasFuncion[i]).ToString(), false));
            XML.CrearNodo("SobreCarga", strXML, true);
        }

        return XML.CrearNodoFinal("Sobrecargas", XML.XML);
    }
    public StringBuilder ParametrosToXML(SobreCargasFuncionLuaPTW Sobrecarga)
    {
        PTW_XML strXML = new PTW_XML();

        for (int i = 0; i < Sobrecarga.Parametros.Count; i++)
        {
            StringBuilder XML = new StringBuilder();
            // Each parameter text must hold at least two space-separated words: "string classname"
            // gives TipoVariable "string" and TipoParametro "classname". A single word throws at
            // index 1.
            XML.Append(strXML.CrearNodo("TipoVariable", (Sobrecarga.Parametros[i].Parametro).Split(' ')[0], false));
            XML.Append(strXML.CrearNodo("TipoParametro", (Sobrecarga.Parametros[i].Parametro).Split(' ')[1], false));
            XML.Append(strXML.CrearNodo("ParametroText", Sobrecarga.Parametros[i].Parametro, false));
            XML.Append(strXML.CrearNodo("ParametroAyuda", ParsearFuncion_TOXML(Sobrecarga.Parametros[i].Ayuda), false));
            strXML.CrearNodo("Parametro", XML, true);
        }

        // Returns the bare sequence of Parametro nodes; the caller wraps it in a Parametros node.
        return strXML.XML;
    }

    public void FromXML(StringBuilder xml1)
    {
        PTW_XML XML = new PTW_XML(xml1);
        // Turns trimming off so that leading and trailing spaces in the function text and help
        // survive the load.
        XML.HacerTrimAlDevolverelNodo = false;
        Tipo = (TipoFuncionLuaPTW)(XML.Nodo("t").ToINT());
        funcion = ParsearFuncion(XML.Nodo("f"));
        Ayuda = ParsearFuncion(XML.Nodo("a"));
        // Overloads are appended to the existing list, which is not cleared first.
        FromXML_SobreCargas(xml1, this);

        CargarValorDevuelto();
    }

    public void FromXML_SobreCargas(StringBuilder xml1, FuncionLUAPTW FuncionLUAPTW)
    {
        PTW_XML XML = new PTW_XML(xml1);

        // Reads the first node before the loop, then reads the next one at the end of each pass
        // until the helper reports EOF.
        StringBuilder SobreCarga = XML.NodotoStringBuilder("SobreCarga");

        while (!XML.EOF)
        {
            SobreCargasFuncionLuaPTW sobreCargasFuncionLuaPTW = new SobreCargasFuncionLuaPTW();
            sobreCargasFuncionLuaPTW.FromXML(SobreCarga, FuncionLUAPTW.funcion, FuncionLUAPTW.Tipo);
            SobreCargasFuncion.Add((sobreCargasFuncionLuaPTW));
            SobreCarga = XML.NodotoStringBuilder("SobreCarga");
        }
    }

   public void CargarValorDevuelto()
    {
        // Works from the first overload's syntax; calling DameSintaxis(null) also marks every
        // overload active. For example, "Len(string s) as number" splits into two parts, and the
        // trimmed, lower-cased "number" gives DataType.Number.
        string[] VectorSintaxis = DameSintaxis(null).Split(new string[] { " as " }, StringSplitOptions.None);
        if (VectorSintaxis.Length > 1)
        {
            switch (VectorSintaxis[1].Trim().ToLower())
            {
                case "string":
                    ValorDevuelto = DataType.String;
                    break;
                case "number":
                    ValorDevuelto = DataType.Number;
                    break;
                case "bool":
                    ValorDevuelto = DataType.Boolean;
                    break;
            }
         }
    }


   public string ParsearFuncion(string funcion)
    {
        // Reverses ParsearFuncion_TOXML: "a&lt;b@38c" becomes "a&lt;b&c" and then "a<b&c".
        funcion = funcion.Replace("@38", "&");
        funcion = funcion.Replace("&lt;", "<");
        funcion = funcion.Replace("&gt;", ">");
        return funcion;

    }
    public string ParsearFuncion_TOXML(string funcion)
    {
        // Replaces "&" first, so the "&" inside the "&lt;" and "&gt;" added next is not turned
        // into "@38" as well; "a<b&c" becomes "a&lt;b@38c".
        funcion = funcion.Replace("&", "@38");
        funcion = funcion.Replace("<", "&lt;");
        funcion = funcion.Replace(">", "&gt;");
        return funcion;
    }

    internal string DameSintaxis(string[] ListaParametrosEscritos)
    {
        if (SobreCargasFuncion == null)
            return "";

        //Activamos todas las sobrecargas
        string Sintaxis = "";
        for (int i = 0; i < SobreCargasFuncion.Count; i++)
        {
            SobreCargasFuncion[i].Activa = true;
        }

        // Each typed argument is classified from its raw text: a leading quote means String, any
        // other non-blank text means Number, and blank means Nil. The check is not trimmed, so '
        // "x"' counts as Number. For example, ["\"hola\"", "3"] gives [String, Number].
        if (ListaParametrosEscritos != null && ListaParametrosEscritos.Length > 0)
        {
            //Mientras tanto cojemos el primer devolviendo su valor
            List<DataType> ListaDataType = new List<DataType>();
            for (int i = 0; i < ListaParametrosEscritos.Length; i++)
            {
                if (ListaParametrosEscritos[i].StartsWith("\""))
                    ListaDataType.Add(DataType.String);
                else if (ListaParametrosEscritos[i].Trim() != "")
                    ListaDataType.Add(DataType.Number);
                else
                    ListaDataType.Add(DataType.Nil);
            }
            for (int i = 0; i < SobreCargasFuncion.Count; i++)
            {
                // Every overload is tested and its Activa flag is set from the match, but only the
                // first match supplies the returned syntax; if none match, the result is "".
                if (SobreCargasFuncion[i].Seleccionada(ListaDataType))
                {
                    if (Sintaxis == "")
                        Sintaxis = SobreCargasFuncion[i].Sintaxis;

                    SobreCargasFuncion[i].Activa = true;
                }
                else
                {
                    SobreCargasFuncion[i].Activa = false;
                }
            }
            return Sintaxis;
        }
        else
            if (SobreCargasFuncion != null && SobreCargasFuncion.Count > 0)
            return SobreCargasFuncion[0].Sintaxis;
        else
            return "";
    }
}
