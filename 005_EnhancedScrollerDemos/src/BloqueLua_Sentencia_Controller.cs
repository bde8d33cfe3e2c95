/*
 * Drives the UI of a statement block in the visual Lua editor. Setting TipoSentencia rebuilds the
 * inner controller from the interpreter's prefab for that type, parents it into the grid of
 * Bloque_Sentencia_Controller and sizes this block by which option toggles that statement
 * supports. FromBloqueData copies the Sincrona, ExecuteOne and BreakPoint toggles from the block
 * data, and ToData writes them back, then reports the result of CheckError through the check mark,
 * the inner controller and the console. Height changes travel upward through UpdateSize to the
 * parent block or the interpreter, and Cargando stops the click handlers from passing changes to
 * the inner controller.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BloqueLUA_Sentencia_Controller : BloqueLUA_Controller
{
    public Toggle Sincrona;
    public Toggle ExecuteOne;
    public Toggle Override;
    public Image OverrideBackGround;

    public Color EmptyColor = Color.white;
    public Color TipoIncorrectoColor = Color.yellow;
    public GameObject IF;

    [SerializeField]
    public Bloque_True_Sentencia_Controller Bloque_Sentencia_Controller;

    public BloqueLUA_Controller BloqueSeleccionado;
    /// <summary>
    /// General when the block itself is selected, BloqueTrue when the inner area is, Ninguno after
    /// UnSelect; EsSubBloque is true for every value except General.
    /// </summary>
    public BloqueIFTipo BloqueSeleccionadoTipo;

    /// <summary>
    /// Extra height added to the inner area's height when maximized; CrearSentenciaITEM can shrink
    /// it.
    /// </summary>
    public float AltoOffset = 80;

    public int Linea;
    public Sentencia_Controller SentenciaController;

    /// <summary>
    /// Casts the data's BloqueAsignacion, so the block data must hold a
    /// BloqueLua_Sentencia_DataFinal.
    /// </summary>
    public BloqueLua_Sentencia_DataFinal BloqueAsignacion
    {
        get
        {
            return (BloqueLua_Sentencia_DataFinal)BloqueData.BloqueAsignacion;
        }
        set
        {
            BloqueData.BloqueAsignacion = value;
        }
    }

    [SerializeField]
    private TipoSentencia _TipoSentencia;
    public TipoSentencia TipoSentencia
    {
        get
        {
            return _TipoSentencia;
        }
        // Writes the type into the block data, renames the GameObject after it and rebuilds the
        // inner controller, so assigning the same type again still recreates it.
        set
        {
            _TipoSentencia = value;

            (BloqueData as BloqueLua_Sentencia_Data).TipoSentencia = value;
            gameObject.name = "Sentencia " + value.ToString();
            CrearSentenciaITEM(_TipoSentencia);
        }
    }
    public void CrearSentenciaITEM(TipoSentencia Tipo)
    {
        // Set here as well so direct calls keep the field in step, without the setter's data and
        // name updates.
        _TipoSentencia = Tipo;
        // Only the inner controller this block placed in its grid is removed, never a template.
        if (SentenciaController && SentenciaController.transform.parent == DameTransformGrid())
        {
            Destroy(SentenciaController.gameObject);
            SentenciaController = null;
        }
        // The check mark starts visible; only Break and Return hide it.
        Check.gameObject.SetActive(true);

        switch (Tipo)
        {
            case TipoSentencia.PlaySound:
                SentenciaController = (Sentencia_PlaySound_Controller)Instantiate(LUAPTW_Interprete.DameSentenciaController(Tipo));
                // PlaySound takes the sentence data for the interpreter's active object via
                // GetSentenciaData, while SentenciaEscrita below uses the SentenciaData property.
                SentenciaController.SentenciaDataBase = (Sentencia_PlaySound_Data)BloqueAsignacion.GetSentenciaData();
                break;
            case TipoSentencia.SentenciaEscrita:
                SentenciaController = (Sentencia_Escrita_Controller)Instantiate(LUAPTW_Interprete.DameSentenciaController(Tipo));
                SentenciaController.SentenciaDataBase = (Sentencia_Escrita_Data)BloqueAsignacion.SentenciaData;
                break;
            case TipoSentencia.Break:
                SentenciaController = (Sentencia_Break_Controller)Instantiate(LUAPTW_Interprete.DameSentenciaController(Tipo));
                Check.gameObject.SetActive(false);
                break;
            case TipoSentencia.Return:
                SentenciaController = (Sentencia_Return_Controller)Instantiate(LUAPTW_Interprete.DameSentenciaController(Tipo));
                Check.gameObject.SetActive(false);
                break;
            // NoDefinido instantiates nothing.
            case TipoSentencia.NoDefinido:
                break;
            default:
                break;
        }

        if (SentenciaController)
        {
            SentenciaController.gameObject.transform.SetParent(DameTransformGrid());
            // With anchors stretched from (0,0) to (1,1), sizeDelta is added to the parent's size,
            // so the controller fills the grid and is 30 units taller than it, at offset zero.
            SentenciaController.gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            SentenciaController.gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            SentenciaController.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 30);
            SentenciaController.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);


            // Each option toggle appears only when the statement supports it, and the override
            // background is hidden when overrides are not supported.
            Sincrona.gameObject.SetActive(SentenciaController.SentenciaDataBase.PuedeSerAsincrona);
            Override.gameObject.SetActive(SentenciaController.SentenciaDataBase.PuedeSerOverride);
            if (!SentenciaController.SentenciaDataBase.PuedeSerOverride)
            {
                OverrideBackGround.gameObject.SetActive(false);
            }
            if (SentenciaController.SentenciaDataBase.PuedeSerAsincrona || SentenciaController.SentenciaDataBase.PuedeSerOverride)
            {

                // 72 units tall when at least one option toggle is shown, otherwise 48.
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, 72f);
            }
            else
            {
                gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, 48f);
                // Each call that takes this branch divides again: 80 becomes 32, and a second
                // rebuild would give 12.8.
                AltoOffset = AltoOffset / 2.5f;
            }


            // The back-link is set before Init runs.
            SentenciaController.BloqueLUA_Sentencia_Controller = this;
            SentenciaController.Init(this);
        }

    }
    public void Sincrona_Click()
    {
        // Skipped while Cargando is set, so loading toggle states does not write back through the
        // inner controller.
        if (!Cargando)
        {
            SentenciaController.ToData();
        }
    }
    public void Override_Click()
    {
        if (!Cargando)
        {
            SentenciaController.OverrideClick();
        }
        // The background follows the toggle even during loading.
        OverrideBackGround.gameObject.SetActive(Override.isOn);
    }

    internal bool Cargando;

    /// <summary>
    /// The setter ignores every value, so Maximizado always reads the base state.
    /// </summary>
    public override bool Maximizado { get => base.Maximizado; set { } }
    public override bool EsSubBloque
    {
        get => !(BloqueSeleccionadoTipo == BloqueIFTipo.General);
    }
    public override float Alto
    {
        get
        {
            // Example: an inner area 100 high with AltoOffset 80 gives 180.
            if (Maximizado)
            {
                return Bloque_Sentencia_Controller.Alto + AltoOffset;
            }
            return AltoMinimizado;
        }
    }

    public override void Awake()
    {
        base.Awake();
        // Tipo is set after base.Awake, so this value replaces anything the base assigns.
        Tipo = BloqueLuaTipo.Sentencia;
    }

    public override void BeginDrag()
    {
        base.BeginDrag();
        // Both this block and its inner area stop accepting drops while it is dragged.
        EnableDrop(false);
        Bloque_Sentencia_Controller.EnableDrop(false);
    }
    public override void UnSelect()
    {
        base.UnSelect();
        Bloque_Sentencia_Controller.UnSelect();
        BloqueSeleccionadoTipo = BloqueIFTipo.Ninguno;
    }

    public override Transform DameTransformGrid()
    {
        return Bloque_Sentencia_Controller.BloqueGrid.transform;
    }

    public override void UpdateSize()
    {
        base.UpdateSize();
        if (Maximizado)
        {
            // Same height that Alto reports, applied to the RectTransform.
            float newalto = Bloque_Sentencia_Controller.Alto + AltoOffset;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, newalto);

            // Resizing climbs to the parent block, or to the interpreter when this block sits at
            // the root.
            if (BloqueControllerPadre)
            {
                BloqueControllerPadre.UpdateSize();
            }
            else
            {
                LUAPTW_Interprete.UpdateSize();
            }
        }
        // Runs even when not maximized, which collapses the block to AltoMinimizado.
        UpdateMaximizado();
    }

    public void UpdateMaximizado()
    {
        if (Maximizado)
        {
            IF.SetActive(true);
        }
        else
        {
            IF.SetActive(false);
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, AltoMinimizado);

        }
    }

    /// <summary>
    /// Empty override, so toggling maximize has no effect on this block.
    /// </summary>
    public override void Maximizado_Toggle()
    {

    }

    public override void EnableDrop(bool value)
    {
        base.EnableDrop(value);
        Bloque_Sentencia_Controller.EnableDrop(value);

        // After the inner area itself, each of its child blocks is switched the same way.
        int cuantos = Bloque_Sentencia_Controller.BloquesController.Count;
        for (int i = 0; i < cuantos; i++)
        {
            Bloque_Sentencia_Controller.BloquesController[i].EnableDrop(value);

        }

    }

    public void Select_BloqueIF()
    {
        // Everything is unselected first so only the inner area ends up selected;
        // Select_BloqueElse does the same.
        LUAPTW_Interprete.UnselectAll();
        BloqueSeleccionadoTipo = BloqueIFTipo.BloqueTrue;
        BloqueSeleccionado = Bloque_Sentencia_Controller.BloqueLUA_Sentencia;
        LUAPTW_Interprete.SelectBloque(Bloque_Sentencia_Controller);
    }
    public void Select_BloqueElse()
    {
        Select_BloqueIF();
    }
    public override void Select()
    {
        base.Select();
        BloqueSeleccionadoTipo = BloqueIFTipo.General;
        ActivarAutoCompletion(true);
    }
    public void AddBloqueDataFrom_True_False(BloqueLUA_Controller BloqueController, bool AddData)
    {
        if (AddData && BloqueSeleccionadoTipo != BloqueIFTipo.General)
        {
            switch (BloqueSeleccionadoTipo)
            {
                case BloqueIFTipo.BloqueTrue:
                    break;

                default:
                    break;
            }
        }
    }

    public override void AddBloqueData(BloqueLUA_Controller BloqueController, bool AddData)
    {
        // Dropped blocks go into the inner area rather than into this block.
        Bloque_Sentencia_Controller.AddBloqueData(BloqueController, AddData);
    }


    public void DelBloqueDataFromBloqueIF_Or_Else(BloqueLUA_Controller BloqueController)
    {
    }

    public override void DelBloqueData(BloqueLUA_Controller BloqueController)
    {
        // Each child of the inner area is first asked to delete with itself as argument.
        int cuantos = Bloque_Sentencia_Controller.BloquesController.Count;
        for (int i = 0; i < cuantos; i++)
        {
            Bloque_Sentencia_Controller.BloquesController[i].DelBloqueData(Bloque_Sentencia_Controller.BloquesController[i]);

        }


        if (BloqueController.BloqueControllerPadre)
        {
            BloqueController.BloqueControllerPadre.DelBloqueData(BloqueController);
            // Unity's Destroy takes effect at the end of the frame, so the parent reference is
            // still usable for the UpdateSize call below.
            Destroy(BloqueController.gameObject);

            BloqueController.BloqueControllerPadre.UpdateSize();
        }
        else
        {
            // Without a parent, this block itself is removed from the root of the script.
            LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.LUAVisualScript.DelBloqueFromRoot(this);

        }
    }


    public override void ActivarAutoCompletion(bool valor)
    {
        base.ActivarAutoCompletion(valor);
    }
    public override void ResetValues()
    {
        return;
    }
    public void OnDisable()
    {

    }

    public void OnApplicationQuit()
    {
    }

    public override void FromBloqueData()
    {
        base.FromBloqueData();
        // Links the data back to this controller before the toggles are loaded.
        BloqueAsignacion.BloqueController = this;

        Sincrona.isOn = BloqueAsignacion.SentenciaData.Esperar;
        ExecuteOne.isOn = BloqueAsignacion.SentenciaData.ExecuteOnce;
        BreakPoint.isOn = BloqueAsignacion.hasBreakPoint;
    }


    public override void SetBloqueData(BloqueLuaData Bloque1)
    {
        base.SetBloqueData(Bloque1);
        BloqueAsignacion = (BloqueLua_Sentencia_DataFinal)Bloque1.BloqueAsignacion;

    }

    public override void ToData()
    {
        // With no inner controller nothing is written or checked.
        if (SentenciaController == null)
        {
            return;
        }

        LUAPTW_Interprete.Consola.Clear();

        BloqueAsignacion.SentenciaData.Esperar = Sincrona.isOn;
        BloqueAsignacion.SentenciaData.ExecuteOnce = ExecuteOne.isOn;
        BloqueData.BloqueAsignacion.hasBreakPoint = BreakPoint.isOn;
        TipoErroresBloqueAsignacion CheckError = BloqueData.BloqueAsignacion.CheckError();
        // NoError clears the marks; VariableNoDefinida logs a warning and SyntaxError logs the
        // stored syntax message, both at this block's Linea; CastError marks the error without a
        // message; any other value only clears the check.
        switch (CheckError)
        {
            case TipoErroresBloqueAsignacion.NoError:

                PonerCheck(true);
                SentenciaController.MarcarError(false);
                break;
            case TipoErroresBloqueAsignacion.VariableNoDefinida:
                PonerCheck(false);
                SentenciaController.MarcarError(true);
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Warning, helperPTW.Traducir("Debes seleccionar una variable"), Linea);
                break;
            case TipoErroresBloqueAsignacion.SyntaxError:
                PonerCheck(false);
                SentenciaController.MarcarError(true);
                LUAPTW_Interprete.Consola.AddMensaje(TipoMensajeConsola.Error, helperPTW.Traducir(BloqueData.BloqueAsignacion.ResultadoCheckError.SintaxisError + "'"), Linea);
                break;
            case TipoErroresBloqueAsignacion.CastError:
                PonerCheck(false);
                SentenciaController.MarcarError(true);
                break;
            default:
                PonerCheck(false);
                break;
        }
    }

    public override void EditarCodigoEnabled(bool valor)
    {
        base.EditarCodigoEnabled(valor);
        Select_Bloque.gameObject.SetActive(valor);
        // Only written statements forward the editing state to their controller.
        switch (BloqueAsignacion.GetSentenciaData().TipoSentencia)
        {
            case TipoSentencia.SentenciaEscrita:
                (SentenciaController as Sentencia_Escrita_Controller).EditarCodigoEnabled(valor);
                break;

            default:
                break;
        }
    }
    public override void RefreshRefactorizacion()
    {
        base.RefreshRefactorizacion();
        switch (BloqueAsignacion.GetSentenciaData().TipoSentencia)
        {
            case TipoSentencia.SentenciaEscrita:
                (SentenciaController as Sentencia_Escrita_Controller).RefreshRefactorizacion();
                break;

            default:
                break;
        }
    }

    public void Check_Click()
    {
        // BorrarConsola is held false during the check and afterwards set to true, not to its
        // value before the click.
        LUAPTW_Interprete.Consola.Clear();
        LUAPTW_Interprete.BorrarConsola = false;

        Check_Expresion();

        LUAPTW_Interprete.BorrarConsola = true;
    }

    public override void Check_Expresion()
    {
        // The debug-code flag is forced true while the data is written and references are updated,
        // then restored to its previous value.
        bool valorstop = LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug;
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = true;

        ToData();
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.UpdateReferenciasVariables();
        LUAPTW_Interprete.Cancelar_IntroducirCodigoDebug = valorstop;

    }

    public override void ResaltarLineaCodigo(long SentenciaID)
    {
        base.ResaltarLineaCodigo(SentenciaID);
    }
}
