/*
 * Binds a Unity scene object to a Basix class that the interpreter shares between objects. The
 * object keeps its own table of local variable copies and forwards pointer, collision and timer
 * events to the class's EjecutarEvento. Awake creates the lists. Start resolves the Asset and
 * calls InstanciarClase, which sets IDClaseBase, registers the object with the class, rebuilds the
 * variable table and schedules OnTimer with InvokeRepeating. CancelUpdateVariables is set to false
 * just before most events run and back to true once the call returns. BasixSentencias shows or
 * hides the object through its ControllerAssets component.
 */
using System;
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using MoonSharp.Interpreter;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using VacuumShaders.TextureAdjustments;


/// <summary>
/// Objeto Genérico para uso en Lenguaje Basix.
/// </summary>
public class BasixObject : MonoBehaviour
{

   public float MilisegundosdePasusaEnEventosContinuos=16f;

   /// <summary>
   /// Source of the object's ID, class fallback ID, paths and public name; most members dereference
   /// it without a null check, so it must be set before Start ends.
   /// </summary>
   public AssetBase Asset;
   public string NombreAssetPublico = "";
   /// <summary>
   /// Holds one timestamp entry per event type, created on demand by UltimallamadaTime and replaced
   /// with an empty list in Awake.
   /// </summary>
   public List<UltimaLlamadaTime> UltimasLlamadas;


   /// <summary>
   /// Countdown in seconds for OnCollisionStay; a negative value means the next stay call runs the
   /// event. Both OnCollisionStay overloads share it.
   /// </summary>
   private float TiempoUltimaLlamada_OnCollisionStay = -1f;
   /// <summary>
   /// Set by the IDClaseBase setter when the ID really changes and cleared by
   /// InstanciarClase(string), which uses it to decide whether to instantiate again.
   /// </summary>
   private bool ClaseCambiada=false;

   /// <summary>
   /// Returns -1 both when no Asset is assigned and when reading Asset.IDAsset throws, so callers
   /// cannot tell those cases apart from the value alone.
   /// </summary>
   public long IDBasixObject
   {
      get
      {
         if (Asset != null)
         {
            try
            {
               return Asset.IDAsset;
            }
            catch (Exception e)
            {
               DebugPTW.LogWarning("Error en IDBasixObject: " + e.Message);
               return -1;
            }
         }
         else
         {
             DebugPTW.LogWarning("Error en IDBasixObject: BasixObject Sin Asset!!!");
            return -1;
         }
      }
      
   }
   
   public string NombreAssetPublicoSentencias
   {
       get
       {
          return Asset.NombreAssetPublicoSentencias;
        }
       
   }

   /// <summary>
   /// Find-or-create: the first request for a Tipo adds a new entry, and later requests return that
   /// same entry, so the list holds at most one entry per event type.
   /// </summary>
   public UltimaLlamadaTime UltimallamadaTime(TipoEventoBasix Tipo)
   {
      UltimaLlamadaTime u = UltimasLlamadas.Find(e => e.Tipo == Tipo);
      if(u == null)
      {
         u = new UltimaLlamadaTime(Tipo);
         UltimasLlamadas.Add(u);
      }

      return u;
   }

   [SerializeField]
   private long _IDClaseBase;

   public long IDClaseBase
   {
      get { return _IDClaseBase; }
      set
      {
         // Comparing with the current value means that setting 5 over 5 leaves ClaseCambiada
         // alone, while setting 7 over 5 flags it.
         if (value != _IDClaseBase)
         {
            ClaseCambiada = true;
         }

         _IDClaseBase = value;
      }
   }

   private bool _ObjetoInstanciado = false;

   public bool ObjetoInstanciado
   {
      get { return _ObjetoInstanciado; }
      set { _ObjetoInstanciado = value; }
   }

   public ClaseBasix _ClaseBasix = null;

   /**
    * Recoge la clase Basix asociada a este objeto, si no existe la crea para él.
    */

