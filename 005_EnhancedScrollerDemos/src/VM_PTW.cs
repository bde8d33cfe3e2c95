/*
 * Runs user Lua code through the MoonSharp interpreter as a resumable coroutine for a BasixObject
 * and one of its events, and exposes methods that the script calls back into. Ejecutar compiles
 * the code or reuses the compiled script, copies the object's variables into the script and
 * resumes the coroutine. The script then reports progress through yield,
 * EjecutandoSentenciaAsincrona and FinEjecucion, which set Estado and copy values back to the
 * object. The debug hooks StepDebug and StepDebugFor pause, highlight and refresh the variable
 * table, while Run, RunStep and ReinitStep drive stepping from outside. VM_PTWlite keeps only the
 * compile-and-resume loop and has no owning object.
 */
using MoonSharp.Interpreter;
using System;
using UnityEngine;
using I2.Loc;

/// <summary>
/// Each instance holds one script, one coroutine and one running state at a time, so an Ejecutar
/// call made while a run is active or waiting is ignored rather than queued.
/// </summary>
public class VM_PTW 
{
    /// <summary>
    /// Raised alongside BasixObject.ErrorEjecutarScript whenever compiling or running fails, with
    /// the code, the message and the event of that run.
    /// </summary>
    public event ErrorEjecutarDelegado ErrorEjecutarScript;
    public delegate void ErrorEjecutarDelegado(BasixObject BasixObject, string codigo, string mensaje, EventoBasix evento);
    /// <summary>
    /// Coroutine built from the compiled chunk; Resume steps it and Dispose drops it, so it is null
    /// before the first Ejecutar and after a failure, Stop or ReinitStep.
    /// </summary>
    private DynValue _corrutina;

    public DynValue corrutina
    {
        get { return _corrutina; }
     }

     public DynValue funcion;
    public Script script;
    
    /// <summary>
    /// When set, the callbacks that act on scene objects or paths skip their effect, the path
    /// methods also skip their error reporting, and FinEjecucion skips its first copy of script
    /// values back to the object.
    /// </summary>
    internal bool ComprobandoSintaxis;
     /// <summary>
     /// Set by the Collision overload of Ejecutar and cleared by the Collider overload; the main
     /// overload touches neither, so a later run started through it keeps the previous collision.
     /// </summary>
     private  Collision ObjetoColision;
     private Collider ObjetoCollider;
    

    
    /// <summary>
    /// Entry for runs started with a Collider: the collision is cleared, so the CollisionObject_
    /// methods return their empty results for this run.
    /// </summary>
    public void Ejecutar(string codigo, BasixObject BasixObject, Collider ObjetoCollider, TipoEventoBasix Tipo, EventoBasix Evento)
    {
        ObjetoColision = null;
        this.ObjetoCollider = ObjetoCollider;
        Ejecutar(codigo, BasixObject, Tipo, Evento);
    }

    /// <summary>
    /// Entry for runs started with a Collision, which the CollisionObject_ methods read for the
    /// rest of this run.
    /// </summary>
    public void Ejecutar(string codigo, BasixObject BasixObject, Collision ObjetoColision, TipoEventoBasix Tipo, EventoBasix Evento)
    {
        this.ObjetoColision = ObjetoColision;
        ObjetoCollider = null;
        Ejecutar(codigo, BasixObject, Tipo, Evento);
    }

    /// <summary>
    /// Frame stamp of the last call that passed the frame check, starting at -1 so the first call
    /// always passes; only one Ejecutar per frame gets through for this instance, whatever its
    /// event.
    /// </summary>
    private int Frame = -1;

    private BasixObject BasixObject;

