/*
 * Holds the data of a while-loop block in a visual Lua editor: a condition expression plus the
 * list of blocks nested in the loop body. The condition is kept in two forms, readable text in
 * _Condicion and an ID form in CondicionID, and assigning Condicion refreshes both through
 * LUAPTW_Interprete. ToXML saves the ID form with the nested list, and FromXML reads them back and
 * rebuilds the text. ToLua emits a `while ... do` / `end` pair around the nested blocks, and
 * SintaxisCorrecta runs that generated code in a MoonSharp script to check it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class BloqueLua_While_DataFinal : BloqueLuaData_Final
{
	public string CondicionID = "";

	/// <summary>
	/// The default "1 == 0" is false in Lua, so an unedited loop body never runs.
	/// </summary>
	private string _Condicion = "1 == 0";

	public BloqueLua_While_DataFinal BloqueAsignacion;

	public List<BloqueLuaData> BloqueWhile = new List<BloqueLuaData>();

	public string Condicion
	{
		get
		{
			return _Condicion;
		}
		set
		{
			// Also recomputes when the text is unchanged but no ID exists yet, so assigning the
			// default text still yields an ID.
			if (_Condicion != value || CondicionID == "")
			{
				_Condicion = LUAPTW_Interprete.ParsearExpresion(value);
				// The ID conversion depends on ClaseBasixPadre, which FromXML stores before it
				// assigns Condicion.
				CondicionID = LUAPTW_Interprete.TextExpresionToIDExpresion(_Condicion, ClaseBasixPadre, null);
			}
		}
	}

	public BloqueLua_While_DataFinal()
	{
		Tipo = BloqueLuaTipo.While;
	}

	public override void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
	{
		base.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
		Refactorizar(AntiguoNombreObjeto, NuevoNombreObjeto);
	}

	public override void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
	{
		base.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
		_Condicion = LUAPTW_Interprete.Refactorizar(_Condicion, nombreVariableAntigua, nombreVariableNueva);
		for (int i = 0; i < BloqueWhile.Count; i++)
		{
			BloqueWhile[i].Refactorizar(nombreVariableAntigua, nombreVariableNueva);
		}
	}

	public override int VariableReferencias(VariableLUA variable)
	{
		int referencias = 0;
		base.VariableReferencias(variable);
		// The total is the references in the condition text plus those counted by each nested
		// block.
		referencias += LUAPTW_Interprete.VariableReferenciasExpresion(_Condicion, variable.Nombre);
		for (int i = 0; i < BloqueWhile.Count; i++)
		{
			referencias += BloqueWhile[i].VariableReferencias(variable);
		}
		return referencias;
	}

	public override TipoErroresBloqueAsignacion CheckError()
	{
		// With syntax checking switched off globally, the block reports NoError without evaluating
		// anything.
		if (!LUAPTW_Interprete.CheckSintaxenRenderCode)
		{
			base.TipoError = TipoErroresBloqueAsignacion.NoError;
			return base.TipoError;
		}
		if (Condicion == "")
		{
			base.TipoError = TipoErroresBloqueAsignacion.VariableNoDefinida;
		}
		else
		{
			// The outcome is read from the shared ResultadoCheckError rather than from the return
			// value.
			SintaxisCorrecta(Condicion);
			if (ResultadoCheckError.Error)
			{
				base.TipoError = TipoErroresBloqueAsignacion.SyntaxError;
			}
			else
			{
				base.TipoError = TipoErroresBloqueAsignacion.NoError;
			}
		}
		return base.TipoError;
	}

	private bool SintaxisCorrecta(string value)
	{
		// A set CancelChek flag short-circuits to success and leaves the previous results
		// untouched.
		if (ResultadoCheckError.CancelChek)
		{
			return true;
		}
		if (value == "")
		{
			ResultadoCheckError.SintaxisError = "";
			ResultadoCheckError.Error = false;
			ResultadoCheckError.ResultadoString = "";
			ResultadoCheckError.ResultadoNumero = 0.0;
			ResultadoCheckError.ResultadoBool = false;
			ResultadoCheckError.Type = MoonSharp.Interpreter.DataType.Void;
			return false;
		}
		string text = "";
		// ToLua(0) renders the whole loop, so the check also covers every nested block, in a fresh
		// script loaded with the variables of the active BasixObject.
		text += ToLua(0).ToString();
		MoonSharp.Interpreter.Script script = new MoonSharp.Interpreter.Script();
		LUAPTW_Interprete.InitScriptSintaxisCorrecta(script);
		LUAPTW_Interprete.FromVariables2Script(LUAPTW_Interprete.BasixObjectActivo, script);
		if (!LUAPTW_Interprete.ExecuteScript_SintaxisCorrecta(script, text, out string errorString, out ErrorLUA _))
		{
			ResultadoCheckError.SintaxisError = errorString;
			ResultadoCheckError.Error = true;
			ResultadoCheckError.ResultadoString = "Syntax Error";
			return false;
		}
		ResultadoCheckError.SintaxisError = "";
		ResultadoCheckError.Error = false;
		// After a successful run, the checked value is read from the script global
		// "variableprueba".
		ResultadoCheckError.Resultado = script.Globals.Get("variableprueba");
		ResultadoCheckError.ResultadoString = ResultadoCheckError.Resultado.String;
		ResultadoCheckError.ResultadoNumero = ResultadoCheckError.Resultado.Number;
		ResultadoCheckError.ResultadoBool = ResultadoCheckError.Resultado.Boolean;
		ResultadoCheckError.Type = ResultadoCheckError.Resultado.Type;
		return true;
	}

	internal override bool FromXML(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
	{
		this.ClaseBasixPadre = ClaseBasixPadre;
		// "0" or an empty string means no stored block, so nothing else is read and false is
		// returned.
		if (xml1.ToString() == "0" || xml1.ToString() == "")
		{
			return false;
		}
		base.FromXML(xml1, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
		PTW_XML pTW_XML = new PTW_XML(xml1);
		string text = pTW_XML.Nodo("Con--T", "", " ", true, false, false);
		// A leading "@" marks an ID expression, which is converted back to text; any other value
		// goes through the Condicion setter, which derives the ID.
		if (text.Substring(0, 1) != "@")
		{
			Condicion = text;
		}
		else
		{
			CondicionID = text;
			Condicion = LUAPTW_Interprete.IDExpresionToTextExpresion(CondicionID, ClaseBasixPadre);
		}
		BloqueWhile = LUAPTW_Interprete.XMLtoLista(pTW_XML.NodotoStringBuilder("BWhile", "", "0", true, false, false), CrearSentenciaID, ClaseBasixPadre);
		return true;
	}

	/// <summary>
	/// Concatenates the XML of each block in list order.
	/// </summary>
	public StringBuilder ListaToXML(List<BloqueLuaData> Lista)
	{
		PTW_XML pTW_XML = new PTW_XML();
		for (int i = 0; i < Lista.Count; i++)
		{
			pTW_XML.XML.Append(Lista[i].ToXML());
		}
		return pTW_XML.XML;
	}

	internal override StringBuilder ToXML()
	{
		PTW_XML pTW_XML = new PTW_XML();
		pTW_XML.XML.Append(base.ToXML());
		// Only the ID form of the condition is saved; FromXML rebuilds the text from it.
		pTW_XML.CrearNodo("Con--T", CondicionID, true);
		pTW_XML.CrearNodo("BWhile", ListaToXML(BloqueWhile), true);
		return pTW_XML.CrearNodoFinal("BoLA", pTW_XML.XML);
	}

	public override StringBuilder ToLua(int indentacion)
	{
		base.ToLua(indentacion);
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		// The header line is built once so that it can be both printed and passed to the
		// debug-line helper.
		stringBuilder2.Append(indenString).Append("while ")
			.Append(Condicion)
			.Append(" do ")
			.Append(Environment.NewLine);
		// Output order: debug line, pause, header, then the debug line and pause again before the
		// body.
		stringBuilder.Append(LUAPTW_Interprete.AddDebugLine(stringBuilder2, base.SenteciaID));
		stringBuilder.Append(LUAPTW_Interprete.AddDebugLinePause(base.SenteciaID));
		stringBuilder.Append(stringBuilder2);
		stringBuilder.Append(LUAPTW_Interprete.AddDebugLine(stringBuilder2, base.SenteciaID));
		stringBuilder.Append(LUAPTW_Interprete.AddDebugLinePause(base.SenteciaID));
		for (int i = 0; i < BloqueWhile.Count; i++)
		{
			// Each nested entry is rendered through its BloqueAsignacion, indented two more than
			// the loop.
			StringBuilder value = BloqueWhile[i].BloqueAsignacion.ToLua(indentacion + 2);
			stringBuilder.Append(value);
		}
		// The closing line repeats the condition after a Lua comment marker.
		stringBuilder.Append(indenString).Append("end --while ")
			.Append(Condicion)
			.Append(Environment.NewLine);
		return stringBuilder;
	}
}
