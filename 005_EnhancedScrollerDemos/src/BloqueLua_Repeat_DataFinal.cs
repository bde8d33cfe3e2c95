/*
 * Holds the data of a Lua repeat…until block: a condition string, its ID form, and the list of
 * body blocks. The Condicion setter normalises the text through the interpreter and keeps
 * CondicionID in step. ToXML saves the ID form, while FromXML accepts either the ID or plain text.
 * ToLua emits the loop with the body indented two more and adds debug hooks tied to SenteciaID.
 * CheckError validates the block by running the generated Lua in a new MoonSharp Script and maps
 * the interpreter's error kind onto TipoErroresBloqueAsignacion.
 */
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using System.Linq;
using System.Text;
using UnityEngine.UI;
using UnityEngine;
using MoonSharp.Interpreter;

[Serializable]
public class BloqueLua_Repeat_DataFinal : BloqueLuaData_Final
{

    public BloqueLua_Repeat_DataFinal BloqueAsignacion;

    /// <summary>
    /// Defaults to an always-true condition, so the loop of a new block runs its body once.
    /// </summary>
    private string _Condicion = "1 == 1";

    public string Condicion
    {

        get
        {
            return _Condicion;
        }

        set
        {
            // Re-parses only when the text changes or no ID exists yet; setting the same text
            // again while CondicionID is filled does nothing. The ID is built from the parsed
            // text, not from the raw value.
            if (_Condicion != value || CondicionID == "")
            {
                _Condicion = LUAPTW_Interprete.ParsearExpresion(value);
                CondicionID = LUAPTW_Interprete.TextExpresionToIDExpresion(_Condicion, ClaseBasixPadre, null);
            }
        }
    }

    /// <summary>
    /// Empty until the setter or FromXML fills it; ToXML writes this value, not the text.
    /// </summary>
    public string CondicionID = "";

    /// <summary>
    /// Body blocks in loop order.
    /// </summary>
    public List<BloqueLuaData> BloqueRepeat = new List<BloqueLuaData>();

    public BloqueLua_Repeat_DataFinal()
    {
        Tipo = BloqueLuaTipo.Repeat;
    }