    /// <summary>
    /// Main entry. On a fresh instance script is null, so the else branch builds a Script,
    /// registers the callbacks, compiles the code and wraps the result in a coroutine. Variables
    /// are then copied in, Estado becomes Ejecutando, and the coroutine is resumed until the script
    /// yields or ends. A compile error or ScriptRuntimeException reports through both error
    /// channels, sets Finalizado and disposes, so the next call rebuilds from scratch.
    /// </summary>
    public void Ejecutar(string codigo, BasixObject BasixObject, TipoEventoBasix Tipo, EventoBasix Evento)
    {
        // A second call in the same frame returns here even when the first call has already
        // finished.
        if (Frame == Time.frameCount) { return; }
        Frame = Time.frameCount;
        // The frame stamp is stored before this check, but the object and event only after it, so
        // a call rejected here leaves the running call's object and event in place.
        if (Estado == EstadoEjecucion.Ejecutando || Estado == EstadoEjecucion.EsperandoSentenciaSincrona) { return; }
        this.BasixObject = BasixObject;
        this.Evento = Evento;
        // Errors from the previous run are cleared first; callbacks may set them again during this
        // run.
        ErrorString = "";
        ErrorLUA = global::ErrorLUA.NoError;
        
        // Fast path: an existing script with identical code is reused when FastScript is on. It is
        // recompiled inside the same Script only when the object reports that the event of this
        // type has changed; otherwise the existing coroutine is resumed as it stands.
        if (script != null && this.codigo == codigo && LUAPTW_Interprete.FastScript)
        {
            if (BasixObject.EventoCambiado(Tipo))
            {
                    // The old function and coroutine are dropped before compiling, so a compile
                    // failure leaves no coroutine behind before Dispose.
                    funcion = null;
                _corrutina = null;
                    try
                    {
                        funcion = script.DoString(codigo);
                    }
                    catch (Exception mensajeError)
                    {
                        if (ErrorEjecutarScript != null) { ErrorEjecutarScript(BasixObject, codigo, "Syntax Error: " + mensajeError.Message, this.Evento); }
                        BasixObject.ErrorEjecutarScript(codigo, "Syntax Error: " + mensajeError.Message, this.Evento);
                        Estado = EstadoEjecucion.Finalizado;
                        Dispose();
                        return;
                    }
                            this.codigo = codigo;
                _corrutina = script.CreateCoroutine(funcion);
                // On this path the callbacks are registered again after recompiling, on the same
                // Script object.
                LUAPTW_Interprete.AddObjetosFuncionesalScript(script, this);
            }
        }
        else
        {
            // Registers VM_PTW with MoonSharp so that instances can be passed into scripts as
            // userdata.
            UserData.RegisterType<VM_PTW>(InteropAccessMode.Default, null);

            script = new Script();
                // Here the callbacks are registered before compiling, so top-level code run by
                // DoString can already reach them.
                LUAPTW_Interprete.AddObjetosFuncionesalScript(script, this);
                funcion = null;
                _corrutina = null;
                try
                {
                    // DoString runs the chunk's top-level code and returns its result, and that
                    // value becomes the coroutine body below, so the code is expected to return a
                    // function.
                    funcion = script.DoString(codigo);
                }
                catch (Exception mensajeError)
                {
                    if (ErrorEjecutarScript != null) { ErrorEjecutarScript(BasixObject, codigo, "Syntax Error: " + mensajeError.Message, this.Evento); }
                    BasixObject.ErrorEjecutarScript(codigo, "Syntax Error: " + mensajeError.Message, this.Evento);
                     
                    Estado = EstadoEjecucion.Finalizado;
                    Dispose();
                    return;
                }
                this.codigo = codigo;
                _corrutina = script.CreateCoroutine(funcion);

        }

        // Copies the object's variables into the script on both paths just before starting, so a
        // reused script sees current values.
        LUAPTW_Interprete.FromVariables2Script(BasixObject, script);

        // Set only after compiling has succeeded; through the setter, this state also reaches the
        // current event.
        Estado = EstadoEjecucion.Ejecutando;

        try
        {
                // When debugging without a pending re-run to the last statement, the coroutine is
                // resumed twice. Resume does nothing once the first call has left Estado
                // Finalizado, so a script that ends in one step is not resumed again. During a
                // re-run only one Resume happens, and StepDebug skips forward.
                if (!ReinitToUltimaSentencia && LUAPTW_Interprete.DepurandoCodigo) { Resume(); }
            Resume();
        }
        catch (MoonSharp.Interpreter.ScriptRuntimeException e)
        {
                // Only ScriptRuntimeException is caught here; other exception types thrown while
                // resuming reach the caller.
                Debug.Log(e.DecoratedMessage);
                if (ErrorEjecutarScript != null) { ErrorEjecutarScript(BasixObject, codigo, e.DecoratedMessage, this.Evento); }
                BasixObject.ErrorEjecutarScript(codigo, "Syntax Error: " + e.DecoratedMessage, this.Evento);

                Estado = EstadoEjecucion.Finalizado;
                Dispose();
        }
    }

    public string ErrorString;
    public ErrorLUA ErrorLUA;
    public string codigo;
    /// <summary>
    /// Returns the source text the current script holds at index 1, so it needs a script that
    /// Ejecutar has built and that has not been disposed.
    /// </summary>
    public string GetCodigoVM()
    {
        return script.GetSourceCode(1).Code;
    }
    /// <summary>
    /// Drops the script and coroutine, forces a garbage collection and marks the run finished; the
    /// state change also reaches the current event.
    /// </summary>
    public void Stop()  
    {
        Dispose();
        System.GC.Collect();
     Estado=EstadoEjecucion.Finalizado;
    }

    /// <summary>
    /// Clears the script, coroutine and function but leaves Estado, the owner and the event as they
    /// were; with script null, the next Ejecutar takes the rebuild branch.
    /// </summary>
    public void Dispose()
    {
        script = null;
        _corrutina = null;
        funcion = null;
    }

    /// <summary>
    /// Called from the script to mark a pause. The statement ID is not used, and Resume accepts the
    /// Yield state, so the next Resume continues the run.
    /// </summary>
    public void yield(long SentenciaID)
    {
        Estado = EstadoEjecucion.Yield;
    }

