/*
 * Wraps a repeat block's data, exposing its assignment as BloqueLua_Repeat_DataFinal. It finds a
 * statement by ID, checking the block itself first and then its body depth-first.
 */
using System;
using UnityEngine;

 
    [Serializable]
    public class BloqueLua_Repeat_Data : BloqueLuaData
    {


        public BloqueLua_Repeat_Data()
        {
            Tipo = BloqueLuaTipo.Repeat;
        }

        public BloqueLua_Repeat_DataFinal BloqueAsignacion { get => (BloqueLua_Repeat_DataFinal)base.BloqueAsignacion; set => base.BloqueAsignacion = value;
        }


        public override BloqueLuaData_Final DameBloquefinalByIDSentencia(long IDsentencia)
        {

            // The block itself matches before any body statement is searched.
            if (BloqueAsignacion.SenteciaID == IDsentencia) { return BloqueAsignacion; }
            for (int a = 0; a < BloqueAsignacion.BloqueRepeat.Count; a++)
            {
               

                // Each body statement searches its own subtree; the first non-null hit is
                // returned, and null means no match anywhere.
                BloqueLuaData_Final b= BloqueAsignacion.BloqueRepeat[a].DameBloquefinalByIDSentencia(IDsentencia);
                if (b != null) { return b; }
            }

            return null;
        }

    }
