/*
 * Shows a VariableLUA's initial value and its value during execution, in input fields for strings
 * and numbers or in dropdowns for booleans, and writes edits back. Set fills the controls unless
 * one of the inputs has focus. When the shown running value differs from the new one, Set plays a
 * LeanTween that either moves the control vertically or grows it vertically; the running-value
 * control is tinted green while the tween plays and white when it ends. ToVariable parses the
 * controls into the variable, pushes it to the interpreter and then calls ToVariable on the
 * LUA_VariableController that was passed to Set.
 */
using MoonSharp.Interpreter;
using PorralCore;
using UnityEngine;
using UnityEngine.UI;

public class ValorVariableController : MonoBehaviour
{    
    /// <summary>
    /// Chooses the tween: false moves the anchored y position, true scales y from a quarter to full
    /// height.
    /// </summary>
    public bool AnimarSize = false;
    /// <summary>
    /// Controller told after ToVariable writes values; when null, nobody is notified.
    /// </summary>
    LUA_VariableController AvisarA = null;
    public Dropdown BoolDropDown;
    public Dropdown BoolDropDownActual;
    public InputField valor;
    public InputField valorActual;
    public VariableLUA variable;
    /// <summary>
    /// Cleared by the first tween update and set again in FinAnimacion, so AnimarVariable ignores
    /// calls once a tween is updating.
    /// </summary>
    public bool AnimacionFinalizada=true;
    public LeanTweenType TipoTween = LeanTweenType.easeInElastic;
    private void Awake()
    {
        
    }

