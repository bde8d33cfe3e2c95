/*
 * Changes how a UI Button looks: the normal or highlighted tint in its ColorBlock, or its Image
 * color. ColorBlock is a struct, so each tint setter copies it, edits one field and assigns it
 * back.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public static class ButtonExtensions
{
    public static void ColorNormal(this Button boton, Color ColorNormal)
    {
        ColorBlock cb = boton.colors;
        cb.normalColor = ColorNormal;
        boton.colors = cb;
    }
    public static void ColorhighlightedColor(this Button boton, Color ColorNormal)
    {
        ColorBlock cb = boton.colors;
        cb.highlightedColor = ColorNormal;
        boton.colors = cb;
    }
    public static void ColorImagenBoton(this Button boton, Color ColorNormal)
    {
        boton.GetComponent<Image>().color = ColorNormal;
    }
}
