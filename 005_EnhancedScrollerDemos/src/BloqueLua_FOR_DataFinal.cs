/*
 * Holds a for-loop block's data: the loop variable, the start, end and step expressions as text,
 * and the list of child blocks in the loop body. It writes itself to and reads itself from the
 * project's XML format, where expressions are stored in an ID form and turned back into text on
 * load. It emits Lua with debug hooks around the loop, and checks its syntax by running that Lua
 * in a fresh MoonSharp script. Renames and reference counts are applied to its four expressions
 * and then to every body block.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
[System.Serializable]
public class BloqueLua_FOR_DataFinal : BloqueLuaData_Final
{
    public BloqueLua_FOR_DataFinal BloqueAsignacion;
    public string VariableIndice = "i";
    public string Inicio = "0";

    /// <summary>
    /// Holds the raw value when the XML stored the start expression in its "@" ID form; Inicio then
    /// holds the text converted from it. FinalID and StepID work the same way.
    /// </summary>
    public string InicioID = "";
    public string Final = "1";

    public string FinalID = "";

    public string Step = "1";

    public string StepID = "";


    /// <summary>
    /// Body blocks in order; ToLua emits each of them two indentation levels deeper than the loop.
    /// </summary>
    public List<BloqueLuaData> BloqueFOR = new List<BloqueLuaData>();


    public BloqueLua_FOR_DataFinal()
    {
        Tipo = BloqueLuaTipo.For;
    }
     /// <summary>
     /// When syntax checking is off, it reports NoError without running anything. Otherwise the
     /// result comes from ResultadoCheckError, not from SintaxisCorrecta's return value.
     /// </summary>
     public override TipoErroresBloqueAsignacion CheckError()
    {
        if (!LUAPTW_Interprete.CheckSintaxenRenderCode)
        { TipoError = TipoErroresBloqueAsignacion.NoError; return TipoError; }

        SintaxisCorrecta();
        if (ResultadoCheckError.Error)
        {
            TipoError = TipoErroresBloqueAsignacion.SyntaxError;
           
        }
        else
        {

            TipoError = TipoErroresBloqueAsignacion.NoError;
        }

        return TipoError;

    }


     /// <summary>
     /// Builds a new MoonSharp Script, prepares it, loads the active object's variables into it,
     /// and runs the generated Lua. On failure it stores the error text; on success it reads the
     /// global "variableprueba" into the result fields.
     /// </summary>
     private bool SintaxisCorrecta()
    {


        // A cancelled check leaves ResultadoCheckError exactly as the previous check left it, so
        // CheckError reports that older Error value.
        if(ResultadoCheckError.CancelChek) { return true; }
        MoonSharp.Interpreter.Script script = new MoonSharp.Interpreter.Script();
        string asignacion = ToLua(0) +"";
        LUAPTW_Interprete.InitScriptSintaxisCorrecta(script);
        LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo, script);
        string error;
        ErrorLUA errorData;
        if (!LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script, asignacion, out error, out errorData))
        {
            ResultadoCheckError.SintaxisError = error;
            ResultadoCheckError.Error = true;
            ResultadoCheckError.ResultadoString = "Syntax Error";

            return false;

        }
        else
        {

            ResultadoCheckError.SintaxisError = "";
            ResultadoCheckError.Error = false;
            ResultadoCheckError.Resultado = script.Globals.Get("variableprueba");

            ResultadoCheckError.ResultadoString = ResultadoCheckError.Resultado.String;
            ResultadoCheckError.ResultadoNumero =  (ResultadoCheckError.Resultado.Number);
            ResultadoCheckError.ResultadoBool = ResultadoCheckError.Resultado.Boolean;
            ResultadoCheckError.Type = ResultadoCheckError.Resultado.Type;


            return true;


        }



    }

     /// <summary>
     /// On "0" or empty input, only ClaseBasixPadre is set and false is returned. Otherwise base
     /// fields are read, then the "Con" node fills the loop header and the "BFor" node rebuilds the
     /// body list.
     /// </summary>
     internal override bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre,BasixObject BasixObjectActivo)
    {
        this.ClaseBasixPadre = ClaseBasixPadre;
        if (xml1.ToString() == "0" || xml1.ToString() == "")
        {
            return false;
        }
        base.FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);

        PTW_XML xml = new PTW_XML(xml1);
        FromXML_Condicion(xml.NodotoStringBuilder("Con"), ClaseBasixPadre);
        BloqueFOR = LUAPTW_Interprete.XMLtoLista(xml.NodotoStringBuilder("BFor"), CrearSentenciaID, ClaseBasixPadre);
        return true;
    }
    /// <summary>
    /// Each value starting with "@" is treated as an ID expression: it is kept in the matching ID
    /// field and converted to text. Substring(0, 1) needs at least one character in each value.
    /// </summary>
    public void FromXML_Condicion(StringBuilder xml1, ClaseBasix ClaseBasixPadre)
    {
        this.ClaseBasixPadre = ClaseBasixPadre;
        PTW_XML xml = new PTW_XML(xml1);
        VariableIndice = xml.Nodo("Vi--T");
        string inicio = xml.Nodo("i", "", " ", true);
        if (inicio.Substring(0, 1) != "@") { Inicio = inicio; }
        else { InicioID = inicio; Inicio = LUAPTW_Interprete.IDExpresionToTextExpresion(InicioID, ClaseBasixPadre); }
        inicio = xml.Nodo("f", "", "", true);
        if (inicio.Substring(0, 1) != "@") { Final = inicio; }
        else { FinalID = inicio; Final = LUAPTW_Interprete.IDExpresionToTextExpresion(FinalID, ClaseBasixPadre); }
        inicio = xml.Nodo("s", "", " ", true);
        if (inicio.Substring(0, 1) != "@") { Step = inicio; }
        else { StepID = inicio; Step = LUAPTW_Interprete.IDExpresionToTextExpresion(StepID, ClaseBasixPadre); }

    }

    /// <summary>
    /// Reverse of FromXML_Condicion: the loop variable is stored as is, and the three expressions
    /// are converted to their ID form.
    /// </summary>
    public StringBuilder ToXML_Condicion()
    {
        PTW_XML xml = new PTW_XML();
        xml.CrearNodo("Vi--T", VariableIndice);
        xml.CrearNodo("i", LUAPTW_Interprete.TextExpresionToIDExpresion(Inicio, ClaseBasixPadre, null));
        xml.CrearNodo("f", LUAPTW_Interprete.TextExpresionToIDExpresion(Final, ClaseBasixPadre, null));
        xml.CrearNodo("s", LUAPTW_Interprete.TextExpresionToIDExpresion(Step, ClaseBasixPadre, null));
        return xml.XML;

    }


    /// <summary>
    /// Concatenates each child's XML in list order, with no wrapping node of its own.
    /// </summary>
    public StringBuilder ListaToXML(List<BloqueLuaData> Lista)
    {
        PTW_XML xml = new PTW_XML();

        for (int i = 0; i < Lista.Count; i++)
        {
            xml.XML.Append(Lista[i].ToXML());
        }

        return xml.XML;
    }
    /// <summary>
    /// Base fields, then the header under "Con" and the body under "BFor", all wrapped in a "BoLA"
    /// node.
    /// </summary>
    internal override StringBuilder ToXML()
    {
        PTW_XML xml = new PTW_XML();
        xml.XML.Append(base.ToXML());
        xml.CrearNodo("Con", ToXML_Condicion());
        xml.CrearNodo("BFor", ListaToXML(BloqueFOR));

        return xml.CrearNodoFinal("BoLA", xml.XML);
    }

    /// <summary>
    /// With i, 0, 1 and 1 the header reads "for i=0,1,1 do". The output order is: a plain "i=0"
    /// assignment, a debug line and a pause, the header, an in-loop debug line and pause, the body,
    /// and "end --end for i".
    /// </summary>
    public override StringBuilder ToLua(int indentacion)
    {  //EXP: for i=1,N do ---bloqueif

        StringBuilder sb = new StringBuilder();
        // The base result is discarded; the call is kept only for its effects on this object.
        base.ToLua(indentacion);
        StringBuilder aux = new StringBuilder();
        aux.Append(indenString).Append("for ").Append(VariableIndice).Append("=").Append(Inicio).Append(",").Append(Final).Append(",").Append(Step).Append(" do ").Append(System.Environment.NewLine);

        // Lua for-loop variables are local to the loop, so this plain assignment also gives the
        // variable a value outside it.
        sb.Append(VariableIndice).Append("=").Append(Inicio).Append(System.Environment.NewLine); ;
        sb.Append(LUAPTW_Interprete.AddDebugLineFor(aux, this.SenteciaID, VariableIndice, VariableIndice, false, Inicio));
        sb.Append(LUAPTW_Interprete.AddDebugLinePause(this.SenteciaID));
        sb.Append(aux);
        sb.Append(LUAPTW_Interprete.AddDebugLineFor(aux, this.SenteciaID, VariableIndice, VariableIndice, true, Inicio));
        sb.Append(LUAPTW_Interprete.AddDebugLinePauseFor(this.SenteciaID, VariableIndice, Inicio));


        for (int i = 0; i < BloqueFOR.Count; i++)
        {
            StringBuilder auxBloque = BloqueFOR[i].BloqueAsignacion.ToLua(indentacion + 2);
            sb.Append(auxBloque);

        }


        sb.Append(indenString).Append("end").Append(" --end for ").Append(VariableIndice).Append(System.Environment.NewLine);

        return (sb);

    }

     /// <summary>
     /// Each expression is trimmed and given exactly one trailing space before the rename helper
     /// runs. The stored fields keep whatever the helper returns, and then every body block is
     /// renamed too.
     /// </summary>
     public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        base.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
        VariableIndice = VariableIndice.Trim();
        VariableIndice = VariableIndice + " ";
        VariableIndice = LUAPTW_Interprete.Refactorizar(VariableIndice, nombreVariableAntigua, nombreVariableNueva);
        Inicio = Inicio.Trim();
        Inicio = Inicio + " ";
        Inicio = LUAPTW_Interprete.Refactorizar(Inicio, nombreVariableAntigua, nombreVariableNueva);
        Final = Final.Trim();
        Final = Final + " ";
        Final = LUAPTW_Interprete.Refactorizar(Final, nombreVariableAntigua, nombreVariableNueva);
        Step = Step.Trim();
        Step = Step + " ";
        Step = LUAPTW_Interprete.Refactorizar(Step, nombreVariableAntigua, nombreVariableNueva);
        for (int i = 0; i < BloqueFOR.Count; i++)
        {
            BloqueFOR[i].Refactorizar(nombreVariableAntigua, nombreVariableNueva);

        }
    }
    /// <summary>
    /// An object rename is also applied as a variable rename over the loop expressions and the
    /// body.
    /// </summary>
    public override void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        base.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
        Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
    }

    /// <summary>
    /// Sums the references found in the four expressions and in every body block; the base count is
    /// not added. If Inicio is "x" and Final is "x+1", that gives 2 plus the body's count. The
    /// fields are also rewritten to their trimmed form plus one space.
    /// </summary>
    public override int VariableReferencias(VariableLUA variable)
    {
        int referencias = 0;
        base.VariableReferencias(variable);
        VariableIndice = VariableIndice.Trim();
        VariableIndice = VariableIndice + " ";
        referencias = referencias + LUAPTW_Interprete.VariableReferenciasExpresion(VariableIndice, variable.Nombre);
        Inicio = Inicio.Trim();
        Inicio = Inicio + " ";
        referencias = referencias + LUAPTW_Interprete.VariableReferenciasExpresion(Inicio, variable.Nombre);
        Final = Final.Trim();
        Final = Final + " ";
        referencias = referencias + LUAPTW_Interprete.VariableReferenciasExpresion(Final, variable.Nombre);
        Step = Step.Trim();
        Step = Step + " ";
        referencias = referencias + LUAPTW_Interprete.VariableReferenciasExpresion(Step, variable.Nombre);
        for (int i = 0; i < BloqueFOR.Count; i++)
        {
            referencias = referencias + BloqueFOR[i].VariableReferencias(variable);
        }
        return (referencias);
    }

}
