/*
 * Plain container of public fields with no logic for a Lua check: a cancel flag, syntax error text
 * and flag, and results as string, number, bool, DynValue and DataType.
 */
using System;
using UnityEngine;

public class CheckErrorLUA
{
	public		bool					CancelChek          = false;
	public 		string                 SintaxisError;
	public 		bool                   Error           = false;

	public 		string                 ResultadoString;
	public 		double                 ResultadoNumero = 0;
	public 		bool                   ResultadoBool   = false;

	public 		MoonSharp.Interpreter.DataType Type;
	public 		MoonSharp.Interpreter.DynValue Resultado       = null;

	public						CheckErrorLUA()
	{
	}
}
