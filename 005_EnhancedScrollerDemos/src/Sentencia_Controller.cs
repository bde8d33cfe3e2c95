/*
 * Base model and view for statements in the visual Lua editor. SentenciaData holds the shared
 * state: type, wait and run-once flags, parent class and statement text. It writes these to XML
 * nodes and to indented Lua, and subclasses override the text, their specific XML part and the Lua
 * output. Per-object variants live in BloqueLuaData_Final; DameSentenciaData and IsOverride query
 * it, and the wait and run-once flags are pushed to its overrides. Sentencia_Controller is the
 * MonoBehaviour base: Init links a statement view to its parent block, and subclasses fill
 * FromData and ToData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a parameter's position in an expression with the ID assigned to it; SentenciaRemplace
/// keeps one entry per index.
/// </summary>
public class ParametoSentenciaConID
{
    public int index;
    public string ID;
}

[Serializable]
public class SentenciaData
{
    /// <summary>
    /// ID de cada una de las sentencias, es siempre UNICO, lo genera la herramienta
    /// </summary>
    private long _SentenciaID;
    /// <summary>
    /// Zero means "not yet assigned": the first read of a zero value fetches a key from helperPTW,
    /// and setting 0 makes the next read generate a fresh one.
    /// </summary>
    public long SentenciaID
    {
        get 
        {
            //Si no existe la generamos
            if(_SentenciaID == 0)
            {
                _SentenciaID = helperPTW.DameKeyNumerica();
            }
            return _SentenciaID; 
        }
        set 
        {            
            _SentenciaID = value; 
        }
    }
    /// <summary>
    /// Lista de BacicObjects que nos e han podido vincular a variables en los SintacticAnalisis
    /// </summary>
    public List<ParametoSentenciaConID> ParametrosConIDs=new List<ParametoSentenciaConID>();
    /// <summary>
    /// Clases basix que han ejecutado este trigger
    /// </summary>
    public List<long> BasixObjectEjecutado = new List<long>();
    public TipoSentencia TipoSentencia;
    private bool _Esperar;
    public bool PuedeSerAsincrona = true;
    public bool PuedeSerOverride = true;
    /// <summary>
    /// Setting the wait flag also copies it to the statement data of every override in the final
    /// block.
    /// </summary>
    public bool Esperar
    {
        get { return _Esperar; }
        set
        {
            _Esperar = value;
            Esperar_SetExecuteOne(value);
        }
    }
    /// <summary>
    /// Does nothing until BloqueLuaData_Final is attached. The override count is read once into j
    /// before the loop, and overrides without statement data are skipped.
    /// </summary>
    public void  Esperar_SetExecuteOne(bool valor)
    {
        if (BloqueLuaData_Final != null)
        {
            for (int j = BloqueLuaData_Final.Overrides.Count, i = 0; i < j; i++)
            {
                SentenciaData SentenciaData = BloqueLuaData_Final.Overrides[i].GetSentenciaData();
                if(SentenciaData!=null)SentenciaData.Esperar = valor;
            }
        }
    }

    public bool _ExecuteOnce;
    /// <summary>
    /// Works like Esperar: through Overrides_SetExecuteOne, the overrides of this statement get the
    /// same run-once flag.
    /// </summary>
    public bool ExecuteOnce
    {
        get { return _ExecuteOnce; }
        set
        {
            _ExecuteOnce = value;
            Overrides_SetExecuteOne(value);
        }
    }
    public void Overrides_SetExecuteOne(bool valor)
    {
        if (BloqueLuaData_Final != null)
        {
            for (int j = BloqueLuaData_Final.Overrides.Count, i = 0; i < j; i++)
            {
                SentenciaData SentenciaData = BloqueLuaData_Final.Overrides[i].GetSentenciaData();
                if (SentenciaData != null) SentenciaData.ExecuteOnce = valor;
            }
        }
    }

    //Clase basix Padre donde se pertenece esta sentencia
    public ClaseBasix ClaseBasixPadre;
    //Sentencia despues de la interpretacion de variables
    private string _sentencia="";
    public virtual string sentencia { 
        get => _sentencia;
        set { _sentencia = value; }
    }
    public BloqueLuaData_Final BloqueLuaData_Final;

    /// <summary>
    /// Precondition: BloqueLuaData_Final must be set, as it also must for DameSentencia and
    /// DameSentenciaData.
    /// </summary>
    public bool IsOverride(BasixObject BasixObject)
    {
        return BloqueLuaData_Final.IsOverride(BasixObject);
    }

    /// <summary>
    /// Dame la sentencia correspondiente
    /// </summary>
    /// <returns></returns>
    public virtual string DameSentencia(BasixObject BasixObject)
    {
        // Returns the text of whatever statement data the final block holds for this object's
        // IDBasixObject, which need not be this instance.
        return BloqueLuaData_Final.GetSentenciaData(BasixObject.IDBasixObject).sentencia;
    }

    public virtual SentenciaData DameSentenciaData(BasixObject BasixObjetc)
    {
        return BloqueLuaData_Final.GetSentenciaData(BasixObjetc.IDBasixObject);
    }

    public SentenciaData()
    {
        ClaseBasixPadre = null;
    }
    /// <summary>
    /// Reads nodes "T", "W" and "EO", defaulting to "0". Esperar and ExecuteOnce are set through
    /// their properties, so loading also pushes both flags to any overrides already attached.
    /// </summary>
    public virtual void FromXML(System.Text.StringBuilder xml, ClaseBasix ClaseBasixPadre)
    {
        this.ClaseBasixPadre = ClaseBasixPadre;
        PTW_XML XMLBloque = new PTW_XML(xml);
        TipoSentencia = (TipoSentencia)XMLBloque.Nodo("T", "", "0", true).ToINT();
        Esperar = XMLBloque.Nodo("W", "", "0", true).ToBool();
        ExecuteOnce = XMLBloque.Nodo("EO", "", "0", true).toBool();
    }

    public virtual void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        
    }

    /// <summary>
    /// Without an override the shared text changes; with one, only the active object's statement
    /// data in the final block is updated.
    /// </summary>
    public virtual void Setsentencia(string sentenciatext, bool isOverride, BasixObject basixObjectActivo)
    {
        if (!isOverride) sentencia = sentenciatext;
        else DameSentenciaData(basixObjectActivo).sentencia = sentenciatext;

    }
    public virtual int VariableReferencias(VariableLUA variable)
    {
        return 0;
    }
    /// <summary>
    /// Writes only the three shared nodes; subclasses append their "Esp" part after this.
    /// </summary>
    public virtual System.Text.StringBuilder ToXML()
    {
        PTW_XML XMLBloque = new PTW_XML();
        XMLBloque.CrearNodo("T", (int)TipoSentencia);
        XMLBloque.CrearNodo("W", Esperar);
        XMLBloque.CrearNodo("EO", ExecuteOnce);
        return XMLBloque.XML;
    }
    public virtual System.Text.StringBuilder EspecificoToXML()
    {
        return new System.Text.StringBuilder("<Esp></Esp>");
    }
    public virtual void EspecificoFromXML(string Especifico)
    {
        
    }
    /// <summary>
    /// Adds one space per indentation level, so ToLua(3) gives "   "; subclasses append their
    /// statement to it. Zero or a negative level gives an empty builder.
    /// </summary>
    public virtual System.Text.StringBuilder ToLua(int indentacion)
    {
        System.Text.StringBuilder STB = new System.Text.StringBuilder();
        for (int i=0;i< indentacion;i++)
        {
            STB.Append(" ");
        }        
        return STB;
    }

    public virtual bool SintaxisCorrecta(CheckErrorLUA ResultadoCheckError)
    {        
        return true;
    }

    /// <summary>
    /// With ExecuteOnce, the first call for an object ID records the ID and returns true, and later
    /// calls for that ID return false until Clear. For example, object 7 gets true, then false.
    /// Without ExecuteOnce the result is always true.
    /// </summary>
    internal bool SepuedeEjecutar(BasixObject basixObject)
    {
        if (ExecuteOnce)
        {
            bool EstaContenido = BasixObjectEjecutado.Contains(basixObject.IDBasixObject);
            if (!EstaContenido) BasixObjectEjecutado.Add(basixObject.IDBasixObject);
            return !EstaContenido;
        }

        return true;
    }

    internal void Clear()
    {
        BasixObjectEjecutado.Clear();
    }

    /// <summary>
    /// Entering and leaving play both reset the run-once record, so each session starts with no
    /// object marked as executed.
    /// </summary>
    internal void PlayExit()
    {
        Clear();
    }

    internal void PlayEnter()
    {
        Clear();
    }

    
    
    
}

public class Sentencia_Controller : MonoBehaviour
{
    public SentenciaData SentenciaDataBase;
    public BloqueLUA_Sentencia_Controller BloqueLUA_Sentencia_Controller;
    public Color ColorError = Color.red;
    public Color ColorNomal;
    public BloqueLUA_Controller Padre;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Stores the owning block; a missing SentenciaDataBase is only logged, and Init continues.
    /// </summary>
    public virtual void Init(BloqueLUA_Controller BloqueLUA_Controller)
    {
        Padre = BloqueLUA_Controller;
        if (SentenciaDataBase == null) DebugPTW.LogError("Sentencia Base Nula!!!");
    }

    public virtual void MarcarError(bool valor)
    {
    }
    public virtual void RefreshRefactorizacion() { }

    public virtual void EditarCodigoEnabled(bool valor)
    {        
    }

    public virtual void FromData()
    {
        
    }

    public virtual void ToData()
    {

    }

    public virtual void OverrideClick()
    {
        
    }
}

public class Sentencia_Break_Controller : Sentencia_Controller
{
    /// <summary>
    /// Tags the serialized data as a break, so SentenciaDataBase must be assigned in the Inspector
    /// before Awake runs.
    /// </summary>
    private void Awake()
    {
        SentenciaDataBase.TipoSentencia = TipoSentencia.Break;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