    public void RaiseTheEvent(string mensaje)
    {
        Debug.Log("fin ejecucion");
    }

    /// <summary>
    /// Called from the script when it finishes. Values are copied back to the object unless it
    /// cancelled that or only syntax is being checked, and then the object is told. When the visual
    /// script panel is active, the copy is made again regardless of those conditions and its
    /// variable table is refreshed. Last, the finish time for this event type is stored for
    /// Time_DeltaTime.
    /// </summary>
    public void FinEjecucion()
    {
        Estado = EstadoEjecucion.Finalizado;
        if (BasixObject != null && !BasixObject.CancelUpdateVariables && !ComprobandoSintaxis) { LUAPTW_Interprete.FromScript2Variables(BasixObject, script); }
        BasixObject.VM_FinEjecucion();

        if (LUAPTW_Interprete.LuaControllers.LUAVisualScript != null && LUAPTW_Interprete.LuaControllers.LUAVisualScript.gameObject.activeInHierarchy)
        {
            LUAPTW_Interprete.FromScript2Variables(BasixObject, script);
            LUAPTW_Interprete.UpdateValoresVariables(BasixObject.VariablesLocalesTablaEjecucion);
        }
    
            BasixObject.UltimallamadaTime(Evento.Tipo).UltimallamadaTime = Time.unscaledTime;
    }

    /// <summary>
    /// Devuelve el tiempo en segundos entre el frame ejecutado actual y la última llamada a otro evento de ese mismo tipo
    /// </summary>
    public float Time_DeltaTime()
    {
        // Example: if the last run of this event type finished at unscaledTime 10.0 and now is
        // 10.25, the result is 0.25 s. Without an owner or an event, the frame's scaled deltaTime
        // is returned instead.
        if (BasixObject != null && Evento!=null)
        {
            return Time.unscaledTime - BasixObject.UltimallamadaTime(Evento.Tipo).UltimallamadaTime;
        }
        else
        {
            return Time.deltaTime ;
        }
    }

    /// <summary>
    /// These four methods use the local clock and the current culture's formats.
    /// </summary>
    public string Time_CurrentTime_ShortString()
    {
        return DateTime.Now.ToShortTimeString();
    }
    public string Time_CurrentTime_LongString()
    {
        return DateTime.Now.ToLongTimeString();
    }
    public string Time_CurrentDate_ShortString()
    {
        return DateTime.Now.ToShortDateString();
    }
    public string Time_CurrentDate_LongString()
    {
        return DateTime.Now.ToLongDateString();
    }
    /// <summary>
    /// True only with an owner whose GameObject is active in the hierarchy, so an inactive parent
    /// also gives false.
    /// </summary>
    public bool Visible()
    {
        return BasixObject!=null && BasixObject.gameObject.activeInHierarchy;
    }

    /// <summary>
    /// An unknown class sets a VariableNoDefinida error and returns 0, the same value a known class
    /// with no instances gives, so callers must read ErrorString or ErrorLUA to tell the two apart.
    /// </summary>
    public int GetCount( string ClassName)
    {
        if (LUAPTW_Interprete.BasixProgram.DameClase(ClassName, false) == null) {
            ErrorString = "La clase '" + ClassName + "' no existe, comprueba que existe una clase con el nombre '" + ClassName + "'. No se puede intentar obtener el número de objetos instanciados de una clase que no existe";
            ErrorLUA = global::ErrorLUA.VariableNoDefinida;
            return 0;
        }
        return LUAPTW_Interprete.BasixProgram.GetClassCount(ClassName);
    }
    /// <summary>
    /// Copies the object's variables into the script again; the line and statement ID are not used.
    /// </summary>
    public void StepDebugFromVariable2Script(int Lineacodigo, long SentenciaID)
    {
        LUAPTW_Interprete.FromVariables2Script(BasixObject, script);
    }

