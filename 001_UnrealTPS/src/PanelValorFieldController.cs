/*
 * Edits the value of one record field. ToForm shows an InputField for String and Number fields, or
 * a Toggle for Boolean fields, and fills it from the field. ToPath writes the edited value back
 * into the field and raises Cambiado. Cancel is raised while ToForm fills the controls, so ToPath
 * writes nothing during that time. Init binds the field, assigns an ID once and shows the panel
 * only when the field is visible.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable parameterless UnityEvent type used for Cambiado.
/// </summary>
[Serializable]
public class IntUnityEvent : UnityEngine.Events.UnityEvent
{
}
public class PanelValorFieldController : MonoBehaviour
{
    /// <summary>
    /// -1 means no ID yet. Init assigns one only the first time, so a pooled panel keeps its ID
    /// across rebinds, and caption items rely on it to skip duplicates.
    /// </summary>
    public long IDPanelValorFieldController = -1;
    public RecordFieldDefinitionBase Field;
    public InputField InputField;
    public Toggle Toogle;
    public Text Toogle_Text;
    public bool Cancel;
    public RectTransform MyRect;
    /// <summary>
    /// Reads and sets only the panel's width; the height stays as it is.
    /// </summary>
    public float Ancho
    {
        get
        {
            return MyRect.sizeDelta.x;
        }
        set
        {
            MyRect.sizeDelta = new Vector2(value, MyRect.sizeDelta.y);
        }
    }

    public IntUnityEvent Cambiado;

    public void Init(RecordFieldDefinitionBase Field)
    {
        this.Field = Field;

        if (IDPanelValorFieldController == -1)
        {
            IDPanelValorFieldController = PTW_XML.DameKeyNumerica_SuperFast_Int64();
        }
        ToForm();
        gameObject.SetActive(Field.Visible);
    }

    /// <summary>
    /// Number text is parsed with the ToFloat extension, and Boolean fields also refresh the
    /// "True"/"False" label. Fields of any other type are neither written nor reported.
    /// </summary>
    public void ToPath()
    {
        if (!Cancel)
        {
            switch (Field.Tipo)
            {
                case TipoVariableSIX.String:
                    {
                        Field.value = InputField.text;
                        Cambiado?.Invoke();
                        break;
                    }
                case TipoVariableSIX.Number:
                    {
                        ((RecordFieldDefinitionNumber)Field).value = InputField.text.ToFloat();
                        Cambiado?.Invoke();
                        break;
                    }
                case TipoVariableSIX.Boolean:
                    {
                        ((RecordFieldDefinitionBoolean)Field).value = Toogle.isOn;
                        Toogle_Text.text = Toogle.isOn ? "True" : "False";
                        Cambiado?.Invoke();
                        break;
                    }
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Number fields restrict input to decimal numbers. An exception while filling is swallowed and
    /// Cancel is cleared in either case, so a failed fill can leave the controls partly set while
    /// ToPath works again.
    /// </summary>
    private void ToForm()
    {

        try
        {
            Cancel = true;
            switch (Field.Tipo)
            {
                case TipoVariableSIX.String:
                    {
                        InputField.gameObject.SetActive(true);
                        Toogle.gameObject.SetActive(false);
                        InputField.contentType = InputField.ContentType.Standard;
                        InputField.text = Field.value.ToString();

                        break;
                    }
                case TipoVariableSIX.Number:
                    {
                        InputField.gameObject.SetActive(true);
                        Toogle.gameObject.SetActive(false);
                        InputField.contentType = InputField.ContentType.DecimalNumber;
                        InputField.text = Field.value.ToString();
                        break;
                    }
                case TipoVariableSIX.Boolean:
                    {
                        InputField.gameObject.SetActive(false);
                        Toogle.gameObject.SetActive(true);
                        Toogle.isOn = ((RecordFieldDefinitionBoolean)Field).value;
                        Toogle_Text.text = Toogle.isOn ? "True" : "False";
                        break;
                    }
                default:
                    break;
            }
        }
        catch (Exception)
        {
        }
        Cancel = false;
    }
}
