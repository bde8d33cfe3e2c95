/*
 * View for a free-text statement. It loads the active object's statement text and the block's
 * wait, run-once and override toggles, and writes them back after parsing the typed expression.
 * FromData sets the block's Cargando flag while it fills these fields. OverrideClick adds or
 * removes an override for the active object, then ToData saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sentencia_Escrita_Controller : Sentencia_Controller
{
    public LuaPTW_EditorController LuaEditor;
    public InputFieldModified Sentencia;
    public Sentencia_Escrita_Data _SentenciaData;
    public Toggle Esperar;
    public Button BotonItem;
    public override void EditarCodigoEnabled(bool valor)
    {
        base.EditarCodigoEnabled(valor);
        Sentencia.interactable = valor;
    }

    private void Awake()
    {
        SentenciaDataBase.TipoSentencia = TipoSentencia.SentenciaEscrita;        
    }
    public override void MarcarError(bool valor)
    {
        var Input = Sentencia.GetComponent<Image>();
        if (valor) Input.color = ColorError;
        else Input.color = ColorNomal;
    }

    void Start()
    {
    }
    public override void Init(BloqueLUA_Controller BloqueLUA_Controller)
    {
        base.Init(BloqueLUA_Controller);
        // Binds the input field to the statement data that the final block returns for the active
        // object.
        Sentencia.SentenciaData = SentenciaDataBase.DameSentenciaData(LUAPTW_Interprete.BasixObjectActivo);
        FromData();
    }

    public override void FromData()
    {        
        // Cargando stays true while the text and the three toggles are filled from data, and is
        // cleared once they are set.
        BloqueLUA_Sentencia_Controller.Cargando = true;
        Sentencia.text = SentenciaDataBase.DameSentenciaData(LUAPTW_Interprete.BasixObjectActivo).sentencia;
        BloqueLUA_Sentencia_Controller.Sincrona.isOn = SentenciaDataBase.Esperar;
        BloqueLUA_Sentencia_Controller.ExecuteOne.isOn = SentenciaDataBase.ExecuteOnce;
        BloqueLUA_Sentencia_Controller.Override.isOn = SentenciaDataBase.IsOverride(LUAPTW_Interprete.BasixObjectActivo);
        BloqueLUA_Sentencia_Controller.Cargando = false;
    }

    public override void OverrideClick()
    {
        // Toggle on: when OverrideAdd returns false, the text is reloaded from the active object's
        // data. Toggle off: the override is removed and the text reloaded. In both cases ToData
        // then saves the current text and flags.
        if (BloqueLUA_Sentencia_Controller.Override.isOn)
        {
            //Si no es Override, lo creamos
            if (!SentenciaDataBase.BloqueLuaData_Final.OverrideAdd(LUAPTW_Interprete.BasixObjectActivo))
            {
                //En cualquier caso copiamos la sentencia del Data
                Sentencia.text = SentenciaDataBase.DameSentenciaData(LUAPTW_Interprete.BasixObjectActivo).sentencia;
            }
        }
        else
        {
            SentenciaDataBase.BloqueLuaData_Final.OverrideRemove(LUAPTW_Interprete.BasixObjectActivo, true);
            Sentencia.text = SentenciaDataBase.DameSentenciaData(LUAPTW_Interprete.BasixObjectActivo).sentencia;
        }
        ToData();
    }

    public override void ToData()
    {
        // The text goes through ParsearExpresion before saving, so the field shows the parsed
        // form. The override toggle decides whether the shared text or the per-object text is set.
        Sentencia.text = LUAPTW_Interprete.ParsearExpresion(Sentencia.text);
        SentenciaDataBase.Setsentencia(Sentencia.text, BloqueLUA_Sentencia_Controller.Override.isOn, LUAPTW_Interprete.BasixObjectActivo);                
        SentenciaDataBase.Esperar = BloqueLUA_Sentencia_Controller.Sincrona.isOn;
        SentenciaDataBase.ExecuteOnce = BloqueLUA_Sentencia_Controller.ExecuteOne.isOn;
        if (BloqueLUA_Sentencia_Controller != null) BloqueLUA_Sentencia_Controller.Check_Expresion();
    }

    //quiere decir que se ha realizado una refactorizacion de var
    public override void RefreshRefactorizacion()
    {
        base.RefreshRefactorizacion();
        this.FromData();
    }

    /// <summary>
    /// Turns autocompletion on the input on or off, then selects the parent block again.
    /// </summary>
    public void ActivarAutoCompletion_MSG(bool value)
    {

        Sentencia.GetComponent<AutoCompletionBehaviour>().enabled = value;
        this.Padre.Select();
    }
}