    public void AnimarVariable()
    {
        if (AnimacionFinalizada)
        {
            if (!AnimarSize)
            {
                // Anchored y goes from 5 to -8.099854 over 0.5 s with TipoTween easing, and
                // FinAnimacion runs at the end.
                LeanTween.value(gameObject, UpdateAnimacion, 5, -8.099854f, .5f).setEase(TipoTween).setOnComplete(FinAnimacion);
                return;

            }
            else
            {
                // Y scale goes from 0.25 to 1 over the same 0.5 s.
                LeanTween.value(gameObject, UpdateAnimacion, 0.25f, 1f, .5f).setEase(TipoTween).setOnComplete(FinAnimacion);
                return;
            }

        }
    }
    /// <summary>
    /// Receives the tweened value on each step, used as a y position or a y scale depending on
    /// AnimarSize.
    /// </summary>
    public void UpdateAnimacion(float porcentaje)
    {
        AnimacionFinalizada = false;
        if (!AnimarSize)
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x, porcentaje);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x, porcentaje, gameObject.transform.localScale.z);
        }

        // The running-value control is tinted green for the length of the tween; other types get
        // no tint.
        switch (variable.Tipo)
        {
            case DataType.Number:
                if (valorActual)
                {
                    valorActual.targetGraphic.color = Color.green;
                }
                break;
            case DataType.String:
                if (valorActual)
                {
                    valorActual.targetGraphic.color = Color.green;
                }
                break;
            case DataType.Boolean:
                if (BoolDropDownActual)
                {
                    BoolDropDownActual.targetGraphic.color = Color.green;
                }
                break;
            default:
                break;
        }
    }

    public void FinAnimacion()
    {
        AnimacionFinalizada = true;
        // Scale returns to one in both modes, while the position tween leaves y at its end value.
        gameObject.transform.localScale = Vector3.one;
        switch (variable.Tipo)
        {
            case DataType.Number:
                if (valorActual)
                {
                    valorActual.targetGraphic.color = Color.white;
                }
                break;
            case DataType.String:
                if (valorActual)
                {
                    valorActual.targetGraphic.color = Color.white;
                }
                break;
            case DataType.Boolean:
                if (BoolDropDownActual)
                {
                    BoolDropDownActual.targetGraphic.color = Color.white;
                }
                break;
            default:
                break;
        }

    }
    internal void Set(VariableLUA variable, LUA_VariableController AvisarA)
    {
        this.variable = variable;
        this.AvisarA = AvisarA;
        // Returns early while the user is editing either input, so a refresh does not overwrite
        // typing; the variable and AvisarA are still stored.
        if (valor && valor.isFocused|| valorActual && valorActual.isFocused)
        {
            return;
        }
        else
        {
            // Both dropdowns start hidden, and only the Boolean case shows them again.
            if (BoolDropDown)
            {
                BoolDropDown.gameObject.SetActive(false);
            }
            if (BoolDropDownActual)
            {
                BoolDropDownActual.gameObject.SetActive(false);
            }
            bool Animar = false;
            switch (variable.Tipo)
            {
                case DataType.String:
                    if (valor)
                    {
                        valor.text = variable.Valor_CadenaInicial;
                    }
                    if (valorActual)
                    {
                        // The comparison runs before the text is replaced, so Animar is set only
                        // on a real change, e.g. valorActual showing 3 while the running value is
                        // 4.
                        if (valorActual.text != variable.Valor_CadenaEnEjecucion)
                        {
                            Animar = true;
                        }
                    }

                    if (valorActual)
                    {
                        valorActual.text = variable.Valor_CadenaEnEjecucion;
                    }
                    break;
                case DataType.Number:
                    if (valor)
                    {
                        valor.text = variable.Valor_NumeroInicial.ToString();
                    }
                    if (valorActual)
                    {
                        if (valorActual.text != variable.Valor_NumeroEnEjecucion.ToString())
                        {
                            Animar = true;
                        }
                    }
                    if (valorActual)
                    {
                        valorActual.text = variable.Valor_NumeroEnEjecucion.ToString();
                    }

                    break;
                case DataType.Boolean:

                    if (BoolDropDown)
                    {
                        BoolDropDown.gameObject.SetActive(true);
                    }
                    if (BoolDropDownActual)
                    {
                        BoolDropDownActual.gameObject.SetActive(true);
                    }

                    if (BoolDropDown)
                    {
                        // Dropdown index 1 stands for true and 0 for false, here and in the
                        // running-value dropdown.
                        BoolDropDown.value = (variable.Valor_BoolInicial == true ? 1 : 0);
                    }
                    if (BoolDropDownActual)
                    {
                        if (BoolDropDownActual.value != (variable.Valor_BoolEnEjecucion == true ? 1 : 0))
                        {
                            Animar = true;
                        }
                    }
                    if (BoolDropDownActual)
                    {
                        BoolDropDownActual.value = (variable.Valor_BoolEnEjecucion == true ? 1 : 0);
                    }

                    break;
                default:
                    break;
            }

            if (Animar)
            {
                AnimarVariable();
            }
            
        }
    }

    public void ToVariable()
    {
        // Without a variable nothing is written and an error is logged.
        if (variable != null)
        {
            switch (variable.Tipo)
            {
                case DataType.String:
                    if (valor)
                    {
                        variable.Valor_CadenaInicial = valor.text;
                    }
                    if (valorActual)
                    {
                        variable.Valor_CadenaEnEjecucion = valorActual.text;
                    }
                    break;
                case DataType.Number:
                    if (valor)
                    {
                        variable.Valor_NumeroInicial = valor.text.ToDouble();
                    }
                    if (valorActual)
                    {
                        variable.Valor_NumeroEnEjecucion = valorActual.text.ToDouble();
                    }
                    break;
                case DataType.Boolean:
                    if (BoolDropDown)
                    {
                        // The dropdown index is turned into text, 0 or 1, and parsed with toBool.
                        variable.Valor_BoolInicial = BoolDropDown.value.ToString().toBool();
                    }
                    if (BoolDropDownActual)
                    {
                        variable.Valor_BoolEnEjecucion = BoolDropDownActual.value.ToString().toBool();
                    }
                    break;
                default:
                    break;
            }
            // After the values are written, the interpreter is given the variable, and then
            // AvisarA is told.
            LUAPTW_Interprete.UpdateVariablesdelosObjetos(variable);
            if (AvisarA)
            {
                AvisarA.ToVariable();
            }
        }
        else
        {
            DebugPTW.LogError("Variable null en ToVariable()!!!!");
        }
    }

    internal void Select()
    {
        // Requires the variable to have been given by Set.
        switch (variable.Tipo)
        {
            case DataType.Number:
                if (valor)
                {
                    valor.Select();
                }
                break;
            case DataType.String:
                if (valor)
                {
                    valor.Select();
                }
                break;
            case DataType.Boolean:

                if (BoolDropDown)
                {
                    BoolDropDown.Select();
                }
                if (BoolDropDown)
                {
                    // Selecting the boolean dropdown also resets it to the initial value.
                    BoolDropDown.value = (variable.Valor_BoolInicial == true ? 1 : 0);
                }

                break;
            default:
                break;
        }
    }
}
