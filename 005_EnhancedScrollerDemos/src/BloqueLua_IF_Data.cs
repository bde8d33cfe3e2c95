/*
 * Types an if block's data slot as the if-specific final data, and searches that block and both of
 * its branches for a statement by its ID.
 */
using System;
using UnityEngine;
[System.Serializable]
public class BloqueLua_IF_Data : BloqueLuaData
{

    public BloqueLua_IF_Data()
    {
        Tipo = BloqueLuaTipo.If;
    }

    public new BloqueLua_IF_DataFinal BloqueAsignacion 
    {
        get => (BloqueLua_IF_DataFinal)base.BloqueAsignacion; 
        set { base.BloqueAsignacion = value; } 
    }

    /// <summary>
    /// Depth-first search: the block's own ID is checked first, then each true-branch entry, then
    /// each false-branch entry. The first match wins, and null is returned when nothing matches.
    /// </summary>
    public override BloqueLuaData_Final DameBloquefinalByIDSentencia(long IDsentencia)
    {
        if (BloqueAsignacion.SenteciaID == IDsentencia )
        {
            return BloqueAsignacion;

        }
        else
        {

         for (int i = 0; i < BloqueAsignacion.BloqueTrue.Count; i++)
        {
            BloqueLuaData_Final bloque = (BloqueAsignacion.BloqueTrue[i].DameBloquefinalByIDSentencia(IDsentencia));
            if(bloque!=null)
            {
                    return (bloque);
            }

        }
        for (int i = 0; i < BloqueAsignacion.BloqueFalse.Count; i++)
        {
           
            BloqueLuaData_Final bloque = (BloqueAsignacion.BloqueFalse[i].DameBloquefinalByIDSentencia(IDsentencia));
            if (bloque != null)
            {
                    return bloque;
            }


        }
        }

        return null;

    }







}
