/*
 * Holds one script as an ordered list of Lua blocks, and moves it between XML, Lua source and
 * execution. FromXML clears the current blocks and rebuilds them from "BoLData" nodes, choosing
 * the block class from each node's type field. ToXML writes the name, the ID and each block back
 * out. To run the script, an Ejecutar overload turns the blocks into a Lua coroutine function
 * through ToLua and hands it to the VM_PTW instance. RunStep, Run and ReinitStep then drive that
 * VM. The other methods walk every block, to rename identifiers, count variable references, raise
 * enter or exit events, or create per-object overrides for cloned objects.
 */
using MoonSharp.Interpreter;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScriptPTW
{

    /// <summary>
    /// Each script owns one VM, created in ScriptPTWNew. All the Ejecutar, Run, RunStep and
    /// ReinitStep calls go to it.
    /// </summary>
    public VM_PTW VM;
    public bool Modificado = false;

    public ClaseBasix ClaseBasixPadre;
    public BasixObject BasixObjetCodigo;


    /// <summary>
    /// PROPIEDADES
    /// </summary>
    #region PROPERTIES


    public string NombreClaseScript
    {
        get
        {
            return _NombreScript;
        }
        set
        {
            _NombreScript = value;
        }
    }
    string _NombreScript;

    /// <summary>
    /// A numeric key from helperPTW. It is replaced when data is cleared, and it also names the
    /// script when no name is given.
    /// </summary>
    internal long ScriptClassID = 0;
    public List<BloqueLuaData> _BloquesData;
    public List<BloqueLuaData> BloquesData
    {
        get
        {
            return _BloquesData;
        }
    }
    #endregion PROPERTIES
    public ScriptPTW()
    {
        ScriptPTWNew("");
    }


    public ScriptPTW(string Nombre)
    {
        ScriptPTWNew(Nombre);
    }







    /// <summary>
    /// Both constructors come through here. Without a name the script is called "NuevoScript "
    /// followed by its new key.
    /// </summary>
    void ScriptPTWNew(string Nombre)
    {
        ScriptClassID = helperPTW.DameKeyNumerica();

        if (VM == null)
        {
            VM = new VM_PTW();
        }


        if (_BloquesData == null)
        {

            _BloquesData = new List<BloqueLuaData>();
        }

        if (Nombre != "")
        {
            NombreClaseScript = Nombre;
        }
        else
        {
            NombreClaseScript = "NuevoScript " + ScriptClassID.ToString();
        }


    }



    #region XML
    /// <summary>
    /// Loading replaces the blocks and does not merge: ClearScriptData first raises PlayExit on the
    /// current sentences, then empties the list and draws a fresh key.
    /// </summary>
    public void FromXML(System.Text.StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre, BasixObject BasixObjectActivo)
    {
        this.ClaseBasixPadre = ClaseBasixPadre;
        ClearScriptData();
        /// para hacer las conversiones
        PTW_XML PTW_XML1 = new PTW_XML(xml1);

        PTW_XML1.XML = xml1;

        long _id = helperPTW.ToLong(PTW_XML1.Nodo("SCid"));


        // A missing or zero "SCid" keeps the key just generated by ClearScriptData, so the script
        // is never left with ID 0.
        ScriptClassID = _id == 0 ? ScriptClassID : _id;

        // If the name node is absent, the name defaults to "NCS_" plus the ID, for example
        // "NCS_42".
        NombreClaseScript = PTW_XML1.Nodo("nCscript--T", "", "NCS_" + ScriptClassID.ToString());


        System.Text.StringBuilder BloquesDataXML = PTW_XML1.NodotoStringBuilder("BoLData");

        // aqui vamos a buscar los diversos tipos de BloqueLua...
        while (!PTW_XML1.EOF)
        {
            // The block class is chosen by the integer in the node's "T" child. Types with no case
            // here are read past without adding a block.
            BloqueLuaTipo Tipo = (BloqueLuaTipo)new PTW_XML(BloquesDataXML).Nodo("T").ToINT();

            switch (Tipo)
            {
                case BloqueLuaTipo.Asignacion:
                    BloqueLuaData NuevoBloqueString = new BloqueLuaData();
                    NuevoBloqueString.FromXML(BloquesDataXML, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
                    BloquesDataAdd(NuevoBloqueString);

                    break;
                case BloqueLuaTipo.If:
                    BloqueLua_IF_Data NuevoBloqueIF = new BloqueLua_IF_Data();
                    NuevoBloqueIF.FromXML(BloquesDataXML, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
                    BloquesDataAdd(NuevoBloqueIF);

                    break;
                case BloqueLuaTipo.For:
                    BloqueLua_FOR_Data NuevoBloqueFor = new BloqueLua_FOR_Data();
                    NuevoBloqueFor.FromXML(BloquesDataXML, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
                    BloquesDataAdd(NuevoBloqueFor);
                    break;
                case BloqueLuaTipo.While:
                    BloqueLua_While_Data NuevoBloqueWhile = new BloqueLua_While_Data();
                    NuevoBloqueWhile.FromXML(BloquesDataXML, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
                    BloquesDataAdd(NuevoBloqueWhile);
                    break;
                case BloqueLuaTipo.Repeat:
                    BloqueLua_Repeat_Data NuevoBloque_Repeat = new BloqueLua_Repeat_Data();
                    NuevoBloque_Repeat.FromXML(BloquesDataXML, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
                    BloquesDataAdd(NuevoBloque_Repeat);
                    break;
                case BloqueLuaTipo.Sentencia:
                    BloqueLua_Sentencia_Data NuevoBloque = new BloqueLua_Sentencia_Data();
                    NuevoBloque.FromXML(BloquesDataXML, CrearSentenciaID, ClaseBasixPadre, BasixObjectActivo);
                    BloquesDataAdd(NuevoBloque);
                    break;



                default:
                    break;
            }

            BloquesDataXML = PTW_XML1.NodotoStringBuilder("BoLData");
        }
    }

    public void BloquesDataAdd(BloqueLuaData bloque)
    {


        BloquesData.Add(bloque);
    }

    public BasixObject BasixObjectActivo { get; internal set; }

    public void CrearNuevaClaseAPartirde(long ScriptClassID_clasePadre)
    {

    }

    /// <summary>
    /// The name and ID come first, then each block's own XML in list order, all wrapped in a
    /// "SixScript" node.
    /// </summary>
    public System.Text.StringBuilder ToXML()
    {
        PTW_XML PTW_XML1 = new PTW_XML();

        PTW_XML1.CrearNodo("nCscript--T", NombreClaseScript);

        PTW_XML1.CrearNodo("SCid", ScriptClassID.ToString());


        for (int i = 0; i < BloquesData.Count; i++)
        {
            PTW_XML1.XML.Append(BloquesData[i].ToXML());
        }
        return PTW_XML1.CrearNodoFinal("SixScript");

    }
    #endregion XML

    public void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        for (int i = 0; i < BloquesData.Count; i++)
        {
            BloquesData[i].RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
        }
    }
    public void Refactorizar(string NombreVariableAntigua, string NombreVariableNueva)
    {
        for (int i = 0; i < BloquesData.Count; i++)
        {
            BloquesData[i].Refactorizar(NombreVariableAntigua, NombreVariableNueva);
        }



    }

    /// <summary>
    /// PlayExit has to run before Clear, because it reaches the sentences through the block list.
    /// </summary>
    internal void ClearScriptData()
    {
        PlayExit();
        BloquesData.Clear();
        ScriptClassID = helperPTW.DameKeyNumerica();
    }

    /// <summary>
    /// Only blocks that have a BloqueAsignacion with sentence data get the exit call; the rest are
    /// skipped silently. PlayEnter below follows the same rule.
    /// </summary>
    public void PlayExit()
    {

        int NBloques = BloquesData.Count;
        for (int i = 0; i < NBloques; i++)
        {
            if (BloquesData[i].BloqueAsignacion != null)
            {
                SentenciaData s = BloquesData[i].BloqueAsignacion.GetSentenciaData();
                if (s != null)
                {
                    s.PlayExit();
                }
            }

        }
    }
    public void PlayEnter()
    {

        int NBloques = BloquesData.Count;
        for (int i = 0; i < NBloques; i++)
        {
            if (BloquesData[i].BloqueAsignacion != null)
            {
                SentenciaData s = BloquesData[i].BloqueAsignacion.GetSentenciaData();
                if (s != null)
                {
                    s.PlayEnter();
                }
            }

        }
    }

    /// <summary>
    /// Sums the per-block reference counts, so an empty script gives 0.
    /// </summary>
    internal int VariableReferencias(VariableLUA variable)
    {
        int Referencias = 0;
        for (int i = 0; i < BloquesData.Count; i++)
        {
            Referencias += BloquesData[i].VariableReferencias(variable);
        }

        return Referencias;
    }

    /// <summary>
    /// A script holding only PrimeraLinea blocks counts as empty, the same as a null or empty list.
    /// </summary>
    internal bool Vacio()
    {
        if (BloquesData == null || BloquesData.Count == 0)
        {
            return true;
        }
        for (int i = 0; i < BloquesData.Count; i++)
        {
            if (BloquesData[i].Tipo != BloqueLuaTipo.PrimeraLinea)
            {
                return false;
            }

        }
        return true;
    }

    /// <summary>
    /// Builds a Lua chunk that returns a function, meant to be run as a coroutine. The function's
    /// body is an endless loop that emits the blocks, calls this.FinEjecucion(), yields, and then
    /// starts over from the top when it is resumed.
    /// </summary>
    private string ToLua(BasixObject BasixObject)
    {
        BasixObjetCodigo = BasixObject;

        List<VariableLUA> VariablesLocalesTablaEjecucion = BasixObject.VariablesLocalesTablaEjecucion;
        // The interpreter's line counter is reset here, so debug line numbering starts again with
        // each generated script.
        LUAPTW_Interprete.LineaCodigo = 0;
        LUAPTW_Interprete.DebugCode = true;
        System.Text.StringBuilder C = new System.Text.StringBuilder();
        C.Append("return function()").Append(Environment.NewLine);
        C.Append("while true do").Append(Environment.NewLine);


        // A debug line marked -1 with a pause is placed before any block, so step-by-step runs can
        // stop before the first statement.
        C.Append(LUAPTW_Interprete.AddDebugLine(new System.Text.StringBuilder("Start Script"), -1));
        C.Append(LUAPTW_Interprete.AddDebugLinePause(-1));
        int NBloques = BloquesData.Count;
        for (int i = 0; i < NBloques; i++)
        {
            if (BloquesData[i].BloqueAsignacion != null)
            {

                SentenciaData s = BloquesData[i].BloqueAsignacion.GetSentenciaData();

                if (s != null)
                {

                    // A block is emitted only if its sentence reports it can run for this object.
                    // The object's override of the block is used, and the block index i is passed
                    // to ToLua.
                    if (s.SepuedeEjecutar(BasixObject))
                    {
                        System.Text.StringBuilder S = BloquesData[i].BloqueAsignacion.DameOverride(BasixObject).ToLua(i);
                        C.Append(S);
                    }
                }

            }
        }


        // The end of each run goes through FinEjecucion, and the following yield hands control
        // back before the loop repeats.
        C.Append("this.FinEjecucion();").Append(Environment.NewLine);
        C.Append("coroutine.yield();").Append(Environment.NewLine);
        C.Append("end").Append(Environment.NewLine);
        C.Append("end").Append(Environment.NewLine);
        return C.ToString();
    }


    /// <summary>
    /// The three Ejecutar overloads differ only in the event context they record. Each one stores
    /// its collision or collider and clears the other, so a field never holds data left from an
    /// earlier event. Lua is generated again on every call.
    /// </summary>
    internal void Ejecutar(BasixObject BasixObject, TipoEventoBasix Tipo, EventoBasix Evento)
    {
        ObjetoColision = null;
        ObjetoCollider = null;
        VM.Ejecutar(ToLua(BasixObject), BasixObject, Tipo, Evento);
    }
    internal void Ejecutar(BasixObject BasixObject, Collision ObjetoColision, TipoEventoBasix Tipo, EventoBasix Evento)
    {
        this.ObjetoColision = ObjetoColision;
        ObjetoCollider = null;
        VM.Ejecutar(ToLua(BasixObject), BasixObject, ObjetoColision, Tipo, Evento);
    }
    Collision ObjetoColision;
    Collider ObjetoCollider;
    internal void Ejecutar(BasixObject BasixObject, Collider ObjetoCollider, TipoEventoBasix Tipo, EventoBasix Evento)
    {
        ObjetoColision = null;
        this.ObjetoCollider = ObjetoCollider;
        VM.Ejecutar(ToLua(BasixObject), BasixObject, ObjetoCollider, Tipo, Evento);
    }

    internal bool RunStep()
    {
        return VM.RunStep();

    }
    internal bool Run()
    {
        return VM.Run();

    }

    /// <summary>
    /// Always reports true, whatever the VM does.
    /// </summary>
    internal bool ReinitStep(bool ReinitToUltimaSentencia)
    {
        VM.ReinitStep(ReinitToUltimaSentencia);

        return true;
    }

    /// <summary>
    /// For each Sentencia block, checks the written expression against the clone list. The first
    /// time an override is required, it is created on basixObject and the method returns, so later
    /// blocks are not examined in that call. If the block's own expression needs no override, its
    /// existing overrides are checked in order instead. The first one that needs an override
    /// produces one, and the loop then moves on to the next block.
    /// </summary>
    internal void GenerarOverrides(List<ClonadoDataBase> clonados, BasixObject basixObject)
    {
        int NBloques = BloquesData.Count;
        for (int idx = 0; idx < NBloques; idx++)
        {
            if (BloquesData[idx].Tipo == BloqueLuaTipo.Sentencia)
            {
                if (BloquesData[idx].BloqueAsignacion != null)
                {
                    // This expects every Sentencia block's BloqueAsignacion to be a
                    // BloqueLua_Sentencia_DataFinal. The "as" cast gives null if the sentence is
                    // not a Sentencia_Escrita_Data.
                    Sentencia_Escrita_Data SentenciaData = (((BloqueLua_Sentencia_DataFinal)BloquesData[idx].BloqueAsignacion).SentenciaData as Sentencia_Escrita_Data);

                    string Nueva = (SentenciaData)._sentencia_IDExpresion;
                    bool OverrideRequired = false;
                    string ExpresionOverride = TextExpresionBasix.GenerarOverrides(Nueva, clonados, out OverrideRequired);

                    if (OverrideRequired)
                    {
                        basixObject.GenerarOverride(BloquesData[idx], ExpresionOverride);
                        return;
                    }
                    else
                    {

                        int NOverrides = BloquesData[idx].BloqueAsignacion.Overrides.Count;
                        for (int i = 0; i < NOverrides; i++)
                        {
                            SentenciaData = (((BloqueLua_Sentencia_DataFinal)BloquesData[idx].BloqueAsignacion.Overrides[i]).SentenciaData as Sentencia_Escrita_Data);

                            string ExpresionOverrideClon = TextExpresionBasix.GenerarOverrides(SentenciaData._sentencia_IDExpresion, clonados, out OverrideRequired);


                            if (OverrideRequired)
                            {
                                basixObject.GenerarOverride(BloquesData[idx], ExpresionOverrideClon);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
