/*
 * Column header for one field. It shows the field name and sizes itself to the field's width
 * fraction of the content area. It keeps that column's value panels as wide as itself, and when
 * resized it writes its width back to the field as a fraction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RecordCaptionItemController : MonoBehaviour
{
    public Text Label;

    public List<PanelValorFieldController> PanelValue = new List<PanelValorFieldController>();

    RecordFieldDefinitionBase _field;
    RecordFieldDefinitionBase Field { get => _field;
        set
        {
            _field = value;
            Label.text = _field.Name;
        } 
    }

    public RectTransform MyRect;
    public RectTransform Content;

    /// <summary>
    /// Width is content width × AnchoPorcentaje; for example, 800 × 0.25 = 200. The panel list is
    /// emptied so that rows register again.
    /// </summary>
    public void Init(RecordFieldDefinitionBase Field)
    {
        this.Field = Field;

        MyRect.sizeDelta = new Vector2(Content.rect.width * Field.AnchoPorcentaje, MyRect.sizeDelta.y);
        PanelValue.Clear();
        gameObject.SetActive(Field.Visible);
    }

    public void AddPanelValue(PanelValorFieldController panelValue)
    {
        // Panels are matched by IDPanelValorFieldController, so a pooled panel that is added again
        // on rebind is stored only once.
        if (PanelValue.Find(e=>e.IDPanelValorFieldController == panelValue.IDPanelValorFieldController)== null)
        {
            PanelValue.Add(panelValue);
        }
    }

    public void UpdatePanelValueSize()
    {
        int CountPanelValues = PanelValue.Count;
            
        for(int i = 0; i< CountPanelValues; i++)
        {
            PanelValue[i].Ancho = MyRect.sizeDelta.x;
        }
    }

    /// <summary>
    /// Errors here are swallowed, for example one raised before Init has set Field.
    /// </summary>
    private void OnRectTransformDimensionsChange()
    {
        try
        {
            UpdatePanelValueSize();
            Field.AnchoPorcentaje = MyRect.sizeDelta.x / Content.rect.width;
        }
        catch (Exception) { }
    }
}