   public ClaseBasix ClaseBasix
   {
      get
      {
         // Lazy path: the class is instantiated on first read unless it has already been
         // instantiated. This reads Asset.NombreAssetPublico, so it needs a non-null Asset.
         if (!ObjetoInstanciado && _ClaseBasix == null)
         {
            InstanciarClase(Asset.NombreAssetPublico);
         }

         return _ClaseBasix;
      }
      private set
      {
         // Keeps the class's object registry in step: assigning null removes this object from the
         // current class, and assigning a class adds this object to it.
         if ((value == null) && (_ClaseBasix != null))
         {
            _ClaseBasix.BasixObjectRemove(this);
         }
         else
         {
            if (value != null)
            {
               value.BasixObjectAdd(this);
            }
         }

         _ClaseBasix = value;
      }
   }

   public bool EsAsset2D;

   internal void ErrorEjecutarScript(string codigo, string Mensaje, EventoBasix evento)
   {
      helperPTW.CintaMain_MeshEditor.DebugLogScreenPTW.AddLog(Mensaje, "Event " + evento.ToString() + System.Environment.NewLine + codigo, TipodeLog.Error, 10);
   }


   public void SetClaseBasix(ClaseBasix clase)
   {
      ClaseBasix = clase;
   }


   /// <summary>
   /// Indica si tiene la clase habilitada y ejecutandose por eventos de este objeto.
   /// </summary>
   public bool Activo
   {
      // True when the component is enabled or the Basix editor is active, and a class exists.
      // Reading ClaseBasix here can trigger the lazy instantiation. The setter only toggles
      // enabled.
      get { return (enabled||helperPTW.BasixEditorActivo) && ClaseBasix != null; }
      set { enabled = value; }
   }

   public BasixSentencias BasixSentencias;


   [SerializeField]
   private List<VariableLUA> _VariablesLocalesTablaEjecucion;
   public List<VariableLUA> VariablesLocalesTablaEjecucion
   {
      get
      {
         // Covers access before Awake has run, when the serialized list can still be null.
         if (_VariablesLocalesTablaEjecucion==null)
         {
            
            Debug.LogWarning("_VariablesLocalesTablaEjecucion nulo, creo una nueva lista!!!");
            _VariablesLocalesTablaEjecucion=new List<VariableLUA>();
         }
         
         return _VariablesLocalesTablaEjecucion;
      }
   }

   public List<EventoBasix> EventosCambiados;

   private bool _CancelUpdateVariables;

   public bool CancelUpdateVariables
   {
      get { return _CancelUpdateVariables; }
      set { _CancelUpdateVariables = value; }
   }
   
   /// <summary>
   /// Replaces all four collections, so any serialized contents of the variable table and of
   /// UltimasLlamadas are discarded at startup.
   /// </summary>
   private void Awake()
   {
      EventosCambiados = new List<EventoBasix>();
      _VariablesLocalesTablaEjecucion = new List<VariableLUA>();
      BasixSentencias = new BasixSentencias();
      UltimasLlamadas = new List<UltimaLlamadaTime>();

   }

   private void Start()
   {
      if (Asset == null)
      {
         // Falls back to the Asset of the nearest DrawPoligonPTW_Controller on this GameObject or
         // one of its parents.
         Asset = gameObject.GetComponentInParent<DrawPoligonPTW_Controller>().Asset;
      }

      if (BasixSentencias.ControllerAsset == null)
      {
         BasixSentencias.ControllerAsset = gameObject.GetComponent<ControllerAssets>();
      }

      if (Asset != null)
      {
         InstanciarClase(Asset.NombreAssetPublico);
      }
   }

   private void OnMouseDown()
   {
      // Clicks fire OnPointerClick only while a presentation is playing and the object is Activo.
      if (helperPTW.IsPlayingPresentacion)
      {
         if (!Activo)
         {
            return;
         }

         OnPointerClick();
      }


   }


   internal void ReinitClase(bool AddVariableSiNoExiste)

