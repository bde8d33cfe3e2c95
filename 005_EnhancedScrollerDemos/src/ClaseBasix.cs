/*
 * Models a scriptable class definition: a set of events, each pairing an event type with a script,
 * plus Lua-style variables and a list of objects attached to the class. Variables are split
 * between this class's own list and a shared global list held by the interpreter's program, and
 * adding, deleting or looking up a variable picks the list by its Global flag. Classes and events
 * are persisted, copied and derived by writing them to XML and parsing that text back, while
 * UpdateTo shares the event list by reference instead of copying it. Dispatch, stepping and run
 * control all find the first event whose type matches and forward the call to that event's script.
 */
using PorralCore;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class ClaseBasix
{
    public BasixObject Padre;
    public string Nombre;
    /// <summary>
    /// Assigned a fresh numeric key by the bool constructor and by DerivarFrom; the parameterless
    /// constructor leaves it at 0 until FromXML or a caller sets it.
    /// </summary>
    public long IDClase;
    [SerializeField]
    public List<EventoBasix> Eventos;
    public List<VariableLUA> Variables;
    /// <summary>
    /// Objects attached to this class; BasixObjectAdd keeps entries unique by IDBasixObject.
    /// </summary>
    public List<BasixObject> BasixObjectsInstanciados;

    /// <summary>
    /// Counts events whatever their scripts hold, so an event with an empty script still makes this
    /// true until EjecutarEvento removes it.
    /// </summary>
    public bool TieneCodigo
    {
        get
        {
            return Eventos.Count > 0;
        }
    }

    /// <summary>
    /// Añade la variable pasada, a la lista de variables públicas que existen entre todos los objetos e iterprete
    /// </summary>
    internal bool AddVariableGlobal(VariableLUA Variable)
    {
        // Only entries flagged Global with exactly the same name count as duplicates; on a
        // duplicate nothing is added and false is returned. Unlike AddVariableLocal, an empty name
        // is not rejected here.
        if (LUAPTW_Interprete.BasixProgram.VariablesGlobales.Find(e => e.Nombre == Variable.Nombre && e.Global) == null)
        {
            LUAPTW_Interprete.BasixProgram.VariablesGlobales.Add(Variable);
            return true;
        }
        else
        {
            return false;
        }
    }

    public ClaseBasix()
    {
        InitListas();
    }

    /// <summary>
    /// The value of init is ignored; any call to this overload assigns a new numeric key.
    /// </summary>
    public ClaseBasix(bool init)
    {
        IDClase = helperPTW.DameKeyNumerica();
        InitListas();
    }

    /// <summary>
    /// Replaces the lists with new empty ones, dropping the old references without detaching
    /// attached objects the way Clear does.
    /// </summary>
    public void InitListas()
    {
        Eventos = new List<EventoBasix>();
        Variables = new List<VariableLUA>();
        BasixObjectsInstanciados = new List<BasixObject>();
    }

    /// <summary>
    /// Global variables are removed through the interpreter's shared list, local ones from this
    /// class's list.
    /// </summary>
    public void DelVariable(VariableLUA Variable)
    {
        if (Variable.Global)
        {
            DelVariableGlobal(Variable);
        }
        else
        {
            DelVariableLocal(Variable);
        }
    }

    internal void DelVariableGlobal(VariableLUA Variable)
    {
        LUAPTW_Interprete.DelVariableGlobal(Variable);
    }

    internal void DelVariableLocal(VariableLUA variable)
    {
        Variables.Remove(variable);
    }

    /// <summary>
    /// Añade una variable al propio objeto y no global.
    /// </summary>
    internal bool AddVariableLocal(VariableLUA Variable)
    {
        // An empty name is rejected, and a name already used by a non-global entry returns false
        // without adding.
        if (Variable.Nombre != "")
        {
            if (Variables.Find(e => e.Nombre == Variable.Nombre && !e.Global) == null)
            {
                Variables.Add(Variable);
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    internal void BasixObjectRemove(BasixObject basixObject)
    {
        BasixObjectsInstanciados.Remove(basixObject);
    }

    internal void BasixObjectAdd(BasixObject basixObject)
    {
        // Duplicates are detected by ID, not by reference, so a different instance carrying an
        // existing ID is not added.
        if (BasixObjectsInstanciados.FindIndex(e => e.IDBasixObject == basixObject.IDBasixObject) == -1)
        {
            BasixObjectsInstanciados.Add(basixObject);
        }
    }

    public void ClearBasixObjects()
    {
        // Each attached object is detached with SetClaseBasix(null); an exception from one object
        // is logged and the loop moves on to the next.
        for (int i = 0; i < BasixObjectsInstanciados.Count; i++)
        {
            try
            {
                if (BasixObjectsInstanciados != null)
                {
                    BasixObjectsInstanciados[i].SetClaseBasix(null);
                }
            }
            catch (System.Exception ex)
            {
                DebugPTW.LogError("Error en ClearBasixObjects: " + ex.Message);
            }
        }
        // Only null entries are removed here, so detached non-null objects remain in the list.
        BasixObjectsInstanciados.RemoveAll(item => item == null);
    }

    public void ReloadEvents()
    {
        // Sets the code field of each event's script VM to an empty string; the event list itself
        // is left unchanged.
        int size = Eventos.Count();
        for (int i = 0; i < size; i++)
        {
            Eventos[i].Script.VM.codigo = "";
        }
    }

    /// <summary>
    /// Builds one Lua assignment line per variable, prefixing locals with "local". Example: a local
    /// x whose GetStringValue is 5 gives "local x=5" followed by a newline, and a global y with
    /// value 2 gives "y=2". The value text is appended exactly as GetStringValue returns it.
    /// </summary>
    public string DefinicionVariables()
    {
        int size = Variables.Count;
        StringBuilder SB = new StringBuilder("");
        for (int i = 0; i < size; i++)
        {
            if (Variables[i].Global)
            {
                SB.Append(Variables[i].Nombre).Append("=").Append(Variables[i].GetStringValue()).Append(System.Environment.NewLine);
            }
            else
            {
                SB.Append("local ").Append(Variables[i].Nombre).Append("=").Append(Variables[i].GetStringValue()).Append(System.Environment.NewLine);
            }
        }
        return SB.ToString();
    }

    internal void EjecutarEvento(TipoEventoBasix Tipo, BasixObject BasixObject)
    {
        // This condition reduces to playing the presentation or having the editor active. Only the
        // first event of the type is considered, and one whose script is empty is removed rather
        // than run, so later calls find no event for that type.
        if (helperPTW.IsPlayingPresentacion || (!helperPTW.IsPlayingPresentacion && helperPTW.BasixEditorActivo))
        {
            EventoBasix E = Eventos.Find(e => e.Tipo == Tipo);
            if (E != null)
            {
                if (!E.Script.Vacio())
                {
                    E.Ejecutar(BasixObject, Tipo);
                }
                else
                {
                    Eventos.Remove(E);
                }
            }
        }
    }

    internal void EjecutarEvento(TipoEventoBasix Tipo, BasixObject BasixObject, Collider ObjetoCollider)
    {
        // Same gating and pruning as the plain overload, with the collider passed on to the event.
        if (helperPTW.IsPlayingPresentacion || (!helperPTW.IsPlayingPresentacion && helperPTW.BasixEditorActivo))
        {
            EventoBasix E = Eventos.Find(e => e.Tipo == Tipo);
            if (E != null)
            {
                if (!E.Script.Vacio())
                {
                    E.Ejecutar(BasixObject, ObjetoCollider, Tipo);
                }
                else
                {
                    Eventos.Remove(E);
                }
            }
        }
    }

    internal void EjecutarEvento(TipoEventoBasix Tipo, BasixObject BasixObject, Collision ObjetoColision)
    {
        // Same gating and pruning as the plain overload, with the collision passed on to the
        // event.
        if (helperPTW.IsPlayingPresentacion || (!helperPTW.IsPlayingPresentacion && helperPTW.BasixEditorActivo))
        {
            EventoBasix E = Eventos.Find(e => e.Tipo == Tipo);
            if (E != null)
            {
                if (!E.Script.Vacio())
                {
                    E.Ejecutar(BasixObject, ObjetoColision, Tipo);
                }
                else
                {
                    Eventos.Remove(E);
                }
            }
        }
    }

    internal void DerivarFrom(ClaseBasix claseBase, string nombreClase)
    {
        // Round-tripping the base class through XML gives this class its own events and variables;
        // FromXML first clears this class and detaches its attached objects. Global variables from
        // the base are dropped if a global of that name already exists. The copied ID and name are
        // then replaced.
        FromXML(claseBase.ToXML());
        IDClase = helperPTW.DameKeyNumerica();
        Nombre = nombreClase;
    }

    public StringBuilder ToXML_Variables()
    {
        PTW_XML XML = new PTW_XML();

        for (int i = 0; i < Variables.Count; i++)
        {
            XML.XML.Append(Variables[i].ToXML());
        }

        return XML.CrearNodoFinal("Variables");
    }

    /// <summary>
    /// Reads successive Vlua nodes until the reader reaches EOF and sends each parsed variable to
    /// the global or local list by its flag; duplicates are dropped by the add methods without
    /// notice.
    /// </summary>
    private void FromXML_Variables(StringBuilder XML1)
    {
        PTW_XML XML = new PTW_XML(XML1);
        StringBuilder XMLVariables = XML.NodotoStringBuilder("Vlua", "", "0", true, false, false);
        while (!XML.EOF)
        {
            VariableLUA NuevaVariable = VariableLUA.FromXML(XMLVariables, this, false);
            if (NuevaVariable.Global)
            {
                AddVariableGlobal(NuevaVariable);
            }
            else
            {
                AddVariableLocal(NuevaVariable);
            }
            XMLVariables = XML.NodotoStringBuilder("Vlua", "", "0", true, false, false);
        }
    }

    /// <summary>
    /// The result of the add is discarded, so a rejected duplicate or empty name goes unnoticed
    /// here.
    /// </summary>
    internal void AddVariable(VariableLUA variable)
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

    internal bool ExisteVariable(VariableLUA Variable)
    {
        return ExisteVariableConNuevoNombre(Variable.Nombre);
    }

    /// <summary>
    /// Searches globals and then locals, ignoring the Global flag, for the lowercased name.
    /// Example: "Vel" is looked up as "vel", so a stored name containing uppercase letters never
    /// matches.
    /// </summary>
    internal bool ExisteVariableConNuevoNombre(string NuevoNombre)
    {
        if (LUAPTW_Interprete.BasixProgram.VariablesGlobales.Find(e => e.Nombre == NuevoNombre.ToLower()) != null)
        {
            return true;
        }
        else
        {
            if (Variables.Find(e => e.Nombre == NuevoNombre.ToLower()) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Actualiza los eventos y las variables de la clase,
    /// según las herencias del objeto seleccionado y los objetos de los que tiene instanciado
    /// </summary>
    /// <param name="basixObject"></param>
    internal void UpdateTo(BasixObject basixObject)
    {
        // Assigns the same list object, so later changes to either class's events show up in both.
        basixObject.ClaseBasix.Eventos = Eventos;
        List<VariableLUA> variables = basixObject.ClaseBasix.Variables;

        int Size = Variables.Count;
        // Variables are merged only when the counts differ: with 3 here and 2 there, each of the 3
        // goes through AddIfnoExist; with equal counts nothing is added even if the names differ.
        if (Size != variables.Count)
        {
            for (int i = 0; i < Size; i++)
            {
                variables.AddIfnoExist(Variables[i]);
            }
        }
    }

    internal float DameTiempoEntreEjecuciones_del_Evento(TipoEventoBasix tipoevento)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E != null)
        {

            return E.TiempoEntreEjecuciones;
        }
        else
        {
            // Returns 1 when no event of that type exists.
            return 1;
        }
    }

    void BorrarVariablesLocales()
    {
        Variables.Clear();
    }

    /// <summary>
    /// Each event is copied by serializing and reparsing it, bound to this class and the given
    /// object. Events with empty scripts serialize to an empty builder, so their copies are parsed
    /// from empty input.
    /// </summary>
    public List<EventoBasix> DameCopiaListadeEventos(BasixObject basixObject)
    {
        List<EventoBasix> L = new List<EventoBasix>();
        for (int i = 0; i < Eventos.Count; i++)
        {
            EventoBasix EV = new EventoBasix();
            EV.FromXML(Eventos[i].ToXML(), this, basixObject);
            L.Add(EV);
        }
        return L;
    }

    public ScriptPTW DameScriptEvento(TipoEventoBasix tipoevento)
    {
        // Get-or-create: a missing event is added with an empty script bound to this class, so
        // after the call an event of that type is in the list.
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E == null)
        {
            E = new EventoBasix();
            E.Tipo = tipoevento;
            E.Script.ClaseBasixPadre = this;
            Eventos.Add(E);
        }
        return E.Script;
    }

    /// <summary>
    /// Resets stepping, to the last statement when the flag is set, then dispatches again;
    /// EjecutarEvento may remove the event if its script is empty. Returns true whenever an event
    /// of the type was found.
    /// </summary>
    public bool ReinitStep(TipoEventoBasix tipoevento, BasixObject BasixObject, Collision ObjetoColision, bool ReinitToUltimaSentencia)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E != null)
        {
            E.Script.ReinitStep(ReinitToUltimaSentencia);
            EjecutarEvento(tipoevento, BasixObject, ObjetoColision);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only resets stepping; the object and collision arguments are not used.
    /// </summary>
    public bool StopDebug(TipoEventoBasix tipoevento, BasixObject BasixObject, Collision ObjetoColision)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E != null)
        {
            E.Script.ReinitStep(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool RunStep(TipoEventoBasix tipoevento, BasixObject BasixObject, Collision ObjetoColision)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E != null)
        {
            // A finished or nulo VM is restarted and dispatched again; otherwise one step is
            // advanced and the script's result is returned.
            if (E.Script.VM.Estado == EstadoEjecucion.Finalizado || E.Script.VM.Estado == EstadoEjecucion.nulo)
            {
                E.Script.ReinitStep(false);
                EjecutarEvento(tipoevento, BasixObject, ObjetoColision);
                return true;
            }
            else
            {
                return E.Script.RunStep();
            }
        }
        else
        {
            return false;
        }
    }

    public bool Run(TipoEventoBasix tipoevento, BasixObject BasixObject, Collision ObjetoColision)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E != null)
        {
            // When Run returns false the script is reset and dispatched again; the method returns
            // true whenever the event exists, whatever Run returned.
            if (!E.Script.Run())
            {
                E.Script.ReinitStep(false);
                EjecutarEvento(tipoevento, BasixObject, ObjetoColision);
            }

            return true;
        }
        else
        {
            return false;
        }
    }

    internal void UpdateVecesporSegundo(float vecesporsegundo, TipoEventoBasix tipoevento)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == tipoevento);
        if (E != null)
        {
            // The value is stored unchanged as the event's interval; nothing happens when no event
            // has this type.
            E.TiempoEntreEjecuciones = vecesporsegundo;
        }
    }

    internal void FromXML(StringBuilder xml)
    {
        // Clearing first makes the parsed data replace the current contents rather than merge with
        // them.
        Clear();
        PTW_XML xml2 = new PTW_XML(xml);
        Nombre = xml2.Nodo("Name", "", "0", true, false, false);
        IDClase = helperPTW.ToLong(xml2.Nodo("IDclase", "", "0", true, false, false));
        FromXML_Variables(xml2.NodotoStringBuilder("Variables", "", "0", true, false, false));


        // Events are parsed with no object bound, unlike DameCopiaListadeEventos.
        PTW_XML eventosdata = new PTW_XML(xml2.NodotoStringBuilder("Eventos", "", "", true, false, false));
        while (!eventosdata.EOF)
        {
            StringBuilder data = eventosdata.NodotoStringBuilder("EventoBasix", "", "0", true, false, false);
            // A node is added only if the reader is not at EOF after reading it.
            if (!eventosdata.EOF)
            {
                EventoBasix E = new EventoBasix();
                E.FromXML(data, this, null);
                Eventos.Add(E);
            }
        }
    }

    /// <summary>
    /// Forwards play entry to every event's script in list order.
    /// </summary>
    public void PlayEnter()
    {
        for (int i = 0, size = Eventos.Count; i < size; i++)
        {
            Eventos[i].Script.PlayEnter();
        }
    }

    /// <summary>
    /// Forwards play exit to every event's script in list order.
    /// </summary>
    public void PlayExit()
    {
        for (int i = 0, size = Eventos.Count; i < size; i++)
        {
            Eventos[i].Script.PlayExit();
        }
    }

    /// <summary>
    /// Clears only this class's variable list; globals held by the interpreter are untouched.
    /// </summary>
    public void Clear()
    {
        Eventos.Clear();
        Variables.Clear();
        ClearBasixObjects();
    }

    /// <summary>
    /// Writes Name, IDclase, Variables and Eventos inside a ClaseBasix node, the same names FromXML
    /// reads. Events with empty scripts add nothing, so they vanish after a reload.
    /// </summary>
    internal StringBuilder ToXML()
    {
        PTW_XML Xml = new PTW_XML();

        Xml.CrearNodo("Name", Nombre, true);
        Xml.CrearNodo("IDclase", IDClase, true);

        Xml.XML.Append(ToXML_Variables());

        StringBuilder EVENTOS = new StringBuilder();
        for (int i = 0; i < Eventos.Count; i++)
        {
            EVENTOS.Append(Eventos[i].ToXML());
        }

        Xml.CrearNodo("Eventos", EVENTOS, true);
        return Xml.CrearNodoFinal("ClaseBasix", Xml.XML);
    }

    /// <summary>
    /// Sums the reference counts reported by each event's script.
    /// </summary>
    internal int VariableReferencias(VariableLUA variable)
    {
        int Num = 0;
        for (int i = 0; i < Eventos.Count; i++)
        {
            Num += Eventos[i].VariableReferecias(variable);
        }
        return Num;
    }

    internal void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        for (int i = 0; i < Eventos.Count; i++)
        {
            Eventos[i].RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
        }
    }

    /// <summary>
    /// Renames the variable object first, then rewrites the name in every event script of this
    /// class only.
    /// </summary>
    internal void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        RefactorizarVariable(nombreVariableAntigua, nombreVariableNueva);
        for (int i = 0; i < Eventos.Count; i++)
        {
            Eventos[i].Refactorizar(nombreVariableAntigua, nombreVariableNueva);
        }
    }

    internal void RefactorizarVariable(string nombreVariableAntigua, string nombreVariableNueva)
    {
        // Looks the variable up through the interpreter rather than this class; if found it is
        // renamed in place and the objects' variables are updated, otherwise nothing happens.
        VariableLUA V = LUAPTW_Interprete.DameVariable(nombreVariableAntigua);
        if (V != null)
        {
            V.Nombre = nombreVariableNueva;
            LUAPTW_Interprete.UpdateVariablesdelosObjetos(V);
        }
    }

    /// <summary>
    /// Unlike TieneCodigo, an event with an empty script does not count.
    /// </summary>
    internal bool ExisteEvento(TipoEventoBasix Tipo)
    {
        EventoBasix E = Eventos.Find(e => e.Tipo == Tipo);
        return E != null && !E.Script.Vacio();
    }

    /// <summary>
    /// Devuelve la variable buscada, busca primero las variables locales y en su defecto tambien busca las variables globales.
    /// </summary>
    internal VariableLUA DameVariable(string nombre)
    {
        bool EsGlobal = false;
        return DameVariable(nombre, out EsGlobal);
    }

    internal VariableLUA DameVariable(string nombre, out bool EsGlobal)
    {
        //primero busco en las locales
        VariableLUA V = Variables.Find(e => e.Nombre == nombre && !e.Global);
        //si la encontre en locales la devuelvo...
        //si no devuelvo lo que busque en las globales
        if (V != null)
        {
            EsGlobal = false;
            return V;
        }
        else
        {
            V = LUAPTW_Interprete.BasixProgram.VariablesGlobales.Find(e => e.Nombre == nombre && e.Global);
            // EsGlobal is set to true even when the global search also finds nothing, so callers
            // must check the result for null before relying on the flag.
            EsGlobal = true;
            return V;
        }
    }

    /// <summary>
    /// Searches only this class's list by ID; globals are not searched.
    /// </summary>
    internal VariableLUA DameVariable(long ID)
    {
        return Variables.Find(e => e.IdVariable == ID);
    }
}

