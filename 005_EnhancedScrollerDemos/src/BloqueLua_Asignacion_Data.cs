/*
 * Holds a Lua assignment statement as a target variable Izquierda plus an expression. It carries
 * variable and object renames into both parts, counts references, and type-checks the assignment
 * in CheckError. It also round-trips through XML and emits Lua wrapped in interpreter debug hooks.
 * CheckErrorAsignacion runs the generated Lua in a fresh MoonSharp Script and keeps the global
 * variableprueba as its result.
 */
using MoonSharp.Interpreter;
using System.Text;
using UnityEngine;
using static LUAPTW_Interprete;

[System.Serializable]
public class BloqueLua_Asignacion_Data : BloqueLuaData_Final
{
    public VariableLUA Izquierda;
    public ExpresionLUA Expresion= new ExpresionLUA();


	public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        base.Refactorizar(nombreVariableAntigua, nombreVariableNueva);

        if (Izquierda != null)
            Izquierda.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
        if (Expresion != null)
            Expresion.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
    }

	public override void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        base.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);

        if (Izquierda != null)
            Izquierda.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
        if (Expresion != null)
            Expresion.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
    }

	/// <summary>
	/// Returns the sum of the counts from Izquierda and Expresion, skipping any part that is null.
	/// </summary>
	public override int VariableReferencias(VariableLUA variable)
    {
        int NumeroReferencias = 0;

        base.VariableReferencias(variable);

        if (Izquierda != null)
            NumeroReferencias+= Izquierda.VariableReferencias(variable);
        if (Expresion != null)
            NumeroReferencias+= Expresion.VariableReferencias(variable);

        return NumeroReferencias;
    }

    /// <summary>
    /// The argument is not used; the default expression is the Lua string literal "0", written
    /// while CancelChek is true.
    /// </summary>
    public BloqueLua_Asignacion_Data(BloqueLuaData BloqueLuaData)
    {
        Tipo = BloqueLuaTipo.Asignacion;
        Expresion.CancelChek = true;
        Expresion._valor = "\"0\"";
        Expresion.CancelChek = false;
    }

    /// <summary>
    /// Returns NoError whenever CheckSintaxenRenderCode is off. A null target gives
    /// VariableNoDefinida, and an expression error gives SyntaxError. Equal types, a Void
    /// expression or a target typed (DataType)13 give NoError. A Number target accepts a String
    /// expression only if IsNumber passes, and every other mismatch is CastError: a Number target
    /// with a Boolean expression gives CastError.
    /// </summary>
    public override TipoErroresBloqueAsignacion CheckError()
    {
        if (!LUAPTW_Interprete.CheckSintaxenRenderCode)
        {
            TipoError = TipoErroresBloqueAsignacion.NoError;
            return TipoError;
        }
        if (Izquierda == null)
        {
            TipoError = TipoErroresBloqueAsignacion.VariableNoDefinida;
        }
        else
        {
            Expresion.Check();

            if (Expresion.Error)
            {
                TipoError = TipoErroresBloqueAsignacion.SyntaxError;
            }
            else
            {
                    
                if (Izquierda.Tipo != Expresion.Type && Expresion.Type != DataType.Void)
                {
                    if (Izquierda.Tipo != (DataType)13)
                    {
                        if (Izquierda.Tipo == DataType.Number)
                        {
                            if (Expresion.Type == DataType.Number)
                            {
                                TipoError = TipoErroresBloqueAsignacion.NoError;
                            }
                            else
                            {
                                if (Expresion.Type == DataType.String)
                                {
                                    if (StringExtensions.IsNumber(Expresion.valor))
                                        TipoError = TipoErroresBloqueAsignacion.NoError;
                                    else
                                        TipoError = TipoErroresBloqueAsignacion.CastError;
                                }
                                else
                                {
                                    TipoError = TipoErroresBloqueAsignacion.CastError;
                                }
                            }
                        }
                        else
                        {
                            TipoError = TipoErroresBloqueAsignacion.CastError;
                        }

                    }
                    else
                    {
                        TipoError = TipoErroresBloqueAsignacion.NoError;
                    }
                }
                else
                {
                    TipoError = TipoErroresBloqueAsignacion.NoError;
                }
            }
        }
        return TipoError; ;
    }

    /// <summary>
    /// Matches only this statement's own ID; it has no nested blocks to search.
    /// </summary>
    public BloqueLuaData_Final DameBloquefinalByIDSentencia(long IDsentencia)
    {
        if (SenteciaID == IDsentencia)
            return this;
        return null;
    }

    /// <summary>
    /// Returns false for input "0" or empty, without changing anything. Otherwise the target reuses
    /// the interpreter's existing variable when DameVariable finds one, while AddVariable always
    /// receives the parsed VLua.
    /// </summary>
    internal override bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
    {
        if (xml1.ToString() == "0" || xml1.ToString() == "")
            return false;
        PTW_XML NodoXML = new PTW_XML(xml1);

        base.FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);

        VariableLUA VLua = VariableLUA.FromXML(NodoXML.NodotoStringBuilder("Vlua", "","0", true, false, false), ClaseBasixPadre,false);

        Izquierda = LUAPTW_Interprete.DameVariable(VLua);
        if (Izquierda == null)
            Izquierda = VLua;

        LUAPTW_Interprete.AddVariable(VLua);

        Expresion.FromXML(NodoXML.NodotoStringBuilder("ELua", "","0", true, false, false), ClaseBasixPadre);
        return true;
    }

    /// <summary>
    /// A null target is replaced on this object by a new VariableLUA named "Nueva Variable" before
    /// it is written, and the whole result is wrapped in a BoLA node.
    /// </summary>
    internal override StringBuilder ToXML()
    {

        PTW_XML XML = new PTW_XML();

        XML.XML.Append(base.ToXML());
        if (Izquierda == null)
        {
            Izquierda = new VariableLUA();
            Izquierda.Nombre = "Nueva Variable";
        }
        XML.XML.Append(Izquierda.ToXML_Referencia());
        XML.XML.Append(Expresion.ToXML());

        return XML.CrearNodoFinal("BoLA",XML.XML);
    }

    /// <summary>
    /// Builds one line of target, "=", expression and a newline, with missing parts empty; a target
    /// rendering as x and an expression as 5 give x=5. The output is a debug line, a pause hook,
    /// the statement, and the debug line again.
    /// </summary>
    public override StringBuilder ToLua(int indentacion)
    {
        base.ToLua(indentacion);

        StringBuilder sb = indenString.Append((Izquierda == null) ? new StringBuilder("") : Izquierda.ToLua()).Append("=").Append((Expresion == null) ? new StringBuilder("") : Expresion.ToLua()).Append(System.Environment.NewLine);

        StringBuilder sb2 = new StringBuilder();
        sb2.Append(LUAPTW_Interprete.AddDebugLine(sb, SenteciaID));

        sb2.Append(LUAPTW_Interprete.AddDebugLinePause(SenteciaID));

        sb2.Append(sb);



        sb2.Append(LUAPTW_Interprete.AddDebugLine(sb, SenteciaID));

        return sb2;
    }



    /// <summary>
    /// Maps ResultadoCheckError.Error after SintaxisCorrecta to SyntaxError or NoError; with
    /// CancelChek set, the last stored Error is used.
    /// </summary>
    internal TipoErroresBloqueAsignacion CheckErrorAsignacion()
    {
        SintaxisCorrecta();

        if (ResultadoCheckError.Error)
            TipoError = TipoErroresBloqueAsignacion.SyntaxError;
        else
            TipoError = TipoErroresBloqueAsignacion.NoError;

        return TipoError;
    }

    /// <summary>
    /// Each call builds a new Script, loads the interpreter setup and the active object's
    /// variables, and runs this statement's Lua. On failure it stores the message; on success it
    /// clears the error and copies variableprueba's value and type.
    /// </summary>
    private bool SintaxisCorrecta()
    {

        if (ResultadoCheckError.CancelChek)
        {
            return true;
        }

        Script script = new Script();


        string codigo = "";

        codigo += ToLua(0);
        LUAPTW_Interprete.InitScriptSintaxisCorrecta(script);

        LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo, script);

        string mensajeError;
        ErrorLUA ErrorMilestone;
        if (!LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script, codigo, out mensajeError, out ErrorMilestone))
        {
            ResultadoCheckError.SintaxisError = mensajeError;
            ResultadoCheckError.Error = true;
            ResultadoCheckError.ResultadoString = "Syntax Error";
            return false;
        }

        ResultadoCheckError.SintaxisError = "";
        ResultadoCheckError.Error = false;

        ResultadoCheckError.Resultado = script.Globals.Get("variableprueba");
        ResultadoCheckError.ResultadoString = ResultadoCheckError.Resultado.String;
        ResultadoCheckError.ResultadoNumero = ResultadoCheckError.Resultado.Number;
        ResultadoCheckError.ResultadoBool = ResultadoCheckError.Resultado.Boolean;
        ResultadoCheckError.Type = ResultadoCheckError.Resultado.Type;
        return true;

    }

}