    /// <summary>
    /// Per-statement debug hook called by the script. During a re-run, each statement without a
    /// breakpoint is skipped with the pause flag off until the ID in UltimaSentenciaID is reached;
    /// there the pause flag is set and the re-run ends. Otherwise, and always at a breakpoint, the
    /// ID is recorded and the pause flag is set. Skipped statements return early, with no highlight
    /// and no variable refresh.
    /// </summary>
    public void StepDebug(int Lineacodigo, string sentencia, long SentenciaID)
    {

        // ID 0 marks the start of the program: it shows the start message and hides the debug
        // cursor below.
        if (SentenciaID == 0) { LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.PanelDebug.MostarMensaje("Iniciada ejecución del programa, pulsa 'Run' para ejecutar hasta el final o hasta un punto de interrupción, o 'Step by Step' para ejecutar paso a paso", Color.cyan, 0.5f); }

        bool HasBreackPoint = LUAPTW_Interprete.hasBreakPoint(SentenciaID);
        if (ReinitToUltimaSentencia && !HasBreackPoint)
        {
            if (SentenciaID == UltimaSentenciaID)
            {
                PausaEnSiguienteInstruccion = true;
                if(script!=null)
                    script.Globals["pausaensiguienteinstruccion"] = true;
                ReinitToUltimaSentencia = false;
            }
            else
            {
                PausaEnSiguienteInstruccion = false;
                if (script != null)
                    script.Globals["pausaensiguienteinstruccion"] = false;
               
                    return;
               }
            
          }
        else
        {
            if (HasBreackPoint) { LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.PanelDebug.MostarMensaje("Script Detenido en un Punto de Interrupción", Color.yellow, 0.5f); }
            UltimaSentenciaID = SentenciaID;
            if (script != null)
            {
                PausaEnSiguienteInstruccion = true;
                script.Globals["pausaensiguienteinstruccion"] = true;
            }
        }

        if (LUAPTW_Interprete.LuaControllers.LUAVisualScript != null) { LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.SetActive(SentenciaID == 0 ? false : true); }

        // The statement text is decoded only for this log line.
        Debug.Log(Lineacodigo.ToString() +" :: "+ QuickLZ.Decode64toString(sentencia)+"::"+ SentenciaID.ToString());
        LUAPTW_Interprete.ResaltarLineaCodigo(SentenciaID, Color.green);
        // At every stop, the script's values are copied to the object and the table is refreshed,
        // so the panel shows the state as of this statement.
        LUAPTW_Interprete.FromScript2Variables(BasixObject, script);
        LUAPTW_Interprete.UpdateValoresVariables(BasixObject.VariablesLocalesTablaEjecucion);
    }

    /// <summary>
    /// Loop version of StepDebug, with the same skipping rules, that also writes the counter Index
    /// into the script global named Indexname. Unlike StepDebug, a skipped iteration still stores
    /// the counter and refreshes the variable table. For a loop starting at INICIO 1, iteration 1
    /// is highlighted green and iterations 2, 3 and on are yellow.
    /// </summary>
    public void StepDebugFor(bool ActualizarTablaVariables,int Lineacodigo,string sentencia, long SentenciaID,int Index, string Indexname, int INICIO)
    {
        if (SentenciaID == 0) { LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.PanelDebug.MostarMensaje("Iniciada ejecución del programa, pulsa 'Run' para ejecutar hasta el final o hasta un punto de interrupción, o 'Step by Step' para ejecutar paso a paso", Color.cyan, 0.5f); }

        bool HasBreackPoint = LUAPTW_Interprete.hasBreakPoint(SentenciaID);
        if (ReinitToUltimaSentencia && !HasBreackPoint)
        {
            if (SentenciaID == UltimaSentenciaID)
            {
                PausaEnSiguienteInstruccion = true;
                if (script != null)
                    script.Globals["pausaensiguienteinstruccion"] = true;
                ReinitToUltimaSentencia = false;
            }
            else
            {
                PausaEnSiguienteInstruccion = false;
                if (script != null)
                    script.Globals["pausaensiguienteinstruccion"] = false;
                if (script != null)
                    script.Globals[Indexname] =Index;
                LUAPTW_Interprete.FromScript2Variables(BasixObject, script);
                LUAPTW_Interprete.UpdateValoresVariables(BasixObject.VariablesLocalesTablaEjecucion);
                return;
            }

        }
        else
        {
            if (HasBreackPoint) { LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.PanelDebug.MostarMensaje("Script Detenido en un Punto de Interrupción", Color.yellow, 0.5f); }
            UltimaSentenciaID = SentenciaID;
            if (script != null) { script.Globals["pausaensiguienteinstruccion"] = true; }
        }

        Debug.Log(Lineacodigo.ToString() + " :: " + QuickLZ.Decode64toString(sentencia) + "::" + SentenciaID.ToString());
        if (script != null) { script.Globals[Indexname] = Index; }
        if (Index == INICIO)
        {
            LUAPTW_Interprete.ResaltarLineaCodigo(SentenciaID, Color.green);
        }
        else
        {
            LUAPTW_Interprete.ResaltarLineaCodigo(SentenciaID, Color.yellow);
        }
        LUAPTW_Interprete.FromScript2Variables(BasixObject, script);
        LUAPTW_Interprete.UpdateValoresVariables(BasixObject.VariablesLocalesTablaEjecucion);
    }

    /// <summary>
    /// Resets for a new debug run. The state nulo makes Resume return false and lets the next
    /// Ejecutar pass its state check. The flag chooses between re-running to UltimaSentenciaID
    /// (true) and stepping from the start (false), and Dispose makes the next Ejecutar rebuild the
    /// script.
    /// </summary>
    public void ReinitStep(bool ReinitToUltimaSentencia)
    {
        Estado = EstadoEjecucion.nulo;
        this.ReinitToUltimaSentencia = ReinitToUltimaSentencia;
            Dispose();
    }

