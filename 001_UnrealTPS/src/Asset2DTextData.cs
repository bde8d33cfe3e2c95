/*
 * Holds the saved state of a TextMeshPro text asset: its text, font ID, size, spacing, overflow
 * settings, material and text effects. ToXML puts the base rect XML and an "Esp" node with these
 * fields inside an "A" node. FromXML_Especifico reads the same nodes back and at once pushes them
 * onto the control through ToControl. FromControl does the reverse and copies the live control's
 * values into the fields. The material XML is held in MaterialFontXML only between parsing and
 * ToControl, and is cleared once it has been applied.
 */
using PorralCore;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

[System.Serializable]
public class Asset2DTextData : Rect2DAssetData
{
    #region Propiedades
    /// <summary>
    /// Filled by FromXML_Especifico and read by ToControl. It is reset to empty afterwards, so
    /// later ToControl calls do not apply the same material XML again; an empty value means there
    /// is nothing to apply.
    /// </summary>
    private string MaterialFontXML = "";

    public long LinkedAsset2DTextIDAsset = -1;
    private string _text = "";
    public string Text { get => _text; set => _text = value; }
    /// <summary>
    /// Computed on each read from the stored text through StringExtensions.TextRaw; nothing is
    /// cached.
    /// </summary>
    public string TextRaw { get => StringExtensions.TextRaw(_text); }

    public long LA_ID = -1;              //Linked Asset ID

    public float FontSize = 15;

    public bool AutoSize = true;

    /// <summary>
    /// Set by ToControl when the font is swapped or the material is copied across. It makes
    /// ToControl refresh the scroll view's material in ScrollRect mode, and it is cleared at the
    /// end of that call.
    /// </summary>
    public bool MaterialDirty = false;

    public MaterialFont MaterialFont;

    public long FontID;

    public float Spacing_Character = 0;
    public float Spacing_Word = 0;
    public float Spacing_Line = 0;
    public float Spacing_Paragraph = 0;
    public TextOverflowModes overflowMode;


    public EffectsTextPTW EffectsTextPTW = new EffectsTextPTW();

    #endregion

    #region ConstructorGetSet

    /// <summary>
    /// A null rect leaves Objeto and MyRect unset, so the object can be built before it is bound to
    /// a control.
    /// </summary>
    public Asset2DTextData(Rect2DAsset rect)
    {

        if (rect != null)
        {
            Objeto = rect;
            MyRect = rect.MyRect;
        }

    }
    #endregion


    #region XMLS
    public override StringBuilder ToXML()
    {
        return ToXML(false, PID);
    }
    public override StringBuilder ToXML(bool clonado, long IDAssetPadre)
    {
        // The base rect XML comes first and the "Esp" node is appended after it, so the "A" node
        // holds both.
        PTW_XML XML1 = new PTW_XML(base.ToXML(clonado, IDAssetPadre));

        XML1.XML.Append(ToXML_Especifico(clonado));
        return XML1.CrearNodoFinal("A", XML1.XML);
    }

    /// <summary>
    /// Writes LinkedAsset2DTextIDAsset under "LAID"; FromXML_Especifico reads "LAID" back into
    /// LA_ID and LinkedAsset2DTextIDAsset.
    /// </summary>
    public override StringBuilder ToXML_Especifico(bool clonado)
    {
        PTW_XML XML = new PTW_XML();

        // MaterialFont is dereferenced here, so it must have been set first by FromControl or
        // ToControl before serializing.
        XML.CrearNodo("MF", MaterialFont.ToXML());

        XML.CrearNodo("LAID", LinkedAsset2DTextIDAsset);
        XML.CrearNodo("T--T", Text);
        XML.CrearNodo("FID", FontID);
        XML.CrearNodo("FS", FontSize);
        XML.CrearNodo("AS", AutoSize);

        XML.CrearNodo("SC", Spacing_Character);
        XML.CrearNodo("SW", Spacing_Word);
        XML.CrearNodo("SL", Spacing_Line);
        XML.CrearNodo("SP", Spacing_Paragraph);

        // The enum is written as its int value and cast back in FromXML_Especifico, so stored
        // numbers depend on the order of TextOverflowModes.
        XML.CrearNodo("OF", (int)overflowMode);
        XML.CrearNodo("PO", PorcentajeOverFlow);
        XML.CrearNodo("HOC", HideOverflowControls);

        XML.XML.Append(EffectsTextPTW.ToXML());

        //No incluye la conversion del asset Base de ThisRecptController
        return XML.CrearNodoFinal("Esp", XML.XML);
    }

