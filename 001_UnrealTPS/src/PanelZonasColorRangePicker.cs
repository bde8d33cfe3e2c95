/*
 * Builds the zone strip of a color range picker. For each zone it clones a
 * ColorPickerZonaItemController, sized to the zone's share of the panel width, and a
 * ZonaSliderItem that marks where the zone ends. Edits to any zone are relayed through
 * ZonaModificada. AddZona creates items, UpdateZonaFrom refreshes an existing one by index, and
 * ClearZonas destroys them all.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelZonasColorRangePicker : MonoBehaviour
{
    /// <summary>
    /// Para instanciar las zonas
    /// </summary>
    public ColorPickerZonaItemController ZonaItem;

    /// <summary>
    /// Para instanciar las zonas
    /// </summary>
    public ZonaSliderItem ZonaSliderItem;

    public Transform Panel;
    public Transform PanelKeysZonas;

    public List<ColorPickerZonaItemController> Zonas = new List<ColorPickerZonaItemController>();

    private RectTransform Rect;

    public delegate void ZonaModificadaDelegado(string Nombre, float nuevovalor);

    public event ZonaModificadaDelegado ZonaModificada;

    private void Awake()
    {
        ZonaItem.Hide();
        ZonaSliderItem.gameObject.SetActive(false);
        // GetComponentInChildren checks this object before its children, so Rect is this object's
        // own RectTransform when it has one. AddZona calls Awake itself if Rect is still unset.
        Rect = GetComponentInChildren<RectTransform>(true);
    }

    public void AddZona(string nombre, float Desde, float Hasta, float limitesuperior, Color color, string ToolTipText)
    {
        var item = Instantiate<ColorPickerZonaItemController>(ZonaItem, Panel);

        if (Rect == null) Awake();

        // Width is the zone's fraction of the panel: a zone from 0.25 to 0.5 in a 400-pixel panel
        // is 100 pixels wide.
        float WidthT = (Hasta - Desde) * Rect.rect.width;

        ZonaSliderItem sliderM = Instantiate(ZonaSliderItem.gameObject, PanelKeysZonas).GetComponentInChildren<ZonaSliderItem>(true);

        item.Init(nombre, color, ToolTipText, WidthT, sliderM);
        item.ZonaModificada += Zona_ZonaModificada;

        sliderM.gameObject.SetActive(true);

        item.Slider = sliderM;
        item.Slider.value = Hasta;

        item.limiteInferior = Desde;
        item.limitesuperior = limitesuperior;

        sliderM.limiteInferior = Desde;
        sliderM.limitesuperior = limitesuperior;

        Zonas.Add(item);
    }

    internal void UpdateZonaFrom(int i, RangeColorZona zona, float limitesuperior)
    {
        // Reuses the item at index i, so i must be within Zonas; the width is recomputed the same
        // way as in AddZona.
        float WidthT = (zona.hasta - zona.desde) * Rect.rect.width;

        Zonas[i].limiteInferior = zona.desde;
        Zonas[i].limitesuperior = limitesuperior;
        Zonas[i].Slider.limiteInferior = Zonas[i].limiteInferior;
        Zonas[i].Slider.limitesuperior = Zonas[i].limitesuperior;
        Zonas[i].Slider.value = zona.hasta;
        Zonas[i].Init(zona.Nombre, zona.ColorenElControl, zona.ToolTipText, WidthT);
    }

    /// <summary>
    /// Una zona se ha modificado
    /// </summary>
    /// <param name="Nombre">Nombre de la zona</param>
    /// <param name="nuevovalor">Valor en porcentaje, siendo 1=100%, de la zona más el valor de la anterior</param>
    private void Zona_ZonaModificada(string Nombre, float nuevovalor)
    {
        if (ZonaModificada != null)
        {
            ZonaModificada(Nombre, nuevovalor);
        }
    }

    public void ClearZonas()
    {
        // Each item is unsubscribed before it is destroyed, so it can no longer call back into
        // this panel; the list is cleared once every item is gone.
        for (int i = Zonas.Count, j = 0; j < i; j++)
        {
            Zonas[j].ZonaModificada -= Zona_ZonaModificada;
            Zonas[j].BeforeDestroy();
            DestroyImmediate(Zonas[j].gameObject);
        }
        Zonas.Clear();
    }
}
