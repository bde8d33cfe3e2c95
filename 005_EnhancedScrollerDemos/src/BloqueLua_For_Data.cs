/*
 * Builds the data for a Lua for block: it sets the type, names the index variable "i", and
 * searches its statements for an ID.
 */
using System;
using MoonSharp.Interpreter;
using UnityEngine;

[System.Serializable]
public class BloqueLua_FOR_Data: BloqueLuaData
{
    public BloqueLua_FOR_DataFinal BloqueAsignacion { get { return (BloqueLua_FOR_DataFinal)base.BloqueAsignacion ; } set { base.BloqueAsignacion = value; } }


    public BloqueLua_FOR_Data()
	{
        Tipo = BloqueLuaTipo.For;
        BloqueAsignacion.VariableIndice = "i";

    }

    /// <summary>
    /// Looks at the block's own final data first, then each BloqueFOR entry in order; the first
    /// match wins, and null means none.
    /// </summary>
    public override BloqueLuaData_Final DameBloquefinalByIDSentencia(long IDsentencia)
    {
        if (BloqueAsignacion.SenteciaID == IDsentencia)
            return BloqueAsignacion;
        for (int i = 0; i < BloqueAsignacion.BloqueFOR.Count; i++)
        {
            BloqueLuaData_Final ResultadoBloqueFinal = BloqueAsignacion.BloqueFOR[i].DameBloquefinalByIDSentencia(IDsentencia);
            if (ResultadoBloqueFinal != null)
                return ResultadoBloqueFinal;
        }

        return null;
    }
}