    internal float PorcentajeOverFlow = 0;
    internal bool HideOverflowControls = false;

    public override void FromXML(string xml, Rect2DAsset Objeto)
    {
        PTW_XML XML = new PTW_XML(xml);
        base.FromXML(xml, Objeto);

    }

    public override void FromXML_Especifico(string xml, Rect2DAsset Objeto)
    {
        PTW_XML XML = new PTW_XML(xml);
        MaterialFontXML = XML.Nodo("MF", "", "0");
        // The "LAID" value fills both LA_ID and LinkedAsset2DTextIDAsset, so the two match after
        // loading.
        LA_ID = XML.Nodo("LAID", "", "0").ToLong();
        LinkedAsset2DTextIDAsset = LA_ID;
        Text = XML.Nodo("T--T", "", "0");
        FontID = XML.Nodo("FID", "", "0").ToLong();
        FontSize = XML.Nodo("FS", "", "0").ToFloat();
        AutoSize = XML.Nodo("AS", "", "0").toBool();

        Spacing_Character = XML.Nodo("SC", "", "0").ToFloat();
        Spacing_Word = XML.Nodo("SW", "", "0").ToFloat();
        Spacing_Line = XML.Nodo("SL", "", "0").ToFloat();
        Spacing_Paragraph = XML.Nodo("SP", "", "0").ToFloat();

        overflowMode = (TextOverflowModes)XML.Nodo("OF", "", "0").ToINT();
        PorcentajeOverFlow = XML.Nodo("PO", "", "0").ToFloat();
        HideOverflowControls = XML.Nodo("HOC", "", "0").toBool();


        EffectsTextPTW.FromXML(XML.Nodo("EfsT", "", "0"));

        // ToControl runs while MaterialFontXML still holds the parsed material, which lets it
        // reach the control's MaterialFont before the field is cleared.
        ToControl(Objeto);

        MaterialFontXML = "";
    }
    #endregion

    #region SetGetControl

    public override void FromControl(Rect2DAsset tmp1)
    {
        if (tmp1 != null)
        {
            base.FromControl(tmp1);
            // The cast throws if the control is not an Asset2DText.
            Asset2DText tmp = (Asset2DText)tmp1;



            // An existing MaterialFont is kept. A new one is built from the component's
            // fontMaterial only when none exists yet.
            if (MaterialFont == null)
            {
                MaterialFont = new MaterialFont(tmp.Text.textComponent.fontMaterial);
            }

            Text = tmp.Text.textComponent.text;
            FontID = tmp.Font.ID;
            FontSize = tmp.FontSize;
            AutoSize = tmp.AutoSize;
            Spacing_Character = tmp.Spacing_Character;
            Spacing_Word = tmp.Spacing_Word;
            Spacing_Line = tmp.Spacing_Line;
            Spacing_Paragraph = tmp.Spacing_Paragraph;
            overflowMode = tmp.overflowMode;
            PorcentajeOverFlow = tmp.PorcentajeOverflow;
            HideOverflowControls = tmp.HideOverflowControls;
        }
    }