   {
      // The interpreter flag stays true while the variables and events are rebuilt. It is reset to
      // false whether or not an exception was caught.
      LUAPTW_Interprete.CancelAddVariableLocal = true;

      try
      {
         ReinitTablaVariables(AddVariableSiNoExiste);

         // Refills the list that EventoCambiado consumes, so each event type can again report a
         // change once.
         EventosCambiados = ClaseBasix.DameCopiaListadeEventos(this);
         if (ClaseBasix.ExisteEvento(TipoEventoBasix.OnTimer))
         {
            CancelInvoke(nameof(OnTimer));
            float Time = ClaseBasix.DameTiempoEntreEjecuciones_del_Evento(TipoEventoBasix.OnTimer);
           
            // Runs once immediately and then every Time seconds. With a period of 2, for example,
            // it runs at 0, 2, 4 and so on after the reinit.
            OnTimer();
            InvokeRepeating(nameof(OnTimer), Time
                              ,Time);
         }
         else
         {
            CancelInvoke(nameof(OnTimer));
         }
      }
      catch (Exception)
      {
         LUAPTW_Interprete.CancelAddVariableLocal = false;
      }

      LUAPTW_Interprete.CancelAddVariableLocal = false;
   }

   /// <summary>
   /// Returns true at most once per event type: the matching entry is removed, so a second query
   /// returns false until ReinitClase refills the list.
   /// </summary>
   internal bool EventoCambiado(TipoEventoBasix tipo)
   {
      EventoBasix evento = EventosCambiados.Find(e => e.Tipo == tipo);
      if (evento != null)
      {
         EventosCambiados.Remove(evento);
         return true;
      }
      else
      {
         return false;
      }
   }

   internal void CancelInvokers()
   {
      CancelInvoke();
   }


   /// <summary>
   /// Only adds class variables that are missing from the local table and never overwrites existing
   /// entries. With AddVariableSiNoExiste false the loop changes nothing.
   /// </summary>
   public void ReinitTablaVariables(bool AddVariableSiNoExiste)
   {
      for (int i = 0; i < ClaseBasix.Variables.Count; i++)
      {
         if (AddVariableSiNoExiste)
         {
            if (!ExisteVariableLocal(ClaseBasix.Variables[i]))
            {
               AddVariableLocal(ClaseBasix.Variables[i]);
            }
         }
      }
   }

   public bool ExisteVariableLocal(VariableLUA variable)
   {
      if (VariablesLocalesTablaEjecucion.Find(e=>e.IdVariable == variable.IdVariable)!=null)
      {
         return true;
      }

      return false;
   }

   /// <summary>
   /// Clears the table first, so every runtime value is lost and rebuilt from the class's initial
   /// values.
   /// </summary>
   public void CrearTablaVariables()
   {
      VariablesLocalesTablaEjecucion.Clear();

      for (int i = 0; i < ClaseBasix.Variables.Count; i++)
      {
         AddVariableLocal(ClaseBasix.Variables[i]);
      }
   }

   public void AddVariableLocal(VariableLUA v)
   {
      VariableLUA variable;
      // The XML round trip gives this object its own VariableLUA built from the class variable,
      // and its runtime values then start from the initial values.
      variable = VariableLUA.FromXML(v.ToXML(), ClaseBasix);
      variable.ToValoresEjecucionFromValoresIniciales();

      VariablesLocalesTablaEjecucion.Add(variable);
   }

   public void InstanciarClase(string NombreObjeto)
   {
      if (ClaseCambiada || _ClaseBasix==null)
      {
         // Set before the overload runs, so from here on the ClaseBasix getter skips its lazy
         // instantiation path.
         ObjetoInstanciado = true;
         InstanciarClase(IDClaseBase);
         this.NombreAssetPublico = NombreObjeto;
         ClaseCambiada = false;
      }
   }

