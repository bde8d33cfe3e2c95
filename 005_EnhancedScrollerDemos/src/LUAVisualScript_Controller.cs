/*
 * Drives the block-based visual editor for the Lua script of a Basix object. It loads one event's
 * script, rebuilds on-screen block controllers from the interpreter's tree of block data, and
 * keeps that data and the controller list in step when blocks are added, inserted, pasted or
 * removed. New blocks are clones of hidden template items. Root blocks live in
 * BloquesLUAControllers and LUAPTW_Interprete.BloquesData, while nested ones are routed to the IF,
 * FOR, While, Repeat or Sentencia controller that owns the child block. Shared state, such as the
 * selected block, the clipboard and the active class, sits in static members of LUAPTW_Interprete.
 * Saving or playing runs the syntax check first and writes the program XML only when the console
 * reports no errors; showing the editor points the main camera at a render texture, and hiding
 * puts the old one back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;
using System;

public class LUAVisualScript_Controller : MonoBehaviour
{
    #region Elementos GUI
    /// <summary>
    /// Filled in CargarScript from BasixObject.ClaseBasix.ToXML(), before the object's execution
    /// values are applied.
    /// </summary>
    public StringBuilder ClaseBasixOriginalXML;
    /// <summary>
    /// The main camera's target texture saved by Basix_Show before the camera is redirected; Hide
    /// puts it back on the camera.
    /// </summary>
    public RenderTexture RenderTexureCamara;
    public Button StepByStep;
    public OpcionesLuaVisualScript_Controller OpcionesLuaVisualScript;
    public RectTransform ItemDragDrop;
    public ConsolaLUA_Controller Consola;
    public GameObject Basix;
    public GameObject DragBlock_Panel;
    /// <summary>
    /// Hidden template for line zero. CrearLineaCero clones it under Root for the first entry of
    /// the block data.
    /// </summary>
    public BloqueLUA_Controller DropBoXRoot_PrimeraLineaITEM;
    public RectTransform Content;
    public Transform Root;
    public DebugCursor_Controller DebugCursor;
    /// <summary>
    /// The template items from LUA_AsignacionITEM to LUA_Sentencia_ITEM are hidden in Start and
    /// only cloned in AddBloqueNew. Each clone is placed under its template's parent and shown.
    /// </summary>
    public BloqueLUA_Asignacion_Controller LUA_AsignacionITEM;
    public BloqueLUA_IF_Controller LUA_IF_ITEM;
    public BloqueLUA_FOR_Controller LUA_FOR_ITEM;
    public BloqueLUA_While_Controller LUA_While_ITEM;
    public BloqueLUA_Repeat_Controller LUA_Repeat_ITEM;
    public BloqueLUA_Sentencia_Controller LUA_Sentencia_ITEM;
    public OpcionesVariables_Controller OpcionesVariables;
    public List<Sentencia_Controller> SentenciasControllerITEMS;
    #endregion

    [Header("")]
    public List<Sprite> IconosintellySense = new List<Sprite>();
    /// <summary>
    /// Root-level block controllers in display order. The insert methods below update this list
    /// together with the root entries of LUAPTW_Interprete.BloquesData, and UpdateSize adds up
    /// their heights.
    /// </summary>
    public List<BloqueLUA_Controller> BloquesLUAControllers = new List<BloqueLUA_Controller>();
    bool MoveCameraEnabled;
    /// <summary>
    /// The object whose script is being edited. CargarScript sets it, and ReCargarScript, CrearXML
    /// and Hide work on it.
    /// </summary>
    public BasixObject BasixObject;


    public void Awake()
    {
        // Registers this editor in the shared LuaControllers entry during Awake, so other
        // components can reach it before their Start runs; Start repeats the assignment.
        LUAPTW_Interprete.LuaControllers.LUAVisualScript = this;
    }

    private void Start()
    {
        // Hides every template so only their clones show; the templates stay in the hierarchy as
        // sources for Instantiate.
        LUA_AsignacionITEM.Hide();
        LUA_IF_ITEM.Hide();
        LUA_FOR_ITEM.Hide();
        LUA_While_ITEM.Hide();
        LUA_Repeat_ITEM.Hide();
        LUA_Sentencia_ITEM.Hide();
        LUAPTW_Interprete.LuaControllers.LUAVisualScript = this;
        DropBoXRoot_PrimeraLineaITEM.Hide();
    }

    /// <summary>
    /// Clears the console, runs each root controller's expression check, then reports how many
    /// console items there are. Zero items show nothing, one shows the singular message and two or
    /// more the plural one.
    /// </summary>
    internal void CheckSintax()
    {
        #region
        // The flag that cancels entering debug code is saved, forced to true while the check runs,
        // and restored once the count is taken.
        bool Cancelar_IntroducirCodigoDebug = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;

        // BorrarConsola is raised only around Consola.Clear and lowered again right after it.
        LUAPTW_Interprete.BorrarConsola = true;
        Consola.Clear();
        LUAPTW_Interprete.BorrarConsola = false;
        #endregion


        int Errores = 0;

        // Hacemos el chequeo sintactico
        for (int i = 0; i < BloquesLUAControllers.Count; i++)
        {
            // Check_Expresion is what writes problems to the console; the number that gets
            // reported is read back from the console afterwards.
            BloquesLUAControllers[i].Check_Expresion();

            if (BloquesLUAControllers[i].BloqueData != null && BloquesLUAControllers[i].BloqueData.BloqueAsignacion != null && BloquesLUAControllers[i].BloqueData.BloqueAsignacion.CheckError() != TipoErroresBloqueAsignacion.NoError)
                Errores++;
        }


        // The message uses the console item count. For example, three console items give the
        // plural message with "3".
        Errores = Consola.Items.Count;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = Cancelar_IntroducirCodigoDebug;
        if (Errores > 0)
        {
            if (Errores > 1)
                HelperCache.MsgBox_Iniciar(base.gameObject, "Errores en el Script", "Existen " + Errores.ToString() + " Errores en el Script, compruébalo", MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
            else
                HelperCache.MsgBox_Iniciar(base.gameObject, "Error en el Script", "Existe " + Errores.ToString() + " Error en el Script, compruébalo", MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        }
    }

    #region Botones y funciones accesorias (GUI)
    /// <summary>
    /// Deletes the selected block's data. A block with a parent controller passes itself to
    /// DelBloqueData, and a root block calls the overload without arguments. With no selection
    /// nothing happens.
    /// </summary>
    public void DelBloque()
    {
        if (LUAPTW_Interprete.BloqueSeleccionado != null)
        {
            if (LUAPTW_Interprete.BloqueSeleccionado.BloqueControllerPadre)
                LUAPTW_Interprete.BloqueSeleccionado.DelBloqueData(LUAPTW_Interprete.BloqueSeleccionado);
            else
                LUAPTW_Interprete.BloqueSeleccionado.DelBloqueData();
        }
    }

    /// <summary>
    /// Looks up the variable by the word's name with double quotes removed, so "x" in quotes finds
    /// x, and picks the icon by Lua type. A variable of any other type keeps its current icon. A
    /// name that is not a variable gets the table icon when a Basix class has that exact,
    /// unstripped name, and icon 3 otherwise.
    /// </summary>
    internal void PonerIconoIntellySense(WordListItemBehaviour wordListItemBehaviour)
    {
        VariableLUA variableLUA = LUAPTW_Interprete.DameVariable(wordListItemBehaviour.name.Replace("\"", ""));
        if (variableLUA != null)
        {

            if (variableLUA.Tipo == MoonSharp.Interpreter.DataType.Number)
                wordListItemBehaviour.Icono.sprite = IconosintellySense[0];
            if (variableLUA.Tipo == MoonSharp.Interpreter.DataType.String)
                wordListItemBehaviour.Icono.sprite = IconosintellySense[1];
            if (variableLUA.Tipo == MoonSharp.Interpreter.DataType.Boolean)
                wordListItemBehaviour.Icono.sprite = IconosintellySense[2];
            if (variableLUA.Tipo == MoonSharp.Interpreter.DataType.Table)
                wordListItemBehaviour.Icono.sprite = IconosintellySense[6];
        }
        else
        {
            //Si el nombre de la variable es igual a una Clase de Basix mostramos la tabla que representa.
            if (LUAPTW_Interprete.BasixProgram.DameClase(wordListItemBehaviour.name) != null)
                wordListItemBehaviour.Icono.sprite = IconosintellySense[6];
            else
                wordListItemBehaviour.Icono.sprite = IconosintellySense[3];
        }
    }

    /// <summary>
    /// Uses the same type-to-icon mapping as PonerIconoIntellySense. Types other than number,
    /// string, boolean and table return null, so callers may receive no sprite.
    /// </summary>
    public Sprite DameIconoTipoVariable(MoonSharp.Interpreter.DataType TipoVariable)
    {
        if (TipoVariable == MoonSharp.Interpreter.DataType.Number)
            return IconosintellySense[0];
        if (TipoVariable == MoonSharp.Interpreter.DataType.String)
            return IconosintellySense[1];
        if (TipoVariable == MoonSharp.Interpreter.DataType.Boolean)
            return IconosintellySense[2];
        if (TipoVariable == MoonSharp.Interpreter.DataType.Table)
            return IconosintellySense[6];

        return null;
    }

    /// <summary>
    /// The error and warning icons are fixed at positions 4 and 5 of IconosintellySense.
    /// </summary>
    public Sprite DameIconoError()
    {
        return IconosintellySense[4];

    }

    public Sprite DameIconoWarning()
    {
        return IconosintellySense[5];

    }

    /// <summary>
    /// Creates a new block of the given type after or inside the current selection. AddData is
    /// true, so the interpreter's data is updated as well. Afterwards the editor's event-trigger
    /// dropdown is reloaded.
    /// </summary>
    public BloqueLUA_Controller AddBloque(BloqueLuaTipo Tipo, BloqueLuaData BloqueDataCreado = null)
    {
        // Only the Tipo of this temporary data matters: with AddData true, AddBloqueNew builds its
        // own data object of the matching subtype.
        BloqueLuaData bloqueLuaData = new BloqueLuaData();
        bloqueLuaData.Tipo = Tipo;

        BloqueLUA_Controller bloqueLUA_Controller = AddBloqueNew(bloqueLuaData, LUAPTW_Interprete.BloqueSeleccionado, true);
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CargarEventoDisparadorDropDown();
        return bloqueLUA_Controller;
    }
    /// <summary>
    /// Passes the refactoring refresh on to each root controller in list order.
    /// </summary>
    internal void RefreshRefactorizacion()
    {
        for (int i = 0; i < BloquesLUAControllers.Count; i++)
        {
            BloquesLUAControllers[i].RefreshRefactorizacion();
        }
    }

    #endregion

    #region Bloques

    /// <summary>
    /// Rebuild path. The data is already in the interpreter's tree, so AddData is false and only a
    /// controller is created and placed.
    /// </summary>
    public BloqueLUA_Controller AddBloqueFromData(BloqueLuaData BloqueDataCreado, BloqueLUA_Controller BloqueSeleccionado)
    {
        return AddBloqueNew(BloqueDataCreado, BloqueSeleccionado, false);
    }

    /// <summary>
    /// Inserta en controller y data.
    /// </summary>
    /// <param name="BloqueSeleccionado"></param>
    /// <param name="BloqueDataCreado"></param>
    /// <returns>It`s return the controller created object(BloqueLUA_Controller).</returns>
    public BloqueLUA_Controller AddBloqueNew(BloqueLuaData BloqueDataCreado, BloqueLUA_Controller BloqueSeleccionado, bool AddData)
    {
        BloqueLuaData BloqueData;
        BloqueLUA_Controller BloqueItem;
        // The anchor decides where the block goes. With no anchor, data and controller are
        // appended at root. A final anchor (EsBloqueFinal) gets both inserted right after it. Any
        // other anchor receives the new controller through AddBloqueData, together with the
        // AddData flag.
        switch (BloqueDataCreado.Tipo)
        {
            case BloqueLuaTipo.Asignacion:
                #region Asignacion
                // With AddData a fresh data object of this case's type is made. Otherwise the
                // caller's object is used as it is; the IF to Sentencia cases cast it to their
                // subtype, which throws InvalidCastException if it has another runtime type.
                if (AddData)
                {
                    BloqueData = new BloqueLuaData();
                    BloqueData.Tipo = BloqueLuaTipo.Asignacion;
                }
                else BloqueData = BloqueDataCreado;


                if (BloqueSeleccionado == null || BloqueSeleccionado.EsBloqueFinal)
                {
                    if (AddData)
                    {
                        // Inside the outer branch this test is true only when there is no anchor,
                        // because any non-null anchor here is final. A final anchor takes the else
                        // branch and is inserted after.
                        if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                            LUAPTW_Interprete.BloquesData.Add(BloqueData);
                        else
                            BloquesData_Insert(BloqueSeleccionado, BloqueData);
                    }
                    // The clone is parented like its template and shown before it receives its
                    // data.
                    BloqueItem = Instantiate(LUA_AsignacionITEM, LUA_AsignacionITEM.transform.parent);
                    BloqueItem.Show();
                    BloqueItem.BloqueData = BloqueData;

                    if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        BloquesLUAControllers.Add(BloqueItem);
                    else
                        BloquesLUAControllers_Insert(BloqueSeleccionado, BloqueItem);

                    // Content is resized here only on the root path; the other branch leaves
                    // layout to the anchor's AddBloqueData.
                    UpdateSize();
                }
                else
                {
                    BloqueItem = Instantiate(LUA_AsignacionITEM, LUA_AsignacionITEM.transform.parent);
                    BloqueItem.Show();
                    BloqueItem.BloqueData = BloqueData;
                    BloqueSeleccionado.AddBloqueData(BloqueItem, AddData);
                }

                return BloqueItem;
            #endregion
            #region IF
            case BloqueLuaTipo.If:
                BloqueLua_IF_Data BloqueLUA_IF_Data;
                if (AddData)
                {
                    BloqueLUA_IF_Data = new BloqueLua_IF_Data();
                }
                else
                {
                    BloqueLUA_IF_Data = (BloqueLua_IF_Data)BloqueDataCreado;
                }


                if (BloqueSeleccionado == null || BloqueSeleccionado.EsBloqueFinal)
                {
                    if (AddData)
                    {
                        if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        {
                            LUAPTW_Interprete.BloquesDataAdd(BloqueLUA_IF_Data);
                        }
                        else
                        {
                            BloquesData_Insert(BloqueSeleccionado, BloqueLUA_IF_Data);
                        }
                    }

                    BloqueItem = Instantiate(LUA_IF_ITEM, LUA_IF_ITEM.transform.parent);
                    BloqueItem.Show();
                    BloqueItem.BloqueData = BloqueLUA_IF_Data;
                    // Unlike the Asignacion case, the IF controller loads its view from the data
                    // through FromBloqueData right away.
                    BloqueItem.FromBloqueData();

                    if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        BloquesLUAControllers.Add(BloqueItem);
                    else
                        BloquesLUAControllers_Insert(BloqueSeleccionado, BloqueItem);

                    UpdateSize();
                }
                else
                {
                    BloqueItem = Instantiate(LUA_IF_ITEM, LUA_IF_ITEM.transform.parent);
                    BloqueItem.Show();
                    BloqueItem.BloqueData = BloqueLUA_IF_Data;
                    BloqueItem.FromBloqueData();
                    BloqueSeleccionado.AddBloqueData(BloqueItem, AddData);
                }

                return BloqueItem;
            #endregion
            #region For
            case BloqueLuaTipo.For:
                BloqueLua_FOR_Data BloqueLUA_FOR_Data;
                if (AddData)
                {
                    BloqueLUA_FOR_Data = new BloqueLua_FOR_Data();
                }
                else
                {
                    BloqueLUA_FOR_Data = (BloqueLua_FOR_Data)BloqueDataCreado;
                }

                // For, While, Repeat and Sentencia create and load the controller before choosing
                // a position, so both branches place the same instance.
                BloqueItem = Instantiate(LUA_FOR_ITEM, LUA_FOR_ITEM.transform.parent);
                BloqueItem.Show();
                BloqueItem.BloqueData = BloqueLUA_FOR_Data;
                BloqueItem.FromBloqueData();

                if (BloqueSeleccionado == null || BloqueSeleccionado.EsBloqueFinal) //Cuando el bloqueSelccionado es el bloqueIF o for.
                {
                    if (AddData) //Si es addData lo añadimos, si no la data ya es añadida.
                    {
                        if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        {
                            LUAPTW_Interprete.BloquesDataAdd(BloqueLUA_FOR_Data);
                        }
                        else
                        {
                            BloquesData_Insert(BloqueSeleccionado, BloqueLUA_FOR_Data);
                        }
                    }

                    if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        BloquesLUAControllers.Add(BloqueItem);
                    else
                        BloquesLUAControllers_Insert(BloqueSeleccionado, BloqueItem);

                    UpdateSize();
                }
                else
                {
                    BloqueSeleccionado.AddBloqueData(BloqueItem, AddData);
                }

                return BloqueItem;
            #endregion
            #region While
            case BloqueLuaTipo.While:
                BloqueLua_While_Data BloqueLUA_While_Data;
                if (AddData)
                {
                    BloqueLUA_While_Data = new BloqueLua_While_Data();
                }
                else
                {
                    BloqueLUA_While_Data = (BloqueLua_While_Data)BloqueDataCreado;
                }

                BloqueItem = Instantiate(LUA_While_ITEM, LUA_While_ITEM.transform.parent);
                BloqueItem.Show();
                BloqueItem.BloqueData = BloqueLUA_While_Data;
                BloqueItem.FromBloqueData();

                if (BloqueSeleccionado == null || BloqueSeleccionado.EsBloqueFinal) //Cuando el bloqueSelccionado es el bloqueIF o for.
                {
                    if (AddData) //Si es addData lo añadimos, si no la data ya es añadida.
                    {
                        if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        {
                            LUAPTW_Interprete.BloquesDataAdd(BloqueLUA_While_Data);
                        }
                        else
                        {
                            BloquesData_Insert(BloqueSeleccionado, BloqueLUA_While_Data);
                        }
                    }

                    if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        BloquesLUAControllers.Add(BloqueItem);
                    else
                        BloquesLUAControllers_Insert(BloqueSeleccionado, BloqueItem);

                    UpdateSize();
                }
                else
                {
                    BloqueSeleccionado.AddBloqueData(BloqueItem, AddData);
                }

                return BloqueItem;
            #endregion
            #region Repeat
            case BloqueLuaTipo.Repeat:
                BloqueLua_Repeat_Data BloqueLUA_Repeat_Data;
                if (AddData)
                {
                    BloqueLUA_Repeat_Data = new BloqueLua_Repeat_Data();
                }
                else
                {
                    BloqueLUA_Repeat_Data = (BloqueLua_Repeat_Data)BloqueDataCreado;
                }

                BloqueItem = Instantiate(LUA_Repeat_ITEM, LUA_Repeat_ITEM.transform.parent);
                BloqueItem.Show();
                BloqueItem.BloqueData = BloqueLUA_Repeat_Data;
                BloqueItem.FromBloqueData();

                if (BloqueSeleccionado == null || BloqueSeleccionado.EsBloqueFinal) //Cuando el bloqueSelccionado es el bloqueIF o for.
                {
                    if (AddData) //Si es addData lo añadimos, si no la data ya es añadida.
                    {
                        if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        {
                            LUAPTW_Interprete.BloquesDataAdd(BloqueLUA_Repeat_Data);
                        }
                        else
                        {
                            BloquesData_Insert(BloqueSeleccionado, BloqueLUA_Repeat_Data);
                        }
                    }

                    if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        BloquesLUAControllers.Add(BloqueItem);
                    else
                        BloquesLUAControllers_Insert(BloqueSeleccionado, BloqueItem);

                    UpdateSize();
                }
                else
                {
                    BloqueSeleccionado.AddBloqueData(BloqueItem, AddData);
                }

                return BloqueItem;
            #endregion
            case BloqueLuaTipo.Sentencia:
                #region Sentencia

                BloqueLua_Sentencia_Data BloqueLUA_Sentencia_Data;
                if (AddData)
                {
                    BloqueLUA_Sentencia_Data = new BloqueLua_Sentencia_Data();
                }
                else
                {
                    BloqueLUA_Sentencia_Data = (BloqueLua_Sentencia_Data)BloqueDataCreado;
                }

                BloqueItem = Instantiate(LUA_Sentencia_ITEM, LUA_Sentencia_ITEM.transform.parent);
                BloqueItem.Show();
                BloqueItem.BloqueData = BloqueLUA_Sentencia_Data;
                BloqueItem.FromBloqueData();

                if (BloqueSeleccionado == null || BloqueSeleccionado.EsBloqueFinal) //Cuando el bloqueSelccionado es el bloqueIF o for.
                {
                    if (AddData) //Si es addData lo añadimos, si no la data ya es añadida.
                    {
                        if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        {
                            LUAPTW_Interprete.BloquesDataAdd(BloqueLUA_Sentencia_Data);
                        }
                        else
                        {
                            BloquesData_Insert(BloqueSeleccionado, BloqueLUA_Sentencia_Data);
                        }
                    }

                    if (BloqueSeleccionado == null || !BloqueSeleccionado.EsBloqueFinal)
                        BloquesLUAControllers.Add(BloqueItem);
                    else
                        BloquesLUAControllers_Insert(BloqueSeleccionado, BloqueItem);

                    UpdateSize();
                }
                else
                {
                    BloqueSeleccionado.AddBloqueData(BloqueItem, AddData);
                }

                return BloqueItem;
            #endregion
            default:
                // Types without a case here, such as PrimeraLinea and the child block types,
                // create nothing and return null.
                return null;
        }
    }

    /// <param name="BloqueLUAIndex">Insertar detrás de este bloque.</param>
    /// <param name="BloqueLuaParaInsertar">Bloque a insertar detrás de BloqueLUAIndex.</param>
    public void BloquesLUAControllers_Insert(BloqueLUA_Controller BloqueLUAIndex, BloqueLUA_Controller BloqueLuaParaInsertar)
    {

        // A root anchor puts the new controller into BloquesLUAControllers right after it. A
        // nested anchor hands the work to the child block that owns it.
        if (BloqueLUAIndex.BloqueControllerPadre == null)
        {
            int Index = BloquesLUAControllers.FindIndex(delegate (BloqueLUA_Controller e)
            {
                return e == BloqueLUAIndex;
            });

            if (Index != -1) //Encontro el elemento.
            {
                // If the controller is already a root entry, it is removed and the call repeats,
                // so the anchor's index is found again after the removal and the insert becomes a
                // move. Example: [A,B,C] with A placed after C becomes [B,C] and then [B,C,A].
                if (BloqueLuaParaInsertar.BloqueControllerPadre == null && BloquesLUAControllers.FindIndex(delegate (BloqueLUA_Controller e)
                {
                    return e == BloqueLuaParaInsertar;
                }) != -1)
                {
                    BloquesLUAControllers.Remove(BloqueLuaParaInsertar);
                    BloquesLUAControllers_Insert(BloqueLUAIndex, BloqueLuaParaInsertar);
                    return;
                }

                BloquesLUAControllers.Insert(Index + 1, BloqueLuaParaInsertar);

                // A controller coming out of a nested block loses its parent link and is handed to
                // EstablecerPadre with Root.
                if (BloqueLuaParaInsertar.BloqueControllerPadre)
                {
                    BloqueLuaParaInsertar.BloqueControllerPadre = null;
                    BloqueLuaParaInsertar.EstablecerPadre(Root);
                }
            }
            else  //No lo encontro en la lista, añadimos al final.
            {
                // An anchor that is not in the list makes the new controller go to the end.
                BloquesLUAControllers.Add(BloqueLuaParaInsertar);
            }

            // Moves each root object to the end of its siblings in list order, so the hierarchy
            // order follows the list order.
            for (int i = 0; i < BloquesLUAControllers.Count; i++)
            {
                BloquesLUAControllers[i].gameObject.transform.SetAsLastSibling();
            }
        }
        else
        {
            // The anchor is nested. If the anchor is itself a child block of an IF, FOR, While,
            // Repeat or Sentencia controller, the new block goes into that child block. If the
            // anchor's parent is such a child block, the new block goes after the anchor inside
            // it. Any other combination does nothing.
            switch (BloqueLUAIndex.BloqueControllerPadre.Tipo)
            {
                case BloqueLuaTipo.Asignacion:
                    break;
                case BloqueLuaTipo.If:
                    switch (BloqueLUAIndex.Tipo)
                    {
                        case BloqueLuaTipo.True_Block:
                            ((Bloque_True_False_Controller)BloqueLUAIndex).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.True_Block);
                            break;
                        case BloqueLuaTipo.False_Block:
                            ((Bloque_True_False_Controller)BloqueLUAIndex).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.False_Block);
                            break;
                        default:
                            break;
                    }
                    break;
                case BloqueLuaTipo.For:
                    if (BloqueLUAIndex.Tipo == BloqueLuaTipo.For_Block)
                        ((Bloque_True_For_Controller)BloqueLUAIndex).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.For_Block);
                    break;
                case BloqueLuaTipo.While:
                    if (BloqueLUAIndex.Tipo == BloqueLuaTipo.While_Block)
                        ((Bloque_True_While_Controller)BloqueLUAIndex).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.While_Block);
                    break;
                case BloqueLuaTipo.Repeat:
                    if (BloqueLUAIndex.Tipo == BloqueLuaTipo.Repeat_Block)
                        ((Bloque_True_Repeat_Controller)BloqueLUAIndex).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.Repeat_Block);
                    break;
                case BloqueLuaTipo.Sentencia:
                    if (BloqueLUAIndex.Tipo == BloqueLuaTipo.Sentencia_Block)
                        ((Bloque_True_Sentencia_Controller)BloqueLUAIndex).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.Sentencia_Block);
                    break;

                //Casos para que se puedan añadir controllers detrás de los bloques hijos deModel
                case BloqueLuaTipo.True_Block:
                    ((Bloque_True_False_Controller)BloqueLUAIndex.BloqueControllerPadre).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.True_Block);
                    break;
                case BloqueLuaTipo.False_Block:
                    ((Bloque_True_False_Controller)BloqueLUAIndex.BloqueControllerPadre).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.False_Block);
                    break;
                case BloqueLuaTipo.For_Block:
                    ((Bloque_True_For_Controller)BloqueLUAIndex.BloqueControllerPadre).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.For_Block);
                    break;
                case BloqueLuaTipo.While_Block:
                    ((Bloque_True_While_Controller)BloqueLUAIndex.BloqueControllerPadre).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.While_Block);
                    break;
                case BloqueLuaTipo.Repeat_Block:
                    ((Bloque_True_Repeat_Controller)BloqueLUAIndex.BloqueControllerPadre).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.Repeat_Block);
                    break;
                case BloqueLuaTipo.Sentencia_Block:
                    ((Bloque_True_Sentencia_Controller)BloqueLUAIndex.BloqueControllerPadre).BloqueLUAController_Insert(BloqueLUAIndex, BloqueLuaParaInsertar, BloqueLuaTipo.Sentencia_Block);
                    break;

                default:
                    break;
            }
        }

        // A FOR block placed by this method renames its index variable after the insert.
        if (BloqueLuaParaInsertar.Tipo == BloqueLuaTipo.For) ((BloqueLUA_FOR_Controller)BloqueLuaParaInsertar).RenombrarVariableInidice();
    }


    /// <summary>
    /// Data counterpart of BloquesLUAControllers_Insert. For a root anchor, the new data goes one
    /// place past the anchor's data in LUAPTW_Interprete.BloquesData; an anchor at index 2 puts it
    /// at 3. A nested anchor is routed to BloqueData_Insert on the owning IF, FOR, While, Repeat or
    /// Sentencia controller, with the matching child block type.
    /// </summary>
    public void BloquesData_Insert(BloqueLUA_Controller BloqueIndex, BloqueLuaData BloqueParaInsertar)
    {
        if (BloqueIndex.BloqueControllerPadre == null)
        {
            // The anchor is matched by reference to its BloqueData.
            int Index = LUAPTW_Interprete.BloquesData.FindIndex(delegate (BloqueLuaData e)
            {
                return e == BloqueIndex.BloqueData;
            });


            if (Index != -1) //Encontro el elemento.
            {
                LUAPTW_Interprete.BloquesDataInsert(Index + 1, BloqueParaInsertar);
            }
            else  //No lo encontro en la lista, añadimos al final.
            {
                LUAPTW_Interprete.BloquesDataInsert(Index + 1, BloqueParaInsertar);
            }

        }
        else
        {
            switch (BloqueIndex.BloqueControllerPadre.Tipo)
            {
                case BloqueLuaTipo.Asignacion:
                    break;
                case BloqueLuaTipo.If:
                    // When the anchor is itself the true or false branch of an IF, the data goes
                    // into that branch's list of the IF controller.
                    switch (BloqueIndex.Tipo)
                    {
                        case BloqueLuaTipo.True_Block:
                            ((Bloque_True_False_Controller)BloqueIndex).BloqueLUA_IF.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.True_Block);
                            break;
                        case BloqueLuaTipo.False_Block:
                            ((Bloque_True_False_Controller)BloqueIndex).BloqueLUA_IF.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.False_Block);
                            break;
                    }
                    break;
                case BloqueLuaTipo.For:
                    ((Bloque_True_For_Controller)BloqueIndex).BloqueLUA_For.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.For_Block);
                    break;
                case BloqueLuaTipo.While:
                    ((Bloque_True_While_Controller)BloqueIndex).BloqueLUA_While.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.While_Block);
                    break;
                case BloqueLuaTipo.Repeat:
                    ((Bloque_True_Repeat_Controller)BloqueIndex).BloqueLUA_Repeat.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.Repeat_Block);
                    break;
                case BloqueLuaTipo.Sentencia:
                    ((Bloque_True_Sentencia_Controller)BloqueIndex).BloqueLUA_Sentencia.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.Sentencia_Block);
                    break;

                //Casos para que se puedan añadir controllers detrás de los bloques hijos deModel
                case BloqueLuaTipo.True_Block:
                    ((Bloque_True_False_Controller)BloqueIndex.BloqueControllerPadre).BloqueLUA_IF.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.True_Block);
                    break;
                case BloqueLuaTipo.False_Block:
                    ((Bloque_True_False_Controller)BloqueIndex.BloqueControllerPadre).BloqueLUA_IF.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.False_Block);
                    break;
                case BloqueLuaTipo.For_Block:
                    ((Bloque_True_For_Controller)BloqueIndex.BloqueControllerPadre).BloqueLUA_For.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.For_Block);
                    break;
                case BloqueLuaTipo.While_Block:
                    ((Bloque_True_While_Controller)BloqueIndex.BloqueControllerPadre).BloqueLUA_While.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.While_Block);
                    break;
                case BloqueLuaTipo.Repeat_Block:
                    ((Bloque_True_Repeat_Controller)BloqueIndex.BloqueControllerPadre).BloqueLUA_Repeat.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.Repeat_Block);
                    break;
                case BloqueLuaTipo.Sentencia_Block:
                    ((Bloque_True_Sentencia_Controller)BloqueIndex.BloqueControllerPadre).BloqueLUA_Sentencia.BloqueData_Insert(BloqueIndex.BloqueData, BloqueParaInsertar, BloqueLuaTipo.Sentencia_Block);
                    break;


                default:
                    break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Adds one row per variable to the variables panel, with the same fixed extra arguments for
    /// every row. Nothing here skips variables that are already listed.
    /// </summary>
    public void RenderVaraibles(List<VariableLUA> variables)
    {
        for (int i = 0; i < variables.Count; i++)
        {
            OpcionesVariables.AddVariableITEM(variables[i], false, "");
        }
    }

    /// <summary>
    /// Makes sure the first entry is line zero. If the data list is empty or starts with another
    /// type, new PrimeraLinea data and its controller go to index 0 of both lists. If line-zero
    /// data already exists without an assignment, only a controller is created for it. Nothing
    /// happens when BloquesData is null or line zero already has an assignment.
    /// </summary>
    private void CrearLineaCero()
    {
        if ((LUAPTW_Interprete.BloquesData != null && LUAPTW_Interprete.BloquesData.Count == 0) || (LUAPTW_Interprete.BloquesData != null && LUAPTW_Interprete.BloquesData[0].Tipo != BloqueLuaTipo.PrimeraLinea)) //Si es que todavia no existe la primera linea la creo.
        {
            BloqueLUA_Controller ItemPrimeraLineaObject = Instantiate(DropBoXRoot_PrimeraLineaITEM, Root);
            BloqueLuaData PrimeraLineaData = new BloqueLuaData();
            PrimeraLineaData.Tipo = BloqueLuaTipo.PrimeraLinea;
            ItemPrimeraLineaObject.BloqueData = PrimeraLineaData;
            ItemPrimeraLineaObject.Show();
            ItemPrimeraLineaObject.Show();

            BloquesLUAControllers.Insert(0, ItemPrimeraLineaObject);
            LUAPTW_Interprete.BloquesDataInsert(0, PrimeraLineaData);
            ItemPrimeraLineaObject.transform.localScale = Vector3.one; //Porque con el Stretch ancho todo de blanco la escala cambia.
        }
        else if (LUAPTW_Interprete.BloquesData != null && LUAPTW_Interprete.BloquesData[0].Tipo == BloqueLuaTipo.PrimeraLinea && LUAPTW_Interprete.BloquesData[0].BloqueAsignacion == null) //Si existe la primera sin ninguna clase por deafult
        {
            BloqueLUA_Controller ItemPrimeraLineaObject = Instantiate(DropBoXRoot_PrimeraLineaITEM, Root);
            ItemPrimeraLineaObject.BloqueData = LUAPTW_Interprete.BloquesData[0];
            ItemPrimeraLineaObject.Show();
            ItemPrimeraLineaObject.Show();

            BloquesLUAControllers.Insert(0, ItemPrimeraLineaObject);
            ItemPrimeraLineaObject.transform.localScale = Vector3.one; //Porque con el Stretch ancho todo de blanco la escala cambia.
        }

    }

    /// <summary>
    /// Rebuilds controllers from a data list and recurses into nested lists. The anchor starts as
    /// the given controller, which is null at root so blocks are appended, and moves as blocks are
    /// added. A container block becomes the anchor, then its child block while its nested list
    /// renders, then the container's parent controller, so later siblings continue at the outer
    /// level. AddBloqueFromData passes AddData false, so no data list is changed.
    /// </summary>
    public void RenderScriptNEW(List<BloqueLuaData> BloquesData, BloqueLUA_Controller BloqueSeleccionado1)
    {
        BloqueLUA_Controller BloqueSeleccionado = BloqueSeleccionado1;

        for (int i = 0; i < BloquesData.Count; i++)
        {
            switch (BloquesData[i].Tipo)
            {
                case BloqueLuaTipo.Asignacion:
                    #region Asginacion
                    // Assignments leave the anchor where it is. CargarBloque loads their
                    // assignment, and then their expression is checked.
                    BloqueLUA_Controller bloqueLUA_Controller = AddBloqueFromData(BloquesData[i], BloqueSeleccionado);
                    CargarBloque(bloqueLUA_Controller, BloquesData[i]);
                    bloqueLUA_Controller.Check_Expresion();
                    continue;
                #endregion

                case BloqueLuaTipo.If:
                    #region IF
                    BloqueSeleccionado = AddBloqueFromData(BloquesData[i], BloqueSeleccionado);
                    BloqueLUA_IF_Controller BloqueLUA_IF_Controller = (BloqueLUA_IF_Controller)BloqueSeleccionado;
                    BloqueLuaData IF_Data = BloquesData[i];
                    // The true branch is selected and made the anchor for the BloqueTrue list, and
                    // the false branch follows with BloqueFalse. Both lists come from the
                    // BloqueLua_IF_DataFinal held in BloqueAsignacion, so that cast has to
                    // succeed.
                    BloqueLUA_IF_Controller.Bloque_True_Controller.Select_IF_Click();
                    //Reordenar Lista y Content de Bloque_True_Controller y seleccionarlo para add
                    //Nos situa dentro del bloque hijo para añadir los comportamientos al hijo
                    BloqueSeleccionado = BloqueLUA_IF_Controller.Bloque_True_Controller;
                    RenderScriptNEW(((BloqueLua_IF_DataFinal)IF_Data.BloqueAsignacion).BloqueTrue, BloqueSeleccionado);


                    BloqueLUA_IF_Controller.Bloque_False_Controller.Select_Else_Click();
                    //Reordenar Lista y Content de Bloque_True_Controller y seleccionarlo para add
                    //Nos situa dentro del bloque hijo para añadir los comportamientos al hijo
                    BloqueSeleccionado = BloqueLUA_IF_Controller.Bloque_False_Controller;
                    RenderScriptNEW(((BloqueLua_IF_DataFinal)IF_Data.BloqueAsignacion).BloqueFalse, BloqueSeleccionado);

                    // The IF is checked only after both branches are rendered; then the anchor
                    // goes back to the IF's parent.
                    BloqueLUA_IF_Controller.Check_Expresion();
                    BloqueSeleccionado = BloqueLUA_IF_Controller.BloqueControllerPadre;
                    continue;
                #endregion

                case BloqueLuaTipo.For:
                    #region For
                    BloqueSeleccionado = AddBloqueFromData(BloquesData[i], BloqueSeleccionado);
                    BloqueLUA_FOR_Controller BloqueLUA_For_Controller = (BloqueLUA_FOR_Controller)BloqueSeleccionado;
                    BloqueLuaData FOR_Data = BloquesData[i];
                    BloqueLUA_For_Controller.Bloque_For_Controller.Select_BloqueFirst_Click();
                    //Reordenar Lista y Content de Bloque_True_Controller y seleccionarlo para add
                    //Nos situa dentro del bloque hijo para añadir los comportamientos al hijo
                    BloqueSeleccionado = BloqueLUA_For_Controller.Bloque_For_Controller;
                    // The FOR body list is read from the BloqueLua_FOR_DataFinal stored in
                    // BloqueAsignacion.
                    RenderScriptNEW(((BloqueLua_FOR_DataFinal)FOR_Data.BloqueAsignacion).BloqueFOR, BloqueSeleccionado);

                    BloqueLUA_For_Controller.Check_Expresion();
                    BloqueSeleccionado = BloqueLUA_For_Controller.BloqueControllerPadre;
                    continue;
                #endregion

                case BloqueLuaTipo.While:
                    #region While

                    BloqueSeleccionado = AddBloqueFromData(BloquesData[i], BloqueSeleccionado);
                    BloqueLUA_While_Controller BloqueLUA_While_Controller = (BloqueLUA_While_Controller)BloqueSeleccionado;
                    BloqueLuaData While_Data = BloquesData[i];
                    BloqueLUA_While_Controller.Bloque_While_Controller.Select_IF_Click();
                    //Reordenar Lista y Content de Bloque_True_Controller y seleccionarlo para add
                    //Nos situa dentro del bloque hijo para añadir los comportamientos al hijo
                    BloqueSeleccionado = BloqueLUA_While_Controller.Bloque_While_Controller;
                    RenderScriptNEW(((BloqueLua_While_DataFinal)While_Data.BloqueAsignacion).BloqueWhile, BloqueSeleccionado);

                    BloqueLUA_While_Controller.Check_Expresion();
                    BloqueSeleccionado = BloqueLUA_While_Controller.BloqueControllerPadre;
                    // While, Repeat and Sentencia blocks also clear the global selection once they
                    // are done.
                    LUAPTW_Interprete.BloqueSeleccionado = null;
                    continue;
                #endregion

                case BloqueLuaTipo.Repeat:
                    #region Repeat

                    BloqueSeleccionado = AddBloqueFromData(BloquesData[i], BloqueSeleccionado);
                    BloqueLUA_Repeat_Controller BloqueLUA_Repeat_Controller = (BloqueLUA_Repeat_Controller)BloqueSeleccionado;
                    BloqueLuaData Repeat_Data = BloquesData[i];
                    BloqueLUA_Repeat_Controller.Bloque_Repeat_Controller.Select_IF_Click();
                    //Reordenar Lista y Content de Bloque_True_Controller y seleccionarlo para add
                    //Nos situa dentro del bloque hijo para añadir los comportamientos al hijo
                    BloqueSeleccionado = BloqueLUA_Repeat_Controller.Bloque_Repeat_Controller;
                    RenderScriptNEW(((BloqueLua_Repeat_DataFinal)Repeat_Data.BloqueAsignacion).BloqueRepeat, BloqueSeleccionado);

                    BloqueLUA_Repeat_Controller.Check_Expresion();
                    BloqueSeleccionado = BloqueLUA_Repeat_Controller.BloqueControllerPadre;
                    LUAPTW_Interprete.BloqueSeleccionado = null;
                    continue;
                #endregion

                case BloqueLuaTipo.Sentencia:
                    #region Sentencia

                    BloqueSeleccionado = AddBloqueFromData(BloquesData[i], BloqueSeleccionado);
                    BloqueLUA_Sentencia_Controller BloqueLUA_Sentencia_Controller = (BloqueLUA_Sentencia_Controller)BloqueSeleccionado;
                    BloqueLuaData Sentencia_Data = BloquesData[i];
                    BloqueLUA_Sentencia_Controller.Bloque_Sentencia_Controller.Select_IF_Click();
                    //Reordenar Lista y Content de Bloque_True_Controller y seleccionarlo para add
                    //Nos situa dentro del bloque hijo para añadir los comportamientos al hijo
                    BloqueSeleccionado = BloqueLUA_Sentencia_Controller.Bloque_Sentencia_Controller;
                    // A Sentencia has no nested list here. Its controller takes the final data and
                    // reads TipoSentencia from it instead of recursing.
                    BloqueLUA_Sentencia_Controller.BloqueAsignacion = ((BloqueLua_Sentencia_DataFinal)Sentencia_Data.BloqueAsignacion);
                    BloqueLUA_Sentencia_Controller.TipoSentencia = BloqueLUA_Sentencia_Controller.BloqueAsignacion.GetSentenciaData().TipoSentencia;

                    BloqueLUA_Sentencia_Controller.Check_Expresion();
                    BloqueSeleccionado = BloqueLUA_Sentencia_Controller.BloqueControllerPadre;
                    LUAPTW_Interprete.BloqueSeleccionado = null;
                    continue;
                #endregion
            }
        }

        // The anchor left at the end of this level is resized; if that anchor is null, nothing is
        // resized.
        if (BloqueSeleccionado != null)
            BloqueSeleccionado.UpdateSize();
    }


    /// <summary>
    /// Removes a root controller from the list and destroys its GameObject; the block data is not
    /// touched here.
    /// </summary>
    internal void DelBloqueFromRoot(BloqueLUA_Controller BloqueController)
    {
        BloquesLUAControllers.Remove(BloqueController);
        Destroy(BloqueController.gameObject);


    }


    /// <summary>
    /// Removes only the selected block's data from the interpreter; its controller stays.
    /// </summary>
    internal void DelBloqueData()
    {
        if (LUAPTW_Interprete.BloqueSeleccionado)
            LUAPTW_Interprete.BloquesDataRemove(LUAPTW_Interprete.BloqueSeleccionado.BloqueData);
    }

    /// <summary>
    /// Clears all block data and the editor script, then renders again, which leaves an empty
    /// script view.
    /// </summary>
    internal void DellAll()
    {
        LUAPTW_Interprete.BloquesDataClear();
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ClearScript(false);
        LUAPTW_Interprete.RenderCodigo();
    }

    /// <summary>
    /// Serializes the selected block's data inside a Bloques node and stores the text as the
    /// clipboard. Without a selection the clipboard keeps what it had.
    /// </summary>
    internal void CopyBlockData()
    {
        PTW_XML PtwXML = new PTW_XML();
        StringBuilder Nodo = new StringBuilder();
        if (LUAPTW_Interprete.BloqueSeleccionado)
        {
            Nodo = LUAPTW_Interprete.BloqueSeleccionado.BloqueData.ToXML();
            PtwXML.CrearNodo("Bloques", Nodo, true);
            LUAPTW_Interprete.ClipBoard = PtwXML.XML.ToString();
        }
    }

    /// <summary>
    /// Uses the same format as CopyBlockData, but appends the XML of every root block in list
    /// order.
    /// </summary>
    internal void CopyAllData()
    {
        PTW_XML PtwXML = new PTW_XML();
        StringBuilder Nodo = new StringBuilder();
        for (int i = 0, b = LUAPTW_Interprete.BloquesData.Count; i < b; i++)
        {
            Nodo.Append(LUAPTW_Interprete.BloquesData[i].ToXML());
        }
        PtwXML.CrearNodo("Bloques", Nodo, true);
        LUAPTW_Interprete.ClipBoard = PtwXML.XML.ToString();
    }

    internal void PasteBlockData()
    {
        // An empty clipboard is ignored.
        if (LUAPTW_Interprete.ClipBoard == "") return;
        PTW_XML PtwXML = new PTW_XML(new StringBuilder(LUAPTW_Interprete.ClipBoard));

        // Reads the first BoLData node. Each pass of the loop reads the next one until the parser
        // reports EOF.
        StringBuilder nodoAuxBoLData = PtwXML.NodotoStringBuilder("BoLData", "", "0", true, false, false);
        // The selection's SenteciaID is kept because the render below recreates every controller,
        // and the selection is found again by this ID. When nothing is selected the saved ID is 0.
        long IDBloqueSeleccionado = LUAPTW_Interprete.BloqueSeleccionado == null ? 0 : LUAPTW_Interprete.BloqueSeleccionado.BloqueData.BloqueAsignacion.SenteciaID;

        // Each pasted block is inserted after the one pasted before it: the selection stands for
        // the last pasted block while pasting and gets its own data back afterwards.
        BloqueLUA_Controller Seleccionado = LUAPTW_Interprete.BloqueSeleccionado;
        BloqueLuaData DataSeleccionado = Seleccionado == null ? null : Seleccionado._BloqueData;
        while (!PtwXML.EOF)
        {
            BloqueLuaData BLD = new BloqueLuaData();
            BLD.FromXML(nodoAuxBoLData, true, LUAPTW_Interprete.ClaseBasixActiva, LUAPTW_Interprete.BasixObjectActivo);
            // Each pasted block gets a key from helperPTW.DameKeyNumerica in place of the ID it
            // was copied with.
            BLD.BloqueAsignacion.SenteciaID = helperPTW.DameKeyNumerica();

            // With no selection the blocks are appended to the end; otherwise each one goes right
            // after the block pasted before it (the first after the selected block), keeping their order.
            if (LUAPTW_Interprete.BloqueSeleccionado == null)
            {
                LUAPTW_Interprete.BloquesDataAdd(BLD);
            }
            else
            {
                BloquesData_Insert(Seleccionado, BLD);
                Seleccionado._BloqueData = BLD;
            }
            
            nodoAuxBoLData = PtwXML.NodotoStringBuilder("BoLData", "", "0", true, false, false);
        }
        if (Seleccionado != null) Seleccionado._BloqueData = DataSeleccionado;
        //Hago un render silencioso
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ClearScript(true);
        // Syntax checking during rendering is turned off for this one render only and turned back
        // on right after.
        LUAPTW_Interprete.CheckSintaxenRenderCode = false;
        LUAPTW_Interprete.RenderCodigo();
        LUAPTW_Interprete.CheckSintaxenRenderCode = true;

        // Selects the recreated controller that carries the saved SenteciaID.
        LUAPTW_Interprete.BloqueSeleccionado = LUAPTW_Interprete.DameBloqueLuaControllerByIDSentencia(IDBloqueSeleccionado);

    }

    /// <summary>
    /// On quit every root controller resets its values.
    /// </summary>
    public void OnApplicationQuit()
    {
        for (int i = 0; i < BloquesLUAControllers.Count; i++)
        {
            BloquesLUAControllers[i].ResetValues();
        }
    }

    /// <summary>
    /// Copies the assignment from the source data into the controller's own data, then lets the
    /// controller load its view from that data.
    /// </summary>
    private void CargarBloque(BloqueLUA_Controller bloqueLUA_Controller, BloqueLuaData bloqueLuaData)
    {
        bloqueLUA_Controller.BloqueData.BloqueAsignacion = bloqueLuaData.BloqueAsignacion;
        bloqueLUA_Controller.FromBloqueData();
    }

    /// <summary>
    /// Sets Content's height to the sum of the root controllers' heights, but never below this
    /// object's own rect height. Heights 40 and 60 give 100, so a rect height of 300 gives 300,
    /// while heights summing to 500 give 500.
    /// </summary>
    internal void UpdateSize()
    {
        float a = 0;
        for (int i = 0; i < BloquesLUAControllers.Count; i++)
        {
            a += BloquesLUAControllers[i].Alto;
        }

        if (a < GetComponent<RectTransform>().rect.height)
        {
            a = GetComponent<RectTransform>().rect.height;
        }
        Content.sizeDelta = new Vector2(Content.sizeDelta.x, a);

    }


    /// <summary>
    /// Asks the root controllers to remove their data, then empties the root list and clears the
    /// local variables panel.
    /// </summary>
    public void ClearScript()
    {
        for (int i = 0; i < BloquesLUAControllers.Count; i = 1) {
            BloquesLUAControllers[i].DelBloqueData();
        }
        if (BloquesLUAControllers.Count != 0)
        {
            BloquesLUAControllers[0].DelBloqueData();
        }
        BloquesLUAControllers.Clear();
        OpcionesVariables.ClearVariablesLocales();
    }

    /// <param name="ActivarInvokes"></param>
    /// <exception cref="InvalidOperationException">
    /// La función PTW_BASIXObject.InstanciarClase no ha podido 
    /// instanciar la clase porque la variable global usada para almacenar la clase en memoria no contiene ninguna clase,
    /// y la CargarScript(se encarga de generar el XML a partir de la clase) no se puede ejecutar
    /// en este caso</exception> 
    public void ReCargarScript(bool ActivarInvokes)
    {
        // Builds the class instance again for the base class ID, then reloads the script of the
        // event that is active now.
        BasixObject.InstanciarClase(BasixObject.IDClaseBase, ActivarInvokes);
        CargarScript(BasixObject, LUAPTW_Interprete.EventoActivo);
    }

    public void CargarScript(BasixObject BasixObject, TipoEventoBasix TipoEvento)
    {
        // The active event is reset to nulo first. CargarEvento returns early when the requested
        // event is already active and a script is loaded, so this reset makes the reload run
        // unless the requested event is nulo itself.
        LUAPTW_Interprete.EventoActivo = TipoEventoBasix.nulo;
        LUAPTW_Interprete.LuaControllers.LUAVisualScript.BasixObject = BasixObject;
        // The object is stored both on the registered editor and as the interpreter's active
        // object.
        LUAPTW_Interprete.BasixObjectActivo = BasixObject;
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ObjectName.text = BasixObject.NombreAssetPublico;
        ClaseBasixOriginalXML = BasixObject.ClaseBasix.ToXML();
        // Cancelamos los invokes del Update
        BasixObject.CancelInvokers();
        // Inicializamos los valores en su primer uso
        BasixObject.ToValoresEjecucion();
        CargarEvento(TipoEvento);
    }

    public void CargarEvento(TipoEventoBasix TipoEvento)
    {
        // Returns early when this event is already active and a script is loaded. Otherwise it
        // clears the editor, loads the event's script from the object and renders it.
        if (LUAPTW_Interprete.EventoActivo == TipoEvento && LUAPTW_Interprete.ScriptActivo != null) return;
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ClearScript(false);
        LUAPTW_Interprete.CargarScriptFromBasixScript(LUAPTW_Interprete.LuaControllers.LUAVisualScript.BasixObject, TipoEvento);
        LUAPTW_Interprete.RenderCodigo();
    }

    /// <summary>
    /// Rebuilds the whole view from the interpreter's state: no selection, the active class name,
    /// line zero, the block controllers, the variables and the Content size.
    /// </summary>
    internal void Refresh()
    {
        // Reset
        LUAPTW_Interprete.BloqueSeleccionado = null;

        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ClassName.text = LUAPTW_Interprete.ClaseBasixActiva.Nombre;

        // Nuevo
        CrearLineaCero();

        // PrimeraLinea has no case in RenderScriptNEW, so its controller comes only from
        // CrearLineaCero; the other root blocks are appended after it.
        RenderScriptNEW(LUAPTW_Interprete.BloquesData, null);

        RenderVaraibles(LUAPTW_Interprete.BasixProgram.VariablesGlobales);
        // Global variables are always listed; the class's variables only when a script is active.
        if (LUAPTW_Interprete.ScriptActivo != null) RenderVaraibles(LUAPTW_Interprete.ClaseBasixActiva.Variables);

        UpdateSize();
    }

    /// <summary>
    /// Passes each runtime variable to the panel so the value it shows is updated.
    /// </summary>
    public void UpdateValoresVariables(List<VariableLUA> variablesLocalesTablaEjecucion)
    {
        for (int i = 0; i < variablesLocalesTablaEjecucion.Count; i++)
        {
            OpcionesVariables.UpdateValorVariable(variablesLocalesTablaEjecucion[i]);
            

        }



    }

    void Update()
    {
        // When the left mouse button is released during a drag, dropping is disabled, the dragged
        // block ends its drag and the drag reference is cleared, in that order.
        if (Input.GetMouseButtonUp(0))
        {
            if (LUAPTW_Interprete.BloqueDragging != null)
            {
                LUAPTW_Interprete.EnableDrop(false);
                LUAPTW_Interprete.BloqueDragging.EndDrag();
                LUAPTW_Interprete.BloqueDragging = null;
            }
        }
    }

    public void VerticalLayoutEnabled(bool value)
    {
        // Switches the VerticalLayoutGroup on Root on or off.
        Root.GetComponent<VerticalLayoutGroup>().enabled = value;
    }

    /// <summary>
    /// Saves in debug mode. On success, play starts, the editor is hidden and debugging is flagged;
    /// on failure an error message box is shown.
    /// </summary>
    public void Play_Click()
    {
        if (CrearXML(true))
        {
            helperPTW.CintaMain_MeshEditor.Play_Click(true);
            Basix.SetActive(false);

            // The flag is set only after a successful save, because CrearXML first resets it to
            // false.
            helperPTW.Depurando = true;
        }
        else
        {
            HelperCache.MsgBox_Iniciar(null, "Error en Script", "Revisa los scripts, alguno contiene errores", MsgboxIcon.Error, MsgboxButtons.OK, "MSGBox_Ok_Msg", "MSGBox_Cancel_Msg");
        }
    }

    public void Cancel_Click()
    {
        // Closes without saving and outside debug mode, so Hide clears the editor script and the
        // active class.
        Hide(true, false);
    }

    public void Guardar_Click()
    {
        CrearXML(false);
    }

    /// <summary>
    /// Returns false, with nothing written, when the syntax check leaves errors in the console.
    /// Otherwise it writes the program and global-variable XML, hides the editor and returns true.
    /// </summary>
    public bool CrearXML(bool Depurando)
    {
        helperPTW.Depurando = false;
        CheckSintax();
        if (Consola.HayErrores()) return false;

        // The edited object is added to the program before the program XML is produced from it.
        LUAPTW_Interprete.BasixProgram.AddClaseBasix(BasixObject);

        // Pasamos la info al editor y cerramos
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.XML_Program = LUAPTW_Interprete.BasixProgram.ToXML().ToString();
        // Las variables globales ya están añadidas
        LUAPTW_Interprete.XMLVariablesGlobales = LUAPTW_Interprete.ToXML_VariablesGlobales().ToString();
        Hide(false, Depurando);

        return true;
    }

    /// <summary>
    /// Restores the object's execution values and clears its last event calls. Outside debug mode
    /// it also clears the editor script and the active class. It then deactivates the editor,
    /// resets the input module and gives the camera its old texture back.
    /// </summary>
    public void Hide(bool SalirSinGuardar, bool depurando)
    {
        // Recuperamos los valores en modo depuración de la clase
        BasixObject.FromValoresEjecucion();

        BasixObject.ClearUltimaLlamadasEventos();

        // The active class is captured before it may be cleared, so BasixDescargado_MSG still
        // receives it.
        ClaseBasix ClaseBasixActivaTemp = LUAPTW_Interprete.ClaseBasixActiva;
        if (!depurando)
        {
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ClearScript(false, SalirSinGuardar);
            LUAPTW_Interprete.ClaseBasixActiva = null;
        }

        Basix.SetActive(false);
        InputPTW.SetModuloActivo();
        // Gives the main camera back the texture saved in Basix_Show.
        Camera.main.targetTexture = RenderTexureCamara;
        helperPTW.CintaMain_MeshEditor.BasixDescargado_MSG(ClaseBasixActivaTemp);
        helperPTW.BasixEditorActivo = false;
    }

    public void ErroresClear()
    {
        // Clears the console through the interpreter's reference to it.
        LUAPTW_Interprete.Consola.Clear();
    }

    public void Basix_Show(BasixObject BO)
    {
        // Opens the editor on the object's OnPointerEnter script.
        CargarScript(BO, TipoEventoBasix.OnPointerEnter);
        Basix_Show();
    }

    /// <summary>
    /// Activates the editor, saves the camera's current target texture and renders the main camera
    /// into a new texture shown in ScreenView.
    /// </summary>
    public void Basix_Show()
    {
        Basix.SetActive(true);
        helperPTW.BasixEditorActivo = true;
        RenderTexureCamara = Camera.main.targetTexture;
        // The new texture has the ScreenView rect's size truncated to whole pixels, so 640.7 by
        // 360.2 gives 640 by 360, with no depth buffer.
        Camera.main.targetTexture = new RenderTexture((int)LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.rectTransform.rect.width, (int)LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.rectTransform.rect.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.texture = Camera.main.targetTexture;
        // Makes this object's name the active input module; Hide resets it with the overload that
        // takes no argument.
        InputPTW.SetModuloActivo(name);
    }

    /// <summary>
    /// Runs the syntax check and shows a message in the variables panel if the console has errors;
    /// nothing else follows in either case.
    /// </summary>
    public void CheckCambioEvento()
    {

        CheckSintax();

        if (Consola.HayErrores())
        {
            OpcionesVariables.ShowMensaje("Hay errores en el Script, antes de cambiar de evento, debes solucionar los errores.", "Error en el Script");
            return;
        }
    }
}