/// <summary>
/// Pairs an event type with a script and an interval, and copies itself by round-tripping through
/// XML.
/// </summary>
public class EventoBasix
{
    /// <summary>
    /// FromXML passes 0.25 as the default text for the Tee node.
    /// </summary>
    public float TiempoEntreEjecuciones;
    [SerializeField]
    private ScriptPTW _Script;

    public EstadoEjecucion Estado;

    public ScriptPTW Script
    {
        get { return _Script; }
        set
        {
            if (_Script != value)
            {
                _Script = value;
            }
        }
    }

    private void _Script_ErrorEjecutarScript(BasixObject BasixObject, string CodigoFuente, string mensaje, EventoBasix evento)
    {
    }

    /// <summary>
    /// Stays OnPointerClick until FromXML or a caller sets it.
    /// </summary>
    public TipoEventoBasix Tipo = TipoEventoBasix.OnPointerClick;

    public EventoBasix()
    {
        InitScript();
    }

    /// <summary>
    /// Clones the original through XML, binding the copy to the original's class and to the given
    /// object.
    /// </summary>
    public EventoBasix(EventoBasix EventoOriginal, BasixObject basixObject)
    {
        InitScript();
        this.FromXML(EventoOriginal.ToXML(), EventoOriginal.Script.ClaseBasixPadre, basixObject);
    }