    public override void ToControl(Rect2DAsset tmp1)
    {
        base.ToControl(tmp1);
        // This stays null unless the text was reparented below, and that null tells the restore
        // step further down to do nothing.
        Transform TmpOldParent = null;
        Asset2DText tmp = (Asset2DText)tmp1;
        // This tests the control's current overflow mode, which is only overwritten with the
        // stored one further down.
        if (tmp.overflowMode == TextOverflowModes.ScrollRect)
        {
            //Necesitamos quitar momentaneamente el padre por que jama no lo deja hacer cambios

            TmpOldParent = tmp.Text.transform.parent;
            tmp.Text.transform.SetParent(tmp.transform);
        }
        // The font is cloned again only when it is missing or its ID differs from FontID. For
        // example, stored FontID 3 on a control using font 2 loads font 3 and marks the material
        // dirty.
        if (tmp.Font == null || tmp.Font.ID != FontID)
        {
            tmp.Font = SIX2D.Fonts.DameCloneFontPTW(FontID);
            MaterialDirty = true;
        }
        if (MaterialFont == null)
        {
            MaterialFont = new MaterialFont(tmp.Font);
        }
        if (MaterialFontXML != "")
        {
            MaterialFont.FromXML(MaterialFontXML, tmp.gameObject);
        }
        // This is a reference comparison. When this data object is not the control's own
        // Asset2DTextData, its material is copied into that one and the material is flagged dirty.
        if (MaterialFont != tmp.Asset2DTextData.MaterialFont)
        {            
            MaterialFont.CopyTo(tmp.Asset2DTextData.MaterialFont, tmp.gameObject);
            MaterialDirty = true;
        }
        tmp.Text.text = Text;
        tmp.FontSize = FontSize;
        tmp.AutoSize = AutoSize;
        tmp.Spacing_Character = Spacing_Character;
        tmp.Spacing_Word = Spacing_Word;
        tmp.Spacing_Line = Spacing_Line;
        tmp.Spacing_Paragraph = Spacing_Paragraph;
        tmp.overflowMode = overflowMode;
        // The original parent is restored only after all text and layout properties have been
        // written.
        if (TmpOldParent != null)
        {
            tmp.Text.transform.SetParent(TmpOldParent);
        }

        // By now tmp.overflowMode holds the stored mode, so the refresh follows the mode just
        // applied.
        if (MaterialDirty && tmp.overflowMode == TextOverflowModes.ScrollRect)
        {
            tmp.Scrollview.UpdateTextMaterial(MaterialFont);
        }


        tmp.PorcentajeOverflow = PorcentajeOverFlow;
        tmp.HideOverflowControls = HideOverflowControls;


        // The control receives this data object before TMP is told to rebuild, and the dirty flag
        // is cleared last.
        tmp.Text.SetAsset2dTextData(this, true);
        tmp.Text.textComponent.SetAllDirty();
        MaterialDirty = false;
    }
    #endregion


    #region Get Set Materials parameters


    /// <summary>
    /// Each of these setters stores the texture in MaterialFont. The scroll view's copy of the
    /// material is refreshed only when the stored overflow mode is ScrollRect.
    /// </summary>
    public void SetFaceText(Texture p, Asset2DText tmp)
    {
        MaterialFont._FaceText = p;
        if (overflowMode == TextOverflowModes.ScrollRect)
        {
            tmp.Scrollview.UpdateTextMaterial(MaterialFont);
        }
    }

    public void Set_OutlineTex(Texture p, Asset2DText tmp)
    {
        MaterialFont._OutlineTex = p;
        if (overflowMode == TextOverflowModes.ScrollRect)
        {
            tmp.Scrollview.UpdateTextMaterial(MaterialFont);
        }
    }

    public void Set_BumpMap(Texture p, Asset2DText tmp)
    {
        MaterialFont._BumpMap = p;
        if (overflowMode == TextOverflowModes.ScrollRect)
        {
            tmp.Scrollview.UpdateTextMaterial(MaterialFont);
        }
    }
    #endregion
}
