/*
 * Evaluates one arithmetic expression through a small Lua script. CrearCodigoAritmetica strips
 * markers, extracts an optional number format, replaces variable references with their code names
 * and wraps the expression in a coroutine-style function. CrearScript loads that code into a
 * VM_PTWlite. Ejecutar pushes the current variable values into the script globals, runs it and
 * reads the global aritmetica into Resultado, formatted when a format was given.
 */
using System;
using System.Text;
using UnityEngine;
using System.Linq;
[Serializable]
public class VM_ExpresionAritmetica
{
 
    public ReferenciasVariablesObjetos VariablesReferenciadas = new ReferenciasVariablesObjetos();
    public VM_PTWlite Script;
    public string Expresion = "";
    public string ExpresionEnCodigo = "";
    public string FormatoString = "";
    public string Resultado = "";
    public bool Error = false;

    public void CrearScript()
    {
        // Disposes any previous script before building the new one, so each call starts from fresh
        // globals.
        if (Script == null)
        {
        Script = new VM_PTWlite();
        }        
        else
        {
            Script.Dispose();
            Script = null;
            Script = new VM_PTWlite();
        }
        Script.Init(CrearCodigoAritmetica(Expresion));
        // Reads the global straight after Init, before any run; it is still nil until a run.
        var valorInicial = Script.script.Globals["aritmetica"];
        Resultado = valorInicial != null ? valorInicial.ToString() : "";


    }
    public bool Ejecutar()
    {
        try
        {
            if (Script == null)
            { CrearScript(); }
            // Values are pushed before every run, so the expression always reads each variable's
            // current numeric value.
            for (int i = 0; i < VariablesReferenciadas.Count; i++)
            {
                Script.script.Globals[VariablesReferenciadas.Item(i).NombreVariableenCodigo] = VariablesReferenciadas.Item(i).Variable.Valor_NumeroEnEjecucion;
            }
            Script.Ejecutar();
            var myobj = Script.script.Globals["aritmetica"];
            if((myobj!=null) && (Script.ErrorString==""))
            { 
                try
                {
                    Resultado = ResultadoToString(myobj.ToString());
                }
                catch (Exception)
                {

                    Resultado = "Err!!: Expresion Format";
                }
                Error = false;
                return true;
            }
            // A run with no value or an error message counts as a failure and sets Error.
            Resultado = "ERR!: ";
            Error = true;
            return false;

        }
        catch (Exception ex)
        {
            Resultado = "ERR!: '" + ex.Message + "'";
            Error = true;
            return false;
        }
    }

    /// <summary>
    /// Infinity returns fixed text. Other values use the current display culture, so separators
    /// vary: 1234.5 with format N1 reads as 1,234.5 or 1.234,5.
    /// </summary>
    internal static string ToDisplay(double n, string format)
    {
        if (Double.IsInfinity(n))
        {
            return "Inifinito";
        }
        System.Globalization.CultureInfo miCultureSpan = new System.Globalization.CultureInfo(Ologin.IdiomaActual_CurrentCultureCodeDisplay);

        return n.ToString(format, miCultureSpan);
    }

    /// <summary>
    /// An empty format returns the raw text. Otherwise colons are stripped, so :N2 becomes N2 and
    /// 3.14159 shows as 3.14 in the display culture. Text that is not a number gives the error
    /// string.
    /// </summary>
    public string ResultadoToString(string resultado)
    {
        if (FormatoString=="")
        {
            return resultado;
        }
        try
        {
            return ToDisplay(resultado.ToDouble(),(FormatoString.Replace(":","")));
        }
        catch (Exception)
        {
            return "Err!!: Expresion Format";
        }

    }

    public string CambiarVariablesPorNombreVariableEnCodigo(string Expresion)
    {
        // Every reference found between the variable-reference tokens is replaced in the text by
        // its code name. A reference with no match is replaced by an empty string.
        var LVariables = LUAPTW_Interprete.DameElementosEntreToken(LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Variables, Expresion);
        ExpresionEnCodigo = Expresion;
        for (int i = 0; i < LVariables.Count; i++)
        {
            ExpresionEnCodigo = ExpresionEnCodigo.Replace(LVariables[i], this.NombreVariableenCodigo(LVariables[i]));
        }
        return ExpresionEnCodigo;
    }


    public string NombreVariableenCodigo(string variable)
    {
        // After @ is removed, expects exactly object.variable. For example, @Player.vida gives
        // object Player and variable vida, while any other number of dots yields an empty string.
        variable = variable.Replace("@", "");
        var Sentencia = variable.Split('.');
        if (Sentencia.Length != 2)
        {
            return "";
        }
        string objeto = Sentencia[0];
        string var = Sentencia[1];
        return VariablesReferenciadas.DameNombreVariableEnCodigo(objeto, var);

    }

    public string CrearCodigoAritmetica(string Expresion)
    {
        StringBuilder Script = new StringBuilder();
        this.Expresion = Expresion;
        Expresion = Expresion.Replace(LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Aritmetica, "");
        // Only the first format token is kept, but every format token is removed from the
        // expression.
        var Formatos = LUAPTW_Interprete.DameElementosEntreToken(LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Formato, Expresion);
        if (Formatos.Count>0)
        {
            FormatoString = Formatos[0];
            for (int i = 0; i < Formatos.Count; i++)
            {
                Expresion = Expresion.Replace(Formatos[i],"");
            }
        }
        else
        {
            FormatoString = "";
        }

        ExpresionEnCodigo = CambiarVariablesPorNombreVariableEnCodigo(Expresion);
        // The generated function loops forever. Each resume assigns aritmetica, passes it to
        // this.FinEjecucion and yields, so one resume computes one result.
        Script.Append("return function()").Append(Environment.NewLine);
        Script.Append("while true do").Append(Environment.NewLine);
        Script.Append("aritmetica=").Append(ExpresionEnCodigo).Append(Environment.NewLine);
        Script.Append("this.FinEjecucion(aritmetica);").Append(Environment.NewLine);
        Script.Append("coroutine.yield();").Append(Environment.NewLine);
        Script.Append("end").Append(Environment.NewLine);
        Script.Append("end").Append(Environment.NewLine);

        return Script.ToString();
    }


    internal void Dispose()
    {
        if (Script!=null)
        {
            Script.Dispose(false);
        }
    }
}
