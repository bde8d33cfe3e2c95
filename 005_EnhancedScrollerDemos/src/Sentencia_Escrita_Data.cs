/*
 * Data for a free-text Lua statement, kept in two forms: readable text and an ID expression
 * produced by LUAPTW_Interprete, which is the form written to XML. Reading sentencia rebuilds the
 * text from the ID form when the text is empty. Writing it recomputes the ID form and collects the
 * parameter IDs. SentenciaRemplace rewrites one bracketed parameter's ID and refreshes both forms.
 * Syntax is checked by running the generated Lua in a MoonSharp Script, and the result is reported
 * through CheckErrorLUA.
 */
using static LUAPTW_Interprete;
using MoonSharp.Interpreter;
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class Sentencia_Escrita_Data : SentenciaData
{
    public override string sentencia
    {
        get
        {
            // Empty text means it has not been built yet: the getter rebuilds it from the ID
            // expression, so clearing base.sentencia forces a rebuild (see
            // SetSentenciaIDExpresion).
            if (base.sentencia=="")
            {
                base.sentencia = LUAPTW_Interprete.IDExpresionToTextExpresion(_sentencia_IDExpresion, ClaseBasixPadre);
            }
            return base.sentencia;
        }
        set
        {
            // Only a changed value recomputes the ID expression. Before the conversion, a missing
            // parent class or one with IDClase 0 is replaced by the active class, and
            // ParametrosConIDs is passed along to receive the parameter IDs.
            if (base.sentencia != value)
            {
                base.sentencia = value;
                if(ClaseBasixPadre==null || ClaseBasixPadre.IDClase==0)ClaseBasixPadre = LUAPTW_Interprete.ClaseBasixActiva;
                _sentencia_IDExpresion = LUAPTW_Interprete.TextExpresionToIDExpresion(base.sentencia,ClaseBasixPadre,ParametrosConIDs);
            }
        }
    }
    public string _sentencia = "";

    public override string DameSentencia(BasixObject BasixObject)
    {
        base.DameSentencia(BasixObject);
        // Casts BloqueLuaData_Final to BloqueLua_Sentencia_DataFinal, so this statement must
        // belong to that kind of final block.
        return ((BloqueLua_Sentencia_DataFinal)BloqueLuaData_Final).GetSentenciaData(BasixObject.IDBasixObject).sentencia;
    }

    public string _sentencia_IDExpresion = "";
    /// <summary>
    /// Setting the ID form leaves the text as it is; the parent class gets the same fallback as in
    /// the text setter.
    /// </summary>
    public string sentencia_IDExpresion
    {
        get => _sentencia_IDExpresion;
        set 
        {
            _sentencia_IDExpresion = value;
            if (ClaseBasixPadre == null || ClaseBasixPadre.IDClase == 0) ClaseBasixPadre = LUAPTW_Interprete.ClaseBasixActiva;
        }
    }

    /// <summary>
    /// Reemplaza la sentenciay la vuelve  a crear en la sentencia de texto
    /// se llama desde BloqueSentenciaLua
    /// </summary>
    /// <param name="parametroIndex"></param>
    /// <param name="nuevoID"></param>
    /// <returns></returns>
    public bool SentenciaRemplace(int parametroIndex, string nuevoID)
    {
        //Crear la lista de parametros ID
        string sentencia = sentencia_IDExpresion;
        // Splits the ID expression into bracketed parameters and the separators that follow them.
        // Each parameter runs from "[" up to, but not including, its "]"; each separator runs from
        // that "]" to the next "[" or to the end. For "a[x:1/]+[y:2/]" the parameters are "[x:1/"
        // and "[y:2/", the separators "]+" and "]", and Inicio_ is 1.
        List<string> ParametrosIDList = new List<string>();
        List<string> ParametrosSeparadores = new List<string>();
        int start = sentencia.IndexOf("[", 0);
        int Inicio_ = start;
        int Final_ = sentencia.IndexOf("]", 0);
        while (start != -1)
        {
            ParametrosIDList.Add(sentencia.Substring(start, Final_ - start));
            int FinalAnterior = Final_;
            start = sentencia.IndexOf("[", Final_);
            if (start != -1) Final_ = sentencia.IndexOf("]", start);
            ParametrosSeparadores.Add(start != -1 ? sentencia.Substring(FinalAnterior, start - FinalAnterior) : sentencia.Substring(FinalAnterior));
        }
        int count = ParametrosIDList.Count;
        // An index out of range, or an expression with no brackets, returns false and changes
        // nothing.
        if (count > 0 && parametroIndex >= 0 && parametroIndex < count)
        {
            // Replacing index 1 with "9": "[y:2/" splits into "[y" and "2/" and becomes "[y:9/".
            // The rebuilt expression is "a[x:1/]+[y:9/]", with the prefix before the first "["
            // kept.
            var parametroID = ParametrosIDList[parametroIndex].Split(":".ToCharArray());
            // The tag's closing "/" stays, as in "[objectname:ID/]".
            parametroID[1] = nuevoID + (parametroID[1].EndsWith("/") ? "/" : "");
            ParametrosIDList[parametroIndex] = parametroID[0] + ":" + parametroID[1];
            sentencia = sentencia_IDExpresion.Substring(0, Inicio_);
            for (int i = 0; i < count; i++)
            {
                sentencia = sentencia + ParametrosIDList[i] + ParametrosSeparadores[i];
            }
            sentencia_IDExpresion = sentencia;
            // Assigning through the property converts the text back into the ID form when it
            // differs from the stored text.
            this.sentencia = LUAPTW_Interprete.IDExpresionToTextExpresion(_sentencia_IDExpresion,ClaseBasixPadre);
            // Records the new ID for this index, adding an entry only when none exists, so each
            // index appears once.
            var parametro=ParametrosConIDs.Find(e => e.index == parametroIndex);
            if (parametro == null)
            {
                parametro = new ParametoSentenciaConID();
                parametro.index = parametroIndex;
                ParametrosConIDs.Add(parametro);
            }
            parametro.ID = nuevoID;
            return true;
        }
        else
        {
            return false;
        }
    }

    public Sentencia_Escrita_Data()
    {
        TipoSentencia = TipoSentencia.SentenciaEscrita;
        PuedeSerAsincrona = true;
    }

    /// <summary>
    /// Builds a new MoonSharp Script, prepares it, loads the active object's variables and runs
    /// this statement's Lua at zero indentation. On failure the error text is stored and false
    /// returned; on success the global "variableprueba" is read back into the string, number, bool
    /// and type fields.
    /// </summary>
    public override bool SintaxisCorrecta(CheckErrorLUA ResultadoCheckError)
    {
        string sentencia = "";
        Script _Script = new Script();
        LUAPTW_Interprete.InitScriptSintaxisCorrecta(_Script);
        sentencia += ToLua(0).ToString();
        LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo, _Script);
        string Error;
        ErrorLUA ErrorLUA;
        if (!LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(_Script, sentencia, out Error, out ErrorLUA))
        {
            ResultadoCheckError.SintaxisError = Error;
            ResultadoCheckError.Error = true;
            ResultadoCheckError.ResultadoString = "Syntax Error";
            return false;
        }
        else
        {
            ResultadoCheckError.SintaxisError = "";
            ResultadoCheckError.Error = false;
        }
        ResultadoCheckError.Resultado = _Script.Globals.Get("variableprueba");
        ResultadoCheckError.ResultadoString = ResultadoCheckError.Resultado.String;
        ResultadoCheckError.ResultadoNumero = ResultadoCheckError.Resultado.Number;
        ResultadoCheckError.ResultadoBool = ResultadoCheckError.Resultado.Boolean;
        ResultadoCheckError.Type = ResultadoCheckError.Resultado.Type;
        return true;
    }
    public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        base.Refactorizar(nombreVariableAntigua,nombreVariableNueva);
        // Renames inside the text and assigns through the setter, so the ID expression is
        // regenerated as well.
        sentencia = LUAPTW_Interprete.Refactorizar(sentencia, nombreVariableAntigua, nombreVariableNueva);
    }
    
    public override int VariableReferencias(VariableLUA variable)
    {
        return LUAPTW_Interprete.VariableReferenciasExpresion(sentencia, variable.Nombre);
    }

    public override void FromXML(StringBuilder xml, ClaseBasix ClaseBasixPadre)
    {
        base.FromXML(xml, ClaseBasixPadre);
        this.ClaseBasixPadre = ClaseBasixPadre;
        PTW_XML XMLBloque = new PTW_XML(xml);
        EspecificoFromXML(XMLBloque.Nodo("Esp", "", "0", true));
    }

    /// <summary>
    /// Output is the shared nodes followed by the "Esp" block, which holds the ID expression under
    /// "s--T".
    /// </summary>
    public override StringBuilder ToXML()
    {
        System.Text.StringBuilder STB = new System.Text.StringBuilder();
        var STB_Esp = EspecificoToXML();
        STB.Append(base.ToXML());
        STB.Append(STB_Esp);
        return STB;
    }
    public override System.Text.StringBuilder EspecificoToXML()
    {
        PTW_XML XMLEspecifico = new PTW_XML();
        XMLEspecifico.CrearNodo("s--T", sentencia_IDExpresion);
        return XMLEspecifico.CrearNodoFinal("Esp");
    }
    public override void EspecificoFromXML(string Especifico)
    {
        PTW_XML XMLEspecifico = new PTW_XML(new StringBuilder(Especifico));
        // A missing node defaults to one space. A value starting with "@" is taken as an ID
        // expression and stored without rebuilding the text; any other value goes through the text
        // setter, which computes the ID form.
        var nuevoXMLSentencia = XMLEspecifico.Nodo("s--T", "", " ", true);
        //si empieza el texto por @ no lo cojemos porque quiere decir que nos han metido ya un idenitficador de expresion
        if(nuevoXMLSentencia.Substring(0, 1) != "@")
        {
            sentencia = nuevoXMLSentencia;
        }
        else
        {
            sentencia_IDExpresion = nuevoXMLSentencia;
        }
    }


    /// <summary>
    /// Pasamos la sentencia a codigo LUA
    /// </summary>
    /// <param name="indentacion"></param>
    /// <returns></returns>
    public override System.Text.StringBuilder ToLua(int indentacion)
    {
        System.Text.StringBuilder STB = base.ToLua(indentacion);
        // Empty text yields only the indentation. Otherwise the text is converted to Lua, trimmed
        // and ended with a newline. With Esperar a pause line keyed by SentenciaID follows, and
        // reading SentenciaID may generate that ID.
        if (sentencia != "")
        {
            string NuevaSetencia = LUAPTW_Interprete.TextExpresionToLUAExpresion(sentencia);            
            STB.Append(NuevaSetencia.Trim()).Append(Environment.NewLine);
            if (Esperar)
            {
                STB.Append(LUAPTW_Interprete.AddPauseLine(SentenciaID));
            }
            return STB;
        }
        else return STB.Append("");        
    }

    /// <summary>
    /// Stores a new ID expression and clears the text, so the next read of sentencia rebuilds it.
    /// </summary>
    internal void SetSentenciaIDExpresion(string nuevaSentencia)
    {
        sentencia_IDExpresion = nuevaSentencia;
        base.sentencia = "";
    }
}