    public override void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        base.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
        Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
    }

    public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        base.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
        // Rewrites the stored text directly, bypassing the setter, so CondicionID is not
        // recomputed here; each body block is then renamed as well.
        _Condicion = LUAPTW_Interprete.Refactorizar(_Condicion, nombreVariableAntigua, nombreVariableNueva);

        for (int i = 0; i < BloqueRepeat.Count; i++)
        {
            BloqueRepeat[i].Refactorizar(nombreVariableAntigua, nombreVariableNueva);
        }
    }

    public override int VariableReferencias(VariableLUA variable)
    {
        int count = 0;

        base.VariableReferencias(variable);

        // Adds the occurrences in the condition to each body block's own count, recursively.
        count +=  LUAPTW_Interprete.VariableReferenciasExpresion(_Condicion, variable.Nombre);
        for (int i = 0; i < BloqueRepeat.Count; i++)
        {
            count += BloqueRepeat[i].VariableReferencias(variable);
        }

        return count;
    }

    public override TipoErroresBloqueAsignacion CheckError()
    {
        // When CheckSintaxenRenderCode is false, reports NoError without checking anything.
        if (LUAPTW_Interprete.CheckSintaxenRenderCode == false)
        {
            TipoError = TipoErroresBloqueAsignacion.NoError;
            return TipoError;
        }

        // An empty condition counts as VariableNoDefinida; otherwise SintaxisCorrecta sets
        // TipoError.
        if ( Condicion == "" )
        {
            TipoError = TipoErroresBloqueAsignacion.VariableNoDefinida;
        }
        else
        {
            bool val = SintaxisCorrecta(Condicion,out TipoError);
        }

        return TipoError;
    }
    
    bool SintaxisCorrecta(string value, out TipoErroresBloqueAsignacion TipoError)
    {
        // When CancelChek is set, returns true with NoError straight away.
        if (ResultadoCheckError.CancelChek)
        {
            TipoError = TipoErroresBloqueAsignacion.NoError;
            return true;
        }

        // An empty value resets ResultadoCheckError and reports NoError, but the method returns
        // false.
        if (value == "")
        {
           ResultadoCheckError.SintaxisError = "";
           ResultadoCheckError.Error = false;
           ResultadoCheckError.ResultadoString = "";
           ResultadoCheckError.ResultadoNumero = 0;
           ResultadoCheckError.ResultadoBool = false;
           ResultadoCheckError.Type = DataType.Void;
           
           TipoError = TipoErroresBloqueAsignacion.NoError;
        
            return false;
        }

        string codigo = "";

        // Checks the whole generated block at indent 0, body included, not only the condition.
        codigo += ToLua(0);
        
        // A new Script for each check, seeded with the interpreter setup and the active object's
        // variables.
        Script script = new Script();

        LUAPTW_Interprete.InitScriptSintaxisCorrecta(script);
        LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo, script);

        string SintaxError;

        ErrorLUA error;

        if (LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script, codigo, out SintaxError, out error) == false)
        {
           ResultadoCheckError.SintaxisError = SintaxError;
           ResultadoCheckError.Error = true;
           ResultadoCheckError.ResultadoString = "Syntax Error";
           

            // DynamixSyntaxError is reported as VariableNoDefinida, and any unlisted kind falls
            // back to SyntaxError.
            switch (error)
            {
                case ErrorLUA.NoError: TipoError = TipoErroresBloqueAsignacion.NoError; break;
                case ErrorLUA.ExecuteError: TipoError = TipoErroresBloqueAsignacion.ExecuteError; break;
                case ErrorLUA.SyntaxError: TipoError = TipoErroresBloqueAsignacion.SyntaxError; break;
                case ErrorLUA.DynamixSyntaxError: TipoError = TipoErroresBloqueAsignacion.VariableNoDefinida; break;
                case ErrorLUA.GuruMeditacion: TipoError = TipoErroresBloqueAsignacion.GuruMeditacion; break;
                case ErrorLUA.VariableNoDefinida: TipoError = TipoErroresBloqueAsignacion.VariableNoDefinida; break;
                default: TipoError = TipoErroresBloqueAsignacion.SyntaxError; break;
            }

            return false;
        }

        ResultadoCheckError.SintaxisError = "";
        ResultadoCheckError.Error = false;
        
        // On success, reads the script global variableprueba into the result fields.
        ResultadoCheckError.Resultado = script.Globals.Get("variableprueba");
        ResultadoCheckError.ResultadoString = ResultadoCheckError.Resultado.String;
        ResultadoCheckError.ResultadoNumero = ResultadoCheckError.Resultado.Number;
        ResultadoCheckError.ResultadoBool = ResultadoCheckError.Resultado.Boolean;
        ResultadoCheckError.Type = ResultadoCheckError.Resultado.Type;
        
        TipoError = TipoErroresBloqueAsignacion.NoError;

        return true;
    }

    internal override bool FromXML(StringBuilder xml1,bool CrearSentenciaID,ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
    {
        // Set before the empty check, so it is kept even when the input is "0" or empty and the
        // method returns false.
        this.ClaseBasixPadre = ClaseBasixPadre;

        if ( xml1.ToString() == "0" || xml1.ToString() == "" )
        {
            return false;            
        }

        base.FromXML(xml1, CrearSentenciaID,ClaseBasixPadre, BasixObjectActivo);
        
        PTW_XML xml = new PTW_XML(xml1);
        
        var BloqueTrue = xml.Nodo("Con--T", "", " ", true, false, false);

        // A leading "@" marks the ID form, which is turned back into text. Otherwise the text goes
        // through the setter, which builds the ID.
        if (BloqueTrue.Substring(0, 1) != "@")
        {
            Condicion = BloqueTrue;
        }
        else
        {
            CondicionID = BloqueTrue;
            Condicion = LUAPTW_Interprete.IDExpresionToTextExpresion(CondicionID, ClaseBasixPadre);
        }
        
        // Body read from the BUntil node, using "0" as the default, which the child readers treat
        // as no block.
        BloqueRepeat = LUAPTW_Interprete.XMLtoLista(xml.NodotoStringBuilder("BUntil", "", "0", true, false, false),CrearSentenciaID, ClaseBasixPadre);

        return true;
    }

    public StringBuilder ListaToXML(List<BloqueLuaData> Lista)
    {
        PTW_XML xml = new PTW_XML();

        // Concatenates each block's XML in list order.
        for (int i = 0; i < Lista.Count; i++)
        {
            xml.XML.Append(Lista[i].ToXML());
        }

        return xml.XML;
    }

    internal override StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();

        // Base XML, condition ID and body are wrapped together in a BoLA node.
        xml.XML.Append(base.ToXML());

        xml.CrearNodo("Con--T", CondicionID, true);
        xml.CrearNodo("BUntil", ListaToXML(BloqueRepeat), true);

        return xml.CrearNodoFinal("BoLA", xml.XML);
    }
    
    // Devuelve una representación en cadena de texto del bloque para el lenguaje LUA en un indenString.
    public override StringBuilder ToLua(int indentacion)
    {
        base.ToLua(indentacion);

        StringBuilder BloqueString = new StringBuilder();

        // indenString is read after base.ToLua. The body is rendered at indentacion + 2, so at
        // indent 0 the children sit at 2.
        BloqueString.Append(indenString).Append("repeat ").Append(Environment.NewLine);

        for (int i = 0; i < BloqueRepeat.Count; i++)
        {
            StringBuilder BloqueTrueIf = BloqueRepeat[i].BloqueAsignacion.ToLua(indentacion + 2);

            BloqueString.Append(BloqueTrueIf);
        }        

        StringBuilder TrueFalse = new StringBuilder();

        TrueFalse.Append(indenString).Append("until ");

        TrueFalse.Append(Condicion + (Environment.NewLine));

        // The debug line and pause for SenteciaID are appended before the until line itself, so
        // they come just before the loop test.
        BloqueString.Append(LUAPTW_Interprete.AddDebugLine(TrueFalse, SenteciaID));
        BloqueString.Append(LUAPTW_Interprete.AddDebugLinePause(SenteciaID));
        BloqueString.Append(TrueFalse);

        return BloqueString;
    }
    

}