   internal void DelVariableLocalTablaEjecuion(VariableLUA variable)
   {
      // Matches by IdVariable and does nothing when no local copy exists.
      VariableLUA variableborrar = VariablesLocalesTablaEjecucion.Find(e => e.IdVariable == variable.IdVariable);
      if (variableborrar != null)
      {
         VariablesLocalesTablaEjecucion.Remove(variableborrar);
      }
   }

   internal void GenerarOverride(BloqueLuaData bloqueLuaData, string nuevaSentencia)
   {
      // Registers an override of the assignment block for this object, then writes the new
      // expression into that override's written sentence.
      bloqueLuaData.BloqueAsignacion.OverrideAdd(this);
      (bloqueLuaData.BloqueAsignacion.DameOverride(this).GetSentenciaData() as Sentencia_Escrita_Data).SetSentenciaIDExpresion(nuevaSentencia);
   }

   internal void UpdateVariableLocal(VariableLUA variable, bool ActualizarValordeEjecucion)
   {
      VariableLUA variablelocal = VariablesLocalesTablaEjecucion.Find(e => e.IdVariable == variable.IdVariable);
      if (variablelocal != null)
      {
         // Runtime values change only when asked, while initial values and the name are always
         // copied from the class variable.
         if (ActualizarValordeEjecucion)
         {
            variablelocal.ToValoresEnEjecucion(variable);
         }

         // actualiza los valores iniciales pero no los de ejecución
         variablelocal.ToValoresIniciales(variable);
         variablelocal.Nombre = variable.Nombre;
      }
   }

      /// <summary>
   /// Resetea las variables pero no la posición.
   /// </summary>
   internal void ResetVariables()
   {
      for (int i = 0; i < VariablesLocalesTablaEjecucion.Count; i++)
      {
         VariablesLocalesTablaEjecucion[i].ResetVariables();
      }
   }


   internal void UpdateOnTimer()
   {

   }


   /// <summary>
   /// Instancia la Clase Basix contenida en este objeto, el objeto empieza a compartir la clase con otros objetos, si ésta no está instanciada ya.
   ///
   /// </summary>
   public void InstanciarClase(long IDClase, bool ActivarInvokes=true)
   {
      // IDs 0 and -2 are replaced by the asset's database ID. For example, with IDClase 0 and
      // IDAssetDB 42 the class is looked up as 42 under the name AssetDBAssetName_42.
      if ((IDClase == 0)|| (IDClase == -2))
      {
         IDClase = helperPTW.ToLong(Asset.AssetDB.IDAssetDB);
      }

      IDClaseBase = IDClase;

      SetClaseBasix(LUAPTW_Interprete.BasixProgram.DameClase(IDClase, Asset.AssetDBAssetName+"_"+IDClase));
      // Padre is overwritten on every instantiation, so on a shared class it points at the object
      // instantiated last.
      ClaseBasix.Padre = this;

      // Rebuilding the table here means instantiating again resets all local runtime values.
      CrearTablaVariables();

      // Registration with the interpreter is undone in OnDestroy.
      LUAPTW_Interprete.AddObjetoInstanciado(this);

      // Passing false leaves any existing OnTimer schedule as it is.
      if (ActivarInvokes)
      {
         if (ClaseBasix.ExisteEvento(TipoEventoBasix.OnTimer))
         {
            CancelInvoke(nameof(OnTimer));
            Single Time = ClaseBasix.DameTiempoEntreEjecuciones_del_Evento(TipoEventoBasix.OnTimer);
            // Unlike ReinitClase, this does not fire immediately, so the first run happens after
            // one full period.
            InvokeRepeating(nameof(OnTimer), Time
                              ,Time);
         }
         else
         {
            CancelInvoke(nameof(OnTimer));
         }
      }
   }

   private void OnDestroy()
   {
      LUAPTW_Interprete.RemoveObjetoInstanciado(this);
   }

