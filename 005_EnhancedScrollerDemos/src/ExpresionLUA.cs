/*
 * Holds one Lua expression as typed text in _valor and in an id form in ValorID, and checks it
 * with MoonSharp. Assigning valor parses the text through the interpreter; SintaxisCorrecta then
 * runs "variableprueba = <expr>;" in a new Script set up with the interpreter's check environment
 * and the active object's variables, and stores the result's type and values. FromXML accepts
 * either form, ToXML saves only the id form and ToLua emits the text.
 */
using UnityEngine;
using TMPro;
using MoonSharp.Interpreter;
using System.Text;
using System;

[System.Serializable]
public class ExpresionLUA
{
    public DataType Type;
    public string valor
    {
        get
        {
            return _valor;
        }
        set
        {

            string _Result = LUAPTW_Interprete.ParsearExpresion(value);

            // Valid text replaces _valor and ValorID only when the parsed text differs, so
            // re-checking unchanged text skips the id conversion.
            if (SintaxisCorrecta(_Result))
            {
                SintaxisOK = true;
                if (_valor != _Result)
                {
                    _valor = _Result;
                    ValorID = LUAPTW_Interprete.TextExpresionToIDExpresion(_valor, ClaseBasixPadre, null);
                }

            }
            else
            {
                SintaxisOK = false;
                // Invalid text is kept as typed and ValorID follows it.
                _valor = value;
                ValorID = LUAPTW_Interprete.TextExpresionToIDExpresion(_valor, ClaseBasixPadre, null);
            }

        }
    }



    public bool SintaxisOK = true;
    public string SintaxisError = "";
    public string ValorID = "";
    public string _valor = "";

    DynValue Resultado;

    public string ResultadoString;
    public double ResultadoNumero;
    public bool ResultadoBool;


    internal bool Error;
    /// <summary>
    /// CancelChek makes SintaxisCorrecta accept any text without running it or touching the result
    /// fields.
    /// </summary>
    internal bool CancelChek;

    public ClaseBasix ClaseBasixPadre;

    internal void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        // Rewrites the text only; ValorID and the check results stay as they are until valor is
        // set or Check runs.
        _valor = LUAPTW_Interprete.Refactorizar(_valor, nombreVariableAntigua, nombreVariableNueva);
    }

    internal void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
    }

    internal int VariableReferencias(VariableLUA variable)
    {
        return LUAPTW_Interprete.VariableReferenciasExpresion(_valor, variable.Nombre);
    }

    public void Check()
    {
        // Re-running the setter on the current text refreshes the check results.
        valor = _valor;
    }

    bool SintaxisCorrecta(string value)
    {
        if (CancelChek)
        {
            return true;
        }

        // Empty text resets the results and counts as invalid, so the setter keeps "" with
        // SintaxisOK false and no error message.
        if (value == "")
        {
            SintaxisError = "";
            Error = false;
            ResultadoString = "";
            ResultadoNumero = 0f;
            ResultadoBool = false;
            Type = DataType.Void;
            return false;
        }

        string s_code = "";
        // Example: "2+3" becomes "variableprueba  = 2+3;", and reading the global back gives Type
        // Number and ResultadoNumero 5.
        s_code = s_code + @"variableprueba  = " + value + @";";

        Script script_SintaxisCorrecta = new Script();
        LUAPTW_Interprete.InitScriptSintaxisCorrecta(script_SintaxisCorrecta);
        LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo, script_SintaxisCorrecta);

        string stringofresult = "";
        ErrorLUA error;
        bool fueran = LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script_SintaxisCorrecta, s_code, out stringofresult, out error);
        if (!fueran)
        {
            SintaxisError = stringofresult;
            Error = true;
            ResultadoString = "Syntax Error";
            return false;
        }
        else
        {
            SintaxisError = "";
            Error = false;
            Resultado = script_SintaxisCorrecta.Globals.Get("variableprueba");

            ResultadoString = Resultado.String;
            ResultadoNumero = Resultado.Number;
            ResultadoBool = Resultado.Boolean;

            Type = Resultado.Type;

            return true;
        }
    }

    internal void FromXML(StringBuilder xml1, ClaseBasix _ClaseBasixPadre)
    {
        this.ClaseBasixPadre = _ClaseBasixPadre;

        PTW_XML Xml1 = new PTW_XML(xml1);
        Type = (DataType)helperPTW.ToINT(Xml1.Nodo("T"));
        string v = Xml1.Nodo("V--T", "", " ");
        // A value starting with "@" is the id form and is turned back into text before it is
        // validated.
        if (v.Substring(0, 1) != "@")
        {
            valor = v;
        }
        else
        {
            ValorID = v;
            valor = LUAPTW_Interprete.IDExpresionToTextExpresion(ValorID, _ClaseBasixPadre);
        }
    }

    internal StringBuilder ToLua()
    {
        return new StringBuilder(valor);
    }

    internal StringBuilder ToXML()
    {
        PTW_XML Xml1 = new PTW_XML();
        Xml1.CrearNodo("T", ((int)Type)); ;
        // Only ValorID is saved; FromXML rebuilds the text from it.
        Xml1.CrearNodo("V--T", ValorID);
        return Xml1.CrearNodoFinal("ELua", Xml1.XML);
    }

}