    public void InitScript()
    {
        // Creates an empty script only when none exists, so an assigned script is kept.
        if (_Script == null)
        {
            _Script = new ScriptPTW("");
        }
    }

    internal void FromXML(StringBuilder XML, ClaseBasix ClaseBasixPadre,BasixObject basixObject)
    {
        PTW_XML MiXml = new PTW_XML(XML);
        // Reads the T node as an integer and casts it to the event type; ToXML writes T, the
        // script and Tee in this same order.
        Tipo = (TipoEventoBasix)helperPTW.ToINT(MiXml.Nodo("T", "", "0", true, false, false));
        Script.FromXML(MiXml.NodotoStringBuilder("SixScript", "", "0", true, false, false), false, ClaseBasixPadre, basixObject);
        TiempoEntreEjecuciones = helperPTW.ToFloat(MiXml.Nodo("Tee", "", "0.25", true, false, false), -1, "");
    }

    internal StringBuilder ToXML()
    {
        // A missing or empty script yields an empty builder, so such events are left out of the
        // class XML.
        if (Script == null || Script.Vacio())
        {
            return new StringBuilder("");
        }

        PTW_XML MiXml = new PTW_XML();

        MiXml.CrearNodo("T", (int)Tipo, true);
        MiXml.XML.Append(Script.ToXML());
        MiXml.CrearNodo("Tee", TiempoEntreEjecuciones, true);
        return MiXml.CrearNodoFinal("EventoBasix", MiXml.XML);
    }