   internal void FromXML(string xml)
   {
      PTW_XML Xml = new PTW_XML(new StringBuilder(xml));
      // A missing IDClase node yields 0, which InstanciarClase then resolves to the asset's
      // database ID.
      IDClaseBase = helperPTW.ToLong(Xml.Nodo("IDClase", "", "0",true,false,false));
      InstanciarClase(IDClaseBase);
   }

   /// <summary>
   /// Writes only the class ID, which is everything FromXML reads back.
   /// </summary>
   internal StringBuilder ToXML()
   {
      PTW_XML Xml = new PTW_XML();
      Xml.CrearNodo("IDClase", IDClaseBase);
      return Xml.XML;
   }

   internal void ToValoresEjecucion()
   {
      for (int i = 0; i < VariablesLocalesTablaEjecucion.Count; i++)
      {
         // Pairs entries by index, which relies on the local table keeping the same order as
         // ClaseBasix.Variables, as it does after CrearTablaVariables.
         ClaseBasix.Variables[i].ToValoresEnEjecucion(VariablesLocalesTablaEjecucion[i]);
      }
   }
   internal void FromValoresEjecucion()
   {
   }

   public void OnPointerEnter()
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnPointerEnter, this);
      CancelUpdateVariables = true;
   }

   public void OnPointerExit()
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnPointerExit, this);
      CancelUpdateVariables = true;
   }

   public void OnPointerClick()
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnPointerClick, this);
      CancelUpdateVariables = true;
   }

   public void OnPointerUp()
   {
      if (!Activo)
      {
         return;
      }

      CancelUpdateVariables = false;
      CancelUpdateVariables = true;
   }

   public void OnPointerDown()
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      CancelUpdateVariables = true;
   }

   public void OnCollisionEnter(Collision collision)
   {
      if (!Activo)
      {
         return;
      }

      // variabes de entorno
      CancelUpdateVariables = false;
      // The Collision overload and the Collider overload both raise the OnCollisionEnter event
      // type and differ only in the argument passed on.
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnCollisionEnter, this, collision);

      CancelUpdateVariables = true;
   }

   public void OnCollisionEnter(Collider collision)
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnCollisionEnter, this, collision);
      CancelUpdateVariables = true;
   }

   /// <summary>
   /// Busca un pathGameObject en el asset
   /// </summary>
   /// <param name="ID">El ID del path a buscar</param>
   /// <returns>Devuelve el path con el ID indicado</returns>
   internal PathGameObject DamePath(long ID)
   {
      // Each DamePath lookup returns null when no Asset is assigned.
      if (Asset != null)
      {
         return Asset.DamePath(ID); ;
      }

      return null;
   }

   /// <summary>
   /// Busca un pathGameObject en el asset
   /// </summary>
   /// <param name="Index">El índice dentro de la lista de paths del asset que corresponde al nombre del path creado</param>
   /// <returns>Devuelve el path con el ID indicado</returns>
   internal PathGameObject DamePathByIndex(Int32 Index)
   {
      if (Asset != null)
      {
         return Asset.DamePath(Index);
      }

      return null;
   }

   /// <summary>
   /// Busca un pathGameObject en el asset
   /// </summary>
   /// <param name="NombrePath">El Nombre del path creado</param>
   /// <returns>Devuelve el path con el nombre indicado</returns>
   internal PathGameObject DamePath(string NombrePath)
   {
      if (Asset != null)
      {
         return Asset.DamePath(NombrePath);
      }

      return null;
   }

   private void OnDisable()
   {
     
   }

   private void OnEnable()
   {
      
   }

   public void OnCollisionExit(Collision collision)
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnCollisionExit, this, collision);
      CancelUpdateVariables = true;
   }

   public void OnCollisionExit(Collider Collider)
   {
      if (!Activo)
      {
         return;
      }
      // variabes de entorno
      CancelUpdateVariables = false;
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnCollisionExit, this, Collider);
      CancelUpdateVariables = true;
   }

   public void OnTimer()
   {
      // InvokeRepeating calls this on every tick. The tick returns early while Activo is false and
      // leaves the schedule itself unchanged.
      if (!Activo)
      {
         return;
      }

      // variabes de entorno
      CancelUpdateVariables = false;
      ClaseBasix.EjecutarEvento(TipoEventoBasix.OnTimer, this);
      CancelUpdateVariables = true;
   }
   public bool RunDebugStep(TipoEventoBasix TipoEvento)
   {
      // Both debug runners pass null as the event argument and leave CancelUpdateVariables as it
      // is.
      return ClaseBasix.RunStep(TipoEvento, this, null);
   }
   public bool RunDebug(TipoEventoBasix TipoEvento)
   {
      return ClaseBasix.Run(TipoEvento, this, null);
   }
   public bool ReinitDebugStep(TipoEventoBasix TipoEvento, bool ReinitToUltimaSentencia)
   {
      
      // variabes de entorno
      CancelUpdateVariables = false;
      var b = ClaseBasix.ReinitStep(TipoEvento, this, null, ReinitToUltimaSentencia);
      CancelUpdateVariables = true;
      return b;
   }
   
   public bool StopDebug(TipoEventoBasix TipoEvento)
   {
      // variabes de entorno
      CancelUpdateVariables = false;
      var b = ClaseBasix.StopDebug(TipoEvento, this, null);
      CancelUpdateVariables = true;
      return b;
   }
 
    public void OnCollisionStay(Collision collision)
    {
       if (!Activo)
       {
          return;
       }

       // variabes de entorno
       CancelUpdateVariables = false;
       // espera un tiempo entre evento para collisionStay, este tiempo se especifica manualmente, 
       // si no se especifica se pilla el tiempo de ejecución de cada update
       if (TiempoUltimaLlamada_OnCollisionStay < 0)
       {
          ClaseBasix.EjecutarEvento(TipoEventoBasix.OnCollisionStay, this, collision);
          // Math.Abs turns a negative interval such as -0.5 into 0.5.
          Single Time = Math.Abs(ClaseBasix.DameTiempoEntreEjecuciones_del_Evento(TipoEventoBasix.OnCollisionStay));
          if (Time != 0)
          {
             TiempoUltimaLlamada_OnCollisionStay = Time;
          }
       }
       else
       {
          TiempoUltimaLlamada_OnCollisionStay -= Time.deltaTime;
       }

       CancelUpdateVariables = true;
    }

    public void OnCollisionStay(Collider Collider)
    {
       if (!Activo)
       {
          return;
       }
          // variabes de entorno
       CancelUpdateVariables = false;
      // espera un tiempo entre evento para collisionStay, este tiempo se especifica manualmente, 
      // si no se especifica se pilla el tiempo de ejecución de cada update
      if (TiempoUltimaLlamada_OnCollisionStay < 0)
      {
         ClaseBasix.EjecutarEvento(TipoEventoBasix.OnCollisionStay, this, Collider);
         Single Time = Math.Abs(ClaseBasix.DameTiempoEntreEjecuciones_del_Evento(TipoEventoBasix.OnCollisionStay));
         if (Time != 0)
         {
            TiempoUltimaLlamada_OnCollisionStay = Time;
         }
      }
      else
      {
         TiempoUltimaLlamada_OnCollisionStay -= Time.deltaTime;
      }

       CancelUpdateVariables = true;
    }

    public void OnCollision()
    {
      if (!Activo)
      {
         return;
      }
    }

    internal void VM_FinEjecucion()
   {
      // Only acts while the visual script editor exists. It hides the debug cursor, shows the
      // end-of-run message, scrolls to the top and disables the step-by-step button.
      if (LUAPTW_Interprete.LuaControllers.LUAVisualScript != null)
      {
         LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.Hide();
         LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.PanelDebug.MostarMensaje("Fin de Ejecuión del Script, comprueba las variables y la pantalla 'Debug & Preview'. Puedes definir puntos de interrupción o elejir ejecución paso a paso, para salir pulsa 'Stop' para finalizar", Color.white,
            0.5f);
         LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.ScrollBar.value = 0;
         LUAPTW_Interprete.LuaControllers.LUAVisualScript.StepByStep.interactable = false;
      }
   }

   internal bool Path_Activate(long IDActionPath, bool InverseAnimation, int Times, bool PingPong, float Time, bool AnularTraslacion, bool EjecutaryMantener, VM_PTW VM_PTW,bool ComprobandoSintaxis)
   {
      // PathActivo is updated on every call and becomes null when the ID is not found.
      PathActivo = Asset.DamePath(IDActionPath);

      if (PathActivo != null)
      {


         // During syntax checking the path is only looked up, and no asynchronous animation is
         // queued.
         if (!ComprobandoSintaxis)
         {
             helperPTW.escena.PathsActivosAsincronos_Add(PathActivo, InverseAnimation, Times, PingPong, Time, AnularTraslacion, EjecutaryMantener, VM_PTW);
         }
      }
      else
      {
         return false;
      }

      return true;
   }


    /// <summary>
    /// Yields 0 when the variable is missing or is not a Number.
    /// </summary>
    internal void DameVariable(long idvariable, out double valor)
    {
       VariableLUA Variable = VariablesLocalesTablaEjecucion.Find(e => e.IdVariable == idvariable);
       if (Variable != null)
       {
          if (Variable.Tipo == DataType.Number)
          {
             valor = Variable.Valor_NumeroEnEjecucion;
             return;
          }
       }

       valor = 0;
    }

    internal PathGameObject PathActivo;

    internal void ClearUltimaLlamadasEventos()
    {
       for (int i = 0; i < UltimasLlamadas.Count; i++)
       {
          // Stamps every entry with the current unscaled time, which ignores timeScale, so the
          // time elapsed since each event's last call restarts from now.
          UltimasLlamadas[i].UltimallamadaTime = Time.unscaledTime;
       }
    }

    /// <summary>
    /// Renames only the first local copy whose name matches, and leaves the class's own variable
    /// untouched.
    /// </summary>
    internal void Refactorizar(string nombreVariableAntigua, string nombreVariableNueva)
    {
       VariableLUA variable = VariablesLocalesTablaEjecucion.Find(e => e.Nombre == nombreVariableAntigua);
       if (variable != null)
       {
          variable.Nombre = nombreVariableNueva;
       }
    }

    internal void OnPointerOver()
    {
       if (!Activo)
       {
          return;
       }
    }

   internal void Reset()
   {
      // Variables are reset and the object is shown only when the asset reports a path through
      // ExistePath(false).
      if (Asset.ExistePath(false))
      {
         ResetVariables();
         BasixSentencias.Show_Object();
      }
      
   }

 
   internal void PostClonado(BasixObject basixObjectOriginal)
   {
       // Goes through the private setter, so the clone is registered with the original's shared
       // class.
       this.ClaseBasix = basixObjectOriginal.ClaseBasix;
   }

   internal void GenerarOverrides(List<ClonadoDataBase> clonados)
   {
      // actualizamos los eventos

      var clase = ClaseBasix;
      // Each event of the class generates its overrides for the given clones relative to this
      // object.
      var cnt = clase.Eventos.Count;

      for (int i = 0; i < cnt; i++)
      {
         clase.Eventos[i].GenerarOverrides(clonados, this);
      }
   }
}


/// <summary>
/// Serializable so that Unity can store the ControllerAsset reference with the component.
/// </summary>
[Serializable]
public class BasixSentencias
{
   public ControllerAssets ControllerAsset;

   public void Hide_Object()
   {
      // The Unity object truth test is false both for null and for a destroyed component, so
      // hiding and showing silently do nothing in those cases.
      if (ControllerAsset) 
      {
         ControllerAsset.Hide_Object();

      }

   }
   public void Show_Object()
   {
      if (ControllerAsset) 
      {
         ControllerAsset.Show_Object();

      }
   }
}
