/*
 * Drives the visual Lua script editor screen. It forwards button and field events to the shared
 * LUAPTW_Interprete, which holds the program, scripts and run state. Awake registers this
 * controller and the console with the interpreter, and Start builds the function and statement
 * lists that the autocompletion and help lookups read later. The selected block is kept in
 * BloqueSeleccionado, which also sets AddBreakPosible, and Update pulses that block's colour every
 * frame. The autocompletion methods fill the word list from different sources: an expression, a
 * written statement, or the expected type of the parameter under the cursor. MostrarAyuda finds
 * the function near the cursor to show its help.
 */
using System;
using System.Collections.Generic;
using System.Text;


using MoonSharp.Interpreter;
using MovementEffects;

using RuntimeAudioClipLoader;

using UIWidgets;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LuaPTW_EditorController : MonoBehaviour
{
   //Variables globales,
   public PanelDebugController PanelDebug;
   public Button StepbyStep;

   public ToolTipSintaxisController ToolTipSintaxis;
   public InputField InputField;

   public InputField TiempoEntreEjecuciones;
   public Dropdown EventoDisparador; 
   public Sprite EventoOn;
   public Sprite EventoOff;
   private string _ListaSentenciasBasixProgram = "";
   public string XML_Program = "";
   [SerializeField()]
   private string _XMLVariablesGlobales = "";

   public string XMLVariablesGlobales
   {
      get
      {
         // Each read refreshes the serialized backing field from the interpreter, so the inspector
         // shows the value from the last read; the setter writes to both.
         _XMLVariablesGlobales = LUAPTW_Interprete.XMLVariablesGlobales;
         return _XMLVariablesGlobales;
      }
      set
      {
         LUAPTW_Interprete.XMLVariablesGlobales = value;
         _XMLVariablesGlobales = value;
      }
   }
   public Button GuardarComoNuevaclaseDerivada;
   public GameObject PanelEditores;
   public InputFieldModified ClassName;
   public InputFieldModified ObjectName;
   public RectTransform BasixCanvas;
   public GameObject OpcionesLuaEditor;
   public AyudaFuncionesController AyudaFunciones;
   public string FuncionesXML;
   public OpcionesVariables_Controller OpcionesVariables;
   public OpcionesLuaVisualScript_Controller OpcionesLuaVisualScript;
   public PanelCodigoController PanelCodigo;
   public ConsolaLUA_Controller Consola;


   /// <summary>
   /// Read straight from the interpreter and may be null; ClearScript checks for that.
   /// </summary>
   public ScriptPTW ScriptActivo
   { get { return LUAPTW_Interprete.ScriptActivo; } }

   public string ListaSentenciasBasixProgram
   { get { return _ListaSentenciasBasixProgram; } }

   internal List<AudioClip> DameBancoSonidos() {
      // Requires a mainLUAVB component on the same GameObject, and looks it up on every call.
      return GetComponent<mainLUAVB>().Sonidos;
   }
   internal AudioClip DameSonido(string nombresonido)
   {
      // Returns the first clip whose name matches exactly, or null if there is none.
      return DameBancoSonidos().Find(e => e.name == nombresonido);
   }

   public LUAVisualScript_Controller LUAVisualScript;
   public RawImage ScreenView;


   [SerializeField]
   private List<VariableLUA> VariablesGlobales;


   

   public void NombreClase_EndEdit()
   {


      // The true argument makes variables in any class count as clashes too; on a clash the field
      // goes back to the text it had before editing.
      bool IsClassName = LUAPTW_Interprete.ExisteVariableOClaseConNuevoNombre(ClassName.text, true);
      if (IsClassName)
      {
         ClassName.text = ClassName.m_OriginalText;
         OpcionesVariables.ShowMensaje("Ya existe una Clase o una Variable (en cualquiera da las clases) con este nombre, selecciona otro nombre de clase", "Error al Crear nueva Clase");
         return;
      }

      // The derived class is created from the old class name, taken from m_OriginalText, under the
      // newly typed name.
      ClaseBasix ClaseBasix = LUAPTW_Interprete.BasixProgram.CrearClaseDerivada(ClassName.text, ClassName.m_OriginalText);
      if (ClaseBasix != null)
      {
         // Points the active object at the new class, then reloads the visual script and refreshes
         // the class list so both show the change.
         LUAPTW_Interprete.BasixObjectActivo.IDClaseBase = ClaseBasix.IDClase;
         LUAPTW_Interprete.LuaControllers.LUAVisualScript.ReCargarScript(false);
         // The text comes from the object's class as it was stored, not from the typed text.
         ClassName.text = LUAPTW_Interprete.BasixObjectActivo.ClaseBasix.Nombre;
         this.CargarComboClases_msg();
      }
      else
      {
         OpcionesVariables.ShowMensaje("No se ha podido generar la nueva clase", "Error al derivar Clases");
         ClassName.text = ClassName.m_OriginalText;
      }
   }

   public List<BloqueLuaData> BloquesData { get { return LUAPTW_Interprete.BloquesData; } }

   private void OnRectTransformDimensionsChange()
   {

      // Keeps the editor panel's width and sets its height to the canvas height minus the options
      // bar; a 1080 canvas with a 120 bar gives 960.
      PanelEditores.GetComponent<RectTransform>().sizeDelta = new Vector2(PanelEditores.GetComponent<RectTransform>().sizeDelta.x, BasixCanvas.sizeDelta.y - OpcionesLuaEditor.GetComponent<RectTransform>().sizeDelta.y);
   }




   public WordListBehaviour WordList;

   [SerializeField]
   private BloqueLUA_Controller _BloqueSeleccionado;

   public BloqueLUA_Controller BloqueSeleccionado
   {
      get
      {
         return _BloqueSeleccionado;
      }
      set
      {
         // AddBreakPosible is true only while a for, repeat or while block is selected, since
         // those are the loop kinds where Lua allows break; setting null clears it.
         _BloqueSeleccionado = value;
         if (_BloqueSeleccionado != null)
         {
            if (_BloqueSeleccionado.Tipo == BloqueLuaTipo.For_Block || _BloqueSeleccionado.Tipo == BloqueLuaTipo.Repeat_Block || _BloqueSeleccionado.Tipo == BloqueLuaTipo.While_Block)
            {
               AddBreakPosible = true;
            }
            else
            {
               AddBreakPosible = false;
            }
         }
         else
         {
            AddBreakPosible = false;
         }
      }
   }

   public string FuncionSeleccionada { get; private set; }

   public bool AddBreakPosible;

   public void Awake()
   {

      // Reserves room for 800 simultaneous LeanTween tweens.
      LeanTween.init(800);
      VariablesGlobales = LUAPTW_Interprete.BasixProgram.VariablesGlobales;
      // Registers this controller and the console so that interpreter code can reach them; Awake
      // runs before Start, so both are set before the lists are built.
      LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController = this;
      LUAPTW_Interprete.Consola = Consola;

   }

   /// <summary>
   /// Replaced in Start by the interpreter's shared instance, which is the one MostrarAyuda
   /// searches.
   /// </summary>
   public FuncionesLUAPTW FuncionesLuaPTW1 = new FuncionesLUAPTW();

   // Start is called before the first frame update
   void Start()
   {

      

      // These lists are built in this order here; the autocompletion and help methods below read
      // them afterwards.
      FuncionesLuaPTW1 = LUAPTW_Interprete.FuncionesLuaPTW;
      // The selection colour cycle steps through CicloColoresSelect with DelayColorTime between
      // colours.
      CiclodeColores.Init(CicloColoresSelect, DelayColorTime);
      LUAPTW_Interprete.CrearListadeFunciones();
      LUAPTW_Interprete.CrearListadeSenteciasSIX();
      LUAPTW_Interprete.CrearListadeSentenciasBasixProgram();
   }

   public Color Color_Select;
   private float DelayColor;
   public float DelayColorTime = 0.25f;
   public CiclodeColores CiclodeColores = new CiclodeColores();
   /// <summary>
   /// Breakpoint cycles use their own colours with a fixed 0.5 second step.
   /// </summary>
   public void InitCicloColores(CiclodeColores ciclo)
   {
      ciclo.Init(CicloColoresBreakPoint, 0.5f);
   }

   public Color[] CicloColoresSelect;
   public Color[] CicloColoresBreakPoint;
   public void RunStep_click()
   {
      // Leaves edit mode only if it is on, then advances one step.
      if (LUAPTW_Interprete.IsEditarCodigoEnabled)
      {
         LUAPTW_Interprete.EditarCodigoEnabled(false);
      }
      LUAPTW_Interprete.RunStep_click();
   }

   public void Run_Click()
   {
      LUAPTW_Interprete.EditarCodigoEnabled(false);
      LUAPTW_Interprete.Run_Click();
      // The step button is enabled only after a run has started, so stepping continues from that
      // run.
      LUAPTW_Interprete.LuaControllers.LUAVisualScript.StepByStep.interactable = true;
   }
   public void ShowDebugPanel_Click()
   {
      // Stops any run before toggling edit mode, then resets the debug cursor to the start.
      LUAPTW_Interprete.Stop_Click();
      LUAPTW_Interprete.EditarCodigoEnabled(!LUAPTW_Interprete.IsEditarCodigoEnabled);

      PanelDebug.MostarMensaje("Pulsa 'Run' para iniciar la depuración, una vez iniciada pulsa de nuevo 'Run'" +
            " para ejecutar hasta el final o un punto de Interrupción" +
            " o sobre 'Step by Step' para depurar paso a paso.", Color.green, 0.5f);

      LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.Reset();

   }

   public void Reinit_click(bool ReinitToUltimaSentencia)
   {
      LUAPTW_Interprete.Reinit_click(ReinitToUltimaSentencia);

   }

   public void Stop_Click()
   {
      LUAPTW_Interprete.EditarCodigoEnabled(true);

      LUAPTW_Interprete.Stop_Click();


   }
   public void Reinit_click()
   {
      // Stop turns editing back on and Run turns it off again, so the script restarts with editing
      // disabled.
      Stop_Click();
      Run_Click();
   }
   

   public void ClearScript(bool CrearSentenciaID, bool SalirSinGuardar = false)
   {
      // Returns the word list to its own parent and drops the selection before the blocks are
      // removed.
      WordList.SetOriginalParent();
      BloqueSeleccionado = null;
      if (!SalirSinGuardar && ScriptActivo != null)
      {
         try
         {
            StringBuilder XML = null;
            // The script is serialised first, then the visual blocks are cleared and rebuilt from
            // that XML with the same parent class and object. Any exception is logged and not
            // rethrown.
            XML = ScriptActivo.ToXML();
            LUAVisualScript.ClearScript();
            ScriptActivo.FromXML(XML, CrearSentenciaID, ScriptActivo.ClaseBasixPadre, ScriptActivo.BasixObjectActivo);

         }
         catch (Exception)
         {
            DebugPTW.LogError("Error en ClearScript");
         }
      }
      else
      {
         // When exiting without saving, or when there is no active script, the blocks are only
         // cleared.
         LUAVisualScript.ClearScript();
      }
   }

   public StringBuilder ToXML()
   {
      return null;
   }



   // Update is called once per frame
   void Update()
   {
      if (BloqueSeleccionado != null)
      {
         // Gives the selected block the next colour of the selection cycle every frame.
         BloqueSeleccionado.UpdateColorSelect(CiclodeColores.UpdateColor());
      }
   }

   public void CargarAutoCompletion()
   {
      // Table variables plus class names; the meaning of false comes from NombreClases.
      string AutoCompletion = LUAPTW_Interprete.NombreVariables(DataType.Table);
      AutoCompletion = AutoCompletion + LUAPTW_Interprete.NombreClases(false);

      WordList.SetWordList_PTW(AutoCompletion, false);
   }
   public void CargarComboClases_msg()
   {
      string ListaClases = LUAPTW_Interprete.BasixProgram.NombreClases();
      WordListClases.SetWordList_PTW(ListaClases, false);
   }

   public void CargarAutoCompletion_Expresion(bool SoloFunciones)
   {
      string AutoCompletion = LUAPTW_Interprete.NombreVariables(DataType.Table);
      AutoCompletion = AutoCompletion + LUAPTW_Interprete.NombreClases(false);
      AutoCompletion = AutoCompletion + LUAPTW_Interprete.FuncionesLUA();
      // SoloFunciones is passed to SentenciasSIX to limit which statements are offered.
      AutoCompletion = AutoCompletion + LUAPTW_Interprete.SentenciasSIX(SoloFunciones);
      AutoCompletion = AutoCompletion + LUAPTW_Interprete.SentenciasBasixProgram();
      WordList.SetWordList_PTW(AutoCompletion, false);
   }

   public void CargarAutoCompletion_SentenciasEscritas(bool SoloFunciones)
   {
      string ListaVariables = LUAPTW_Interprete.NombreVariables(DataType.Table);
      // Class names are left out of the statement list.
      string ListaClases = "";
      string ListaSentencias = LUAPTW_Interprete.SentenciasSIX(SoloFunciones);
      string ListaSentenciasLUA = LUAPTW_Interprete.FuncionesLUA();
      string ListaMensajes = LUAPTW_Interprete.SentenciasBasixProgram();

      string xml = ListaVariables + ListaClases + ListaSentenciasLUA+ ListaSentencias  + ListaMensajes;
      WordList.SetWordList_PTW(xml, false);




   }
   public void CargarAutoCompletion_SentenciasEscritas_Parametro(FuncionLUAPTW FuncionLua ,int ParametroSeleccionado,string[] ParametoAnteriorEscrito, string ParametroAnteriorSintaxis, out bool ObligarVerDropdown, out TipoParametro TipoParametroSeleccionado)
   {
      string newWordList = "";
      string ActionPathNames = "";
      ObligarVerDropdown = false;
      TipoParametroSeleccionado = TipoParametro.nulo;
      // Every overload that is still active and has a parameter at this index adds its own
      // candidates, so the Activa flags set by DameSintaxis decide which overloads count.
      for (int i = 0; i < FuncionLua.SobreCargasFuncion.Count; i++)
      {
         SobreCargasFuncionLuaPTW sobreCargasFuncionLuaPTW = FuncionLua.SobreCargasFuncion[i];
         if (sobreCargasFuncionLuaPTW.Activa && ParametroSeleccionado < sobreCargasFuncionLuaPTW.Parametros.Count)
         {
            string Parametro = sobreCargasFuncionLuaPTW.Parametros[ParametroSeleccionado].Parametro;

            // The declared parameter is split into words: the first is the value type and the
            // second is the subtype. "string soundname" gives string variables plus sound names
            // and TipoParametro.soundname.
            Parametro = Parametro.Replace(",", "").Trim();
            ParametroAnteriorSintaxis = ParametroAnteriorSintaxis.Replace(",", "");
            if (ParametoAnteriorEscrito != null)
            { 
               for(int j = 0; j < ParametoAnteriorEscrito.Length; j++)
               {
                  // Commas are stripped from the caller's array itself, because arrays are passed
                  // by reference.
                  ParametoAnteriorEscrito[j] = ParametoAnteriorEscrito[j].Replace(",", "");
               }
            }
            string[] VectorParametro;
            VectorParametro = Parametro.Split(' ');
            if (VectorParametro.Length != 0)
            {
               for(int k = 0; k < VectorParametro.Length; k++) VectorParametro[k] = VectorParametro[k].Trim().ToLower();

               switch (VectorParametro[0])
               {
                  case "string":
                     newWordList = newWordList + LUAPTW_Interprete.NombreVariables(DataType.String);
                     switch (VectorParametro[1])
                     {
                        case "classname":
                           newWordList = newWordList + LUAPTW_Interprete.NombreClases(true);
                           TipoParametroSeleccionado = TipoParametro.classname;
                           break;
                        case "objectname":
                           // Object names are not listed here; the marker stops the word list from
                           // being replaced and forces the dropdown open.
                           ActionPathNames = "#objectname#";
                           ObligarVerDropdown = true;
                           TipoParametroSeleccionado = TipoParametro.objectname;
                           break;
                        case "musicname":
                           newWordList = newWordList + LUAPTW_Interprete.NombreMusicas();
                           TipoParametroSeleccionado = TipoParametro.musicname;
                           break;
                        case "soundname":
                           newWordList = newWordList + LUAPTW_Interprete.NombreSonidos();
                           TipoParametroSeleccionado = TipoParametro.soundname;
                           break;
                        case "pathname":

                           if (ParametoAnteriorEscrito != null)
                           {
                              // The object name is taken from the second-to-last written argument;
                              // if that index is out of range, no paths are added.
                              try {newWordList = newWordList + LUAPTW_Interprete.NombresActionPaths(ParametoAnteriorEscrito[ParametoAnteriorEscrito.Length - 2]); } catch(Exception) { }                              
                           }
                           else
                           {
                              // With no written arguments, the active object's public asset name
                              // is used instead.
                              if (LUAPTW_Interprete.BasixObjectActivo)
                                 newWordList = newWordList + LUAPTW_Interprete.NombresActionPaths(LUAPTW_Interprete.BasixObjectActivo.NombreAssetPublico);
                           }
                           TipoParametroSeleccionado = TipoParametro.pathname;
                           break;

                     }
                     break;
                  case "number":
                     TipoParametroSeleccionado = TipoParametro.number;
                     newWordList = newWordList + LUAPTW_Interprete.NombreVariables(DataType.Number);
                     break;
                  case "bool":
                     TipoParametroSeleccionado = TipoParametro.Bool;
                     // Bool replaces everything gathered so far, including entries from earlier
                     // overloads.
                     newWordList = "true,false,not," + LUAPTW_Interprete.NombreVariables(DataType.Boolean);
                     break;
               }
            }
         }
      }

      // The word list is only replaced when no objectname parameter was found.
      if (ActionPathNames == "")
         WordList.SetWordList_PTW(newWordList, true);
      
      

   }
   /// <summary>
   /// Takes a single parameter text instead of overloads; objectname lists object names directly,
   /// and pathname uses the previous argument text as written.
   /// </summary>
   public void CargarAutoCompletion_SentenciasEscritas_Parametro_old(string Parametro, string ParametoAnteriorEscrito, string ParametroAnteriorSintaxis)
   {
      string newWordList = "";
      Parametro = Parametro.Replace(",", "");
      ParametroAnteriorSintaxis = ParametroAnteriorSintaxis.Replace(",", "");
      ParametoAnteriorEscrito = ParametoAnteriorEscrito.Replace(",", "");
      string[] VectorParametro;
      VectorParametro = Parametro.Split(' ');
      if (VectorParametro.Length != 0)
      {
         for (int i = 0; i < VectorParametro.Length; i++) VectorParametro[i] = VectorParametro[i].Trim().ToLower();

         switch (VectorParametro[0])
         {
            case "string":
               newWordList = newWordList + LUAPTW_Interprete.NombreVariables(DataType.String);
               switch (VectorParametro[1])
               {
                  case "classname":
                     newWordList = newWordList + LUAPTW_Interprete.NombreClases(true);
                     break;
                  case "objectname":
                     newWordList = newWordList + LUAPTW_Interprete.NombreObjetos(true);
                     break;
                  case "musicname":
                     newWordList = newWordList + LUAPTW_Interprete.NombreMusicas();
                     break;
                  case "soundname":
                     newWordList = newWordList + LUAPTW_Interprete.NombreSonidos();
                     break;
                  case "pathname":
                     newWordList = newWordList + LUAPTW_Interprete.NombresActionPaths(ParametoAnteriorEscrito);
                     break;

               }
               break;
            case "number":
               newWordList = newWordList + LUAPTW_Interprete.NombreVariables(DataType.Number);
               break;
            case "bool":
               newWordList = "true,false,not," + LUAPTW_Interprete.NombreVariables(DataType.Boolean);
               break;
         }
      }
      WordList.SetWordList_PTW(newWordList, true);
   }


   internal void UnselectAll()
   {
      // Clearing the selection also resets AddBreakPosible before each block is unselected.
      BloqueSeleccionado = null;
      for (int i = 0; i < LUAVisualScript.BloquesLUAControllers.Count; i++)
      {
         LUAVisualScript.BloquesLUAControllers[i].UnSelect();
      }
   }

   internal void BloqueSeleccionado_Click(BloqueLUA_Controller Bloque)
   {
      BloqueSeleccionado = Bloque;
   }

   internal void UpdateSize()
   {
      LUAVisualScript.UpdateSize();
   }

   public void OcultarAyuda()
   {
      AyudaFunciones.Hide();
   }

   public string FuncionSeleccionada_Sintaxis = "";

   internal bool MostrarAyuda(string funcionSeleccionada, string lineaCompleta, int CursorPos)
   {
      funcionSeleccionada = funcionSeleccionada.Trim();
      // An empty line never shows help.
      if (lineaCompleta == "")
         return false;
      
      // Tries three lookups in order: the trimmed name, then the name with ")" appended (compared
      // without trimming), then the function that encloses the cursor. Each hit records the name
      // and the first overload's syntax, which also reactivates every overload.
      FuncionLUAPTW FuncionLuaPTW = FuncionesLuaPTW1.Funciones.Find(e => e.funcion.Trim() == funcionSeleccionada);
      if (FuncionLuaPTW != null)
      {
         FuncionSeleccionada = funcionSeleccionada;
         FuncionSeleccionada_Sintaxis = FuncionLuaPTW.DameSintaxis(null);
         AyudaFunciones.Show(FuncionLuaPTW);
         return true;
      }
      else
      {
         funcionSeleccionada = funcionSeleccionada + ")";
         FuncionLuaPTW = FuncionesLuaPTW1.Funciones.Find(e => e.funcion == funcionSeleccionada);
         if (FuncionLuaPTW != null)
         {
            FuncionSeleccionada = funcionSeleccionada;
            FuncionSeleccionada_Sintaxis = FuncionLuaPTW.DameSintaxis(null);
            AyudaFunciones.Show(FuncionLuaPTW);
            return true;
         }
         else
         {
            funcionSeleccionada = BuscarFuncionSeleccionadaPadre(lineaCompleta, CursorPos, funcionSeleccionada);

            if (funcionSeleccionada.Trim() != "")
            {
               FuncionLUAPTW FuncionLUAPTW = FuncionesLuaPTW1.Funciones.Find(e => e.funcion.Trim() == funcionSeleccionada);
               if (FuncionLUAPTW != null)
               {
                  FuncionSeleccionada = funcionSeleccionada;
                  FuncionSeleccionada_Sintaxis = FuncionLUAPTW.DameSintaxis(null);
                  AyudaFunciones.Show(FuncionLUAPTW);
                  return true;
               }
               return false;
            }
            else
            {
               return false;
            }
         }
      }
   }

   /// <summary>
   /// Buscar la función padre más cercana hacia la izquierda para mostrar la ayuda de la función más cercana
   /// </summary>
   public string BuscarFuncionSeleccionadaPadre(string lineaCompleta, int CursorPos, string funcionSeleccionada)
   {
      //buscar el paréntesis de cierre encajado en la expresión
      List<string> delimitadores = new List<string>() { "(", ")", " ", "+", "-", "*", "/", "^", "%", "!", "&", "<", ">", "=" };
      // CursorPos must not exceed the line length. The scan walks left from the cursor, adding one
      // for each ")" and taking one away for each "("; reaching -1 marks the nearest unmatched
      // "(". Index 0 is not checked.
      string subcadena = lineaCompleta.Substring(0, CursorPos);
      int contParentesis = 0;
      int PosicionParentesisdeCierre = -1;
      for (int i = subcadena.Length - 1; i > 0; i--)
      {
         if (subcadena[i].ToString() == ")")
            contParentesis = contParentesis + 1;
         if (subcadena[i].ToString() == "(")
            contParentesis = contParentesis - 1;

         if (contParentesis == -1)
         {
            PosicionParentesisdeCierre = i;
            break;
         }
      }
      if (PosicionParentesisdeCierre != -1)
      {
         subcadena = lineaCompleta.Substring(0, PosicionParentesisdeCierre);
         // Walks left from the "(" to the nearest delimiter; the name starts just after it, or at
         // 0 if there is none. For "y=Max(1," with the cursor at 8, the "(" is at 5, the "=" at 1,
         // and the result is "Max(".
         int PosicionParentesisAbierto = 0;
         for (int i = subcadena.Length - 1; i != 0; i--)
         {
            for (int j = 0; j < delimitadores.Count; j++)
            {
               if (subcadena[i].ToString() == delimitadores[j])
               {
                  PosicionParentesisAbierto = i + 1;
                  break;
               }
            }
            if (PosicionParentesisAbierto != 0)
               break;
         }
         return lineaCompleta.Substring(PosicionParentesisAbierto, PosicionParentesisdeCierre - PosicionParentesisAbierto) + "(";
      }
      // With no unmatched "(", the name passed in is returned unchanged.
      return funcionSeleccionada;
   }

   internal void DelBloqueDataRoot(BloqueLUA_Controller bloqueController)
   {
      // Removes only the controller and its GameObject; the block data is removed separately
      // through RemoveBloqueDataRoot.
      LUAVisualScript.BloquesLUAControllers.Remove(bloqueController);
      Destroy(bloqueController.gameObject);
   }

   internal void RemoveBloqueDataRoot(BloqueLUA_Controller bloqueController)
   {
      LUAPTW_Interprete.BloquesData.Remove(bloqueController.BloqueData);
   }


   internal void UnselectAllDropBox()
   {
      BloqueSeleccionado = null;
      for (int i = 0; i < LUAVisualScript.BloquesLUAControllers.Count; i++)
      {
         LUAVisualScript.BloquesLUAControllers[i].UnselectDropBox();
      }
   }

   internal void Refactorizar(string NombreAntiguo, string NombreNuevo)
   {
      // Equal names skip the refactor over the scripts.
      if (NombreAntiguo != NombreNuevo)
         LUAPTW_Interprete.RefactorizarScripts(NombreAntiguo, NombreNuevo);
   }

   public WordListBehaviour WordListClases;
   internal void EnableDrop(bool value)
   {
      // Clears the selection before drop targets are switched on or off on every block.
      BloqueSeleccionado = null;
      for (int i = 0; i < LUAVisualScript.BloquesLUAControllers.Count; i++)
      {
         LUAVisualScript.BloquesLUAControllers[i].EnableDrop(value);
      }
   }
   public void Eventodisparador_UpadteSelected()
   {
      // Sets the cancel flag only while the event is loaded, then restores its earlier value. The
      // dropdown index is cast to TipoEventoBasix, so the option order must follow the enum.
      bool buffBool = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
      LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;
      LUAPTW_Interprete.LuaControllers.LUAVisualScript.CargarEvento((TipoEventoBasix)EventoDisparador.value);
      LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = buffBool;
   }



   public void TiempoEntreEjecuciones_EndEdit()
   {
      // Negative input is made positive and anything below 0.001 becomes "0.001": "-0.5" becomes
      // "0.5" and "0" becomes "0.001". The interpreter then gets the cleaned value.
      TiempoEntreEjecuciones.text = Math.Abs(helperPTW.ToFloat(TiempoEntreEjecuciones.text, -1)).ToString();
      if (helperPTW.ToFloat(TiempoEntreEjecuciones.text, -1) < 0.001f)   
      {
         TiempoEntreEjecuciones.text = "0.001";
      }
      LUAPTW_Interprete.EventoActivo_UpdateVecesporSegundo(helperPTW.ToFloat(TiempoEntreEjecuciones.text, -1));
   }

   internal void UpdateReferenciasVariables()
   {
      OpcionesVariables.UpdateReferenciasVariables();
   }
   internal void CargarEventoDisparadorDropDown()
   {
      for (int i = 0; i < EventoDisparador.options.Count; i++)
      {
         // Option i stands for event value i; it shows the On sprite when the active class defines
         // that event.
         if (LUAPTW_Interprete.ClaseBasixActiva.ExisteEvento((TipoEventoBasix)i))
         {

            EventoDisparador.options[i].image = EventoOn;
         }
         else
         {
            EventoDisparador.options[i].image = EventoOff;
         }
      }
      // Copies the selected option's new icon into the caption.
      EventoDisparador.captionImage.sprite = EventoDisparador.options[EventoDisparador.value].image;

   }

   public void funcionesToInputField_Click()
   {

   }
}
