/*
 * Holds the data of an if block: a condition stored both as parsed text and as an ID expression,
 * plus statement lists for the true and false branches. Setting Condicion parses the text and
 * derives CondicionID against ClaseBasixPadre. FromXML accepts either form, while ToXML writes
 * only the ID form. ToLua emits an if/else/end chunk with debug lines, and CheckError validates
 * the condition by running generated Lua in a fresh MoonSharp script, leaving the outcome in
 * ResultadoCheckError. Refactorizar and VariableReferencias walk the condition and both branch
 * lists recursively.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

  
  [Serializable]
    public class BloqueLua_IF_DataFinal : BloqueLuaData_Final
    {
        /// <summary>
        /// Parses only when the text differs from the stored parsed text or no ID exists yet;
        /// assigning the same stored text twice after an ID exists does nothing the second time.
        /// </summary>
        public string Condicion { get => _Condicion; set 
            {
                if((_Condicion!=value)|| CondicionID=="")
                {
                    // The parsed form is what is stored, so later comparisons in this setter are
                    // made against the parsed text, not the raw input.
                    _Condicion = LUAPTW_Interprete.ParsearExpresion(value);
                    CondicionID = LUAPTW_Interprete.TextExpresionToIDExpresion(_Condicion, ClaseBasixPadre, null);
                }
            
            } }
        public string CondicionID = "";
        private string _Condicion = "1 == 1";


        public List<BloqueLuaData> BloqueTrue = new List<BloqueLuaData>();
        public List<BloqueLuaData> BloqueFalse = new List<BloqueLuaData>();
        public BloqueLua_IF_DataFinal BloqueAsignacion;

        public BloqueLua_IF_DataFinal(BloqueLuaData BloqueLuaData):base()
        {
            // Marks the data as an If block; the argument is not read.
            Tipo = BloqueLuaTipo.If;
        }

        public override TipoErroresBloqueAsignacion CheckError()
        {
            // When syntax checking during code rendering is off, every condition passes as NoError
            // without running any Lua.
            if (!LUAPTW_Interprete.CheckSintaxenRenderCode)
            {
                TipoError = TipoErroresBloqueAsignacion.NoError;
                return TipoError;
            }

            // An empty condition is reported as VariableNoDefinida; otherwise the result of
            // running the generated script decides between SyntaxError and NoError.
            if (Condicion=="")
            {
                TipoError = TipoErroresBloqueAsignacion.VariableNoDefinida;
            }
            else
            {
                SintaxisCorrecta(Condicion);
                if (ResultadoCheckError.Error)
                {
                    TipoError = TipoErroresBloqueAsignacion.SyntaxError;
                }
                else
                {
                    TipoError = TipoErroresBloqueAsignacion.NoError;
                }
            }

            return TipoError;
        }

        public override void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
        {
            // A renamed object is handled with the same rewrite as a renamed variable.
            base.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);

            Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
        }

        public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
        {
            base.Refactorizar(nombreVariableAntigua, nombreVariableNueva);

            // Assigns the backing field directly and so skips the setter; CondicionID keeps its
            // current value.
            _Condicion = LUAPTW_Interprete.Refactorizar(_Condicion, nombreVariableAntigua, nombreVariableNueva);

            for (int a = 0; a < BloqueTrue.Count; a++)
            {

                BloqueTrue[a].Refactorizar(nombreVariableAntigua, nombreVariableNueva);
            }

            for (int a = 0; a < BloqueFalse.Count; a++)
            {

                BloqueFalse[a].Refactorizar(nombreVariableAntigua, nombreVariableNueva);
            }
        }

        public override int VariableReferencias(VariableLUA variable)
        {
            int valor = 0;

            base.VariableReferencias(variable);
            
            // The count for the condition is added to the counts returned by each statement of
            // both branches; for example 1 in the condition plus 2 in the true branch gives 3.
            valor = valor + LUAPTW_Interprete.VariableReferenciasExpresion(_Condicion, variable.Nombre);
            

            for (int a = 0; a < BloqueTrue.Count; a++)
            {

                valor = valor + BloqueTrue[a].VariableReferencias(variable);
            }

            for (int a = 0; a < BloqueFalse.Count; a++)
            {

                valor = valor + BloqueFalse[a].VariableReferencias(variable);
            }

            return valor;
        }

        /// <summary>
        /// Returns true without touching the results when CancelChek is set. An empty value resets
        /// every result field to empty, false or zero with type Void and returns false.
        /// </summary>
        private bool SintaxisCorrecta(string value)
        {
            if (ResultadoCheckError.CancelChek)
            {
                return true;
            }

            if (value == "") {
                ResultadoCheckError.SintaxisError = "";
                ResultadoCheckError.Error = false;
                ResultadoCheckError.ResultadoString = "";
                ResultadoCheckError.ResultadoNumero = 0;
                ResultadoCheckError.ResultadoBool = false;
                ResultadoCheckError.Type = MoonSharp.Interpreter.DataType.Void;
                return false;
            }
            string codigo = "";
            // The whole block is rendered, not just the condition, so the branch statements run in
            // the test script too.
            codigo = codigo + ToLua(0);
            MoonSharp.Interpreter.Script miScript = new MoonSharp.Interpreter.Script();


            LUAPTW_Interprete.InitScriptSintaxisCorrecta(miScript);
            //Esto añade las variables globales
            LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo,  miScript); //Coje el Scope (personaje o escena)
      

            string mensaje = "";
            ErrorLUA mensajeRuntime;

            // On failure only the message, the error flag and ResultadoString change; the numeric,
            // boolean and type fields keep their previous values.
            if (!LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(miScript, codigo, out mensaje, out mensajeRuntime))
            {
                ResultadoCheckError.SintaxisError = mensaje;
                ResultadoCheckError.Error = true;
                ResultadoCheckError.ResultadoString = "Syntax Error";
                return false;
            }
            else
            {
                ResultadoCheckError.SintaxisError = "";
                ResultadoCheckError.Error = false;
                // On success every result field is filled from the global variableprueba after
                // execution.
                ResultadoCheckError.Resultado = miScript.Globals.Get("variableprueba");
                ResultadoCheckError.ResultadoString = ResultadoCheckError.Resultado.String;
                ResultadoCheckError.ResultadoNumero = ResultadoCheckError.Resultado.Number;
                ResultadoCheckError.ResultadoBool = ResultadoCheckError.Resultado.Boolean;
                ResultadoCheckError.Type = ResultadoCheckError.Resultado.Type;
                return true;

            }



        }

        internal override bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
        {
            // The parent class is set before anything else because the Condicion setter and the ID
            // conversion below resolve names against it.
            this.ClaseBasixPadre = ClaseBasixPadre;

            // Input of "0" or empty is treated as an absent block and leaves the data unchanged
            // apart from ClaseBasixPadre.
            if (xml1.ToString()=="0"|| xml1.ToString() == "")
            {
                return false;
            }
            base.FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);

            PTW_XML xml = new PTW_XML(xml1);



            string cond = xml.Nodo("Con--T");
            // A leading "@" marks the ID form, which is converted back to text against
            // ClaseBasixPadre. An empty node reads as "0".
            if (cond.Substring(0, 1)!="@") { Condicion = cond; } else { CondicionID = cond; Condicion = LUAPTW_Interprete.IDExpresionToTextExpresion(CondicionID, ClaseBasixPadre); };


            // Both branch lists are replaced entirely by the parsed lists, not merged with the
            // current ones.
            BloqueTrue= LUAPTW_Interprete.XMLtoLista(xml.NodotoStringBuilder("BTrue"), CrearSentenciaID, ClaseBasixPadre);


            BloqueFalse = LUAPTW_Interprete.XMLtoLista(xml.NodotoStringBuilder("BFalse"), CrearSentenciaID, ClaseBasixPadre);

            return true;
        }



        /// <summary>
        /// Concatenates each statement's XML in list order with no wrapper node; ToXML adds the
        /// wrapper.
        /// </summary>
        public StringBuilder ListaToXML(List<BloqueLuaData> Lista)
        {
            PTW_XML xml = new PTW_XML();

            for (int a=0;a<Lista.Count;a++)
            {
                xml.XML.Append(Lista[a].ToXML());
            }



            return xml.XML;
        }

        /// <summary>
        /// Writes the base XML, then the condition in ID form under Con--T, then the BTrue and
        /// BFalse lists, all wrapped in a BoLA node; FromXML reads these same node names back.
        /// </summary>
        internal override StringBuilder ToXML()
        {
           
            PTW_XML xml = new PTW_XML();
            xml.XML.Append(base.ToXML());
            xml.CrearNodo("Con--T", CondicionID);
            xml.CrearNodo("BTrue", ListaToXML(BloqueTrue));
            xml.CrearNodo("BFalse", ListaToXML(BloqueFalse));

            return xml.CrearNodoFinal("BoLA", xml.XML);

            
        }


        public override StringBuilder ToLua(int indentacion)
        {
            StringBuilder xml = new StringBuilder();

            base.ToLua(indentacion);
            StringBuilder lineaCodigo = new StringBuilder();
            // With condition "x > 1" this line reads "if x > 1 then" followed by a newline.
            lineaCodigo = lineaCodigo.Append(indenString).Append("if ").Append(Condicion).Append(" then ").Append(Environment.NewLine);
            // The debug line and the pause are built from the same line and emitted ahead of the
            // if statement itself.
            xml.Append(LUAPTW_Interprete.AddDebugLine(lineaCodigo, SenteciaID));
            xml.Append(LUAPTW_Interprete.AddDebugLinePause(SenteciaID));
            xml.Append(lineaCodigo);

            for (int a = 0; a < BloqueTrue.Count; a++)
            {
               // True-branch statements are rendered through DameOverride at four extra spaces of
               // indentation.
               StringBuilder dameOverride=BloqueTrue[a].BloqueAsignacion.DameOverride().ToLua(indentacion+4);

               xml.Append(dameOverride);
            }

            xml.Append(indenString).Append("  else ").Append(Environment.NewLine);

            for (int a = 0; a < BloqueFalse.Count; a++)
            {
                // False-branch statements are rendered without DameOverride, and each gets an
                // extra newline.
                StringBuilder dameOverride = BloqueFalse[a].BloqueAsignacion.ToLua(indentacion+4);

                xml.Append(dameOverride).Append(Environment.NewLine);
            }
            // The closing line repeats the condition after a Lua comment marker, for example "end
            // --if x > 1".
            xml.Append(indenString).Append("end --if ").Append(Condicion).Append( Environment.NewLine);



            return xml;

        }



    }
