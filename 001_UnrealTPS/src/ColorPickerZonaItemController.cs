/*
 * A zone bar in the color range editor. Init sets its name, tooltip text, color and width, then
 * shows it. The overload that also takes a ZonaSliderItem subscribes to that slider, so each
 * ZonaModificada from the slider is raised again here with this zone's name and the slider's
 * current value. OnDestroy removes that subscription and destroys the slider's object.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ColorPickerZonaItemController : MonoBehaviour
{
    public string Nombre;
    public Image Image;
    public Color Color;
    public ToolTipBlack Tooltip;
    public ZonaSliderItem Slider;
    internal float limiteInferior;
    internal float limitesuperior;

    public delegate void ZonaModificadaDelegado(string Nombre, float nuevovalor);

    public event ZonaModificadaDelegado ZonaModificada;

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        try
        {
            if (Slider != null)
            {
                Slider.ZonaModificada -= Slider_ZonaModificada;
                DestroyImmediate(Slider.gameObject);
            }
        }
        catch (Exception ex) { }
    }

    /// <summary>
    /// Runs the slider cleanup directly when the item is not active in the hierarchy, because Unity
    /// does not call OnDestroy on objects that were never active.
    /// </summary>
    public void BeforeDestroy()
    {
        if (!gameObject.activeInHierarchy)
        {
            OnDestroy();
        }
    }

    internal void Init(string nombre, Color color, string toolTipText, float ancho, ZonaSliderItem slider)
    {
        Init(nombre, color, toolTipText, ancho);

        Slider = slider;
        slider.ZonaModificada += Slider_ZonaModificada;
    }

    internal void Init(string nombre, Color color, string toolTipText, float ancho)
    {
        Nombre = nombre;
        Tooltip.Mensaje = toolTipText;
        Color = color;
        Image.color = color;
        gameObject.SetActive(true);
        GetComponent<RectTransform>().sizeDelta = new Vector2(ancho, GetComponent<RectTransform>().sizeDelta.y);
    }

    private void Slider_ZonaModificada()
    {
        ZonaModificada(Nombre, Slider.value);
    }
}
