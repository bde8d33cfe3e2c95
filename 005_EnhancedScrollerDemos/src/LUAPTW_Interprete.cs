/*
 * Acts as the shared static hub of a block-based script editor whose blocks are turned into Lua
 * and run through MoonSharp. It holds the active script, object, class and event, plus flags that
 * decide whether step-debug Lua is emitted and whether a syntax check is under way.
 * CargarScriptFromBasixScript and SetScriptActivo select what is edited, and XMLtoLista rebuilds
 * block trees from stored XML. The AddDebugLine* and AddPauseLine helpers return Lua snippets for
 * the generated code. ExecuteScript_SintaxisCorrecta runs code and classifies errors, while
 * FromVariables2Script and FromScript2Variables copy variable values into and out of the Lua
 * globals. The remaining helpers handle expression text: spacing, renaming, reference counting,
 * coloring and locating the parameter under the caret.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using MoonSharp.Interpreter;
using UIWidgets;
using PorralCore;
using System.Runtime;
/// <summary>
/// Interprete de lenguajes tipo C#, C, C++
/// Traducido a MIF (pseudolenguaje propio)
/// para tranformarlo en LUA
/// con LUA intepretamos tras comprobar sintaxis el programa.
/// 
/// Se comporta de forma similar a Basic Stamp.
/// De aquí, el nombre de las sentencias de alto nivel.
/// </summary>
public static class LUAPTW_Interprete
{
    /// <summary>
    /// Holder of the editor UI controllers; most methods below reach the editor, the visual script
    /// view and the code panel through this one object.
    /// </summary>
    public static Lua_Init LuaControllers = new Lua_Init();
    /// <summary>
    /// Function catalog filled by FuncionesFromXML and read by the parameter parsers,
    /// NombreVariables and the list builders. SentenciasSixporTipo and ColorearFunciones read a
    /// different catalog, FuncionesLuaPTW1 on the editor controller.
    /// </summary>
    public static FuncionesLUAPTW FuncionesLuaPTW = new FuncionesLUAPTW();
    /// <summary>
    /// Cached comma-terminated list of math function names. An empty string means FuncionesLUA has
    /// not built it yet.
    /// </summary>
    private static string _ListaFuncionesLUA = "";
    /// <summary>
    /// Comma-terminated statement names, appended to by CrearListadeSenteciasSIX and
    /// CrearListadeSentenciasBasixProgram. Neither builder resets it, so each further call appends
    /// the same names again.
    /// </summary>
    private static string _ListaSentenciasSIX_SeparadaporComas = "";
    /// <summary>
    /// Same as the list above, but CrearListadeSentenciasBasixProgram only adds catalog entries
    /// whose return type is not Void.
    /// </summary>
    private static string _ListaSentenciasSIXFunciones_SeparadaporComas = "";
    private static VM_PTW VM = new VM_PTW();

    /// <summary>
    /// Backing store for XMLVariablesGlobales. Its setter also pushes the value to the editor
    /// controller.
    /// </summary>
    private static string _XMLVariablesGlobales = "";

    public static string ListaFuncionesLUA
    {
        get { return _ListaFuncionesLUA; }
    }

    public static string ListaSentenciasSIX_SeparadaporComas
    {
        get { return _ListaSentenciasSIX_SeparadaporComas; }
    }


    public static string ListaSentenciasSIXFunciones_SeparadaporComas
    {
        get { return _ListaSentenciasSIXFunciones_SeparadaporComas; }
    }

    [SerializeField] static private ScriptPTW _ScriptActivo = null;
    static private BasixObject _BasixObjectActivo = null;
    internal static ConsolaLUA_Controller Consola = null;
    internal static BloqueLUA_Controller BloqueDragging;
    internal static BloqueLUA_Controller _DropBoxDropOver_BloqueLuaController = null;

    public static ClaseBasix ClaseBasixActiva;
    public static TipoEventoBasix EventoActivo;
    internal static string ClipBoard;

    internal static bool FastScript = true;

    internal static bool BorrarConsola = false;

    /// <summary>
    /// While true, every AddDebugLine* helper returns an empty builder, so generated Lua carries no
    /// step-debug calls. The Run, Stop, Reinit and RunStep handlers set it to false before
    /// starting. FromScript2Variables also reads it to decide whether it may skip copying.
    /// </summary>
    internal static bool Cancelar_IntroducirCodigoDebug = true;


    /// <summary>
    /// Mirrors the last value passed to EditarCodigoEnabled.
    /// </summary>
    internal static bool IsEditarCodigoEnabled = true;

    internal static bool CheckSintaxenRenderCode = true;


    internal static bool DepurandoCodigo = false;


    static public ScriptPTW ScriptActivo
    {
        get { return _ScriptActivo; }
        private set { _ScriptActivo = value; }
    }

    /// <summary>
    /// Releases the active script's data and empties the class-highlight list. It does not call
    /// UpdateShowObjectsofThisClass, so asset marks keep their last state.
    /// </summary>
    internal static void Dispose()
    {
        ClearScriptData();
        ShowObjectsofThisClass.Clear();
    }

    public static void SetScriptActivo(BasixObject BasixObject, TipoEventoBasix TipoEvento)
    {
        if (BasixObject.IsNull())
        {
            ScriptActivo = null;
            return;
        }

        ScriptPTW Script = BasixObject.ClaseBasix.DameScriptEvento(TipoEvento);
        ScriptActivo = Script;
        Script.BasixObjectActivo = BasixObject;
    }


    /// <summary>
    /// Exposes BasixProgram's own list, so AddObjetoInstanciado and RemoveObjetoInstanciado change
    /// the program's instance list directly.
    /// </summary>
    public static List<BasixObject> ObjetosInstanciados { get { return BasixProgram.ObjetosInstanciados; } }
    public static BasixObject BasixObjectActivo
    {
        get { return _BasixObjectActivo; }
        set { _BasixObjectActivo = value; }
    }

    /// <summary>
    /// Binds the same VM object under five global names, so snippets that call this.StepDebug or
    /// VM_PTW.yield reach one object. The pausaensiguienteinstruccion global starts as true and
    /// guards the pause snippets emitted by AddDebugLinePause and AddDebugLinePauseFor.
    /// </summary>
    internal static void AddObjetosFuncionesalScript(Script script, VM_PTW VM)
    {
        script.Globals["VM_PTW"] = VM;
        script.Globals["this"] = VM;
        script.Globals["BasixProgram"] = VM;
        script.Globals["BasixObjects"] = VM;
        script.Globals["Time"] = VM;
        script.Globals["pausaensiguienteinstruccion"] = true;
    }

    /// <summary>
    /// Registers VM_PTW with MoonSharp interop before any instance is bound to the script. With no
    /// active script, nothing is bound and only the static flag is raised. That flag makes
    /// AddPauseLine emit nothing until FinComprobacionSintaxis clears it.
    /// </summary>
    internal static void InitScriptSintaxisCorrecta(Script Script)
    {
        UserData.RegisterType<VM_PTW>(InteropAccessMode.Default);


        if (ScriptActivo != null)
        {
            LUAPTW_Interprete.AddObjetosFuncionesalScript(Script, ScriptActivo.VM);
            ScriptActivo.VM.ComprobandoSintaxis = true;
        }

        LUAPTW_Interprete.ComprobandoSintaxis = true;
    }


    /// <summary>
    /// Clears both syntax-check flags, the VM's and this class's. Every return path of
    /// ExecuteScript_SintaxisCorrecta calls it.
    /// </summary>
    internal static void FinComprobacionSintaxis()
    {
        if (ScriptActivo != null)
        {

            ScriptActivo.VM.ComprobandoSintaxis = false;
        }
        LUAPTW_Interprete.ComprobandoSintaxis = false;
    }

    /// <summary>
    /// While true, AddPauseLine returns an empty builder, so code generated for a syntax check has
    /// no yield points.
    /// </summary>
    static private bool ComprobandoSintaxis = false;

    /// <summary>
    /// Null when no script is active. DameBloqueDataFinalByIDSentencia and BloquesDataClear index
    /// it directly, so they need an active script.
    /// </summary>
    public static List<BloqueLuaData> BloquesData { get { if (ScriptActivo == null) return null; return ScriptActivo.BloquesData; } }

    /// <summary>
    /// Adding goes through the script's own BloquesDataAdd, while Insert and Remove below work on
    /// the exposed list directly.
    /// </summary>
    public static void BloquesDataAdd(BloqueLuaData Bloque)
    {
        if (ScriptActivo != null)
        {
            ScriptActivo.BloquesDataAdd(Bloque);
            return;
        }
        DebugPTW.LogError("Script Activo nulo!!!");
    }

    /// <summary>
    /// v is the List.Insert index and must lie between 0 and Count. Any other value makes the list
    /// throw ArgumentOutOfRangeException.
    /// </summary>
    internal static void BloquesDataInsert(int v, BloqueLuaData bloqueParaInsertar)
    {
        if (ScriptActivo != null)
        {
            BloquesData.Insert(v, bloqueParaInsertar);
            return;
        }
        DebugPTW.LogError("Script Activo nulo!!!");
    }

    /// <summary>
    /// List.Remove returns false for a block that is not present; that result is ignored here.
    /// </summary>
    internal static void BloquesDataRemove(BloqueLuaData bloqueData)
    {
        if (ScriptActivo != null)
        {
            BloquesData.Remove(bloqueData);
            return;
        }
        DebugPTW.LogError("Script Activo nulo!!!");
    }





    /// <summary>
    /// Classes whose instances are marked in the scene. Mostrar matches entries by IDClase.
    /// </summary>
    public static List<ClaseBasix> ShowObjectsofThisClass = new List<ClaseBasix>();


    public static BasixProgram BasixProgram = new BasixProgram();


    /// <summary>
    /// True when any listed class has the given IDClase. For example, a list holding a class with
    /// IDClase 7 gives true for 7 and false for 8.
    /// </summary>
    public static bool Mostrar(long IDclase)
    {
        return !(ShowObjectsofThisClass.FindIndex(e => e.IDClase == IDclase) == -1);
    }


    /// <summary>
    /// Re-marks every instantiated object by looking up its IDClaseBase in the class list. Each
    /// object is set both ways, so objects of classes that were removed are unmarked.
    /// </summary>
    public static void UpdateShowObjectsofThisClass()
    {
        int NObjetos = ObjetosInstanciados.Count;

        for (int a = 0; a < NObjetos; a++)
        {
            if (Mostrar(ObjetosInstanciados[a].IDClaseBase))
            {
                ObjetosInstanciados[a].Asset.MarcarClase(true);
            }
            else
            {
                ObjetosInstanciados[a].Asset.MarcarClase(false);
            }
        }
    }

    /// <summary>
    /// Adds the selected object's class through AddIfnoExist, then refreshes the marks of all
    /// objects.
    /// </summary>
    internal static void ShowObjectsofThisClass_Add(BasixObject objetoSeleccionado)
    {
        ShowObjectsofThisClass.AddIfnoExist(objetoSeleccionado.ClaseBasix);
        UpdateShowObjectsofThisClass();
    }



    /// <summary>
    /// Removes the object's class from the highlight list and refreshes all marks. Objects of that
    /// class become unmarked.
    /// </summary>
    internal static void ShowObjectsofThisClass_Remove(BasixObject objetoSeleccionado)
    {
        ShowObjectsofThisClass.Remove(objetoSeleccionado.ClaseBasix);
        UpdateShowObjectsofThisClass();
    }

    /// <summary>
    /// Only lowercases, using the current culture.
    /// </summary>
    internal static string ParserNombreVariable(string value)
    {
        string val = value.ToLower();
        return val;
    }

    internal static string ParsearExpresion(string value)
    {
        string Comilla = "\"";

        string val = value;

        List<string> listado = DameElementosEntreToken(Comilla, val);

        for (int a = 0; a < listado.Count; a++)
        {
            val = val.Replace(listado[a], "@entrecomillado" + a.ToString() + "@");
        }

        val = val.Replace("     ", " ");
        val = val.Replace("    ", " ");
        val = val.Replace("   ", " ");
        val = val.Replace("  ", " ");


        val = val.Replace("not ", "not_ñ");

        val = val.Replace("&&", " and ");
        val = val.Replace("||", " or ");
        val = val.Replace("..", " .. ");
        val = val.Replace("&", " .. ");
        val = val.Replace("+", " + ");
        val = val.Replace("-", " - ");
        val = val.Replace("*", " * ");
        val = val.Replace("/", " / ");
        val = val.Replace("^", " ^ ");
        val = val.Replace("%", " % ");
        val = val.Replace("=", " = ");
        // Rejoins "==" after padding: "a==b" becomes "a =  = b", then "a  == b", then a padded
        // "==". The collapse at the end gives "a == b".
        val = val.Replace("=  =", " ==");
        val = val.Replace("==", " == ");
        val = val.Replace("!=", " != ");
        val = val.Replace("! =", " != ");
        val = val.Replace("<", " < ");
        val = val.Replace("< >", " <> ");
        val = val.Replace("<>", " != ");
        val = val.Replace("<  =", " <= ");
        val = val.Replace("<=", " <= ");
        val = val.Replace(">", " > ");
        val = val.Replace(">  =", " >= ");
        val = val.Replace(">=", " >= ");

        val = val.Replace("{ ", "{");
        val = val.Replace("( ", "(");
        val = val.Replace(" (", "(");
        val = val.Replace(" )", ")");
        val = val.Replace(" }", "}");
        val = val.Replace(" ]", "]");
        val = val.Replace("[ ", "[");
        val = val.Replace(", \"", ",\"");
        val = val.Replace("\" ,", "\",");

        val = val.Replace("not_ñ", "not ");

        // Padding can leave runs of up to four spaces, for example after the ">=" repair, so the
        // collapse runs a second time.
        val = val.Replace("     ", " ");
        val = val.Replace("    ", " ");
        val = val.Replace("   ", " ");
        val = val.Replace("  ", " ");

        // Placeholders are restored in index order. Identical literals all went to the first
        // index, because Replace replaced every copy at once.
        for (int a = 0; a < listado.Count; a++)
        {
            val = val.Replace("@entrecomillado" + a.ToString() + "@", listado[a]);
        }

        return val;
    }

    internal static void PonerIconoIntellySense(WordListItemBehaviour wordListItemBehaviour)
    {
        LuaControllers.LUAVisualScript.PonerIconoIntellySense(wordListItemBehaviour);
    }

    /// <summary>
    /// Renames within every script of the active object's class via BasixProgram, then refreshes
    /// the visual view. BasixObjectActivo must be set.
    /// </summary>
    internal static void RefactorizarScripts(string nombreVariableAntigua, string nombreVariableNueva)
    {
        BasixProgram.Refactorizar(BasixObjectActivo.IDClaseBase, nombreVariableAntigua, nombreVariableNueva);
        LuaControllers.LUAVisualScript.RefreshRefactorizacion();
    }



    internal static string Refactorizar(string expresion, string nombreVariableAntigua, string nombreVariableNueva)
    {

        // After each replacement the search resumes past the inserted new name, so a new name
        // that matches the old one under this comparison is not matched again.
        int pos = expresion.VariableEnExpresionIndexOf(nombreVariableAntigua, -1, StringComparison.CurrentCultureIgnoreCase);

        // The cut uses the old name's length. Example: "a+b" with "a" renamed to "xyz" gives
        // "xyz+b", and the next search starts at 0 + 3 - 1 = 2.
        int tamanno = nombreVariableAntigua.Length;

        while (pos != -1)
        {
            expresion = expresion.Substring(0, pos) + nombreVariableNueva + expresion.Substring(pos + tamanno);

            pos = expresion.VariableEnExpresionIndexOf(nombreVariableAntigua, pos + nombreVariableNueva.Length - 1,
                                                       StringComparison.CurrentCultureIgnoreCase);
        }

        return expresion;
    }

    /// <summary>
    /// Emits one Lua call "this.StepDebug(line,"text",id);" for the VM bound in
    /// AddObjetosFuncionesalScript. Newlines are removed from the statement text before
    /// QuickLZ.Encode64 encodes it. LineaCodigo is used and then increased by one. Example: with
    /// LineaCodigo 4 and id 12 it emits "this.StepDebug(4,"…",12);" and LineaCodigo becomes 5.
    /// </summary>
    internal static System.Text.StringBuilder AddDebugLine(StringBuilder sentencia, long SentenciaID)
    {
        if (!Cancelar_IntroducirCodigoDebug)
        {


            string sentenciadecoded = sentencia.ToString();
            sentenciadecoded = sentenciadecoded.Replace(Environment.NewLine, "");
            sentenciadecoded = QuickLZ.Encode64(sentenciadecoded);

            StringBuilder Linea = new StringBuilder();
            Linea.Append("this.StepDebug" + "(").Append(LineaCodigo).Append(",").Append("\"" + (new StringBuilder(sentenciadecoded)) + "\"").Append(",").Append(SentenciaID).Append(");").Append(Environment.NewLine);
            LineaCodigo++;

            return Linea;
        }
        return new StringBuilder("");

    }

    /// <summary>
    /// Emits an if block that runs only while the Lua global pausaensiguienteinstruccion is true.
    /// Inside it, the VM is told of the statement id and StepDebugFromVariable2Script is called,
    /// then coroutine.yield suspends the running coroutine. The line number is read without being
    /// increased, so it equals the value the next AddDebugLine call will use.
    /// </summary>
    internal static System.Text.StringBuilder AddDebugLinePause(long SentenciaID)
    {
        if (!Cancelar_IntroducirCodigoDebug)
        {


            StringBuilder Linea = new StringBuilder();
            Linea.Append("if pausaensiguienteinstruccion then ").Append(Environment.NewLine);
            Linea.Append("VM_PTW.yield(" + SentenciaID.ToString() + ");").Append(Environment.NewLine);
            Linea.Append("this.StepDebugFromVariable2Script(" + LineaCodigo + "," + SentenciaID.ToString() + ");").Append(Environment.NewLine);
            Linea.Append("coroutine.yield();").Append(Environment.NewLine);
            Linea.Append("end ").Append(Environment.NewLine);



            return Linea;
        }

        return new StringBuilder("");

    }

    /// <summary>
    /// Gated by ComprobandoSintaxis rather than by the debug flag, so the yield is emitted in every
    /// run except a syntax check. The VM is told about the asynchronous statement before the
    /// coroutine suspends.
    /// </summary>
    internal static System.Text.StringBuilder AddPauseLine(long SentenciaID)
    {
        if (!ComprobandoSintaxis)
        {
            StringBuilder Linea = new StringBuilder();
            Linea.Append("VM_PTW.EjecutandoSentenciaAsincrona();").Append(Environment.NewLine);
            Linea.Append("coroutine.yield();").Append(Environment.NewLine);

            return Linea;
        }

        return new StringBuilder("");

    }
    /// <summary>
    /// Like AddDebugLinePause, but the condition also requires the loop index to differ from its
    /// start value, so the first pass does not pause. Here the coroutine yields with the id first,
    /// and StepDebugFromVariable2Script runs only after resume. Example: index "i" and start "1"
    /// give "if pausaensiguienteinstruccion and i~=1  then".
    /// </summary>
    internal static System.Text.StringBuilder AddDebugLinePauseFor(long SentenciaID, string index, string Inicio)
    {
        if (!Cancelar_IntroducirCodigoDebug)
        {


            StringBuilder Linea = new StringBuilder();
            Linea.Append("if pausaensiguienteinstruccion and " + index + "~=" + Inicio + "  then ").Append(Environment.NewLine);
            Linea.Append("coroutine.yield(" + SentenciaID.ToString() + ");").Append(Environment.NewLine);
            Linea.Append("this.StepDebugFromVariable2Script(" + LineaCodigo + "," + SentenciaID.ToString() + "," + Inicio + ");").Append(Environment.NewLine);
            Linea.Append("end ").Append(Environment.NewLine);


            return Linea;
        }

        return new StringBuilder("");
    }


    /// <summary>
    /// Emits "this.StepDebugFor(flag,line,"text",id,indexvalue,"indexname",INICIO);". The flag is
    /// lowercased so Lua reads the literal true or false. indexvalue and INICIO are inserted raw as
    /// Lua expressions, while indexname is trimmed and quoted. LineaCodigo increases by one, as in
    /// AddDebugLine.
    /// </summary>
    internal static System.Text.StringBuilder AddDebugLineFor(StringBuilder sentencia, long SentenciaID, string indexvalue, string indexname, bool ActualizarTablaVariables, string INICIO)
    {
        if (!Cancelar_IntroducirCodigoDebug)
        {
            string sentenciadecoded = sentencia.ToString();
            sentenciadecoded = sentenciadecoded.Replace(Environment.NewLine, "");
            sentenciadecoded = QuickLZ.Encode64(sentenciadecoded);


            StringBuilder Linea = new StringBuilder();
            Linea.Append("this.StepDebugFor" + "(").Append(new StringBuilder(ActualizarTablaVariables.ToString().ToLower())).Append(",").Append(LineaCodigo).Append(",").Append("\"" + (new StringBuilder(sentenciadecoded)) + "\"").Append(",").Append(SentenciaID).Append("," + indexvalue).Append(", \"" + indexname.Trim() + "\"").Append(",").Append(INICIO).Append(");").Append(Environment.NewLine);
            LineaCodigo++;

            return Linea;
        }

        return new StringBuilder("");
    }


    internal static void OcultarAyudaTextoSeleccionado()
    {
        if (LuaControllers.LuaPTW_EditorController != null)
        {
            LuaControllers.LuaPTW_EditorController.OcultarAyuda();
        }
    }




    /// <summary>
    /// Searches the top-level blocks in order, and each block searches its own subtree for the
    /// statement id. The first match wins; null means no block holds that id.
    /// </summary>
    internal static BloqueLuaData_Final DameBloqueDataFinalByIDSentencia(long SentenciaID)
    {

        BloqueLuaData_Final blqfinal = null;

        for (int a = 0; a < BloquesData.Count; a++)
        {
            blqfinal = BloquesData[a].DameBloquefinalByIDSentencia(SentenciaID);

            if (blqfinal != null) return blqfinal;

        }

        return null;


    }


    /// <summary>
    /// Null when no block matches the id, or when the matched block has no controller.
    /// </summary>
    internal static BloqueLUA_Controller DameBloqueLuaControllerByIDSentencia(long SentenciaID)
    {

        BloqueLuaData_Final blFINAL = DameBloqueDataFinalByIDSentencia(SentenciaID);

        if (blFINAL != null) return blFINAL.BloqueController;

        return null;
    }

    /// <summary>
    /// The debug cursor is shown exactly when editing is disabled. The state then goes to the
    /// options panel and to each block controller on screen.
    /// </summary>
    internal static void EditarCodigoEnabled(bool valor)
    {
        CursorDebugVisible(!valor);
        LuaControllers.LUAVisualScript.OpcionesLuaVisualScript.EditarCodigoEnabled(valor);
        IsEditarCodigoEnabled = valor;
        if (LuaControllers.LUAVisualScript != null)
        {
            for (int a = 0; a < LuaControllers.LUAVisualScript.BloquesLUAControllers.Count; a++)
            {
                LuaControllers.LUAVisualScript.BloquesLUAControllers[a].EditarCodigoEnabled(valor);
            }
        }

    }

    /// <summary>
    /// An unknown statement id counts as having no breakpoint.
    /// </summary>
    internal static bool hasBreakPoint(long sentenciaID)
    {
        BloqueLuaData_Final blFINAL = DameBloqueDataFinalByIDSentencia(sentenciaID);

        return (blFINAL != null && blFINAL.hasBreakPoint);
    }

    /// <summary>
    /// Finds where the selected function is called before the caret and counts the parameter being
    /// typed. The loop keeps the last case-insensitive match that starts before the caret. If the
    /// first match already starts after the caret, the range check below fails and 0 is returned.
    /// </summary>
    internal static int ParametroSeleccionado(string LineaCompleta, int caretPosition, out string[] ParametrosEscritos)
    {
        ParametrosEscritos = null;
        int parametroseleccionado = 0;
        if (caretPosition == 0) return 0;

        if (LuaControllers.LuaPTW_EditorController.FuncionSeleccionada != "")
        {

            string Funcion = LuaControllers.LuaPTW_EditorController.FuncionSeleccionada;

            if (Funcion == null || Funcion == "") return 0;

            parametroseleccionado = 0;
            int pos = LineaCompleta.IndexOf(Funcion, StringComparison.OrdinalIgnoreCase);

            int pos1 = pos;

            while (pos != -1 && pos < caretPosition)
            {
                pos1 = pos;
                pos = LineaCompleta.IndexOf(Funcion, pos1 + 1, StringComparison.OrdinalIgnoreCase);
            }

            pos = pos1;

            if (pos == -1) return 0;

            // A ")" between the call and the caret means the call is closed, and 0 is returned.
            // The exception is when a "," also lies before the caret: f is then reset to -1 and
            // counting goes on.
            int f = LineaCompleta.IndexOfAny(")".ToCharArray(), pos);

            if (f != -1 && f < caretPosition)
            {
                int f1 = LineaCompleta.IndexOfAny(",".ToCharArray(), pos);
                if (f1 != -1 && f1 < caretPosition)
                {
                    f = -1;
                }
                else
                {
                    parametroseleccionado = 0;
                    return parametroseleccionado;
                }
            }

            if (LineaCompleta.Length >= caretPosition && caretPosition >= pos)
            {
                // Example: line "max(a,b", caret 7, selected "max(". The substring "max(a,b" is
                // passed on, which returns 2 and the written parameters ["a","b"].
                parametroseleccionado = ParametroSeleccionadoTrasQuitarFunciones(LineaCompleta.Substring(pos, caretPosition - pos), out ParametrosEscritos);
            }
        }

        return parametroseleccionado;
    }

    /// <summary>
    /// Removes the selected function's name first. Each catalog function that takes parameters is
    /// cut from its name to the next ")" and recorded whole, so its inner commas are not counted.
    /// Example "max(abs(x),y" with "abs(" in the catalog leaves ",y", which gives a count of 2 and
    /// the list ["abs(x)","y"]. Nested calls are listed before the plain pieces.
    /// </summary>
    public static int ParametroSeleccionadoTrasQuitarFunciones(string cadena, out string[] ParametrosEscritos)
    {

        List<string> lista = new List<string>();
        cadena = cadena.Replace(LuaControllers.LuaPTW_EditorController.FuncionSeleccionada, "");

        for (int a = 0; a < LUAPTW_Interprete.FuncionesLuaPTW.Count; a++)
        {
            FuncionLUAPTW Funcion = LUAPTW_Interprete.FuncionesLuaPTW.Item(a);
            int pos = cadena.IndexOf(Funcion.funcion);

            if (pos != -1)
            {
                if (Funcion.TieneParametros())
                {
                    int pos1 = cadena.IndexOf(")", pos + 1);
                    if (pos1 != -1)
                    {
                        string tmp = cadena.Substring(pos, pos1 - pos);
                        // Replace removes every identical span, not only the one found at pos.
                        cadena = cadena.Replace(tmp + ")", "");

                        lista.Add(tmp + ")");
                    }
                }
                else
                {
                    cadena = cadena.Replace(Funcion.funcion, "");
                }

            }
        }

        // Splits on commas as a character array. The count includes empty pieces, so "a," gives 2
        // because the caret sits on the second parameter. Empty pieces are not added to the
        // written list.
        string[] values = cadena.Split(",".ToArray());

        for (int a = 0; a < values.Length; a++)
        {
            if (values[a] != "") lista.Add(values[a]);
        }


        ParametrosEscritos = lista.ToArray();

        return values.Length;
    }

    /// <summary>
    /// Looks up the catalog entry whose name equals the selected function exactly, matching case.
    /// It asks that entry for the syntax matching the written parameters. If no entry matches, the
    /// syntax is empty and null is returned.
    /// </summary>
    internal static FuncionLUAPTW FuncionSeleccionadaPolimorfica_Sintaxis(string[] ListaParametrosEscritos, out string Sintaxis)
    {

        FuncionLUAPTW funcion = FuncionesLuaPTW.Funciones.Find(e => e.funcion == LuaControllers.LuaPTW_EditorController.FuncionSeleccionada);


        if (funcion != null)
        {

            Sintaxis = funcion.DameSintaxis(ListaParametrosEscritos);
            return funcion;
        }

        Sintaxis = "";
        return null;
    }

    /// <summary>
    /// Counts separators backward from the caret until reaching the function's start, so the result
    /// starts at 1. Example "max(a,b" with caret 7: "," at 5 and "(" at 3 both lie after pos 0,
    /// which gives 2. Unlike the other overload, any ")" before the caret returns 0, even when a
    /// comma also precedes it.
    /// </summary>
    internal static int ParametroSeleccionado(string LineaCompleta, int caretPosition, out string ParametroAnterior)
    {
        ParametroAnterior = "";
        int parametroseleccionado = 0;
        if (caretPosition == 0) return 0;

        if (LuaControllers.LuaPTW_EditorController.FuncionSeleccionada != "")
        {

            string Funcion = LuaControllers.LuaPTW_EditorController.FuncionSeleccionada;

            if (Funcion == null || Funcion == "") return 0;

            parametroseleccionado = 0;
            int pos = LineaCompleta.IndexOf(Funcion, StringComparison.OrdinalIgnoreCase);

            int pos1 = pos;

            while (pos != -1 && pos < caretPosition)
            {
                pos1 = pos;
                pos = LineaCompleta.IndexOf(Funcion, pos1 + 1, StringComparison.OrdinalIgnoreCase);
            }

            pos = pos1;

            if (pos == -1) return 0;

            int f = LineaCompleta.IndexOfAny(")".ToCharArray(), pos);

            if (f != -1 && f < caretPosition)
            {
                parametroseleccionado = 0;
                return parametroseleccionado;
            }

            if (LineaCompleta.Length >= caretPosition)
            {
                LineaCompleta += " ";


                int l = LineaCompleta.LastIndexOfAny(",(".ToCharArray(), caretPosition - 1);

                while (l > pos)
                {
                    parametroseleccionado += 1;
                    l = LineaCompleta.LastIndexOfAny(",(".ToCharArray(), l - 1);
                }
            }

            // For the second parameter or later, returns the text of the previous argument.
            // Example: "max(a,b" yields the pieces ["a","b "], and value 2 picks values[0] = "a".
            // The piece list runs to the first ")" when one exists, and otherwise to the end of
            // the line.
            if (parametroseleccionado > 1)
            {

                string cadena = "";
                if (f == -1) cadena = LineaCompleta.Substring(pos + Funcion.Length);
                else

                    cadena = LineaCompleta.Substring(pos + Funcion.Length, f - (pos + Funcion.Length));

                string[] values = cadena.Split(",".ToArray());

                if (parametroseleccionado - 1 < values.Length)
                    ParametroAnterior = values[parametroseleccionado - 2];


            }
        }

        return parametroseleccionado;
    }




    /// <summary>
    /// Values are only pushed when the visual script view exists and is active in the hierarchy.
    /// </summary>
    internal static void UpdateValoresVariables(List<VariableLUA> variablesLocalesTablaEjecucion)
    {
        if (LuaControllers.LUAVisualScript != null && LuaControllers.LUAVisualScript.gameObject.activeInHierarchy)
        {
            LuaControllers.LUAVisualScript.UpdateValoresVariables(variablesLocalesTablaEjecucion);
        }
    }




    /// <summary>
    /// The regex lazily matches single- or double-quoted spans, and each matched text is removed
    /// wherever it occurs. Example: say("hi",x) becomes say(,x). Unterminated quotes are left as
    /// they are.
    /// </summary>
    internal static string QuitarCadenasEntrecomilladas(string cadena)
    {
        Regex re = new System.Text.RegularExpressions.Regex("('.*?')|(\".*?\")");

        Int32 limit = 0;
        re.Split(cadena, limit);

        MatchCollection mc = re.Matches(cadena);

        if (mc.Count > 0)
        {
            foreach (Match m in mc)
            {
                cadena = cadena.Replace(m.Value, "");
            }
        }

        return cadena;
    }
    /// <param name="Token">Debe ser un Caracter</param>
    public static List<string> DameElementosEntreToken(string Token, string cadenaparabuscar)
    {
        // Token goes into the pattern unescaped, so it must be a character with no regex meaning.
        // Matches are lazy and do not overlap. Example: x="ab"+"cd" with a double quote gives
        // ["\"ab\"","\"cd\""]. Empty input returns an empty list without building a regex.
        List<string> result = new List<string>();

        if (cadenaparabuscar == "") return result;
        Regex re = new System.Text.RegularExpressions.Regex("(" + Token + @".*?" + Token + ")");


        MatchCollection mc = re.Matches(cadenaparabuscar);

        if (mc.Count > 0)
        {
            foreach (Match m in mc)
            {
                result.Add(m.Value);
            }
        }

        return result;
    }



    /// <param name="Token">Debe ser un Caracter</param>
    public static List<string> DameElementosEntreTokens(string Token, string Token1, string cadenaparabuscar)
    {
        // Same lazy match, from Token to the nearest following Token1, again unescaped. Example:
        // "a<b>c<d>" with "<" and ">" gives ["<b>","<d>"]. There is no empty-input shortcut.
        List<string> result = new List<string>();

        Regex re = new System.Text.RegularExpressions.Regex(@"(" + Token + @".*?" + Token1 + ")");

        MatchCollection mc = re.Matches(cadenaparabuscar);

        if (mc.Count > 0)
        {
            foreach (Match m in mc)
            {
                result.Add(m.Value);
            }
        }

        return result;
    }


    /// <summary>
    /// Counts hits by starting each search at the previous hit's position, so the result is the
    /// number of hits the helper reports before it returns -1. Refactorizar instead moves past the
    /// inserted name.
    /// </summary>
    internal static int VariableReferenciasExpresion(string expresion, string nombre)
    {
        int referencias = 0;
        int pos = 0;

        pos = expresion.VariableEnExpresionIndexOf(nombre, -1, StringComparison.CurrentCultureIgnoreCase);

        while (pos != -1)
        {
            referencias++;
            pos = expresion.VariableEnExpresionIndexOf(nombre, pos, StringComparison.CurrentCultureIgnoreCase);
        }

        return referencias;
    }


    /// <summary>
    /// Counts occurrences by removing known patterns and dividing the drop in length by the name's
    /// length. Each pattern is one name longer than its replacement. Example: "x + y" with name "x"
    /// shrinks by 1 at the "x " step, which gives 1. An expression equal to the name after trimming
    /// returns 1 at once.
    /// </summary>
    internal static int VariableReferenciasExpresion_old(string expresion, string nombre)
    {
        string tmp = expresion;
        int referencias = 0;

        int elotrotamañoCadena = tmp.Length;

        if (expresion.Trim() == nombre.Trim()) return 1;

        // The quoted-argument patterns run before QuitarCadenasEntrecomilladas, because that call
        // would delete these literals before they could be counted.
        tmp = tmp.Replace(",\"" + nombre + "\"", ",\"\"");

        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }


        tmp = tmp.Replace(",\"" + nombre + "\",", ",\"\",");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }
        tmp = tmp.Replace("(\"" + nombre + "\",", "(\"\",");


        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }


        tmp = tmp.Replace(",\"" + nombre + "\")", ",\"\")");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }



        tmp = tmp.Replace(" \"" + nombre + "\")", " \"\")");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }


        tmp = tmp.Replace("(\"" + nombre + "\")", "(\"\")");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = QuitarCadenasEntrecomilladas(tmp);
        // The base length is reset after stripping quoted text, so the removed literals are not
        // counted as references.
        elotrotamañoCadena = tmp.Length;


        tmp = tmp.Replace(nombre + " ", " ");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }


        tmp = tmp.Replace(" " + nombre + " ", "  ");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }



        // A trailing occurrence is counted here without being removed, so the later length checks
        // do not see it.
        if (tmp.LastIndexOf(nombre) == (tmp.Length - nombre.Length))
        {
            referencias++;
        }

        tmp = tmp.Replace("," + nombre + ")", ",)");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }


        tmp = tmp.Replace(" " + nombre + ")", " )");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace("," + nombre + ",", ",,");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace(nombre + ",", ",");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace("(" + nombre + ")", "()");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace("{" + nombre + "}", "{}");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace("[" + nombre + "]", "[]");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace(nombre + ":", ":");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace(nombre + ";", ";");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace(nombre + ".", ".");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }

        tmp = tmp.Replace(nombre + ".", ".");
        if (elotrotamañoCadena != tmp.Length)
        {
            referencias += (elotrotamañoCadena - tmp.Length) / nombre.Length;
            elotrotamañoCadena = tmp.Length;
        }


        return referencias;
    }

    /// <summary>
    /// Applies the rate to the active object's class for EventoActivo. Without an active object
    /// nothing happens.
    /// </summary>
    internal static void EventoActivo_UpdateVecesporSegundo(float vecesporsegundo)
    {
        if (BasixObjectActivo != null)
        {
            BasixObjectActivo.ClaseBasix.UpdateVecesporSegundo(vecesporsegundo, EventoActivo);
        }
    }

    /// <summary>
    /// Makes the object's event script active first. The interval field is shown only for
    /// OnCollisionStay and OnTimer events. The event dropdown is set to the enum's integer value,
    /// so dropdown order must follow the enum order. The active class, object and event are updated
    /// last.
    /// </summary>
    internal static void CargarScriptFromBasixScript(BasixObject BasixObject, TipoEventoBasix TipoEvento)
    {
        LUAPTW_Interprete.SetScriptActivo(BasixObject, TipoEvento);

        if (TipoEvento == TipoEventoBasix.OnCollisionStay || TipoEvento == TipoEventoBasix.OnTimer)
        {
            LuaControllers.LuaPTW_EditorController.TiempoEntreEjecuciones.text = BasixObjectActivo.ClaseBasix.DameTiempoEntreEjecuciones_del_Evento(TipoEvento).ToString();
            LuaControllers.LuaPTW_EditorController.TiempoEntreEjecuciones.gameObject.SetActive(true);
        }
        else
        {
            LuaControllers.LuaPTW_EditorController.TiempoEntreEjecuciones.gameObject.SetActive(false);
        }

        LuaControllers.LuaPTW_EditorController.EventoDisparador.value = (int)TipoEvento;

        ClaseBasixActiva = BasixObject.ClaseBasix;
        BasixObjectActivo = BasixObject;


        EventoActivo = TipoEvento;
    }

    /// <summary>
    /// The setter compares values first, so assigning an equal value does not write the editor's
    /// property again.
    /// </summary>
    public static string XMLVariablesGlobales
    {
        get { return _XMLVariablesGlobales; }
        set
        {
            _XMLVariablesGlobales = value;
            if (LuaControllers.LuaPTW_EditorController != null)
            {

                if (value != LuaControllers.LuaPTW_EditorController.XMLVariablesGlobales) LuaControllers.LuaPTW_EditorController.XMLVariablesGlobales = value;
            }

        }
    }

    /// <summary>
    /// Each debug handler does nothing without an active object. Each also enables debug code
    /// emission before handing the event to the object.
    /// </summary>
    static public void RunStep_click()
    {
        if (BasixObjectActivo != null)
        {
            LuaControllers.LuaPTW_EditorController.PanelDebug.MostarMensaje("Depurando Script 'Paso a Paso'", Color.green, 0.5f);
            Cancelar_IntroducirCodigoDebug = false;
            BasixObjectActivo.RunDebugStep(EventoActivo);
        }
    }
    static public void Run_Click()
    {
        if (BasixObjectActivo != null)
        {
            Cancelar_IntroducirCodigoDebug = false;
            BasixObjectActivo.RunDebug(EventoActivo);
        }
    }
    static public void Stop_Click()
    {
        if (BasixObjectActivo != null)
        {
            Cancelar_IntroducirCodigoDebug = false;
            BasixObjectActivo.StopDebug(EventoActivo);
        }
    }
    static public void Reinit_click(bool ReinitToUltimaSentencia)
    {
        if (BasixObjectActivo != null)
        {
            Cancelar_IntroducirCodigoDebug = false;
            BasixObjectActivo.ReinitDebugStep(EventoActivo, ReinitToUltimaSentencia);
        }

    }

    /// <summary>
    /// Assigning null also writes "Nulo" to the Unity log.
    /// </summary>
    static public BloqueLUA_Controller DropBoxDropOver_BloqueLuaController { get { return _DropBoxDropOver_BloqueLuaController; } set { _DropBoxDropOver_BloqueLuaController = value; if (value == null) Debug.Log("Nulo"); } }

    internal static DropBoxSelect_Controller DropBoxSeleccionado;

    /// <summary>
    /// Read and increased by AddDebugLine and AddDebugLineFor. This class never resets it.
    /// </summary>
    static public int LineaCodigo { get; internal set; }

    public static bool DebugCode { get; internal set; }




    internal static AudioClip DameSonido(string nombreSonido)
    {
        return LUAHelperPTW.DameSonido(nombreSonido);
    }

    /// <summary>
    /// Returns the first sentence controller whose database entry has the given type, or null.
    /// </summary>
    internal static Sentencia_Controller DameSentenciaController(TipoSentencia tipo)
    {
        return LuaControllers.LUAVisualScript.SentenciasControllerITEMS.Find(e => e.SentenciaDataBase.TipoSentencia == tipo);
    }

    /// <summary>
    /// Tries the text as given first. PadRight(1) equals ")" only when the text is exactly ")", and
    /// then the same call is simply repeated. Otherwise the text before its first "(" is tried with
    /// "(" appended. Example: "max(a" becomes "max(". Exceptions from that retry are swallowed.
    /// </summary>
    internal static void MostrarAyudaTextoSeleccionado(string sobreTexto, string lineaCompleta, int CursorPos)
    {
        if (sobreTexto != null)
        {
            if (!IntellySenseSeleccionado(sobreTexto, lineaCompleta, CursorPos))
            {
                if (sobreTexto.PadRight(1) == ")")
                {
                    IntellySenseSeleccionado(sobreTexto, lineaCompleta, CursorPos);
                }
                else
                {
                    try
                    {
                        IntellySenseSeleccionado(sobreTexto.Split("(".ToCharArray())[0] + "(", lineaCompleta, CursorPos);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
    }

    /// <summary>
    /// False when there is no editor controller, or when the editor reports no help for the text.
    /// </summary>
    internal static bool IntellySenseSeleccionado(string FuncionSeleccionada, string lineaCompleta, int CursorPos1)
    {
        return (LuaControllers.LuaPTW_EditorController != null && LuaControllers.LuaPTW_EditorController.MostrarAyuda(FuncionSeleccionada, lineaCompleta, CursorPos1));

    }

    /// <summary>
    /// The selected block is tested through Unity's object-to-bool conversion. Only If, For and
    /// While count as structures; Repeat and Sentencia blocks do not.
    /// </summary>
    public static bool BloqueSeleccionadoEstructura()
    {
        return LuaControllers.LuaPTW_EditorController.BloqueSeleccionado &&
               (LuaControllers.LuaPTW_EditorController.BloqueSeleccionado.Tipo == BloqueLuaTipo.If ||
                LuaControllers.LuaPTW_EditorController.BloqueSeleccionado.Tipo == BloqueLuaTipo.For ||
                LuaControllers.LuaPTW_EditorController.BloqueSeleccionado.Tipo == BloqueLuaTipo.While);


    }

    /// <summary>
    /// Shows the code in the code panel and clears the VM's last error before DoString runs it. The
    /// VM can record an error while running instead of throwing. A non-empty VM error after the run
    /// gives false, with an "Execute Error" message and the VM's error code.
    /// </summary>
    public static bool ExecuteScript_SintaxisCorrecta(Script script, string scriptCode, out string ErrorString, out ErrorLUA Error)
    {

        try
        {

            if (LuaControllers.LuaPTW_EditorController != null)
            {
                LuaControllers.LuaPTW_EditorController.PanelCodigo.Codigo = scriptCode;


            }

            if (ScriptActivo != null) ScriptActivo.VM.ErrorString = "";
            script.DoString(scriptCode);

            if (ScriptActivo != null && ScriptActivo.VM.ErrorString != "")
            {
                ErrorString = "Execute Error: " + ScriptActivo.VM.ErrorString + Environment.NewLine + "Linea de Código: " + scriptCode;
                Error = ScriptActivo.VM.ErrorLUA;
                FinComprobacionSintaxis();
                return false;
            }
            else
            {
                ErrorString = "";
                Error = ErrorLUA.NoError;
                FinComprobacionSintaxis();

                return true;
            }


        }

        catch (InterpreterException ex)
        {
            // Errors are grouped by the name of the MoonSharp type that declared the throwing
            // method. Processor means a runtime error, NodeBase a parse error and DynValue a value
            // conversion error. Any other type falls to the generic case.
            string Tipo = ex.TargetSite.DeclaringType.Name;
            switch (Tipo)
            {
                case "Processor":
                    ErrorString = "Execute Error: " + ex.DecoratedMessage;
                    Error = ErrorLUA.ExecuteError;
                    break;

                case "NodeBase":
                    ErrorString = "Syntax Error: " + ex.DecoratedMessage;
                    Error = ErrorLUA.SyntaxError;
                    break;

                case "DynValue":
                    ErrorString = "Dynamic Syntax Expresion Error: " + ex.DecoratedMessage;
                    Error = ErrorLUA.DynamixSyntaxError;
                    break;

                default:
                    ErrorString = "Guru Meditation: " + ex.DecoratedMessage;
                    Error = ErrorLUA.GuruMeditacion;
                    break;
            }


            FinComprobacionSintaxis();
            return false;
        }
    }

    /// <summary>
    /// Dispatches on the Global flag. The add methods' success results are discarded.
    /// </summary>
    internal static void AddVariable(VariableLUA variable)
    {
        if (variable.Global)
        {
            AddVariableGlobal(variable);
        }
        else
        {
            AddVariableLocal(variable);
        }
    }

    public static void FromScript2Variables(BasixObject BasixObject, Script script)
    {
        try
        {
            if (BasixObject == null || script == null) return;

            if (Cancelar_IntroducirCodigoDebug && BasixObject.CancelUpdateVariables) return;


            // UserData locals are not read back here, although FromVariables2Script writes them. A
            // global missing from the script yields null, and its ToString throws. The catch below
            // then stops all remaining copies.
            for (int i = 0; i < BasixObject.VariablesLocalesTablaEjecucion.Count; i++)
            {
                if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.Boolean)
                {
                    BasixObject.VariablesLocalesTablaEjecucion[i].Valor_BoolEnEjecucion = script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre].ToString().toBool();
                    continue;
                }
                else
                    if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.Number)
                {
                    BasixObject.VariablesLocalesTablaEjecucion[i].Valor_NumeroEnEjecucion = script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre].ToString().ToDouble();
                    continue;
                }

                else
                if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.String)
                {
                    BasixObject.VariablesLocalesTablaEjecucion[i].Valor_CadenaEnEjecucion = script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre].ToString();
                    continue;
                }
            }



            for (int i = 0; i < BasixProgram.VariablesGlobales.Count; i++)
            {
                if (BasixProgram.VariablesGlobales[i].Tipo == DataType.Boolean)
                {
                    BasixProgram.VariablesGlobales[i].Valor_BoolEnEjecucion = script.Globals[BasixProgram.VariablesGlobales[i].Nombre].ToString().toBool();
                    continue;
                }
                else
                    if (BasixProgram.VariablesGlobales[i].Tipo == DataType.Number)
                {
                    BasixProgram.VariablesGlobales[i].Valor_NumeroEnEjecucion = script.Globals[BasixProgram.VariablesGlobales[i].Nombre].ToString().ToDouble();
                    continue;
                }

                else
                if (BasixProgram.VariablesGlobales[i].Tipo == DataType.String)
                {
                    BasixProgram.VariablesGlobales[i].Valor_CadenaEnEjecucion = script.Globals[BasixProgram.VariablesGlobales[i].Nombre].ToString();
                    continue;
                }
            }

            return;

        }
        catch (System.Exception)
        {
            Debug.Log("Error en FromScript2Variables");
            return;
        }
    }

    /// <summary>
    /// Requires an active script, because BasixOrquesData is null without one.
    /// </summary>
    internal static void BloquesDataClear()
    {
        BloquesData.Clear();
    }

    /// <summary>
    /// An empty XML string loads the bundled "TextAssets/funciones" resource instead.
    /// FuncionesFromXML skips names already in the catalog, so repeated calls keep the first
    /// definition of each function.
    /// </summary>
    internal static void Init(GameObject Basix1, string FuncionesLuaXML)
    {
        if (FuncionesLuaXML == "")
        {
            FuncionesFromXML(((TextAsset)Resources.Load("TextAssets/funciones")).text);
        }
        else
        {
            FuncionesFromXML(FuncionesLuaXML);
        }

        if (Basix1 != null)
        {
            LuaControllers.CargarInterpreteFromGameObjectBasix(Basix1);
        }
    }

    /// <summary>
    /// Writes the object's locals, then the program globals, into the script's globals by name. A
    /// global sharing a local's name therefore overwrites it in Lua. Locals of type UserData are
    /// written as objects, but UserData globals are not written.
    /// </summary>
    public static void FromVariables2Script(BasixObject BasixObject, Script script)
    {
        if (BasixObject == null || script == null) return;
        for (int i = 0; i < BasixObject.VariablesLocalesTablaEjecucion.Count; i++)
        {
            if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.Boolean)
            {
                script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre] = BasixObject.VariablesLocalesTablaEjecucion[i].Valor_BoolEnEjecucion;
                continue;
            }
            else
                    if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.Number)
            {
                script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre] = BasixObject.VariablesLocalesTablaEjecucion[i].Valor_NumeroEnEjecucion;
                continue;
            }

            else
                    if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.String)
            {
                script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre] = BasixObject.VariablesLocalesTablaEjecucion[i].Valor_CadenaEnEjecucion;
                continue;
            }
            else
                    if (BasixObject.VariablesLocalesTablaEjecucion[i].Tipo == DataType.UserData)
            {
                script.Globals[BasixObject.VariablesLocalesTablaEjecucion[i].Nombre] = BasixObject.VariablesLocalesTablaEjecucion[i].Valor_BasixObjectEnEjecucion;
                continue;
            }

        }

        for (int i = 0; i < BasixProgram.VariablesGlobales.Count; i++)
        {
            if (BasixProgram.VariablesGlobales[i].Tipo == DataType.Boolean)
            {
                script.Globals[BasixProgram.VariablesGlobales[i].Nombre] = BasixProgram.VariablesGlobales[i].Valor_BoolEnEjecucion;
                continue;
            }
            else
                    if (BasixProgram.VariablesGlobales[i].Tipo == DataType.Number)
            {
                script.Globals[BasixProgram.VariablesGlobales[i].Nombre] = BasixProgram.VariablesGlobales[i].Valor_NumeroEnEjecucion;
                continue;
            }

            else
                    if (BasixProgram.VariablesGlobales[i].Tipo == DataType.String)
            {
                script.Globals[BasixProgram.VariablesGlobales[i].Nombre] = BasixProgram.VariablesGlobales[i].Valor_CadenaEnEjecucion;
                continue;
            }
        }
    }

    internal static void SelectBloque(BloqueLUA_Controller Bloque)
    {
        LuaControllers.LuaPTW_EditorController.BloqueSeleccionado = Bloque;
    }

    static public BloqueLUA_Controller BloqueSeleccionado { get { return LuaControllers.LuaPTW_EditorController.BloqueSeleccionado; } set { LuaControllers.LuaPTW_EditorController.BloqueSeleccionado = value; } }




    /// <summary>
    /// -1 stands for no active object.
    /// </summary>
    static public long BasixObjectActivoIDBasixObject
    {
        get
        {
            if (BasixObjectActivo == null) return -1;
            else
                return BasixObjectActivo.IDBasixObject;
        }
    }

    static internal void UnselectAll()
    {
        LuaControllers.LuaPTW_EditorController.UnselectAll();
    }

    static internal void EnableDrop(bool value)
    {
        LuaControllers.LuaPTW_EditorController.EnableDrop(value);
    }


    /// <summary>
    /// Devuelve la variable
    /// </summary>
    static internal VariableLUA DameVariable(VariableLUA variable)
    {
        // Globals are found by id among the program globals. Locals are found in the active
        // script's parent class and may come back null. With no parent class, the argument itself
        // is returned.
        if (variable.Global) return DameVariable(variable.IdVariable);
        else
            if (ScriptActivo != null && ScriptActivo.ClaseBasixPadre != null)
            return ScriptActivo.ClaseBasixPadre.Variables.Find(e => e.IdVariable == variable.IdVariable);

        return variable;

    }

    /// <summary>
    /// Devuelve la variable
    /// </summary>
    static internal VariableLUA DameVariable(long IdVariable)
    {
        // Null when no global has that id.
        return BasixProgram.VariablesGlobales.Find(e => e.IdVariable == IdVariable);

    }

    /// <summary>
    /// Devuelve la variable
    /// </summary>
    /// <param name="nombre">
    /// Nombre de la variable a buscar
    /// </param>
    static internal VariableLUA DameVariable(string nombre)
    {
        // Looks in the active class first, with exact case-sensitive names, so a local hides a
        // global of the same name. The local search runs only while a script is active.
        if (ScriptActivo != null && ClaseBasixActiva != null)
        {
            VariableLUA tmp = ClaseBasixActiva.Variables.Find(e => e.Nombre == nombre);
            if (tmp != null) return tmp;
        }
        return BasixProgram.VariablesGlobales.Find(e => e.Nombre == nombre);

    }




    /// <summary>
    /// Convierte de tipo Variable a indice de DropDown
    /// </summary>
    /// <param name="Tipo"></param>
    /// <returns></returns>
    public static int Typo2DropDown(DataType Tipo)
    {
        // The order String 0, Number 1, Boolean 2, UserData 3 must match the editor dropdown and
        // DropDown2Typo. Every other type maps to 0, which reads back as String.
        switch (Tipo)
        {
            case DataType.String:

                return 0;

            case DataType.Number:

                return 1;

            case DataType.Boolean:

                return 2;

            case DataType.UserData: //Objeto BasixObject

                return 3;

            default:
                return 0;
        }
    }

    /// <summary>
    /// Calcula el numero de referencias de una variable en todos los script.
    /// </summary>
    public static int VariableReferencias(VariableLUA Variable)
    {
        // Globals are counted across the whole program. Locals are counted only within the active
        // object's class, so BasixObjectActivo must be set.
        if (Variable.Global)
        {
            return ReferenciasVariablesGlobal(Variable);
        }
        else
        {
            return ReferenciasVariablesLocales(Variable);
        }

    }

    /// <summary>
    /// Calcula el numero de referencias de una variable en todos los script.
    /// </summary>
    public static int ReferenciasVariablesGlobal(VariableLUA Variable)
    {
        int Count = 0;
        Count += BasixProgram.VariableReferenciasGlobales(Variable);
        return Count;


    }

    /// <summary>
    /// Calcula el numero de referencias de una variable en todos los script.
    /// </summary>
    public static int ReferenciasVariablesLocales(VariableLUA Variable)
    {

        // The class is taken from BasixObjectActivo, not from ClaseBasixActiva.
        return BasixProgram.VariableReferenciasLocales(BasixObjectActivo.IDClaseBase, Variable);

    }

    /// <summary>
    /// Elimina la variable Global/Local
    /// </summary>
    public static void DelVariable(VariableLUA Variable)
    {
        // Dispatches on the Global flag. Locals are removed from ClaseBasixActiva through
        // BasixProgram.
        if (Variable.Global)
        {
            DelVariableGlobal(Variable);
        }
        else
        {
            DelVariableLocal(Variable);
        }
    }

    internal static void DelVariableLocal(VariableLUA variable)
    {
        BasixProgram.DelVariableLocal(variable, ClaseBasixActiva);
    }



    internal static void UpdateSize()
    {

        LuaControllers.LuaPTW_EditorController.UpdateSize();
    }

    /// <summary>
    /// Converts a DropDown index back to a variable type, mirroring Typo2DropDown.
    /// </summary>
    public static DataType DropDown2Typo(int index)
    {
        // Inverse of Typo2DropDown. Any index outside 0 to 3 gives String.
        switch (index)
        {
            case 0:
                return DataType.String;

            case 1:
                return DataType.Number;

            case 2:
                return DataType.Boolean;

            case 3: //Objeto BasixObject
                return DataType.UserData;

            default:
                return DataType.String;
        }
    }



    internal static bool AddVariableLocal(VariableLUA variable)
    {
        // Fails without an active script and class, or while CancelAddVariableLocal is set.
        // Otherwise the class decides, for example by rejecting a duplicate.
        if (ScriptActivo == null || ClaseBasixActiva == null) return false;
        if (CancelAddVariableLocal) return false;

        return ClaseBasixActiva.AddVariableLocal(variable);


    }
    /// <summary>
    /// A public switch that makes AddVariableLocal refuse every addition while it is set.
    /// </summary>
    public static bool CancelAddVariableLocal = false;



    /// <summary>
    /// Builds a comma-terminated list of the globals, then the active class's locals, then, when a
    /// type is given, the catalog functions returning that type. Nil means all variables and no
    /// functions. Example: a Number filter with one global g and one function f gives "g,f,".
    /// </summary>
    public static string NombreVariables(DataType Tipo = DataType.Nil)
    {
        StringBuilder val = new StringBuilder();

        for (int a = 0; a < BasixProgram.VariablesGlobales.Count; a++)
        {
            if (Tipo == DataType.Nil)
            {
                val.Append(BasixProgram.VariablesGlobales[a].Nombre).Append(",");
            }
            else
            {
                if (BasixProgram.VariablesGlobales[a].Tipo == Tipo) val.Append(BasixProgram.VariablesGlobales[a].Nombre).Append(",");
            }

        }
        if (ScriptActivo != null)
        {
            for (int a = 0; a < ClaseBasixActiva.Variables.Count; a++)
            {
                if (Tipo == DataType.Nil)
                {

                    val.Append(ClaseBasixActiva.Variables[a].Nombre).Append(",");



                }
                else
                {
                    if (ClaseBasixActiva.Variables[a].Tipo == Tipo) val.Append(ClaseBasixActiva.Variables[a].Nombre).Append(",");
                }

            }

        }

        if (Tipo != DataType.Nil)
        {
            for (int a = 0; a < FuncionesLuaPTW.Count; a++)
            {
                if (FuncionesLuaPTW.Item(a).ValorDevuelto == Tipo)
                {
                    val.Append(FuncionesLuaPTW.Item(a).funcion).Append(",");
                }
            }
        }

        return val.ToString();
    }

    /// <summary>
    /// With the flag set, each name gets only an opening quote. Example: classes A and B give
    /// "\"A,\"B,".
    /// </summary>
    public static string NombreClases(bool iniciarconDobleComilla)
    {
        StringBuilder val = new StringBuilder();
        for (int a = 0; a < BasixProgram.Clases.Count; a++)
        {
            if (iniciarconDobleComilla)
            {
                val.Append("\"" + BasixProgram.Clases[a].Nombre).Append(",");
            }
            else
            {
                val.Append(BasixProgram.Clases[a].Nombre).Append(",");
            }


        }

        return val.ToString();
    }

    /// <summary>
    /// Same format as NombreClases, using each instance's public asset name.
    /// </summary>
    public static string NombreObjetos(bool iniciarconDobleComilla)
    {
        StringBuilder val = new StringBuilder();
        for (int a = 0; a < BasixProgram.ObjetosInstanciados.Count; a++)
        {
            if (iniciarconDobleComilla)
            {
                val.Append("\"" + BasixProgram.ObjetosInstanciados[a].Asset.NombreAssetPublico).Append(",");
            }
            else
            {
                val.Append(BasixProgram.ObjetosInstanciados[a].Asset.NombreAssetPublico).Append(",");
            }
        }
        return val.ToString();
    }

    public static string NombreMusicas()
    {
        StringBuilder val = new StringBuilder("Implementar nombreMusicas");

        return val.ToString();
    }

    public static string NombreSonidos()
    {
        StringBuilder val = new StringBuilder("Implementar NombreSonidos");
        return val.ToString();
    }

    /// <summary>
    /// Quotes are stripped before the name lookup. Each path is added as an opening quote plus its
    /// name plus a comma. With no object, asset or paths, a single translated message entry is
    /// returned in the same format.
    /// </summary>
    public static string NombresActionPaths(string NombreObjeto)
    {
        NombreObjeto = NombreObjeto.Replace("\"", "");

        StringBuilder val = new StringBuilder("");
        BasixObject bsx = BasixProgram.DameObjetoInstanciado(NombreObjeto);
        if (bsx != null && bsx.Asset != null && bsx.Asset.Paths != null && bsx.Asset.Paths.Paths.Count != 0)
        {
            for (int a = 0; a < bsx.Asset.Paths.Paths.Count; a++)
            {
                val.Append("\"" + bsx.Asset.Paths.Paths[a].PathName).Append(",");
            }
        }
        else
        {
            val.Append("\"" + string.Format(helperPTW.Traducir("El Objeto '{0}' no tiene ActionPaths Definidos"), NombreObjeto)).Append(",");
        }
        return val.ToString();
    }

    /// <summary>
    /// On first use, the editor controller is taken from helperPTW when it is not yet set. The math
    /// list is built once and cached.
    /// </summary>
    public static string FuncionesLUA()
    {
        if (LuaControllers.LuaPTW_EditorController == null)
        {
            LuaControllers.LuaPTW_EditorController = helperPTW.CintaMain_MeshEditor.LuaPTW_EditorController;

        }
        if (_ListaFuncionesLUA == "")
        {

            CrearListadeFunciones();
        }


        return ListaFuncionesLUA;
    }

    /// <summary>
    /// Appends the math functions' names. If the catalog has none, the cache stays empty and
    /// FuncionesLUA calls this again each time.
    /// </summary>
    public static void CrearListadeFunciones()
    {
        for (int i = 0; i < FuncionesLuaPTW.Count; i++)
        {
            if (FuncionesLuaPTW.Item(i).Tipo == TipoFuncionLuaPTW.math)
                _ListaFuncionesLUA += FuncionesLuaPTW.Item(i).funcion + ",";
        }
    }

    /// <summary>
    /// Appends thisptw-type functions to the statement list without clearing it first.
    /// </summary>
    public static void CrearListadeSenteciasSIX()
    {
        for (int i = 0; i < FuncionesLuaPTW.Count; i++)
        {
            if (FuncionesLuaPTW.Item(i).Tipo == TipoFuncionLuaPTW.thisptw)
                _ListaSentenciasSIX_SeparadaporComas += FuncionesLuaPTW.Item(i).funcion + ",";
        }
    }

    /// <summary>
    /// Reads successive "func" nodes, each checked after the reader moves on. Each node's "f" value
    /// is its name, and only names not yet in the catalog are parsed and added.
    /// </summary>
    public static void FuncionesFromXML(string xml)
    {


        PTW_XML ptw_xml = new PTW_XML(new StringBuilder(xml));

        StringBuilder func = ptw_xml.NodotoStringBuilder("func", "", "0", true, false, false);

        while (ptw_xml.EOF == false)
        {

            PTW_XML xmlfunc = new PTW_XML(func);


            string nombre= xmlfunc.Nodo("f", "", "0", true, false, false);

            FuncionLUAPTW fun = FuncionesLuaPTW.Funciones.Find(e => e.funcion == nombre);

            if (fun==null)
            {
                fun = new FuncionLUAPTW();
                fun.FromXML(func);
                FuncionesLuaPTW.Add(fun);
            }
            


            func = ptw_xml.NodotoStringBuilder("func", "", "0", true, false, false);

        }


        return;


    }

    /// <summary>
    /// Concatenates each function's own XML and wraps the result in a "Sentencias" node.
    /// </summary>
    public static string FuncionesToXML()
    {
        PTW_XML SXML = new PTW_XML();
        StringBuilder tmp = new StringBuilder("");

        for (int a = 0; a < FuncionesLuaPTW.Count; a++)
        {
            tmp.Append(FuncionesLuaPTW.Item(a).ToXML());
        }

        SXML.XML.Append(tmp);

        string Secuencia = SXML.CrearNodoFinal("Sentencias", SXML.XML).ToString();

        return Secuencia;


    }

    static public string SentenciasSIX(bool solofunciones)
    {
        if (solofunciones) return ListaSentenciasSIXFunciones_SeparadaporComas;
        else return ListaSentenciasSIX_SeparadaporComas;

    }


    /// <summary>
    /// Converts with start position 0 and the given class as context.
    /// </summary>
    public static string IDExpresionToTextExpresion(string IDExpresion, ClaseBasix Clase)
    {
        return TextExpresionBasix.IDExpresionToTextExpresion(IDExpresion, 0, Clase);
    }

    /// <summary>
    /// The "@" prefix marks ID form. XMLtoLista tests for that first character to decide whether a
    /// stored condition must be converted back to text.
    /// </summary>
    public static string TextExpresionToIDExpresion(string TextExpresion, ClaseBasix Clase, List<ParametoSentenciaConID> ParametrosConIDs)
    {
        return "@" + TextExpresionBasix.TextExpresionToIDExpresion(TextExpresion, 0, Clase, false, ParametrosConIDs);
    }

    /// <summary>
    /// Uses the same converter with no class and the last flag true, producing Lua rather than ID
    /// form.
    /// </summary>
    public static string TextExpresionToLUAExpresion(string TextExpresion)
    {
        return TextExpresionBasix.TextExpresionToIDExpresion(TextExpresion, 0, null, true, null);
    }

    /// <summary>
    /// Appends four categories in a fixed order: BasixProgram, Time, BasixObjects, Logical. The
    /// second list keeps only functions that return a value. Neither list is cleared first.
    /// </summary>
    static public void CrearListadeSentenciasBasixProgram()
    {
        _ListaSentenciasSIX_SeparadaporComas +=
            SentenciasSixporTipo(TipoFuncionLuaPTW.BasixProgram, false) +
            SentenciasSixporTipo(TipoFuncionLuaPTW.Time, false) +
            SentenciasSixporTipo(TipoFuncionLuaPTW.BasixObjects, false) +
             SentenciasSixporTipo(TipoFuncionLuaPTW.Logical, false);

        _ListaSentenciasSIXFunciones_SeparadaporComas +=
                   SentenciasSixporTipo(TipoFuncionLuaPTW.BasixProgram, true) +
                   SentenciasSixporTipo(TipoFuncionLuaPTW.Time, true) +
                   SentenciasSixporTipo(TipoFuncionLuaPTW.BasixObjects, true) +
                    SentenciasSixporTipo(TipoFuncionLuaPTW.Logical, true);
    }

    static public string SentenciasBasixProgram()
    {
        return LuaControllers.LuaPTW_EditorController.ListaSentenciasBasixProgram;
    }

    /// <summary>
    /// Filters the editor's FuncionesLuaPTW1 catalog, not FuncionesLuaPTW. When solofunciones is
    /// set, Void functions are left out. The result is comma-terminated.
    /// </summary>
    public static string SentenciasSixporTipo(TipoFuncionLuaPTW tipo, bool solofunciones)
    {
        StringBuilder val = new StringBuilder("");

        for (int i = 0; i < LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Funciones.Count; i++)
        {
            if (LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).Tipo == tipo)
                if (solofunciones)
                {
                    if (LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).ValorDevuelto != DataType.Void) val.Append(LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).funcion).Append(",");
                }
                else
                    val.Append(LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).funcion).Append(",");
        }

        return val.ToString();
    }

    /// <summary>
    /// Rebuilds a block list from "BoLData" nodes in order, and each node's "T" value selects the
    /// block type. If, For, While and Repeat parse their bodies recursively from BTrue/BFalse,
    /// BFor, BWhile and Buntil with the same arguments. Unknown types are skipped.
    /// </summary>
    public static List<BloqueLuaData> XMLtoLista(StringBuilder xml1, bool CrearSentenciaID, ClaseBasix ClaseBasixPadre)
    {


        PTW_XML xml = new PTW_XML(xml1);

        PTW_XML tmp = new PTW_XML();
        tmp.XML = xml.NodotoStringBuilder("BoLData", "", "0", true, false, false);

        List<BloqueLuaData> lista = new List<BloqueLuaData>();


        string cond = "";
        string condTmp = "";

        while (!xml.EOF)
        {

            BloqueLuaTipo tipo = (BloqueLuaTipo)helperPTW.ToINT(tmp.Nodo("T", "", "0", true, false, false));

            switch (tipo)
            {
                case BloqueLuaTipo.Asignacion:

                    BloqueLuaData bloque_sentencia = new BloqueLuaData();
                    // Assignment and Sentencia blocks are parsed with the static ClaseBasixActiva
                    // and BasixObjectActivo, not the ClaseBasixPadre argument.
                    bloque_sentencia.FromXML(tmp.XML, CrearSentenciaID, ClaseBasixActiva, BasixObjectActivo);
                    lista.Add(bloque_sentencia);
                    break;

                case BloqueLuaTipo.If:

                    BloqueLua_IF_Data bloque_if = new BloqueLua_IF_Data();

                    // A condition that starts with "@" is stored in ID form and converted to text
                    // against the parent class. Any other condition is used as written.
                    condTmp = tmp.Nodo("Con--T", "", " ", true, false, false);

                    if (condTmp.Substring(0, 1) != "@")
                        cond = condTmp;
                    else
                    {
                        cond = IDExpresionToTextExpresion(condTmp, ClaseBasixPadre);
                    }
                    
                    bloque_if.BloqueAsignacion.Condicion = cond;

                    List<BloqueLuaData> BloqueTrue = XMLtoLista(tmp.NodotoStringBuilder("BTrue", "", "0", true, false, false), CrearSentenciaID, ClaseBasixPadre);
                    List<BloqueLuaData> BloqueFalse = XMLtoLista(tmp.NodotoStringBuilder("BFalse", "", "0", true, false, false), CrearSentenciaID, ClaseBasixPadre);

                    bloque_if.BloqueAsignacion.BloqueTrue = BloqueTrue;
                    bloque_if.BloqueAsignacion.BloqueFalse = BloqueFalse;

                    lista.Add(bloque_if);
                    break;

                case BloqueLuaTipo.For:
                    BloqueLua_FOR_Data bloque_for = new BloqueLua_FOR_Data();


                    bloque_for.BloqueAsignacion.FromXML_Condicion(tmp.NodotoStringBuilder("Con", "", "0", true, false, false), ClaseBasixPadre);


                    List<BloqueLuaData> BloqueFOR = XMLtoLista(tmp.NodotoStringBuilder("BFor", "", "0", true, false, false), CrearSentenciaID, ClaseBasixPadre);

                    bloque_for.BloqueAsignacion.BloqueFOR = BloqueFOR;

                    lista.Add(bloque_for);
                    break;

                case BloqueLuaTipo.While:
                    BloqueLua_While_Data bloque_While = new BloqueLua_While_Data();

                    condTmp = tmp.Nodo("Con--T", "", " ", true, false, false);

                    if (condTmp.Substring(0, 1) != "@")
                        cond = condTmp;
                    else
                    {
                        cond = IDExpresionToTextExpresion(condTmp, ClaseBasixPadre);
                    }
                    bloque_While.BloqueAsignacion.Condicion = cond;

                    List<BloqueLuaData> BloqueWhile = XMLtoLista(tmp.NodotoStringBuilder("BWhile", "", "0", true, false, false), CrearSentenciaID, ClaseBasixPadre);

                    bloque_While.BloqueAsignacion.BloqueWhile = BloqueWhile;

                    lista.Add(bloque_While);
                    break;
                case BloqueLuaTipo.Repeat:
                    BloqueLua_Repeat_Data bloque_repeat = new BloqueLua_Repeat_Data();

                    condTmp = tmp.Nodo("Con--T", "", " ", true, false, false);

                    if (condTmp.Substring(0, 1) != "@")
                        cond = condTmp;
                    else
                    {
                        cond = IDExpresionToTextExpresion(condTmp, ClaseBasixPadre);
                    }

                    bloque_repeat.BloqueAsignacion.Condicion = cond;

                    List<BloqueLuaData> BloqueRepeat = XMLtoLista(tmp.NodotoStringBuilder("Buntil", "", "0", true, false, false), CrearSentenciaID, ClaseBasixPadre);

                    bloque_repeat.BloqueAsignacion.BloqueRepeat = BloqueRepeat;

                    lista.Add(bloque_repeat);
                    break;

                case BloqueLuaTipo.Sentencia:
                    BloqueLua_Sentencia_Data bloque_Sentencia = new BloqueLua_Sentencia_Data();

                    bloque_Sentencia.BloqueAsignacion.FromXML(tmp.NodotoStringBuilder("BoLA", "", "0", true, false, false), CrearSentenciaID, ClaseBasixActiva, BasixObjectActivo);

                    lista.Add(bloque_Sentencia);
                    break;
            }

            // Reads ahead; the loop tests EOF after this read.
            tmp.XML = xml.NodotoStringBuilder("BoLData", "", "0", true, false, false);
        }

        return lista;
    }

    internal static void ExitPlayMode()
    {
        if (BasixProgram != null)
        {
            BasixProgram.ExitPlayMode();
        }
    }

    internal static void EnterPlayMode()
    {
        if (BasixProgram != null)
        {
            BasixProgram.EnterPlayMode();
        }
    }

    /// <summary>
    /// Checks the active class, then optionally every class, then whether a class bears the name.
    /// ClaseBasixActiva must be set. The || short-circuits, so once a match is found later classes
    /// are not queried.
    /// </summary>
    internal static bool ExisteVariableOClaseConNuevoNombre(string nuevoNombre, bool BuscarVariableEnTodasLasClases)
    {
        bool Existe = ClaseBasixActiva.ExisteVariableConNuevoNombre(nuevoNombre);

        if (BuscarVariableEnTodasLasClases)
        {
            for (int i = 0; i < BasixProgram.Clases.Count(); i++)
            {
                Existe = Existe || BasixProgram.Clases[i].ExisteVariableConNuevoNombre(nuevoNombre);
            }
        }
        Existe = Existe || (BasixProgram.DameClase(nuevoNombre, false) != null);
        return Existe;
    }

    public static void ShowMensaje(string Mensaje, string Titulo)
    {
        LuaControllers.LuaPTW_EditorController.OpcionesVariables.ShowMensaje(Mensaje, Titulo);

    }
    /// <summary>
    /// Añade el objeto instanciado si aún no está en la lista.
    /// </summary>
    /// <param name="Objeto"></param>
    public static void AddObjetoInstanciado(BasixObject Objeto)
    {
        // Adds the object only when the list does not already hold it, so one object never appears
        // twice.
        if (ObjetosInstanciados.IndexOf(Objeto) == -1) ObjetosInstanciados.Add(Objeto);
    }


    public static void RemoveObjetoInstanciado(BasixObject Objeto)
    {
        ObjetosInstanciados.Remove(Objeto);
    }

    internal static void RenderCodigo()
    {
        LuaControllers.LuaPTW_EditorController.LUAVisualScript.Refresh();
        LuaControllers.LuaPTW_EditorController.CargarEventoDisparadorDropDown();
    }

    /// <summary>
    /// Every instance of the active object's class is updated. The second argument is true only for
    /// the active object itself, matched by IDBasixObject. FindAll returns an empty list rather
    /// than null.
    /// </summary>
    internal static void UpdateVariablesdelosObjetos(VariableLUA variable)
    {
        if (BasixObjectActivo == null) return;

        List<BasixObject> lista = ObjetosInstanciados.FindAll(e => e.IDClaseBase == BasixObjectActivo.IDClaseBase);

        if (lista != null)
        {

            for (int a = 0; a < lista.Count; a++)
            {
                if (lista[a].IDBasixObject != BasixObjectActivo.IDBasixObject)
                {
                    lista[a].UpdateVariableLocal(variable, false);  
                }
                else
                {
                    lista[a].UpdateVariableLocal(variable, true);
                }

            }

        }



    }

    /// <summary>
    /// A statement id of 0 hides the debug cursor. Each block controller is asked to highlight the
    /// id.
    /// </summary>
    internal static void ResaltarLineaCodigo(long SentenciaID, Color color)
    {
        LuaControllers.LUAVisualScript.DebugCursor.SetActive(SentenciaID == 0 ? false : true);
        LuaControllers.LUAVisualScript.DebugCursor.SetColor(color);
        for (int a = 0; a < LuaControllers.LUAVisualScript.BloquesLUAControllers.Count; a++)
        {
            LuaControllers.LUAVisualScript.BloquesLUAControllers[a].ResaltarLineaCodigo(SentenciaID);
        }
    }

    internal static void CursorDebugVisible(bool valor)
    {
        if (LuaControllers.LUAVisualScript != null)
        {
            LuaControllers.LUAVisualScript.DebugCursor.SetActive(valor);
        }
    }

    /// <summary>
    /// Rejects a name already used by a global flagged Global, matching case exactly, and returns
    /// false in that case.
    /// </summary>
    internal static bool AddVariableGlobal(VariableLUA Variable)
    {
        if (BasixProgram.VariablesGlobales.Find(e => e.Nombre == Variable.Nombre && e.Global) == null)
        {
            BasixProgram.VariablesGlobales.Add(Variable);

            return true;
        }

        return false;


    }

    internal static void DelVariableGlobal(VariableLUA Variable)
    {
        BasixProgram.VariablesGlobales.Remove(Variable);
    }




    /// <summary>
    /// Clears the active script's data, then unsets ScriptActivo. BasixObjectActivo and
    /// ClaseBasixActiva keep their values.
    /// </summary>
    internal static void ClearScriptData()
    {
        if (ScriptActivo != null)
        {

            ScriptActivo.ClearScriptData();
        }

        LUAPTW_Interprete.SetScriptActivo(null, TipoEventoBasix.nulo);

        LUAPTW_Interprete.SetScriptActivo(null, TipoEventoBasix.nulo);
    }

    internal static StringBuilder ToXML()
    {
        // Requires an active script.
        return ScriptActivo.ToXML();
    }

    /// <summary>
    /// Builds Unity rich text, returning "" outside play mode or without CintaMain. Literals and
    /// the marked variable and arithmetic spans are swapped for placeholders, so function coloring
    /// only touches plain text. Literals are restored and colored first. Arithmetic spans get their
    /// functions colored and are wrapped in bold italic. Variable spans are colored by whether
    /// BasixProgram resolves them.
    /// </summary>
    internal static string ColorearExpresion(string text, bool SoloEnOperacionesAritmeticas)
    {
        if (!UnityEngine.Application.isPlaying || helperPTW.CintaMain == null) return "";
        string CValue = text;

        List<string> ElementosEntreCOmillados = DameElementosEntreToken("\"", text);

        for (int a = 0; a < ElementosEntreCOmillados.Count; a++)
        {
            CValue = CValue.Replace(ElementosEntreCOmillados[a], "<*entrecomillado" + a.ToString() + "*>");
        }

        // A doubled variable-reference marker is hidden first so it cannot be taken as a span
        // delimiter.
        CValue = Quitar_Poner_CaracterReferenciaVariablesDoble(CValue, 1);


        // Variable spans are taken from the original text, but the arithmetic spans below are
        // taken from the masked CValue.
        List<string> ElementosEntreSimbolosReferenciaVariables_Figuras = DameElementosEntreToken(BasixProgram.Caracter_Referencia_Variables, text);

        for (int a = 0; a < ElementosEntreSimbolosReferenciaVariables_Figuras.Count; a++)
        {
            CValue = CValue.Replace(ElementosEntreSimbolosReferenciaVariables_Figuras[a], "<*ECRV" + a.ToString() + "*>");
        }

        CValue = Quitar_Poner_CaracterReferenciaVariablesDoble(CValue, 1);


        List<string> ElementosEntreSimbolosReferenciaAritmetica_Llaves = DameElementosEntreToken(BasixProgram.Caracter_Referencia_Aritmetica, CValue);

        for (int a = 0; a < ElementosEntreSimbolosReferenciaAritmetica_Llaves.Count; a++)
        {
            CValue = CValue.Replace(ElementosEntreSimbolosReferenciaAritmetica_Llaves[a], "<*ECRA" + a.ToString() + "*>");
        }


        if (!SoloEnOperacionesAritmeticas) CValue = ColorearFunciones(CValue);

        for (int a = 0; a < ElementosEntreCOmillados.Count; a++)
        {
            CValue = CValue.Replace("<*entrecomillado" + a.ToString() + "*>", ElementosEntreCOmillados[a]);
        }

        for (int a = 0; a < ElementosEntreCOmillados.Count; a++)
        {
            CValue = CValue.Replace(ElementosEntreCOmillados[a], "<color=#028c16>" + ElementosEntreCOmillados[a] + "</color>");
        }

        for (int a = 0; a < ElementosEntreSimbolosReferenciaAritmetica_Llaves.Count; a++)
        {
            CValue = CValue.Replace("<*ECRA" + a.ToString() + "*>", ElementosEntreSimbolosReferenciaAritmetica_Llaves[a]);
        }

        string tmp2 = "";
        for (int a = 0; a < ElementosEntreSimbolosReferenciaAritmetica_Llaves.Count; a++)
        {
            tmp2 = ColorearFunciones(ElementosEntreSimbolosReferenciaAritmetica_Llaves[a]);
            CValue = CValue.Replace(ElementosEntreSimbolosReferenciaAritmetica_Llaves[a], "<color=#001EFF><b><i>" + tmp2 + "</i></b></color>");
        }



        CValue = Quitar_Poner_CaracterReferenciaVariablesDoble(CValue, 3);

        for (int a = 0; a < ElementosEntreSimbolosReferenciaVariables_Figuras.Count; a++)
        {
            CValue = CValue.Replace("<*ECRV" + a.ToString() + "*>", ElementosEntreSimbolosReferenciaVariables_Figuras[a]);
        }

        for (int a = 0; a < ElementosEntreSimbolosReferenciaVariables_Figuras.Count; a++)
        {
            // A variable span gets one color when BasixProgram resolves it to a reference and a
            // different color when it does not.
            if (BasixProgram.DameReferenciaVariablesObjeto(ElementosEntreSimbolosReferenciaVariables_Figuras[a]) != null)
            {
                CValue = CValue.Replace(ElementosEntreSimbolosReferenciaVariables_Figuras[a], "<color=#E400FF>" + ElementosEntreSimbolosReferenciaVariables_Figuras[a] + "</color>");
            }
            else
            {
                CValue = CValue.Replace(ElementosEntreSimbolosReferenciaVariables_Figuras[a], "<color=#FF0000>" + ElementosEntreSimbolosReferenciaVariables_Figuras[a] + "</color>");
            }
        }

        CValue = Quitar_Poner_CaracterReferenciaVariablesDoble(CValue, 3);

        return CValue;
    }

    /// <summary>
    /// Wraps catalog function names in color tags. Logical names without "(" are colored only when
    /// delimited by spaces or preceded by a comma, and single-character ones only in the spaced or
    /// comma forms. Names ending in "(" usually close the tag before the parenthesis; math names
    /// keep it inside. Functions of other categories, such as Time, are left uncolored.
    /// </summary>
    private static string ColorearFunciones(string tmp)
    {
        if (LuaControllers.LuaPTW_EditorController != null)

            for (int i = 0; i < LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Count; i++)
            {
                string FuncionFiltrada = LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).funcion.Trim();

                int FuncionLength = FuncionFiltrada.Length;

                if (FuncionFiltrada.Substring(FuncionLength - 1) != "(")
                {
                    switch (LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).Tipo)
                    {

                        case TipoFuncionLuaPTW.Logical:

                            tmp = tmp.Replace(" " + FuncionFiltrada + " ", " <color=#0006FF>" + FuncionFiltrada + "</color> ");
                            if (FuncionFiltrada.Length > 1)
                            {
                                tmp = tmp.Replace(FuncionFiltrada + " ", "<color=#0006FF>" + FuncionFiltrada + "</color> ");
                            }

                            tmp = tmp.Replace("," + FuncionFiltrada + " ", ",<color=#0006FF>" + FuncionFiltrada + "</color> ");
                            break;

                        case TipoFuncionLuaPTW.math:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada + "</color>");
                            break;

                        case TipoFuncionLuaPTW.thisptw:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada + "</color>");
                            break;

                        case TipoFuncionLuaPTW.BasixProgram:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada + "</color>");
                            break;

                        case TipoFuncionLuaPTW.BasixObjects:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada + "</color>");
                            break;
                    }
                }
                else
                {
                    switch (LuaControllers.LuaPTW_EditorController.FuncionesLuaPTW1.Item(i).Tipo)
                    {

                        case TipoFuncionLuaPTW.Logical:
                            tmp = tmp.Replace(" " + FuncionFiltrada + " ", " <color=#0006FF>" + FuncionFiltrada.Substring(0, FuncionLength - 1) + "</color> ");
                            break;

                        case TipoFuncionLuaPTW.math:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada + "</color>");
                            break;

                        case TipoFuncionLuaPTW.thisptw:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada.Substring(0, FuncionLength - 1) + "</color>(");
                            break;

                        case TipoFuncionLuaPTW.BasixProgram:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada.Substring(0, FuncionLength - 1) + "</color>(");
                            break;

                        case TipoFuncionLuaPTW.BasixObjects:
                            tmp = tmp.Replace(FuncionFiltrada, "<color=#0006FF>" + FuncionFiltrada.Substring(0, FuncionLength - 1) + "</color>(");
                            break;
                    }
                }


            }

        return tmp;
    }

    /// <summary>
    /// Clears the cached XML, and through the setter the editor's copy, before building a
    /// "Variables" node from each global's own XML.
    /// </summary>
    public static StringBuilder ToXML_VariablesGlobales()
    {
        XMLVariablesGlobales = "";
        PTW_XML xml = new PTW_XML();

        for (int a = 0; a < BasixProgram.VariablesGlobales.Count; a++)
        {
            xml.XML.Append(BasixProgram.VariablesGlobales[a].ToXML());
        }

        return xml.CrearNodoFinal("Variables");
    }


    /// <summary>
    /// Paso 1 hides a doubled variable marker behind a placeholder. Paso 2 turns the placeholder
    /// into one marker, and Paso 3 restores the doubled pair. Any other step value returns "", and
    /// so does a missing CintaMain.
    /// </summary>
    internal static string Quitar_Poner_CaracterReferenciaVariablesDoble(string texto, int Paso)
    {
        if (helperPTW.CintaMain == null) return "";
        string caracteres = BasixProgram.Caracter_Referencia_Variables + BasixProgram.Caracter_Referencia_Variables;

        if (Paso == 1)
        {
            return texto.Replace(caracteres, "<CaracterReferenciaVariablesDoble>");
        }
        if (Paso == 2)
        {
            return texto.Replace("<CaracterReferenciaVariablesDoble>", BasixProgram.Caracter_Referencia_Variables);
        }
        if (Paso == 3)
        {
            return texto.Replace("<CaracterReferenciaVariablesDoble>", caracteres);
        }

        return "";
    }

    internal static string Quitar_Poner_CaracterReferenciaAritmeticaDoble(string texto, int Paso)
    {
        // Same three steps for the arithmetic marker, without the CintaMain check.
        string caracteres = BasixProgram.Caracter_Referencia_Aritmetica + BasixProgram.Caracter_Referencia_Aritmetica;

        if (Paso == 1)
        {
            return texto.Replace(caracteres, "<CaracterReferenciaAritmeticaDoble>");
        }
        if (Paso == 2)
        {
            return texto.Replace("<CaracterReferenciaAritmeticaDoble>", BasixProgram.Caracter_Referencia_Aritmetica);
        }
        if (Paso == 3)
        {
            return texto.Replace("<CaracterReferenciaAritmeticaDoble>", caracteres);
        }

        return "";
    }
}