    /// <summary>
    /// Runs on to the end or the next breakpoint: the re-run flag with target -1 makes StepDebug
    /// keep skipping statements that have no breakpoint, and a breakpoint sets the pause flag. When
    /// the run is finished, or Estado holds the enum's zero value, it only sets those fields and
    /// returns false.
    /// </summary>
    public bool Run()
    {
        if (Estado != EstadoEjecucion.Finalizado && Estado != 0)
        {
            ReinitToUltimaSentencia = true;
            UltimaSentenciaID = -1;
            return Resume();
        }
        else
        {
            ReinitToUltimaSentencia = true;
            UltimaSentenciaID = -1;
            return false;
        }
    }
    /// <summary>
    /// Single step: clearing the re-run flag makes the next StepDebug record and pause at whatever
    /// statement comes next. Returns false once the run has finished.
    /// </summary>
    public bool RunStep()
    {
        if ( Estado != EstadoEjecucion.Finalizado)
        {
            ReinitToUltimaSentencia = false;
            return Resume();
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Shows or hides object number i of a class. Any ErrorString left non-empty afterwards,
    /// whether set by this call or by an earlier callback in the run, is rewritten to the
    /// class-missing message.
    /// </summary>
    public void SetVisible(int i, string ClassNameID, string ClassnameEscrito, bool visible)
    {
        if (visible)
        {
            Show(i, ClassNameID, ClassnameEscrito);
        }
        else
        {
            Hide(i, ClassNameID,ClassnameEscrito);
        }
        if (ErrorString != "") { ErrorString = Traducir("La clase '{0}' no existe, comprueba que existe una clase con el nombre '{0}'. Si no existe la clase, no puedes intentar acceder a los objetos derivados de ésta.", ClassnameEscrito);
            ErrorLUA = global::ErrorLUA.VariableNoDefinida;
        }
    }

    /// <summary>
    /// Writes the object at index into the script global named by the last argument, or nil when
    /// none is found, so the script can test for it; nothing is written while only checking syntax.
    /// </summary>
    public void GetclassObjectByIndex(int index, string ClassNameID, string ClassnameEscrito, string NombreVariableObjetoenScript)
    {
        if (ComprobandoSintaxis) { return; }
        
       BasixObject Objeto = LUAPTW_Interprete.BasixProgram.GetClassObjectIndexByClassID(index, ClassNameID);
        if (Objeto != null)
        {
            script.Globals[NombreVariableObjetoenScript] = Objeto;  
        }
        else
        {
            script. Globals[NombreVariableObjetoenScript]=null;
        }
    }

    /// <summary>
    /// The message is looked up in the current language and then formatted, so placeholders such as
    /// {0} must be kept in each translation as well as in the fallback key.
    /// </summary>
    internal static string Traducir(string p, params string[] parametros)
    {
        string Texto = Traducir(p);
        return string.Format(Texto, parametros);
    }

    /// <summary>
    /// An empty translation falls back to the key itself, which is the Spanish message text.
    /// </summary>
    internal static string Traducir(string p)
    {
        string local = ScriptLocalization.Get(p);
        if (local == string.Empty)
        {
            return p;
        }
        return local;
    }

    /// <summary>
    /// Resolves the class by ID, then object i by class name. A missing class sets
    /// VariableNoDefinida even while checking syntax; an existing class with no object at i does
    /// nothing and sets no error.
    /// </summary>
    public void Hide( int i, string ClassNameID, string ClassnameEscrito)
    {
        ClaseBasix claseBasix= LUAPTW_Interprete.BasixProgram.DameClaseByClassNameID(ClassNameID);
        BasixObject GO = null;
        if (claseBasix != null)
        {
            GO = LUAPTW_Interprete.BasixProgram.GetClasObjectIndex(i, claseBasix.Nombre);
        }
        if (GO != null)
        {
            if (!ComprobandoSintaxis) { GO.BasixSentencias.Hide_Object(); }
        }
        else {
            if (claseBasix == null)
            {
                ErrorString = Traducir("La clase '{0}' no existe, comprueba que existe una clase con el nombre '{0}'. Si no existe la clase, no puedes intentar acceder a los objetos derivados de ésta.", ClassnameEscrito);
                ErrorLUA = global::ErrorLUA.VariableNoDefinida;
            }
        }
    }

    /// <summary>
    /// Same resolution and error rules as Hide(int, ...), calling Show_Object instead.
    /// </summary>
    public void Show(int i, string ClassNameID, string ClassnameEscrito)
    {
        ClaseBasix claseBasix = LUAPTW_Interprete.BasixProgram.DameClaseByClassNameID(ClassNameID);
        BasixObject GO = null;
        if (claseBasix != null)
        {
            GO = LUAPTW_Interprete.BasixProgram.GetClasObjectIndex(i, claseBasix.Nombre);
        }
        if (GO != null)
        {
            if (!ComprobandoSintaxis) { GO.BasixSentencias.Show_Object(); }
        }
        else
        {
            if (claseBasix == null)
            {
                ErrorString = Traducir("La clase '{0}' no existe, comprueba que existe una clase con el nombre '{0}'. Si no existe la clase, no puedes intentar acceder a los objetos derivados de ésta.", ClassnameEscrito);
                ErrorLUA = global::ErrorLUA.VariableNoDefinida;
            }
        }
    }

    /// <summary>
    /// Acts on the owning object and returns whether its GameObject is active afterwards; returns
    /// false while checking syntax or when there is no owner.
    /// </summary>
    public bool Hide()
    {
        if (ComprobandoSintaxis) { return false; }
        if (BasixObject != null)
        {
            BasixObject.BasixSentencias.Hide_Object();
            return BasixObject.gameObject.activeInHierarchy;
        }
        else
        {
            return false;
        }
    }

    public bool Show()
    {
        if (ComprobandoSintaxis) { return false; }
        if (BasixObject != null)
        {
            BasixObject.BasixSentencias.Show_Object();
            return BasixObject.gameObject.activeInHierarchy;
        }
        else
        {
            return false;
        }
    }

    public string CollisionObject_GetClass()
    {
        if (ObjetoColision != null)
        {
            // An object with no BasixObject component, such as plain scenery, has no class and
            // gives "", as no colliding object does; the Show and Hide variants check it the same way.
            BasixObject ObjetoBasix = ObjetoColision.gameObject.GetComponent<BasixObject>();
            return ObjetoBasix != null ? ObjetoBasix.ClaseBasix.Nombre : "";
        }
        else { return "";  }
    }

    /// <summary>
    /// Relative linear velocity of the two colliding bodies, taken from Unity's Collision, or 0
    /// when the run was not started by a collision; the Y and Z variants work the same way.
    /// </summary>
    public float CollisionObject_GetVelocity_X()
    {
        if (ObjetoColision != null)
        {
            return ObjetoColision.relativeVelocity.x;
        }
        else { return 0; }
    }

    public float CollisionObject_GetVelocity_Y()
    {
        if (ObjetoColision != null)
        {
            return ObjetoColision.relativeVelocity.y;
        }
        else { return 0; }
    }

    public float CollisionObject_GetVelocity_Z()
    {
        if (ObjetoColision != null)
        {
            return ObjetoColision.relativeVelocity.z;
        }
        else { return 0; }
    }

    /// <summary>
    /// Acts only when the colliding GameObject carries a BasixObject component; otherwise nothing
    /// happens.
    /// </summary>
    public void CollisionObject_Show()
    {
        if (ObjetoColision != null )
        {
            if (ObjetoColision.gameObject.GetComponent<BasixObject>() != null)
            {
                ObjetoColision.gameObject.GetComponent<BasixObject>().BasixSentencias.Show_Object();
            }
        }
    }

    public void CollisionObject_Hide()
    {
        if (ObjetoColision != null)
        {
            if (ObjetoColision.gameObject.GetComponent<BasixObject>() != null)
            {
                ObjetoColision.gameObject.GetComponent<BasixObject>().BasixSentencias.Hide_Object();
            }
        }
    }

    /// <summary>
    /// Targets the owning object. The defaults play the path once, forward, without ping-pong and
    /// with Time 1.0. Without an owner, nothing happens and no error is set.
    /// </summary>
    public void Path_Activate(string PathNameID, string ActionPathNameEscrito, bool InverseAnimation = false, int Times = 1, bool PingPong = false, float Time = 1.0f , bool AnularTraslacion = true, bool EjecutaryMantener=true)
    {
        if (BasixObject != null)
        {
            Path_ActivateINT(BasixObject, PathNameID,ActionPathNameEscrito, InverseAnimation, Times, PingPong, Time, AnularTraslacion, EjecutaryMantener);
        }
    }
    
    /// <summary>
    /// Targets another object, looked up by its ID. A missing object sets an ExecuteError naming
    /// the written name, unless only checking syntax; the Escrito arguments are used only in
    /// messages.
    /// </summary>
    public void Path_Activate(string ObjectNameID,string ObjectNameEscrito,string PathNameID, string ActionPathNameEscrito, bool InverseAnimation =false, int Times =1, bool PingPong =false,float Time =1.0f, bool  AnularTraslacion=true,bool EjecutaryMantener =true)
    {
       BasixObject Objeto = LUAPTW_Interprete.BasixProgram.DameObjetoInstanciadoFromLUA(ObjectNameID);
        if (Objeto != null)
        {
            Path_ActivateINT(Objeto, PathNameID, ActionPathNameEscrito, InverseAnimation, Times, PingPong, Time, AnularTraslacion, EjecutaryMantener);
        }
        else
        {
            if (!ComprobandoSintaxis) {
                ErrorString = Traducir("Objeto '{0}' No encontrado",ObjectNameEscrito);
                ErrorLUA = ErrorLUA.ExecuteError;
            }
        }
    }

    /// <summary>
    /// The path arrives as a Lua parameter string and is converted to a numeric ID. A result of -1
    /// means it could not be resolved, which sets an ExecuteError unless only checking syntax.
    /// </summary>
    private void Path_ActivateINT(BasixObject Objeto,string PathNameID,string ActionPathNameEscrito, bool InverseAnimation, int Times, bool PingPong, float Time, bool AnularTraslacion, bool EjecutaryMantener)
    {
        DebugPTW.Log(PathNameID);
        long IDActionPath = TextExpresionBasix.FromLuaParametroToID(PathNameID);
        if (IDActionPath != -1)
        {
            Path_ActivateINTFinal(IDActionPath, Objeto, InverseAnimation, Times, PingPong, Time, AnularTraslacion, EjecutaryMantener, ActionPathNameEscrito);
        }
        else
        {
            if (!ComprobandoSintaxis)
            {
                ErrorString = Traducir("ActionPath '{0}' No encontrado en el objeto '{1}", ActionPathNameEscrito,Objeto.NombreAssetPublicoSentencias);
                ErrorLUA = ErrorLUA.ExecuteError;
            }
        }
    }

    /// <summary>
    /// Nothing runs while checking syntax. Otherwise the object starts the path with this VM passed
    /// along, and a false result is reported with the same not-found message as an unresolved ID.
    /// </summary>
    private void Path_ActivateINTFinal(long IDActionPath, BasixObject Objeto, bool  InverseAnimation, int Times, bool  PingPong, float  Time, bool  AnularTraslacion,bool EjecutaryMantener,string ActionPathNameEscrito)
    {
        if (!ComprobandoSintaxis)
        {
            DebugPTW.Log("Path_Activate:" + Objeto.Asset.NombreAssetenEscena + ",IDPath:" + IDActionPath.ToString() + ",InverseAnimation:" + InverseAnimation.ToString() + ",Times:" + Times.ToString() + ",PingPong:" + PingPong.ToString() + ",Time:" + Time.ToString() + ",AnularTraslacion:" + AnularTraslacion.ToString() + ",EjecutaryMantener:" + EjecutaryMantener.ToString());
            if (!Objeto.Path_Activate(IDActionPath, InverseAnimation, Times, PingPong, Time, AnularTraslacion, EjecutaryMantener, this, ComprobandoSintaxis))
            {
                ErrorString = Traducir("ActionPath '{0}' No encontrado en el objeto '{1}" , ActionPathNameEscrito, Objeto.NombreAssetPublicoSentencias);
                ErrorLUA = ErrorLUA.ExecuteError;
            }
        }
    }

    public void UpdateVariable(string nombre, string valor)
    {

    }
    public void UpdateVariable(string nombre, float valor)
    {

    }

    /// <summary>
    /// Called by the script before a statement that completes later. The waiting state blocks new
    /// Ejecutar calls while still letting Resume continue, and current values are pushed to the
    /// object meanwhile; EndSentencia resumes the run.
    /// </summary>
    public void EjecutandoSentenciaAsincrona()
    {
        Estado = EstadoEjecucion.EsperandoSentenciaSincrona;
        FromScript2Variables();
    }

    /// <summary>
    /// Resumes only a run that is waiting on such a statement, then copies the values again. Resume
    /// leaves Estado unchanged, so it stays waiting until the script sets another state.
    /// </summary>
    internal void EndSentencia()
    {
        if (Estado == EstadoEjecucion.EsperandoSentenciaSincrona)
        {
            Resume();
              FromScript2Variables();
        }
    }


    /// <summary>
    /// Copies script values to the owner with CancelUpdateVariables set to false for the call and
    /// restored afterwards, so the object's own setting survives these mid-run copies.
    /// </summary>
    private void FromScript2Variables()
    {
        if (BasixObject != null && !ComprobandoSintaxis)
        {
            bool tmp = BasixObject.CancelUpdateVariables;
            BasixObject.CancelUpdateVariables = false;
            LUAPTW_Interprete.FromScript2Variables(BasixObject, script);
            BasixObject.CancelUpdateVariables = tmp;
        }
    }


    private EstadoEjecucion _Estado1;
    /// <summary>
    /// The private setter also writes the state to the current event, so the event's state follows
    /// this VM; Ejecutar assigns Evento before any state change of its own.
    /// </summary>
    public  EstadoEjecucion Estado
    {
        get
        {
            return _Estado1;
        }
        private set
        {
            _Estado1 = value;

            if (Evento != null)
            {
                Evento.Estado = value;
            }
        }
    }

    /// <summary>
    /// Resumes the coroutine only in the waiting, yielded or running states and returns true;
    /// otherwise it returns false without touching the coroutine. Exceptions are not caught here,
    /// and only Ejecutar catches ScriptRuntimeException, so Run, RunStep and EndSentencia pass them
    /// to their callers.
    /// </summary>
    internal bool Resume()
    {
        if (Estado == EstadoEjecucion.EsperandoSentenciaSincrona || Estado == EstadoEjecucion.Yield || Estado == EstadoEjecucion.Ejecutando)
        {
            _corrutina.Coroutine.Resume();
            return true;
        }
        else { return false; }
    }

    private EventoBasix Evento;
    /// <summary>
    /// ID of the statement that StepDebug or StepDebugFor last stopped at, and the target of a
    /// re-run; Run sets it to -1.
    /// </summary>
    private long UltimaSentenciaID;
    private bool ReinitToUltimaSentencia;
    private bool PausaEnSiguienteInstruccion;
}



/// <summary>
/// Reduced runner with no owner, events or debug hooks: Init builds a script that exposes this
/// instance as the global "this", and Ejecutar compiles on demand and resumes the coroutine.
/// Runtime errors only reach ErrorString.
/// </summary>
[Serializable]
public class VM_PTWlite 
{

    private DynValue _corrutina;

    public DynValue corrutina
    {
        get { return _corrutina; }
    }

     public DynValue funcion;
    public Script script;

    internal bool ComprobandoSintaxis;

    public void Ejecutar()
    {
        Ejecutar(codigo);
    }
    
    /// <summary>
    /// Stores the code and builds a fresh Script whose globals hold this instance as "this" and
    /// aritmetica set to 0. The function and coroutine are dropped so that Ejecutar compiles again;
    /// nothing is compiled here.
    /// </summary>
    public void Init(string codigo)
    {
        this.codigo = codigo;
            UserData.RegisterType<VM_PTWlite>(InteropAccessMode.Default, null);

            script = new Script();
            funcion = null;
            _corrutina = null;
        script.Globals["this"] = this;
            script.Globals["aritmetica"] = 0;
    }

    
    /// <summary>
    /// codigo is stored before the running check, so a call rejected while running still replaces
    /// the code that the next parameterless Ejecutar will use.
    /// </summary>
    public void Ejecutar(string codigo)
        {
        this.codigo = codigo;
        if (Estado == EstadoEjecucion.Ejecutando) { return; }
        ErrorLUA = global::ErrorLUA.NoError;

        // The script is rebuilt on every run unless FastScript is set; Init also drops funcion and
        // the coroutine of the old script, so the rebuilt one compiles and runs the code again.
        if (script == null || !LUAPTW_Interprete.FastScript)
        {
            Init(codigo);
        }
        // Compiles only when no function is held, so with FastScript and an existing script, the
        // function and coroutine from earlier calls are reused.
        if (funcion == null)
        {
           funcion = script.DoString(codigo);
        }
        if (_corrutina == null)
        {
            _corrutina = script.CreateCoroutine(funcion);
        }

        Estado = EstadoEjecucion.Ejecutando;

        try
        {
            // ReinitToUltimaSentencia is never set in this class, so the coroutine is resumed
            // twice on every run; the second call does nothing when the first left Estado
            // Finalizado. ErrorString is cleared only when both calls return without error.
            if (!ReinitToUltimaSentencia ) { Resume(); }
            Resume();
            ErrorString = "";
        }
        catch (MoonSharp.Interpreter.ScriptRuntimeException e)
        {

            // A null decorated message leaves ErrorString as it was; unlike VM_PTW, the script is
            // kept after the error.
            if (e.DecoratedMessage != null) { ErrorString = e.DecoratedMessage;}
            
            Estado = EstadoEjecucion.Finalizado;
        }
    }


    public string ErrorString;
    public ErrorLUA ErrorLUA;

    public string codigo;

    private long UltimaSentenciaID;

    private bool ReinitToUltimaSentencia;
    private bool PausaEnSiguienteInstruccion;


    
    public void Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Clears the script, function and coroutine, so the next Ejecutar rebuilds through Init;
    /// GCCollet also forces a full garbage collection, as the parameterless overload always does.
    /// </summary>
    public void Dispose(bool GCCollet)
    {
        script = null;
        _corrutina = null;
        funcion = null;
            if (GCCollet)
            {
                System.GC.Collect();
            }
      
    }

    public void yield(long SentenciaID)
    {
        Estado = EstadoEjecucion.Yield;
    }

    public void RaiseTheEvent(string mensaje)
    {
        Debug.Log("fin ejecucion");
    }

    public void FinEjecucion()
    {
        Estado = EstadoEjecucion.Finalizado;
    }



    private EstadoEjecucion _Estado1;
    public  EstadoEjecucion Estado
    {
        get
        {
            return _Estado1;
        }
        private set
        {
            _Estado1 = value;
        }
    }

    /// <summary>
    /// Unlike VM_PTW, this continues only a yielded run.
    /// </summary>
    internal void EndSentencia()
    {
        if (Estado == EstadoEjecucion.Yield)
        {
            Resume();
              }
    }

    /// <summary>
    /// Same as Resume in VM_PTW, without the waiting state.
    /// </summary>
    internal bool Resume()
    {
        if (Estado == EstadoEjecucion.Yield || Estado == EstadoEjecucion.Ejecutando)
        {
            _corrutina.Coroutine.Resume();
            return true;
        }
        else { return false; }
    }

 
}