    internal int VariableReferecias(VariableLUA variable)
    {
        return Script.VariableReferencias(variable);
    }

    internal void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
        Script.Refactorizar(nombreVariableAntigua, nombreVariableNueva);
    }

    internal void RefactorizarObjeto(string AntiguoNombreObjeto, string NuevoNombreObjeto)
    {
        Script.RefactorizarObjeto(AntiguoNombreObjeto, NuevoNombreObjeto);
    }

    internal void Ejecutar(BasixObject BasixObject, TipoEventoBasix Tipo)
    {
        // Passes this event to the script along with the object and event type.
        Script.Ejecutar(BasixObject, Tipo, this);
    }

    internal void Ejecutar(BasixObject BasixObject, Collision ObjetoColision, TipoEventoBasix Tipo)
    {
        Script.Ejecutar(BasixObject, ObjetoColision, Tipo, this);
    }

    internal void Ejecutar(BasixObject BasixObject, Collider ObjetoColision, TipoEventoBasix Tipo)
    {
        Script.Ejecutar(BasixObject, ObjetoColision, Tipo, this);
    }

    /// <summary>
    /// Genera los overrides de colision, y los de teclado de manera automatica
    /// </summary>
    /// <param name="clonados"></param>
    /// <param name="BasixObject"></param>
    internal void GenerarOverrides(List<ClonadoDataBase> clonados, BasixObject BasixObject)
    {
        // Delegates override generation for the clones to this event's script.
        Script.GenerarOverrides(clonados, BasixObject);
    }
}
