/*
 * Drives an autocomplete drop-down list and parameter hints for a code-editing InputFieldModified
 * on the same GameObject. Text changes set ActivateLate. LateUpdate waits out Delay and then
 * invokes UpdateWordList, which takes the word before the caret, strips a leading operator
 * character, asks the shared WordListBehaviour to filter, and either shows and positions the panel
 * or requests deactivation. When the caret moves, LateUpdate asks the interpreter which argument
 * the caret is in, and UpdateParametroSeleccionadoSentencia loads argument-specific suggestions,
 * the syntax tooltip and an optional pick-from-scene button. OnGUI turns separators, Backspace and
 * navigation keys into DeactivateLate, and ReplaceWithSelectedWord writes the chosen suggestion
 * into the text.
 */
using System.Collections.Generic;
using System.Linq;
using PorralCore;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AutoCompletionBehaviour : MonoBehaviour
{
    /// <summary>
    /// Passed to CargarAutoCompletion_SentenciasEscritas whenever the caret is not inside a known
    /// argument, choosing which statement-level list is loaded.
    /// </summary>
    public bool SoloFunciones;
    /// <summary>
    /// When false, LateUpdate skips the whole caret-move analysis, so no parameter hints,
    /// quoted-span selection or help text are updated.
    /// </summary>
    public bool MostrarParametroSeleccionadoIntellySense = true;
    /// <summary>
    /// Pick-from-scene button that IF.TextotoBoton shows for selectable argument types; Return or
    /// KeypadEnter clicks it while it is active in the hierarchy.
    /// </summary>
    public Button BotonparametrosITEM;
    /// <summary>
    /// Start falls back to the visual script editor's transform when this is unset;
    /// UpdateWordListPanelPosition briefly parents the panel to it.
    /// </summary>
    public Transform ParentTransform;
    public ToolTipSintaxisController ToolTipSintaxis;
    /// <summary>
    /// Captured from the text component in Start and restored whenever quote-typing mode ends.
    /// </summary>
    public Color ColorIFnormal;

    /// <summary>
    /// If true a word selected in the DropList will replace the active word in the
    /// InputField when one of these characters is input: ' ', '.', ',', ';', '?', '!', ':', '\n', '\r', '\t'
    /// </summary>	
    [Tooltip("If true a word selected in the DropList will replace the active word in the InputField when one of these characters is input: ' ', '.', ',', ';', '?', '!', ':', '\\n', '\\r', '\\t'")]
    public bool ForceChoose = true;

    /// <summary>
    /// Should we respect the characters' case when replacing them with the
    /// selected word?
    /// </summary>	
    [Tooltip("Should we respect the characters' case when replacing them with the selected word?")]
    public bool RespectCase = true;

    /// <summary>
    /// Delay to wait for before activating the DropList.
    /// </summary>	
    [Range(0, 5)]
    [Tooltip("Delay to wait for before activating the DropList.")]
    public float Delay = 0.25f;

    /// <summary>
    /// Leading character stripped from the active word by UpdateCaracterInicioEscritura, for
    /// example "(" from "(foo"; ReplaceWithSelectedWord writes it back before the suggestion. Empty
    /// when the word has no such prefix.
    /// </summary>
    public string CaracterInicioEscritura;

    /// <summary>
    /// The keys that will cause DropList to be deactivated when pressed by the user.
    /// </summary>
    List<KeyCode> DeactivateKeys = new List<KeyCode>() { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Delete, KeyCode.Escape };

    /// <summary>
    /// The current word being processed.
    /// </summary>
    string currProcessedWord = string.Empty;

    /// <summary>
    /// Fetched from this GameObject in Start; every other method assumes it is set.
    /// </summary>
    [HideInInspector]
    public InputFieldModified IF;

    /// <summary>
    /// One shared list for all fields, reassigned from the editor controller by InitWordlist and
    /// the mouse handlers, so the field that last bound it owns it.
    /// </summary>
    public WordListBehaviour wordListBehaviour;

    /// <summary>
    /// The RectTransform of WordListPanel
    /// </summary>
    private RectTransform WordListPanelRect;

    /// <summary>
    /// Should the a DropList be activated when deleting letters?
    /// </summary>
    [Tooltip("If true the DropList will also activate when deleting letters.")]
    public bool ActivateOnBackSpace;

    /// <summary>
    /// The timer used to for delay calculation.
    /// </summary>
    private float DelayTimer;

    /// <summary>
    /// WordList x and y offsets relative to the typed word.
    /// </summary>
    [Tooltip("WordList x and y offsets relative to the typed word.")]
    public Vector2 Offset;

    private RectTransform SelfRect;

    /// <summary>
    /// Requested by input handlers and consumed once in LateUpdate, which hides the panel and then
    /// reselects or deselects IF depending on LoseFocus.
    /// </summary>
    [HideInInspector]
    public bool DeactivateLate;
    /// <summary>
    /// Set by Tab and by Down arrow so the next activation skips Delay; cleared when that
    /// activation is consumed.
    /// </summary>
    private bool NoDelay;

    /// <summary>
    /// Set on each value change. LateUpdate schedules UpdateWordList once the delay has passed and
    /// clears it; while set it also forces a parameter-hint refresh on caret moves.
    /// </summary>
    public bool ActivateLate;
    /// <summary>
    /// Filled by the out argument of CargarAutoCompletion_SentenciasEscritas_Parametro and decides
    /// whether the pick button is shown.
    /// </summary>
    public bool ActivarBotonSeleccionar;
    public bool TipoParametroSeleccionadoConWordlist = true;
    private TipoParametro _TipoParametroSeleccionado;

    /// <summary>
    /// Setting the type also sets TipoParametroSeleccionadoConWordlist: false for classname,
    /// objectname, musicname and soundname, true for nulo, pathname, variable_o_literal, number and
    /// Bool; any other value leaves the flag as it was.
    /// </summary>
    public TipoParametro TipoParametroSeleccionado
    {
        get => _TipoParametroSeleccionado;
        set
        {
            _TipoParametroSeleccionado = value;
            switch (_TipoParametroSeleccionado)
            {
                case TipoParametro.nulo:
                    TipoParametroSeleccionadoConWordlist = true;
                    break;
                case TipoParametro.classname:
                    TipoParametroSeleccionadoConWordlist = false;
                    break;
                case TipoParametro.objectname:
                    TipoParametroSeleccionadoConWordlist = false;
                    break;
                case TipoParametro.musicname:
                    TipoParametroSeleccionadoConWordlist = false;
                    break;
                case TipoParametro.soundname:
                    TipoParametroSeleccionadoConWordlist = false;
                    break;
                case TipoParametro.pathname:
                    TipoParametroSeleccionadoConWordlist = true;
                    break;
                case TipoParametro.variable_o_literal:
                    TipoParametroSeleccionadoConWordlist = true;
                    break;
                case TipoParametro.number:
                    TipoParametroSeleccionadoConWordlist = true;
                    break;
                case TipoParametro.Bool:
                    TipoParametroSeleccionadoConWordlist = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Set when a click lands outside both the list and the field; the next deactivation calls
    /// OnDeselect instead of OnSelect and then clears it.
    /// </summary>
    private bool LoseFocus;

    /// <summary>
    /// Text and start/end offsets of the current argument, filled by IF.TextotoBoton;
    /// ObjetoSeleccionadoFromEscene_MSG replaces that span.
    /// </summary>
    public string TextoSeleccionado = "";
    public Vector2 InicioFinalTextoSeleccionado = Vector2.zero;

    private readonly string ListaAcual = "";

    /// <summary>
    /// Property that determines if this DropList is activated.
    /// </summary>	
    private bool m_isActive;

    /// <summary>
    /// The setter mirrors the value into IF.ReleaseFocus and toggles the panel only when its state
    /// differs. It needs WordListPanelRect, which InitWordlist sets.
    /// </summary>
    public bool isActive
    {
        get => m_isActive;
        set
        {
            m_isActive = value;
            IF.ReleaseFocus = value;
            if (WordListPanelRect.gameObject.activeSelf != value)
                WordListPanelRect.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Argument index from LUAPTW_Interprete.ParametroSeleccionado;
    /// UpdateParametroSeleccionadoSentencia lowers it by one, and values of 0 or less load the
    /// statement-level list.
    /// </summary>
    public int ParametroSeleccionado;
    /// <summary>
    /// Index seen at the last refresh; OnDisable sets it to -1 so the next caret move always
    /// refreshes.
    /// </summary>
    public int ParametroSeleccionado0;
    /// <summary>
    /// Caret position at the last analysis; the analysis runs only when the caret differs from it.
    /// </summary>
    private int caretPosition0;

    /// <summary>
    /// Function syntax seen at the last refresh, so staying on the same index of a different
    /// function still refreshes.
    /// </summary>
    private string FuncionSeleccionada_Sintaxis0;

    private bool _EstoyEscribiendoEntreComillas;

    /// <summary>
    /// The setter tints the text while an open string literal is being typed and restores
    /// ColorIFnormal otherwise.
    /// </summary>
    private bool EstoyEscribiendoEntreComillas
    {
        get => _EstoyEscribiendoEntreComillas;
        set
        {
            _EstoyEscribiendoEntreComillas = value;
            if (value)
                IF.textComponent.color = new Color(128f, 0f, 0f, 1f);
            else IF.textComponent.color = ColorIFnormal;
        }
    }

    private void Start()
    {
        if (ParentTransform == null)
            ParentTransform = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.gameObject
                .transform;
        IF = GetComponent<InputFieldModified>();

        ColorIFnormal = IF.textComponent.color;
        SelfRect = GetComponent<RectTransform>();
        // Each value change goes to OnInputFieldValueChange; the new value itself is ignored.
        IF.onValueChange.AddListener(value => { OnInputFieldValueChange(); });
    }

    private void LateUpdate()
    {
        // Nothing runs without focus or before a list has been bound by InitWordlist or a mouse
        // handler.
        if (!IF.isFocused || wordListBehaviour == null)
            return;

        // Arrow keys or a held left mouse button end quote-typing mode, so the caret landing in a
        // quoted span below can select it.
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow) || Input.GetMouseButton(0))
            EstoyEscribiendoEntreComillas = false;
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (BotonparametrosITEM.gameObject.activeInHierarchy)
                BotonParametro_Click();
        }

        // Null when text is selected, the caret is at 0 or the caret follows a separator.
        var syl = GetSelectedWord();
        IF.LateUpdatePTW();

        if (IF.caretPosition != caretPosition0 && MostrarParametroSeleccionadoIntellySense)
        {
            string[] ParametrosEscritos = null;

            caretPosition0 = IF.caretPosition;
            // ParametrosEscritos receives the arguments already written before the caret.
            ParametroSeleccionado =
                LUAPTW_Interprete.ParametroSeleccionado(IF.text, IF.caretPosition, out ParametrosEscritos);

            var PalabraentreComillas = "";
            Vector2 InicioFinal;
            var MeMuevoEntreComillas = EstoyEntreComillas(IF.text, IF.caretPosition, out PalabraentreComillas,
                out InicioFinal);
            // Help for the active word shows only outside quoted spans; inside one, with no
            // argument selected, the help is hidden.
            if (MeMuevoEntreComillas == false && EstoyEscribiendoEntreComillas == false && syl != null)
                LUAPTW_Interprete.MostrarAyudaTextoSeleccionado(syl, IF.text, IF.caretPosition);
            else if (ParametroSeleccionado == 0) LUAPTW_Interprete.OcultarAyudaTextoSeleccionado();


            // Refresh when an activation is pending, the mouse was released, the argument index
            // changed, or the index is the same but the selected function syntax changed.
            if (ActivateLate || IF.MouseUp ||
                ParametroSeleccionado != ParametroSeleccionado0 || (ParametroSeleccionado == ParametroSeleccionado0 &&
                                                                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController
                                                                        .FuncionSeleccionada_Sintaxis !=
                                                                    FuncionSeleccionada_Sintaxis0))
            {
                IF.MouseUp = false;
                ParametroSeleccionado0 = ParametroSeleccionado;
                FuncionSeleccionada_Sintaxis0 =
                    LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.FuncionSeleccionada_Sintaxis;
                UpdateParametroSeleccionadoSentencia(ParametroSeleccionado, ParametrosEscritos);
                LUAPTW_Interprete.MostrarAyudaTextoSeleccionado(syl, IF.text, IF.caretPosition);
                // A caret that lands inside a quoted or #-delimited span while no string is being
                // typed selects the whole span, delimiters included; for "abc" at 10 to 15 the
                // selection runs 10..15.
                if (MeMuevoEntreComillas && EstoyEscribiendoEntreComillas == false)
                {
                    IF.caretPosition = (int)InicioFinal.x;
                    IF.caretSelectPos = (int)InicioFinal.y;
                }
            }
        }

        // Proceeds when NoDelay is set, Delay is zero, the list is already open (so it refreshes
        // at once while shown), or Delay seconds passed since the last change reset DelayTimer.
        if (ActivateLate && (NoDelay || Delay == 0 || isActive || Time.time - DelayTimer > Delay))
        {
            if (Delay != 0)
                DelayTimer = Time.time;

            ActivateLate = false;
            NoDelay = false;
            // UpdateWordList runs 0.05 seconds later through Invoke, not in this frame.
            Invoke("UpdateWordList", 0.05f);
        }
        else if (DeactivateLate)
        {
            DeactivateLate = false;
            if (isActive) isActive = false;
            // After hiding, focus goes back to IF unless the click was outside both list and
            // field.
            if (!LoseFocus)
                IF.OnSelect(new BaseEventData(EventSystem.current));
            else
            {
                IF.OnDeselect(new BaseEventData(EventSystem.current));
                LoseFocus = false;
            }
        }


        // Tab toggles the list: when closed it opens without delay and returns, skipping the mouse
        // checks this frame; when open it closes.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (!isActive)
            {
                NoDelay = true;
                ActivateLate = true;
                return;
            }
            else
            {
                DeactivateLate = true;
            }
        }

        if (isActive)
        {
            // A held right mouse button closes the list.
            if (Input.GetMouseButton(1))
            {
                //click derecho
                DeactivateLate = true;
                return;
            }

            // A left press outside the list closes it and, if also outside the field, drops focus;
            // a press inside the list reselects IF so typing continues.
            if (Input.GetMouseButtonDown(0))
            {
                if (!wordListBehaviour.isMouseOver)
                {
                    DeactivateLate = true;

                    if (!IF.isMouseOver)
                        LoseFocus = true;
                }
                else
                {
                    EventSystem.current.SetSelectedGameObject(IF.gameObject);
                }
            }
            else if (Input.GetMouseButtonUp(0) && !wordListBehaviour.isMouseOver)
            {
                DeactivateLate = true;

                if (!IF.isMouseOver)
                    LoseFocus = true;
            }
        }
    }

    /// <summary>
    /// Logs and asks the scene editor to let the user pick an object; the pick is delivered by
    /// method name to ObjetoSeleccionadoFromEscene_MSG on this GameObject.
    /// </summary>
    public void BotonParametro_Click()
    {
        DebugPTW.Log("Seleccionar " + TipoParametroSeleccionado + " :: " + TextoSeleccionado);
        helperPTW.CintaMain_MeshEditor.SeleccionarDelaEscena(gameObject,
            "ObjetoSeleccionadoFromEscene_MSG", true);
    }

    /// <summary>
    /// Replaces the stored argument span with the picked asset's public name. A span starting with
    /// "(" becomes ("name" and an empty span becomes the bare name; with "(\"old\"" at offset 5,
    /// the first match from 5 on is removed and ("Tree" inserted at 5. With a null object the text
    /// is unchanged and only focus moves.
    /// </summary>
    public void ObjetoSeleccionadoFromEscene_MSG(object Objeto)
    {
        var s = "";
        if (Objeto != null)
        {
            // The cast requires the picked object to be a DrawPoligonPTW_Controller.
            var element = (DrawPoligonPTW_Controller)Objeto;
            TextoSeleccionado = TextoSeleccionado.Trim(true);
            element.CrearBasixObject();
            if (TextoSeleccionado.Length > 0)
            {
                if (TextoSeleccionado.IndexOf("(\"") == 0)
                    s = "(\"" + element.Asset.NombreAssetPublicoSentencias + "\"";

                // This test also matches text starting with "(\"", so both branches produce the
                // same string.
                if (TextoSeleccionado.IndexOf("(") == 0)
                    s = "(\"" + element.Asset.NombreAssetPublicoSentencias + "\"";
            }
            else
            {
                s = element.Asset.NombreAssetPublicoSentencias;
            }

            if (TextoSeleccionado != "")
            {
                // Ordinal search from the span start, so identical text earlier in the line is
                // left alone.
                var indiceSeleccionado = IF.text.IndexOf(TextoSeleccionado, (int)InicioFinalTextoSeleccionado.x, System.StringComparison.Ordinal);
                if (indiceSeleccionado >= 0) IF.text = IF.text.Remove(indiceSeleccionado, TextoSeleccionado.Length);
            }
            IF.text = IF.text.Insert((int)InicioFinalTextoSeleccionado.x, s);
        }

        // Caret goes to the span end shifted by the length difference between the new and old
        // text.
        IF.SetFocus(s.Length - TextoSeleccionado.Length + (int)InicioFinalTextoSeleccionado.y);
        BotonparametrosITEM.gameObject.SetActive(false);
    }

    public SentenciaData SentenciaData;


    /// <summary>
    /// Hides the pick button and tooltip, then either loads the statement-level list or parses the
    /// selected overload's syntax into parameter declarations and loads suggestions for the
    /// argument under the caret.
    /// </summary>
    private void UpdateParametroSeleccionadoSentencia(int parametroSeleccionado, string[] ParametrosEscritos)
    {
        if (BotonparametrosITEM != null)
        {
            BotonparametrosITEM.gameObject.SetActive(false);
            IF.AnularEnter = false;
        }

        if (ToolTipSintaxis == null)
            ToolTipSintaxis = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ToolTipSintaxis;
        // The local index becomes zero-based; an original 0 becomes -1 and loads the statement
        // list.
        parametroSeleccionado--;
        ToolTipSintaxis.Hide();


        if (parametroSeleccionado < 0)
        {
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CargarAutoCompletion_SentenciasEscritas(SoloFunciones);
            return;
        }

        var inputfieldString = "";

        // FP is the overload matching the written arguments and inputfieldString its syntax text.
        var FP = LUAPTW_Interprete.FuncionSeleccionadaPolimorfica_Sintaxis(ParametrosEscritos, out inputfieldString);

        UpdateToolTipPanelPosition();

        var ParametrosFuncioSel = new List<string>();
        var Parentesis = "";
        // Parameter text lies between the first "(" and the first ")"; without "(" nothing more is
        // shown.
        int start = inputfieldString.IndexOf("(", 0, System.StringComparison.OrdinalIgnoreCase);
        int end = inputfieldString.IndexOf(")", 0, System.StringComparison.OrdinalIgnoreCase);
        if (start == -1)
            return;

        // For "f(a, b, c)" this yields "a, b, c".
        Parentesis = inputfieldString.Substring(start, end - start);
        Parentesis = Parentesis.Replace("(", "");

        start = 0;
        // Comma split: the first piece has no comma, later pieces keep their leading comma because
        // start moves onto it. "a, b, c" yields "a", ", b", then the tail ", c" trimmed to "c"
        // below.
        end = Parentesis.IndexOf(",", start, System.StringComparison.OrdinalIgnoreCase);
        if (end == -1 && Parentesis != "") ParametrosFuncioSel.Add(Parentesis);

        while (end != -1 && start != end)
        {
            var Parametro = Parentesis.Substring(start, end - start);
            ParametrosFuncioSel.Add(Parametro);
            start = end;
            end = Parentesis.IndexOf(",", start + 1, System.StringComparison.OrdinalIgnoreCase);
        }

        if (start != -1 && end == -1 && Parentesis.Length > start)
        {
            end = start;
        }

        if (start == end && start != -1)
        {
            var Parametro = Parentesis.Substring(start, Parentesis.Length - start);
            if (Parametro != string.Empty)
                Parametro = Parametro.Replace(",", "").Trim();
            ParametrosFuncioSel.Add(Parametro);
        }

        // The field is lowered too, giving the same value as the local. Index 0 passes no previous
        // argument; others pass the declaration at index-1.
        ParametroSeleccionado--;
        // An index past the declared parameters falls back to the statement list.
        if (ParametroSeleccionado < ParametrosFuncioSel.Count)
        {
            TipoParametro TipoSeleccionado;
            if (ParametroSeleccionado != 0)
                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CargarAutoCompletion_SentenciasEscritas_Parametro(FP,
                    ParametroSeleccionado,
                    ParametrosEscritos, ParametrosFuncioSel[ParametroSeleccionado - 1],
                    out ActivarBotonSeleccionar, out TipoSeleccionado);
            else
                LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CargarAutoCompletion_SentenciasEscritas_Parametro(FP,
                    ParametroSeleccionado,
                    null, "", out ActivarBotonSeleccionar,
                    out TipoSeleccionado);
            TipoParametroSeleccionado = TipoSeleccionado;
            // The tooltip highlights the current parameter of FP.
            ToolTipSintaxis.Show(wordListBehaviour, IF, FP, ParametroSeleccionado);
            // TextotoBoton fills TextoSeleccionado and its offsets for the button.
            if (ActivarBotonSeleccionar)
            {
                IF.TextotoBoton(parametroSeleccionado, BotonparametrosITEM, false,
                    TipoParametroSeleccionado, out TextoSeleccionado,
                    out InicioFinalTextoSeleccionado);
            }
            else
            {
                BotonparametrosITEM.gameObject.SetActive(false);
            }
        }
        else
        {
            ToolTipSintaxis.Hide();
            BotonparametrosITEM.gameObject.SetActive(false);
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CargarAutoCompletion_SentenciasEscritas(SoloFunciones);
        }
    }

    private void UpdateParametroSeleccionadoSentencia_old(int parametroSeleccionado, string ParametroAnterior)
    {
    }

    /// <summary>
    /// While closed, holding Down in a single-line field opens the list without delay. While open,
    /// a separator key commits the selection (if ForceChoose, always for newline) and closes;
    /// Backspace closes unless ActivateOnBackSpace; DeactivateKeys close.
    /// </summary>
    public void OnGUI()
    {
        if (!isActive)
        {
            if (IF.lineType == InputField.LineType.SingleLine)
            {
                if (Input.GetKey(KeyCode.DownArrow))
                {
                    NoDelay = true;
                    ActivateLate = true;
                }
            }

            return;
        }

        Event e = Event.current;
        if (e == null || !e.isKey) return;
        if (InputFieldModified.kSeparators.Contains(e.character))
        {
            if (ForceChoose || e.character == '\n')
                ReplaceWithSelectedWord();

            DeactivateLate = true;
            return;
        }

        if (e.keyCode == KeyCode.Backspace && !ActivateOnBackSpace)
            DeactivateLate = true;

        foreach (var key in DeactivateKeys)
            if (e.keyCode == key)
            {
                DeactivateLate = true;
                break;
            }
    }

    /// <summary>
    /// Prefix set is Caracter_Referencia_Aritmetica plus operator characters, including the double
    /// quote unless the list starts words with one. The first one found at index 0 is stored, and
    /// Replace removes every occurrence of it from the word, not only the first.
    /// </summary>
    private void UpdateCaracterInicioEscritura(ref string WordSel)
    {
        string CaracteresInicioGOSUB;

        if (!wordListBehaviour.iniciarconDobleComilla)
            CaracteresInicioGOSUB = "({[+*-/[[^!\"";
        else
            CaracteresInicioGOSUB = "({[+*-/[[^!";
        string Cadena = LUAPTW_Interprete.BasixProgram.Caracter_Referencia_Aritmetica + CaracteresInicioGOSUB;
        var Linea = Cadena.ToCharArray();

        foreach (var id in Linea)
            if (WordSel != null && WordSel.IndexOf(id) == 0)
            {
                WordSel = WordSel.Replace(id.ToString(), "");
                CaracterInicioEscritura = id.ToString();
                return;
            }
            else if (WordSel != null && WordSel.LastIndexOf(id) - 1 == WordSel.Length)
            {
                WordSel = "";
            }

        // No prefix found.
        CaracterInicioEscritura = "";
        return;
    }

    /// <summary>
    /// IndexOfPTW, called with the negated cursor position, gives the opening delimiter; the next
    /// delimiter after it closes the span. If the cursor lies strictly between, the span including
    /// both delimiters is returned; otherwise the same test is repeated with #.
    /// </summary>
    public bool EstoyEntreComillas(string cadena, int cursorpos, out string PalabraentreComillas, out Vector2 InicioFinal)
    {
        PalabraentreComillas = "";
        InicioFinal = Vector2.zero;
        int start;
        int end;
        start = cadena.IndexOfPTW("\"", -cursorpos, System.StringComparison.OrdinalIgnoreCase);
        if (start == -1) return false;

        //La siguiente es cerrada
        end = cadena.IndexOf("\"", start + 1, System.StringComparison.OrdinalIgnoreCase);
        if (end == -1) return false;
        if (start < cursorpos && end > cursorpos)
        {
            end++;
            PalabraentreComillas = cadena.Substring(start, end - start);
            // A comma between quotes, spaces ignored, means the caret sits between two literals,
            // as in "a" , "b", so it is not a span.
            if (PalabraentreComillas.TrimAllSpaces() == "\",\"")
            {
                PalabraentreComillas = "";
                return false;
            }

            InicioFinal = new Vector2(start, end);
            return true;
        }

        // Same test for # pairs; only an exact "#,#" is rejected, without removing spaces.
        start = cadena.IndexOfPTW("#", -cursorpos, System.StringComparison.OrdinalIgnoreCase);
        if (start == -1) return false;
        //La siguiente es cerrada
        end = cadena.IndexOf("#", start + 1, System.StringComparison.OrdinalIgnoreCase);
        if (end == -1) return false;
        if (start < cursorpos && end > cursorpos)
        {
            end++;
            PalabraentreComillas = cadena.Substring(start, end - start);

            if (PalabraentreComillas != "#,#")
            {
                InicioFinal = new Vector2(start, end);
                return true;
            }

            PalabraentreComillas = "";
            return false;
        }

        return false;
    }


    /// <summary>
    /// Counts double quotes before the end of the current word; an odd count means an open string
    /// literal is being typed. Quotes after the end of the current word are not counted.
    /// </summary>
    public bool EscribiendoEntreComillas()
    {
        // With no active word the whole text is counted. For print("ab the one quote is odd, so
        // the result is true.
        var pos = GetSelectedWordPosition();
        if (pos == null)
            pos = new[] { 0, IF.text.Length };
        var cursorspos = pos[1];
        var count = 0;
        var charArray = IF.text.ToCharArray();
        var c = '"';
        for (var i = 0; i < cursorspos; i++)
        {
            if (i < charArray.Length && charArray[i] == c)
                count++;
        }

        if (count % 2 == 0)
        {
            EstoyEscribiendoEntreComillas = false;
            return false;
        }

        EstoyEscribiendoEntreComillas = true;
        return true;
    }

    /// <summary>
    /// Updates the DropList panel using a delay if it is set.
    /// </summary>
    private void UpdateWordList()
    {
        // The same word as last time only refreshes quote state.
        var currWord = GetSelectedWord();
        if (currWord == currProcessedWord)
        {
            EscribiendoEntreComillas();
            return;
        }

        currProcessedWord = currWord;

        // A word longer than one character starting with a quote, while no open string is being
        // typed, is a finished literal, so the list closes.
        if (currWord != null && EscribiendoEntreComillas() == false && currWord.Length > 1 &&
            currWord.IndexOf("\"", 0, System.StringComparison.OrdinalIgnoreCase) == 0)
        {
            DeactivateLate = true;
            return;
        }

        UpdateCaracterInicioEscritura(ref currWord);
        if (!string.IsNullOrEmpty(currWord))
        {
            // Shown only when InputPTW.esTabBarraEnter() is false and UpdateList reports true.
            if (!InputPTW.esTabBarraEnter() && wordListBehaviour.UpdateList(currWord))
            {
                ActivateAndUpdatePosition();
            }
            else
            {
                DeactivateLate = true;
            }
        }
        else
        {
            DeactivateLate = true;
        }

        // Marks this script as the list's current owner.
        wordListBehaviour._ParentScript = this;
    }

    /// <summary>
    /// Activates the DropList if it is not already active, and updates its
    /// position to be below the active word in the InputField.
    /// </summary>
    private void ActivateAndUpdatePosition()
    {
        if (!isActive)
            isActive = true;

        UpdateWordListPanelPosition();
        wordListBehaviour.scrollBar.value = 1;
        // Clearing it makes the next UpdateWordList process even an unchanged word.
        currProcessedWord = string.Empty;
    }

    /// <summary>
    /// Replaces the active word in the InputField with the selected one in the
    /// DropList panel.
    /// </summary>
    public void ReplaceWithSelectedWord()
    {
        // Nothing happens when text is selected, no suggestion is selected, or, with RespectCase,
        // the word already matches ignoring case.
        var pos = GetSelectedWordPosition();
        var selectedWord = wordListBehaviour.SelectedWord;
        if (pos == null
            || string.IsNullOrEmpty(selectedWord)
            || (RespectCase && selectedWord.ToLower() == GetSelectedWord().ToLower()))
            return;

        // A quoted suggestion gets a closing quote unless the text after the word is exactly one
        // quote. Without RespectCase the span becomes prefix plus suggestion; with it the typed
        // characters stay and only the rest is appended: typed "(pri" with prefix "(" and "print"
        // gives "(pri" + "nt".
        if (selectedWord[0] == '"')
            if (IF.m_Text.Substring(pos[1]) != '"'.ToString())
                selectedWord += "\"";

        //pos es la posición del texto actual en el TF
        if (!RespectCase)
            IF.m_Text = IF.m_Text.Substring(0, pos[0]) + CaracterInicioEscritura + selectedWord +
                        IF.m_Text.Substring(pos[1]);
        else
            IF.m_Text = IF.m_Text.Substring(0, pos[0]) + GetSelectedWord() +
                        selectedWord.Substring(Mathf.Min(selectedWord.Length, Mathf.Max(0, GetSelectedWord().Length - CaracterInicioEscritura.Length))) + IF.m_Text.Substring(pos[1]);

        // If the suggestion names an interpreter variable, its controller refreshes its
        // references.
        var variableAdateContext = LUAPTW_Interprete.DameVariable(selectedWord.Trim());
        if (variableAdateContext != null)
            if (variableAdateContext.LUA_VariableController != null)
                variableAdateContext.LUA_VariableController.UpdateReferencias();

        var colocarlore = "";
        IF.m_Text = IF.m_Text + colocarlore;
        // m_Text is emptied and the saved string assigned through the text property rather than
        // the backing field.
        var c = IF.m_Text;
        IF.m_Text = "";
        IF.text = c;
        // Caret goes after the inserted text: word start plus suggestion and prefix lengths.
        IF.caretPosition = IF.caretSelectPos = pos[0] + selectedWord.Length + CaracterInicioEscritura.Length +
                                               colocarlore.Length;
        ComprobarCarretPosition();
        IF.UpdateLabel();
    }


    /// <summary>
    /// Clamps the caret to the text length. When it moved since IF.caretPosition0, it takes the
    /// last "(" before the caret and the token boundary before that; for "x = foo(1" with caret 9,
    /// L is 7, the boundary is 3, and "foo(" goes to IntellySenseSeleccionado.
    /// </summary>
    public void ComprobarCarretPosition()
    {
        try
        {
            if (IF.caretPosition > IF.text.Length) IF.caretPosition = IF.text.Length;
            if (IF.caretPosition != IF.caretPosition0)
            {
                IF.caretPosition0 = IF.caretPosition;
                var L = IF.text.LastIndexOfAny("(".ToCharArray(), IF.caretPosition - 1);
                var lastTrozoIndex = IF.text.LastIndexOfAny(" +*/)]}".ToCharArray(), L - 1);
                // With no boundary the name starts at index 0.
                lastTrozoIndex = lastTrozoIndex == -1 ? 0 : lastTrozoIndex;
                if (lastTrozoIndex < L && lastTrozoIndex != -1 && L != -1)
                    LUAPTW_Interprete.IntellySenseSeleccionado(IF.text.Substring(lastTrozoIndex, (L + 1 - lastTrozoIndex)).Trim(),
                        IF.text, IF.caretPosition);
            }
        }
        catch (System.Exception ex)
        {
        }
    }

    /// <summary>
    /// Returns the string of the active word in the InputField.
    /// </summary>
    private string GetSelectedWord()
    {
        // Null with a selection, with the caret at 0 or right after a separator; otherwise the
        // span from GetSelectedWordPosition.
        ComprobarCarretPosition();
        if (IF.hasSelection)
            return null;
        ComprobarCarretPosition();
        if (IF.caretPosition != 0 && InputFieldModified.kSeparators.Contains(IF.text[IF.caretPosition - 1]))
            return null;
        if (IF.caretPosition == 0)
            return null;
        var pos = GetSelectedWordPosition();
        return IF.text.Substring(pos[0], pos[1] - pos[0]);
    }

    /// <summary>
    /// Returns the start and end indexes of the active word in the InputField.
    /// </summary>
    private int[] GetSelectedWordPosition()
    {
        if (IF.hasSelection)
            return null;

        ComprobarCarretPosition();
        if (IF.caretPosition != 0 && InputFieldModified.kSeparators.Contains(IF.text[IF.caretPosition - 1]))
            return null;

        if (IF.caretPosition == 0)
            return null;

        // Bounds come from IF's word helpers; a trailing separator is excluded from the end.
        var wordBegin = IF.FindtPrevWordBegin();
        var wordEnd = IF.FindtNextWordBegin();
        if (InputFieldModified.kSeparators.Contains(IF.text[wordEnd - 1]))
            wordEnd--;
        return new[] { wordBegin, wordEnd };
    }

    /// <summary>
    /// Updates the position of the DropList panel, and handles container scrolling.
    /// </summary>
    private void UpdateWordListPanelPosition()
    {
        // The panel is parented to this field so insets are in the field's local space; the
        // original parent is restored at the end.
        var WordListBelow = false;
        var FatherTransform = WordListPanelRect.gameObject.transform.parent;
        WordListPanelRect.gameObject.transform.SetParent(gameObject.transform);

        var fontSize = IF.m_TextComponent.fontSize;
        // Index is relative to m_DrawStart into the generator's characters. x comes from that
        // character and y from summed line heights, both divided by pixelsPerUnit.
        var WordBeginIndex = Mathf.Max(0, GetSelectedWordPosition()[0] - IF.m_DrawStart);
        var generator = IF.m_TextComponent.cachedTextGenerator;
        var WordBeginPosition = Vector2.zero;
        var ch = generator.characters[WordBeginIndex];

        WordBeginPosition.x = ch.cursorPos.x;
        WordBeginPosition.x /= IF.m_TextComponent.pixelsPerUnit;

        var WordBeginLine = IF.DetermineCharacterLine(WordBeginIndex, generator);

        var sumLineHeights = IF.SumLineHeights(WordBeginLine, generator);
        WordBeginPosition.y = IF.m_TextComponent.rectTransform.rect.yMax -
                              sumLineHeights / IF.m_TextComponent.pixelsPerUnit;

        // If the panel's right edge would pass Screen.width, the x offset grows by the overflow,
        // shifting it left; 1100 on a 1024-wide screen adds 76.
        var x = Offset.x;
        var PosicionAcalcular = SelfRect.position.x - SelfRect.rect.width / 2 +
                                (WordBeginPosition.x + SelfRect.rect.width / 2) + WordListPanelRect.rect.width - x;
        if (PosicionAcalcular > Screen.width)
        {
            x = x + PosicionAcalcular - Screen.width;
        }

        WordListPanelRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,
            WordBeginPosition.x + SelfRect.rect.width / 2 - x,
            WordListPanelRect.rect.width);


        // When this holds, the top inset subtracts the mask height, placing the panel higher;
        // otherwise it sits fontSize + 5 below the word.
        if (Screen.height - SelfRect.position.y + (-WordBeginPosition.y + fontSize + 5) +
            wordListBehaviour._MaskHeight > Screen.height)
        {
            WordListBelow = true;
        }

        if (WordListBelow)
        {
            WordListPanelRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                -WordBeginPosition.y + SelfRect.rect.height / 2 - wordListBehaviour._MaskHeight + Offset.y,
                wordListBehaviour._MaskHeight);
        }
        else
        {
            //Dependiendo de si se puede mostrar o no
            WordListPanelRect.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,
                -WordBeginPosition.y + SelfRect.rect.height / 2 + fontSize + 5 - Offset.y,
                wordListBehaviour._MaskHeight);
        }

        if (wordListBehaviour.ShowScrollBar)
            wordListBehaviour.ScrollBarRect.gameObject.SetActive(true);
        else
            wordListBehaviour.ScrollBarRect.gameObject.SetActive(false);

        wordListBehaviour.ContainerRectT.sizeDelta = new Vector2(wordListBehaviour.ContainerRectT.sizeDelta[0],
            wordListBehaviour._ContainerHeight);
        // The panel is parented through ParentTransform and then back to its original parent.
        WordListPanelRect.gameObject.transform.SetParent(ParentTransform);
        WordListPanelRect.gameObject.transform.SetParent(FatherTransform);

        // The field is moved last among its siblings, so it is drawn after them.
        IF.transform.SetAsLastSibling();
        wordListBehaviour.SelectFirstWord();
        wordListBehaviour.PonerenPanelCodigo();
    }


    /// <summary>
    /// Moves the tooltip to x = 20 at this field's y plus the caret character's y. If the caret
    /// index has no generator character the exception is caught and the tooltip stays put.
    /// </summary>
    private void UpdateToolTipPanelPosition()
    {
        int WordBeginIndex;
        try
        {
            //IF.caretPosition (posicion actual del cursor
            WordBeginIndex = Mathf.Max(0, IF.caretPosition);
            var generator = IF.m_TextComponent.cachedTextGenerator;
            var WordBeginPosition = Vector2.zero;
            var ch = generator.characters[WordBeginIndex];

            WordBeginPosition.x = ch.cursorPos.x;
            WordBeginPosition.x /= IF.m_TextComponent.pixelsPerUnit;

            WordBeginPosition.y = ch.cursorPos.y;
            WordBeginPosition.y /= IF.m_TextComponent.pixelsPerUnit;

            ToolTipSintaxis.transform.position = new Vector3(20, transform.position.y, 0) + new Vector3(0, WordBeginPosition.y, 0);
            ToolTipSintaxis.gameObject.ZOrder(0);
        }
        catch (System.Exception ex)
        {
            WordBeginIndex = 0;
        }
    }

    /// <summary>
    /// Binds the shared list to this field on press.
    /// </summary>
    private void OnMouseDown()
    {
        wordListBehaviour = helperPTW.CintaMain_MeshEditor.LuaPTW_EditorController.WordList;
        wordListBehaviour.Init(this);
    }


    /// <summary>
    /// MouseUp makes the next caret-move analysis in LateUpdate refresh the parameter hints.
    /// </summary>
    private void OnMouseUp()
    {
        IF.MouseUp = true;
        wordListBehaviour = helperPTW.CintaMain_MeshEditor.LuaPTW_EditorController.WordList;
        wordListBehaviour.Init(this);
    }

    /// <summary>
    /// Handles onValueChange events.
    /// </summary>
    public void OnInputFieldValueChange()
    {
        if (Input.GetKey(KeyCode.Backspace))
            if (!ActivateOnBackSpace || string.IsNullOrEmpty(GetSelectedWord()))
            {
                DeactivateLate = true;
                EscribiendoEntreComillas();
                return;
            }

        if (!InputPTW.esTabBarraEnter())
            InitWordlist();
        ActivateLate = true;
        if (Delay != 0)
            DelayTimer = Time.time;
    }

    /// <summary>
    /// Must run before isActive is used, since it sets WordListPanelRect.
    /// </summary>
    public void InitWordlist()
    {
        wordListBehaviour = helperPTW.CintaMain_MeshEditor.LuaPTW_EditorController.WordList;
        wordListBehaviour.Init(this);
        WordListPanelRect = wordListBehaviour.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Resetting IF.caretPosition0 lets ComprobarCarretPosition reprocess the caret;
    /// ParametroSeleccionado0 = -1 forces a hint refresh on return.
    /// </summary>
    public void OnDisable()
    {
        if (IF)
        {
            IF.caretPosition0 = 0;
        }
        if (ToolTipSintaxis != null)
        {
            ToolTipSintaxis.Hide();
            ParametroSeleccionado0 = -1;
        }
    }
}
