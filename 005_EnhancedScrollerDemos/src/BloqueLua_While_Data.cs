/*
 * Wraps a While block's data, types its BloqueAsignacion as BloqueLua_While_DataFinal, and
 * searches the block tree by statement ID.
 */
using UIWidgets;
using UnityEngine;

[System.Serializable]
public class BloqueLua_While_Data : BloqueLuaData
{
    public BloqueLua_While_Data()
    {
        Tipo = BloqueLuaTipo.While;
    }

    public BloqueLua_While_DataFinal BloqueAsignacion
    {
        get
        {
            return (BloqueLua_While_DataFinal)base.BloqueAsignacion;
        }

        set
        {
            base.BloqueAsignacion = value;
        }
    }

    /// <summary>
    /// Busca el bloque con el ID de sentencia en el árbol de bloques y nos lo devuelve.
    /// </summary>
    public override BloqueLuaData_Final DameBloquefinalByIDSentencia(long IDsentencia)
    {
        // Depth-first search: checks this block's own ID, then each body block in order, and
        // returns the first match or null.
        if (BloqueAsignacion.SenteciaID == IDsentencia)
            return BloqueAsignacion;

        for (int i = 0; i < BloqueAsignacion.BloqueWhile.Count; i++)
        {
            BloqueLuaData_Final BloqueEncontrado = BloqueAsignacion.BloqueWhile[i].DameBloquefinalByIDSentencia(IDsentencia);

            if (BloqueEncontrado != null)
                return BloqueEncontrado;
        }

        return null;
    }

}
