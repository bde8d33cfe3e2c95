/*
 * Extension methods that edit the rich-text markup of a TMPInputFieldPTW around its current
 * selection, and that set the component-wide font and material. Most edits read the selection
 * through RangoSeleccionado, which puts start before end. They then rebuild the string as prefix,
 * tags, selected slice and suffix, write it back with SetTextWithoutNotify_onValueChangedPTW, and
 * reselect the edited slice with SelectTexto. Style toggles go through AddTextEffect or
 * DelTextEffect. Font tags are spliced in directly with AddEtiqueta after any existing font tags
 * are stripped. SetParagraphAling instead rebuilds the whole text paragraph by paragraph from
 * ParrafosInfo.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class TMPInputFieldPTWExtensions
{
    /// <summary>
    /// The selection comes from SeleccionTextoRaw, and the empty string returned for a zero-length
    /// selection is what every other method here tests for to mean nothing is selected.
    /// </summary>
    public static string TextoSeleccionado(this TMPInputFieldPTW Text, bool TextoRTF = false)
    {
        RangeInt Seleccion = Text.SeleccionTextoRaw;
        if (Seleccion.length > 0)
            return Text.text.Substring(Seleccion.start, Seleccion.length);
        else
            return "";
    }
    /// <summary>
    /// Añadir etiquetas
    /// </summary>
    public static void AddEtiqueta(this TMPInputFieldPTW Text, string EtiquetaEntera, string EtiquetaFinal, RangeInt Rango)
    {
        try
        {
            string TextoCompleto = Text.text;

            // Wraps the range in the two tags: for text "abcdef", range start 2 length 2, and tags
            // "<b>" and "</b>", the result is "ab<b>cd</b>ef". Substring throws
            // ArgumentOutOfRangeException when the range runs past the text.
            string NuevoTexto = TextoCompleto.Substring(0, Rango.start) + EtiquetaEntera + TextoCompleto.Substring(Rango.start, Rango.length) + EtiquetaFinal + TextoCompleto.Substring(Rango.end, TextoCompleto.Length - Rango.end);

            Text.SetTextWithoutNotify_onValueChangedPTW(NuevoTexto);
            // The selection keeps its start and grows by both tag lengths, so in the example it
            // becomes start 2, length 9, covering exactly "<b>cd</b>".
            Rango.length += EtiquetaEntera.Length + EtiquetaFinal.Length;
            Text.SelectTexto(Rango);
        }
        catch (Exception)
        {
            // Any exception, such as an out-of-range Substring, reaches the caller unchanged and
            // the text is left as it was.
            throw;
        }

    }

    /// <summary>
    /// Quitar Etiquetas
    /// </summary>
    public static void QuitarEtiqueta(this TMPInputFieldPTW Text, string Textoetiqueta)
    {
        // Uses the caret positions (TextoRTF false) rather than the string positions, with start
        // and end already ordered.
        RangeInt Rango = Text.RangoSeleccionado();
        Text.QuitarEtiqueta(Textoetiqueta, Rango);
    }

    /// <summary>
    /// Quitar Etiquetas
    /// </summary>
    public static void QuitarEtiqueta(this TMPInputFieldPTW Text, string Etiqueta, RangeInt Rango)
    {


        // Only the selected slice goes through the string-level QuitarEtiqueta, so markup outside
        // the range is kept exactly as it was.
        string TextoCompleto = Text.text.Substring(Rango.start, Rango.length);
        TextoCompleto = TextoCompleto.QuitarEtiqueta(Etiqueta, Text);

        string NuevoTexto = Text.text.Substring(0, Rango.start) + TextoCompleto + Text.text.Substring(Rango.end, Text.text.Length - Rango.end);

        Text.SetTextWithoutNotify_onValueChangedPTW(NuevoTexto);
        // The selection keeps its start but now spans the stripped slice, so it is shorter by
        // however many characters were removed.
        Text.SelectTexto(new RangeInt(Rango.start, TextoCompleto.Length));


    }


    /// <summary>
    /// Each listed alignment builds an "align" attribute with a quoted value for AddTextEffect, and
    /// only when something is selected; any other enum value changes nothing.
    /// </summary>
    public static void AplicarAling(this TMPInputFieldPTW Text, TipoTextAling tipo)
    {
        switch (tipo)
        {
            case TipoTextAling.Izquierda:
                if (Text.TextoSeleccionado() != "")
                {
                    AttibutosEfectosText Attribute = new AttibutosEfectosText("align", "\"left\"");
                    Text.AddTextEffect(EffectTextRTF_TypePTW.Align_Text, Attribute);

                }
                break;
            case TipoTextAling.Centro:
                if (Text.TextoSeleccionado() != "")
                {
                    AttibutosEfectosText Attribute = new AttibutosEfectosText("align", "\"center\"");
                    Text.AddTextEffect(EffectTextRTF_TypePTW.Align_Text, Attribute);

                }
                break;
            case TipoTextAling.Derecha:
                if (Text.TextoSeleccionado() != "")
                {
                    AttibutosEfectosText Attribute = new AttibutosEfectosText("align", "\"right\"");
                    Text.AddTextEffect(EffectTextRTF_TypePTW.Align_Text, Attribute);

                }
                break;
            case TipoTextAling.Justificado:
                if (Text.TextoSeleccionado() != "")
                {
                    AttibutosEfectosText Attribute = new AttibutosEfectosText("align", "\"justified\"");
                    Text.AddTextEffect(EffectTextRTF_TypePTW.Align_Text, Attribute);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switching on needs a non-empty selection, but switching off calls DelTextEffect even when
    /// nothing is selected; AplicarCursiva and AplicarSubrayado follow the same rule.
    /// </summary>
    public static void AplicarNegrita(this TMPInputFieldPTW Text, bool isOn)
    {
        if (isOn)
        {
            if (Text.TextoSeleccionado() != "")
            {
                Text.AddTextEffect(EffectTextRTF_TypePTW.Negrita);
            }
        }
        else
        {
            Text.DelTextEffect(EffectTextRTF_TypePTW.Negrita);
        }
    }

    public static void AplicarCursiva(this TMPInputFieldPTW Text, bool isOn)
    {
        if (isOn)
        {
            if (Text.TextoSeleccionado() != "")
            {
                Text.AddTextEffect(EffectTextRTF_TypePTW.Cursiva);
            }
        }
        else
        {
            Text.DelTextEffect(EffectTextRTF_TypePTW.Cursiva);
        }
    }

    /// <summary>
    /// Nothing happens without a selection. A non-empty value gets a "#" prefix, so "FF0000"
    /// becomes "#FF0000", while an empty value removes the color effect.
    /// </summary>
    public static void AplicarColor(this TMPInputFieldPTW Text, string colorHTML)
    {
        if (Text.TextoSeleccionado() != "")
        {
            if (colorHTML != "")
            {
                AttibutosEfectosText Attribute = new AttibutosEfectosText("color", "#"+colorHTML);
                Text.AddTextEffect(EffectTextRTF_TypePTW.Color, Attribute);
            }
            else
            {
                Text.DelTextEffect(EffectTextRTF_TypePTW.Color);
            }


        }


    }

    public static void AplicarFont(this TMPInputFieldPTW Text, string Font)
    {
        // Passes an empty material name, so the tag is written as a plain font tag with no
        // material attribute.
        AplicarFont(Text, Font, "");
    }

    public static void AplicarFontPrincipal(this TMPInputFieldPTW Text, Asset2DText Asset2dText, FontPTW Font1,MaterialFont Material)
    {
        // Font choice: Font1's asset when given, otherwise the font the text component already
        // uses.
        TMP_FontAsset TMP_Font1 = null;
        if (Font1!=null)
            TMP_Font1 = Font1.Font;

        if (TMP_Font1 == null)
            TMP_Font1 = Text.textComponent.font;

        if (TMP_Font1!=null)
        {
            Text.textComponent.font = TMP_Font1;

            // With a font but no explicit material, the asset's own MaterialFont is used, so its
            // settings are copied onto itself below.
            if (Material == null)
                Material = Asset2dText.Asset2DTextData.MaterialFont;
        }

        if (Material != null)
        {

            //Copiamos sin cambiar tampoco el atlast
            Material.CopyTo(Asset2dText.Asset2DTextData.MaterialFont, Asset2dText.gameObject);
            // The copied material becomes the shared material, and its main texture is pointed at
            // the current font's atlas so glyphs sample the right texture.
            Text.textComponent.fontSharedMaterial = Asset2dText.Asset2DTextData.MaterialFont.Material;
            Text.textComponent.fontSharedMaterial.mainTexture = Text.textComponent.font.atlasTexture;

            // _GradientScale is taken from the font's default material so the shared material uses
            // the same value as that font asset's own material.
            float GradientScale = Text.textComponent.font.material.GetFloat("_GradientScale");
            Text.textComponent.fontSharedMaterial.SetFloat("_GradientScale", GradientScale);

            // Marks the graphic and its material dirty so the text component redraws with the new
            // material.
            Text.textComponent.GetComponent<TextMeshProUGUI>().SetAllDirty();
            Text.textComponent.GetComponent<TextMeshProUGUI>().SetMaterialDirty();

            if (TMP_Font1 != null)
            {
                Text.textComponent.font = TMP_Font1;
            }
            else
            {
                Text.textComponent.font = Text.textComponent.font;
            }

            // After the font is assigned again, the shared material and the atlas texture are
            // applied once more.
            Text.textComponent.fontSharedMaterial = Asset2dText.Asset2DTextData.MaterialFont.Material;
            Text.textComponent.fontSharedMaterial.mainTexture = Text.textComponent.font.atlasTexture;
            // With the Ratios keyword disabled, UpdateShaderRatios recomputes the ratio properties
            // stored on the shared material.
            Text.textComponent.fontSharedMaterial.DisableKeyword(ShaderUtilities.Keyword_Ratios);
            ShaderUtilities.UpdateShaderRatios(Text.textComponent.fontSharedMaterial);

        }

    }

    public static void AplicarFont(this TMPInputFieldPTW Text, string Font, string Material)
    {
        if (Text.TextoSeleccionado()!="")
        { 
            // Existing font tags are stripped first, and that shrinks the selection, so the range
            // is read again afterwards rather than before. An empty Font only strips.
            if (Font!="")
            {
                Text.QuitarEtiqueta("font");

                RangeInt Rango = Text.RangoSeleccionado();
                if (Material != "")
                    Text.AddEtiqueta("<font=\"" + Font + "\" material=\"" + Material + "\">", "</font>", Rango);
                else
                    Text.AddEtiqueta("<font=\"" + Font + "\">", "</font>", Rango);
            }
            else
            {
                Text.QuitarEtiqueta("font");
            }
        }
    }

    public static void AplicarSubrayado(this TMPInputFieldPTW Text, bool isOn)
    {
        if (isOn)
        {
            if (Text.TextoSeleccionado() != "")
            {
                Text.AddTextEffect(EffectTextRTF_TypePTW.Underline);
            }
        }
        else
        {
            Text.DelTextEffect(EffectTextRTF_TypePTW.Underline);
        }
    }

    /// <summary>
    /// Devuelve el RichtText del InputTexto cambiando los alinemaientos de los texto por los que existen en el enum
    /// </summary>
    public static string SetParagraphAling(this TMPInputFieldPTW Text, TipoTextAling Tipo)
    {
        string Resultado = "";

        // Reselecting the ordered range sets anchor before focus, so the string positions read
        // next satisfy start ≤ end.
        Text.ReordenarSeleccionTexto();
        int SelecionStart = Text.selectionStringAnchorPosition;
        int SelecionEnd = Text.selectionStringFocusPosition;
        // Refreshes ParrafosInfo from the current text, so the paragraph bounds below match it.
        Text.UpdateParrafosInfo();

        //Todo el texto que se pierde en añadir los AlIN y para quitárselo para la Z a la selecion
        int CantidadTextoPerdido = 0;


        ParrafosInfo Parrafo = Text.ParrafosInfo;
        int PArCont = Parrafo.Length;
        for (int i = 0; i < PArCont; i++)
        {
            int inicio = Parrafo.Parrafos[i].inicio;
            int final = Parrafo.Parrafos[i].final;

            // A paragraph is touched when the selection lies inside it, starts inside it and runs
            // past its end, or starts at or before its start and ends at or after it. For a
            // paragraph 10..20, a selection 5..12 matches Cond4, while 25..30 matches none.
            bool Cond1 = SelecionStart >= inicio && SelecionEnd <= final;
            bool Cond2 = SelecionStart >= inicio && SelecionStart < final && SelecionEnd >= final;
            bool Cond3 = SelecionEnd <= final && SelecionStart >= inicio;
            bool Cond4 = SelecionStart <= inicio && SelecionEnd >= inicio;

            //Si está dentro de la selección
            if (Cond1 || Cond3 || Cond2 || Cond4)
            {
                //Todo lo que se pierde pk voyu a cambiarlo si está seleccinado
                int LongitudOrign = Parrafo.Parrafos[i].longitud;

                // Any old align tag and the newlines are removed. A newline is added back for
                // every non-blank paragraph when the result is assembled.
                Parrafo.Parrafos[i].texto = Parrafo.Parrafos[i].QuitarEtiqueta("align");
                Parrafo.Parrafos[i].texto = Parrafo.Parrafos[i].texto.Replace("\n", "");

                // Blank paragraphs get no tag and add nothing to the running difference.
                if (Parrafo.Parrafos[i].texto.Trim() != "")
                {
                    switch (Tipo)
                    {
                        case TipoTextAling.Izquierda:
                            Parrafo.Parrafos[i].texto = Parrafo.Parrafos[i].AddEtiqueta("<align=\"left\">", "</align>");
                            break;
                        case TipoTextAling.Centro:
                            Parrafo.Parrafos[i].texto = Parrafo.Parrafos[i].AddEtiqueta("<align=\"center\">", "</align>");
                            break;
                        case TipoTextAling.Derecha:
                            Parrafo.Parrafos[i].texto = Parrafo.Parrafos[i].AddEtiqueta("<align=\"right\">", "</align>");
                            break;
                        case TipoTextAling.Justificado:
                            Parrafo.Parrafos[i].texto = Parrafo.Parrafos[i].AddEtiqueta("<align=\"justified\">", "</align>");
                            break;
                        default:
                            break;
                    }
                    // Adding tags makes the text longer, so the difference is usually negative: a
                    // paragraph with longitud 5 that becomes 27 characters adds 5 − 27 = −22.
                    CantidadTextoPerdido += LongitudOrign - Parrafo.Parrafos[i].texto.Length;
                }
            }



            // Paragraphs that are blank after trimming are dropped, and each kept one ends in
            // "\n", so the result ends with a newline.
            if (Parrafo.Parrafos[i].texto.Trim() != "")
                Resultado += Parrafo.Parrafos[i].texto + "\n";

        }

        //selecion de texto
        Text.SetTextWithoutNotify_onValueChangedPTW(Resultado);
        // Subtracting the usually negative total moves the anchor forward: a total of −22 shifts
        // it 22 characters right.
        Text.selectionStringAnchorPosition -= CantidadTextoPerdido;

        return Resultado;
    }

    public static void ReordenarSeleccionTexto(this TMPInputFieldPTW Text)
    {
        RangeInt Rango = Text.RangoSeleccionado();
        Text.SelectTexto(Rango);
    }

    /// <summary>
    /// Devuelve el RangeInt para quitar etiquetas pk no me vale el que viene en el componente porque está mal hecho
    /// </summary>
    public static RangeInt RangoSeleccionado(this TMPInputFieldPTW Text, bool TextoRTF = false)
    {
        int SelecionStart = Text.selectionStringAnchorPosition;
        int SelecionEnd = Text.selectionStringFocusPosition;
        if (!TextoRTF)
        {
            SelecionStart = Text.selectionAnchorPosition;
            SelecionEnd = Text.selectionFocusPosition;
        }
        else
        {
            SelecionStart = Text.selectionStringAnchorPosition;
            SelecionEnd = Text.selectionStringFocusPosition;
        }
        //Esto tengo entendido, no debería ser necesario
        if (SelecionStart > SelecionEnd)
        {
            int SelStart = SelecionStart;
            SelecionStart = SelecionEnd;
            SelecionEnd = SelStart;
        }

        RangeInt Rango = new RangeInt(SelecionStart, SelecionEnd - SelecionStart);

        return Rango;
    }

    public static void SelectAllText(this TMPInputFieldPTW Texto)
    {
        // Empty text leaves the selection untouched.
        if (Texto.text.Length > 0)
            Texto.SelectTexto(new RangeInt(0, Texto.text.Length));
    }

    public static void SelectTexto(this TMPInputFieldPTW Texto, RangeInt Rango)
    {
        // Anchor takes the start and focus takes start + length, so a range from RangoSeleccionado
        // comes back with anchor before focus.
        Texto.selectionAnchorPosition = Rango.start;
        Texto.selectionFocusPosition = Rango.end;
    }
}
