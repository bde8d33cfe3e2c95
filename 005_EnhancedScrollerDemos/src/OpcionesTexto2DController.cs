/*
 * Runs an inspector panel that edits one 2D text asset: its font, size, TextMeshPro material
 * settings (face, outline, underlay, bevel, glow), spacing, overflow and text styles. Init binds
 * the asset, fills the font, material and bevel dropdowns, then ToForm copies the asset into the
 * controls. Control handlers go the other way through ToPath or direct asset calls: they record an
 * undo step, change the asset and raise AssetCambiado. The Cancel flag is set while code fills
 * controls, so handlers that check it do not write half-loaded values back. Choosing a linked text
 * takes two steps: a click arms static flags on Canvas2DController, and
 * SeleccionadoTextoLinkado_MSG later receives the chosen asset.
 */
using System;
using System.Collections.Generic;
using GPUInstancer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Toggle = UnityEngine.UI.Toggle;

[RequireComponent(typeof(ToggleGroup))]
public class OpcionesTexto2DController : MonoBehaviour
{
    /// <summary>
    /// Raised with the edited asset after most edits so listeners can refresh; several paths raise
    /// it even when ToPath did not run.
    /// </summary>
    public event AssetCambiadoDelegado AssetCambiado;

    public delegate void AssetCambiadoDelegado(Asset2DText Asset);

    /// <summary>
    /// Listeners get the flag by reference and can set it to true to stop the linked-object
    /// selection in SelectLinked_Click.
    /// </summary>
    public delegate void OPTDelegado(ref bool Cancel);

    /// <summary>
    /// Signature for After_SeleccionarCampoLinkado, which receives the text just chosen as the link
    /// target.
    /// </summary>
    public delegate void OPTDelegado1(Asset2DText assetLinkado);

    public ScrollViewTextEffectsController ScrollViewTextEffectsTipoTypeWritter_Controller;

    public ScrollViewTextEffectsController ScrollViewTextEffectsTipoBehavior_Controller;

    public GameObject ReadOnlyPanel;

    #region cAMPOS MIEMBRO
    [Header("Alineaciones")]
    public Toggle AlingLeft;
    public Toggle AlingCenter;
    public Toggle AlingRigth;
    public Toggle AlingJustify;
    [Header("Estilos")]
    public Toggle Negrita = null;
    public Toggle Cursiva = null;
    public Toggle Subrayado = null;
    [Header("AutoSize")]
    public Toggle AutoSize = null;

    /// <summary>
    /// The asset being edited, replaced by Init; most handlers dereference it without a null check,
    /// so Init must run first.
    /// </summary>
    public Asset2DText Asset2d;

    public Rect2dPropiedades rect2DPropiedades;

    public ColorPicker ColorPicker;
    public GameObject ColorPickerPanel;
    public Dropdown TipoLetra;
    public Dropdown Material;
    public SliderPTW FontSize;
    public GameObject TaparOverflow;
    /// <summary>
    /// Not read or written by any method in this class.
    /// </summary>
    public int OverFlow_Dropdownvalue;

    /// <summary>
    /// Backing field for Cancel; true while Init, ToForm or a tag refresh is setting controls.
    /// </summary>
    private bool _cancel;

    public bool Cancel
    {
        get
        {
            return _cancel;
        }
        set
        {
            _cancel = value;
        }
    }

    /// <summary>
    /// Cached from SIX2D in Init. Font_Change indexes its Items by the font dropdown value, so the
    /// dropdown options must be in the same order.
    /// </summary>
    private FontsPTW Fonts;
    /// <summary>
    /// Cached from SIX2D in Init and used only to fill the material dropdown.
    /// </summary>
    private MaterialsFont Materiales;


    [Header("Face")]

    public ColorPicker FaceColor;
    public FotoBancoSelectorController FaceTexture;
    public SliderPTWVector2 Face_Speed;
    public SliderPTW Face_Dilate;

    [Header("Ourline")]
    public SliderPTW OutLine_Softness;
    public ColorPicker Outline_Color;
    public FotoBancoSelectorController Outline_Texture;
    public SliderPTWVector2 Outline_Speed;
    public SliderPTW Outline_Thickness;
    /// <summary>
    /// Second slider for the outline width. Outline_Thickness1_Change copies it into
    /// Outline_Thickness, which is the one ToPath reads.
    /// </summary>
    public SliderPTW Outline_Thickness1;

    [Header("UnderLay")]
    public Toggle UnderLayEnabled;
    public ColorPicker Underlay_Color;
    public SliderPTWVector2 Underlay_Offset;

    public SliderPTW Underlay_Dilate;
    public SliderPTW Underlay_Softness;

    [Header("Ligthing & Bevel")]
    public Toggle Ligthing;
    public Dropdown BevelType;
    public SliderPTW BevelAmount;
    public SliderPTW Bevel_Offset;
    public SliderPTW Bevel_Width;
    public SliderPTW Bevel_Roundness;
    public SliderPTW Bevel_Clamp;

    public SliderPTW Bevel_LigthAngle;

    public ColorPicker Bevel_SpecularColor;
    public SliderPTW Bevel_SpecularPowe;

    public SliderPTW Bevel_ReflectivityPower;

    public SliderPTW Bevel_DiffuseShadow;
    public SliderPTW Bevel_AmbientShadow;

    public FotoBancoSelectorController Bevel_BumpTexture;
    public SliderPTW Bevel_Face;
    public SliderPTW Bevel_Outline;

    public ColorPicker Bevel_FaceColor;
    public ColorPicker Bevel_OutlineColor;

    [Header("Glow")]
    public Toggle GlowEnabled;

    public ColorPicker Glow_Color;
    public SliderPTW Glow_offset;
    public SliderPTW Glow_Inner;
    public SliderPTW Glow_Outer;
    public SliderPTW Glow_Power;

    [Header("Spacing")]
    public SliderPTW Spacing_Character;
    public SliderPTW Spacing_Word;
    public SliderPTW Spacing_Line;
    public SliderPTW Spacing_Paragraph;

    [Header("Overflow")]
    public GameObject TaparTodoUnderlay;
    public GameObject TaparTodoBevel;
    public GameObject TaparTodoGlow;

    [Header("TextEffect")]

    public Dropdown OverFlow_Dropdown;

    public Button SelectLinked;

    public SliderPTW PorcentajeOverFlow;
    public GameObject PanelPorcentajeOverFlow;

    public Toggle HideOverflowControls;

    public Dropdown TextEffect_Dropdown;
    public Dropdown TextEWrtieffect_Dropdown;

    #endregion

    /// <summary>
    /// Raised by SeleccionadoTextoLinkado_MSG after the link is stored, with the newly linked
    /// asset.
    /// </summary>
    public event OPTDelegado1 After_SeleccionarCampoLinkado;


    /// <summary>
    /// Raised first by SelectLinked_Click; a listener that sets the ref flag stops the selection
    /// mode from starting.
    /// </summary>
    public event OPTDelegado Before_SeleccionarCampoLinkado;


    void Awake()
    {

    }

    /// <summary>
    /// ToPath is skipped while Cancel is set, but AssetCambiado is still raised. ToPath also
    /// converts the slider percentage back to a fraction.
    /// </summary>
    public void PorcentajeOverFlow_Change()
    {
        if (!Cancel)
        {
            ToPath();
        }
        AssetCambiado?.Invoke(Asset2d);
    }


    /// <summary>
    /// Same pattern as PorcentajeOverFlow_Change: it writes every control to the asset, including
    /// the hide-overflow toggle.
    /// </summary>
    public void HideOverflowControls_Click()
    {
        if (!Cancel)
        {
            ToPath();
        }
        AssetCambiado?.Invoke(Asset2d);
    }

    public void CerrarColorPicker_Click()
    {
        ColorPickerPanel.SetActive(false);
    }

    /// <summary>
    /// Records undo before changing the bump map. A null selection passes null, which clears the
    /// texture rather than leaving it unchanged.
    /// </summary>
    public void Bevel_BumpTexture_FotoSeleccionada(TexturaEscena FotoSeleccionada)
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        if (FotoSeleccionada != null) Asset2d.Asset2DTextData.Set_BumpMap(FotoSeleccionada.Textura, Asset2d);
        else Asset2d.Asset2DTextData.Set_BumpMap(null, Asset2d);

        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }


    /// <summary>
    /// Same undo-then-set pattern for the outline texture; a null selection clears it.
    /// </summary>
    public void OutlineTexture_FotoSeleccionada(TexturaEscena FotoSeleccionada)
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        if (FotoSeleccionada != null) Asset2d.Asset2DTextData.Set_OutlineTex(FotoSeleccionada.Textura, Asset2d);
        else Asset2d.Asset2DTextData.Set_OutlineTex(null, Asset2d);

        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }

    /// <summary>
    /// Same pattern for the face texture; a null selection clears it.
    /// </summary>
    public void FaceTexture_FotoSeleccionada(TexturaEscena FotoSeleccionada)
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        if (FotoSeleccionada != null) Asset2d.Asset2DTextData.SetFaceText(FotoSeleccionada.Textura, Asset2d);
        else Asset2d.Asset2DTextData.SetFaceText(null, Asset2d);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }


    /// <summary>
    /// No undo is recorded here. SelectColor_Click records one when the picker opens, so a whole
    /// drag of color changes undoes as one step.
    /// </summary>
    public void ColorPicker_CambiandoColor()
    {
        Asset2d.AplicarColor(ColorPicker.Color);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }

    /// <summary>
    /// Binds the panel to a new asset. Cancel stays true for the whole setup and is reset at the
    /// end even if a step throws; the exception is caught and ignored, which can leave the form
    /// partly filled.
    /// </summary>
    public void Init(Asset2DText Asset)
    {
        try
        {
            this.Cancel = true;

            rect2DPropiedades.Init(Asset);

            Fonts = SIX2D.Fonts;
            Materiales = SIX2D.MaterialLetra;
            if (Asset2d != null)//Puede ser un texto modelo si reincio la escena i vuelvo a editar;
            {
                // Unsubscribing from the previous asset first stops its events from still
                // refilling this panel after the switch.
                Asset2d.EtiquetasEfectosCambiadas -= Asset2d_EtiquetasEfectosCambiadas;
                Asset2d.ToFormEvent -= Asset2d_ToFormEvent;
            }
            Asset2d = Asset;
            Asset2d.ToFormEvent += Asset2d_ToFormEvent;
            Asset2d.EtiquetasEfectosCambiadas += Asset2d_EtiquetasEfectosCambiadas;




            // The dropdown options must exist before ToForm sets their indices, so loading comes
            // before Show and ToForm.
            CargarBevelTypes();
            CargarFonts(Fonts);
            CargarMateriales(Materiales);

            FontSize.value = Asset.FontSize;
            FaceTexture.Init(SIX2D.BancoFotos.DameIDFoto(Asset2d.Asset2DTextData.MaterialFont._FaceText), Asset2d.gameObject, Asset2d.IDAsset, "FaceText");
            Show();
            ToForm();

        }
        catch (Exception E)
        {

        }
        this.Cancel = false;
    }

    /// <summary>
    /// Called when the asset asks the panel to refresh; it refills the form from that asset.
    /// </summary>
    private void Asset2d_ToFormEvent(Rect2DAsset Rect2DAsset)
    {
        ToForm((Asset2DText)Rect2DAsset);
    }

    /// <summary>
    /// Rebuilds the alignment and style toggles from the asset's current tag list. Cancel is held
    /// so the toggle handlers, which check it, do not apply styles back to the text while the
    /// toggles are set.
    /// </summary>
    private void Asset2d_EtiquetasEfectosCambiadas(EffectsTextPTW NuevasEtiquetas)
    {
        this.Cancel = true;
        //Quito las negritas, cursivas subrayados y alineaciones y recálculo sólo con las etiquetas de la campanya;
        AlingLeft.isOn = false;
        AlingCenter.isOn = false;
        AlingRigth.isOn = false;
        AlingJustify.isOn = false;
        this.Negrita.isOn = false;
        this.Cursiva.isOn = false;
        this.Subrayado.isOn = false;
        List<EffectTextPTW> Etiquetas = NuevasEtiquetas.Etiquetas;
        int cantidad = Etiquetas.Count;

        // Tags are read in order, and none clears an earlier one, so two alignment tags would
        // leave two alignment toggles on.
        for (int i = 0; i < cantidad; i++)
        {
            EffectTextRTF_TypePTW TRTF = Etiquetas[i].TipoRTF;
            switch (TRTF)
            {
                case EffectTextRTF_TypePTW.Align_Text:
                    // Only the first attribute is read, and its value is compared including the
                    // quote characters. For example, the stored value "center" with its quotes
                    // turns on AlingCenter; any other value sets no alignment.
                    string Valor = Etiquetas[i].atributos[0].valor;
                    switch (Valor)
                    {
                        case "\"left\"":
                            AlingLeft.isOn = true;
                            break;
                        case "\"center\"":
                            AlingCenter.isOn = true;
                            break;
                        case "\"rigth\"":
                            AlingRigth.isOn = true;
                            break;
                        case "\"justified\"":
                            AlingJustify.isOn = true;
                            break;
                    }
                    break;
                case EffectTextRTF_TypePTW.Negrita:
                    this.Negrita.isOn = true;
                    break;
                case EffectTextRTF_TypePTW.Cursiva:
                    this.Cursiva.isOn = true;
                    break;
                case EffectTextRTF_TypePTW.Underline:
                    this.Subrayado.isOn = true;
                    break;
                    //Ignoro otras etiquetas
            }
        }

        // Both effect lists are rebuilt from the same tag set, each filtered by its effect kind.
        ScrollViewTextEffectsTipoTypeWritter_Controller.Init(Asset2d, TipoEffectTextPTW.TipoTypeWritter, NuevasEtiquetas);
        ScrollViewTextEffectsTipoBehavior_Controller.Init(Asset2d, TipoEffectTextPTW.TipoBehavior, NuevasEtiquetas);

        UpdateTapar();
        if (AssetCambiado != null) AssetCambiado(Asset2d);
        this.Cancel = false;
    }

    /// <summary>
    /// Mirrors the second outline-width slider into the first. It writes nothing to the asset
    /// itself.
    /// </summary>
    public void Outline_Thickness1_Change()
    {
        Outline_Thickness.value = Outline_Thickness1.value;
    }


    public void ToForm()
    {
        ToForm(Asset2d);
    }

    /// <summary>
    /// The parameter hides the Asset2d field, so the controls are filled from the asset passed in.
    /// UpdateTapar still reads the field for ReadOnly, the linked text and the selection.
    /// </summary>
    public void ToForm(Asset2DText Asset2d)
    {
        this.Cancel = true;

        try
        {
            this.AutoSize.isOn = Asset2d.AutoSize;
            this.FontSize.value = Asset2d.FontSize;
            // Dropdown indices come from DameIndex lookups in the shared font and material lists,
            // which also filled the dropdowns, so index and option match.
            TipoLetra.value = SIX2D.Fonts.DameIndex(Asset2d.Font);
            Material.value = SIX2D.MaterialLetra.DameIndex(Asset2d.Asset2DTextData.MaterialFont);
            FaceTexture.Init(SIX2D.BancoFotos.DameIDFoto(Asset2d.Asset2DTextData.MaterialFont._FaceText), Asset2d.gameObject, Asset2d.IDAsset, "FaceText");
            Face_Speed.Y = Asset2d.Asset2DTextData.MaterialFont._FaceUVSpeedY;
            Face_Speed.X = Asset2d.Asset2DTextData.MaterialFont._FaceUVSpeedX;
            Face_Dilate.value = Asset2d.Asset2DTextData.MaterialFont._FaceDilate;
            FaceColor.Color = Asset2d.Asset2DTextData.MaterialFont._FaceColor;

            OutLine_Softness.value = Asset2d.Asset2DTextData.MaterialFont._OutlineSoftness;
            Outline_Color.Color = Asset2d.Asset2DTextData.MaterialFont._OutlineColor;
            Outline_Texture.Init(SIX2D.BancoFotos.DameIDFoto(Asset2d.Asset2DTextData.MaterialFont._OutlineTex), Asset2d.gameObject, Asset2d.IDAsset, "OutlineTex");
            Outline_Speed.X = Asset2d.Asset2DTextData.MaterialFont._OutlineUVSpeedX;
            Outline_Speed.Y = Asset2d.Asset2DTextData.MaterialFont._OutlineUVSpeedY;
            Outline_Thickness.value = Asset2d.Asset2DTextData.MaterialFont._OutlineWidth;
            // Keeps both outline-width sliders showing the same value.
            Outline_Thickness1.value = Outline_Thickness.value;

            UnderLayEnabled.isOn = Asset2d.Asset2DTextData.MaterialFont.UNDERLAY_ON;
            Underlay_Color.Color = Asset2d.Asset2DTextData.MaterialFont._UnderlayColor;
            Underlay_Offset.X = Asset2d.Asset2DTextData.MaterialFont._UnderlayOffsetX;
            Underlay_Offset.Y = Asset2d.Asset2DTextData.MaterialFont._UnderlayOffsetY;
            Underlay_Dilate.value = Asset2d.Asset2DTextData.MaterialFont._UnderlayDilate;
            Underlay_Softness.value = Asset2d.Asset2DTextData.MaterialFont._UnderlaySoftness;


            Ligthing.isOn = Asset2d.Asset2DTextData.MaterialFont.BEVEL_ON;
            // The shader flag value is used directly as the option index: 0 selects "Outer Bevel"
            // and 1 selects "Inner Bevel", as loaded by CargarBevelTypes.
            BevelType.value = (int)Asset2d.Asset2DTextData.MaterialFont._ShaderFlags;

            BevelAmount.value = Asset2d.Asset2DTextData.MaterialFont._Bevel;
            Bevel_Offset.value = Asset2d.Asset2DTextData.MaterialFont._BevelOffset;
            Bevel_Width.value = Asset2d.Asset2DTextData.MaterialFont._BevelWidth;
            Bevel_Roundness.value = Asset2d.Asset2DTextData.MaterialFont._BevelRoundness;
            Bevel_Clamp.value = Asset2d.Asset2DTextData.MaterialFont._BevelClamp;

            Bevel_LigthAngle.value = Asset2d.Asset2DTextData.MaterialFont._LightAngle;

            Bevel_SpecularColor.Color = Asset2d.Asset2DTextData.MaterialFont._SpecularColor;
            Bevel_SpecularPowe.value = Asset2d.Asset2DTextData.MaterialFont._SpecularPower;

            Bevel_ReflectivityPower.value = Asset2d.Asset2DTextData.MaterialFont._Reflectivity;

            Bevel_DiffuseShadow.value = Asset2d.Asset2DTextData.MaterialFont._Diffuse;
            Bevel_AmbientShadow.value = Asset2d.Asset2DTextData.MaterialFont._Ambient;

            Bevel_BumpTexture.Init(SIX2D.BancoFotos.DameIDFoto(Asset2d.Asset2DTextData.MaterialFont._BumpMap), Asset2d.gameObject, Asset2d.IDAsset, "BumpMap");
            Bevel_Face.value = Asset2d.Asset2DTextData.MaterialFont._BumpFace;
            Bevel_Outline.value = Asset2d.Asset2DTextData.MaterialFont._BumpOutline;

            Bevel_FaceColor.Color = Asset2d.Asset2DTextData.MaterialFont._ReflectFaceColor;
            Bevel_OutlineColor.Color = Asset2d.Asset2DTextData.MaterialFont._ReflectOutlineColor;

            GlowEnabled.isOn = Asset2d.Asset2DTextData.MaterialFont.GLOW_ON;
            Glow_Color.Color = Asset2d.Asset2DTextData.MaterialFont._GlowColor;
            Glow_offset.value = Asset2d.Asset2DTextData.MaterialFont._GlowOffset;
            Glow_Inner.value = Asset2d.Asset2DTextData.MaterialFont._GlowInner;
            Glow_Outer.value = Asset2d.Asset2DTextData.MaterialFont._GlowOuter;
            Glow_Power.value = Asset2d.Asset2DTextData.MaterialFont._GlowPower;

            Spacing_Character.value = Asset2d.Spacing_Character;
            Spacing_Word.value = Asset2d.Spacing_Word;
            Spacing_Line.value = Asset2d.Spacing_Line;
            Spacing_Paragraph.value = Asset2d.Spacing_Paragraph;

            OverFlow_Dropdown.value = OverflowToDropDown(Asset2d.overflowMode);
            // The asset stores a fraction and the slider shows a percentage: 0.25 shows as 25.
            // ToPath multiplies by 0.01 to go back.
            PorcentajeOverFlow.value = Asset2d.PorcentajeOverflow * 100;
            HideOverflowControls.isOn = Asset2d.HideOverflowControls;

            UpdateTapar();

        }
        catch (Exception E)
        {
        }

        this.Cancel = false;
    }

    /// <summary>
    /// Maps an overflow mode to its dropdown index. For the six modes it handles, it is the inverse
    /// of DropdownOverFlow_2_Overflow: Overflow 0, Ellipsis 1, Truncate 2, Page 3, Linked 4,
    /// ScrollRect 5. Masking gives -1, and unknown modes give 0.
    /// </summary>
    private int OverflowToDropDown(TextOverflowModes overflowMode)
    {
        switch (overflowMode)
        {

            case TextOverflowModes.Overflow:

                return 0;

            case TextOverflowModes.Ellipsis:

                return 1;

            case TextOverflowModes.Masking:

                return -1;

            case TextOverflowModes.Truncate:

                return 2;

            case TextOverflowModes.ScrollRect:

                return 5;

            case TextOverflowModes.Page:

                return 3;

            case TextOverflowModes.Linked:

                return 4;

            default:

                return 0;
        }
    }

    /// <summary>
    /// Maps the dropdown index back to a mode. Any index outside 0 to 5 falls back to Overflow.
    /// </summary>
    TextOverflowModes DropdownOverFlow_2_Overflow()
    {
        switch (OverFlow_Dropdown.value)
        {
            case 0:

                return TextOverflowModes.Overflow;

            case 1:

                return TextOverflowModes.Ellipsis;

            case 2:

                return TextOverflowModes.Truncate;

            case 3:

                return TextOverflowModes.Page;

            case 4:

                return TextOverflowModes.Linked;

            case 5:

                return TextOverflowModes.ScrollRect;


            default:

                return TextOverflowModes.Overflow;

        }
    }

    //Paso de los controles a los paths.
    public void ToPath()
    {
        // Does nothing while Cancel is set, so programmatic control changes during loading are not
        // written back.
        if (!Cancel)
        {
            // The undo snapshot is taken before any field changes, so undo restores the values
            // from before this edit.
            SIX2D.Canvas2D.AddUndo(Asset2d);
            //Marco el material cómo dirty para poder salvar
            Asset2d.Asset2DTextData.MaterialDirty = true;

            // Textures, font and material choice are not written here. They change only through
            // their own handlers.
            Asset2d.AutoSize = AutoSize.isOn;
            Asset2d.FontSize = FontSize.value;

            Asset2d.Asset2DTextData.MaterialFont._FaceUVSpeedY = Face_Speed.Y;
            Asset2d.Asset2DTextData.MaterialFont._FaceUVSpeedX = Face_Speed.X;
            Asset2d.Asset2DTextData.MaterialFont._FaceDilate = Face_Dilate.value;
            Asset2d.Asset2DTextData.MaterialFont._FaceColor = FaceColor.Color;

            Asset2d.Asset2DTextData.MaterialFont._OutlineSoftness = OutLine_Softness.value;
            Asset2d.Asset2DTextData.MaterialFont._OutlineColor = Outline_Color.Color;

            Asset2d.Asset2DTextData.MaterialFont._OutlineUVSpeedX = Outline_Speed.X;
            Asset2d.Asset2DTextData.MaterialFont._OutlineUVSpeedY = Outline_Speed.Y;
            Asset2d.Asset2DTextData.MaterialFont._OutlineWidth = Outline_Thickness.value;

            Asset2d.Asset2DTextData.MaterialFont.UNDERLAY_ON = UnderLayEnabled.isOn;
            Asset2d.Asset2DTextData.MaterialFont._UnderlayColor = Underlay_Color.Color;
            Asset2d.Asset2DTextData.MaterialFont._UnderlayOffsetX = Underlay_Offset.X;
            Asset2d.Asset2DTextData.MaterialFont._UnderlayOffsetY = Underlay_Offset.Y;
            Asset2d.Asset2DTextData.MaterialFont._UnderlayDilate = Underlay_Dilate.value;
            Asset2d.Asset2DTextData.MaterialFont._UnderlaySoftness = Underlay_Softness.value;

            Asset2d.Asset2DTextData.MaterialFont.BEVEL_ON = Ligthing.isOn;
            Asset2d.Asset2DTextData.MaterialFont._ShaderFlags = BevelType.value;
            Asset2d.Asset2DTextData.MaterialFont._Bevel = BevelAmount.value;
            Asset2d.Asset2DTextData.MaterialFont._BevelOffset = Bevel_Offset.value;
            Asset2d.Asset2DTextData.MaterialFont._BevelWidth = Bevel_Width.value;
            Asset2d.Asset2DTextData.MaterialFont._BevelRoundness = Bevel_Roundness.value;
            Asset2d.Asset2DTextData.MaterialFont._BevelClamp = Bevel_Clamp.value;
            Asset2d.Asset2DTextData.MaterialFont._LightAngle = Bevel_LigthAngle.value;

            Asset2d.Asset2DTextData.MaterialFont._SpecularColor = Bevel_SpecularColor.Color;
            Asset2d.Asset2DTextData.MaterialFont._SpecularPower = Bevel_SpecularPowe.value;

            Asset2d.Asset2DTextData.MaterialFont._Reflectivity = Bevel_ReflectivityPower.value;

            Asset2d.Asset2DTextData.MaterialFont._Diffuse = Bevel_DiffuseShadow.value;
            Asset2d.Asset2DTextData.MaterialFont._Ambient = Bevel_AmbientShadow.value;

            Asset2d.Asset2DTextData.MaterialFont._BumpFace = Bevel_Face.value;
            Asset2d.Asset2DTextData.MaterialFont._BumpOutline = Bevel_Outline.value;

            Asset2d.Asset2DTextData.MaterialFont._ReflectFaceColor = Bevel_FaceColor.Color;
            Asset2d.Asset2DTextData.MaterialFont._ReflectOutlineColor = Bevel_OutlineColor.Color;

            Asset2d.Asset2DTextData.MaterialFont.GLOW_ON = GlowEnabled.isOn;
            Asset2d.Asset2DTextData.MaterialFont._GlowColor = Glow_Color.Color;
            Asset2d.Asset2DTextData.MaterialFont._GlowOffset = Glow_offset.value;
            Asset2d.Asset2DTextData.MaterialFont._GlowInner = Glow_Inner.value;
            Asset2d.Asset2DTextData.MaterialFont._GlowOuter = Glow_Outer.value;
            Asset2d.Asset2DTextData.MaterialFont._GlowPower = Glow_Power.value;

            Asset2d.Spacing_Character = Spacing_Character.value;
            Asset2d.Spacing_Word = Spacing_Word.value;
            Asset2d.Spacing_Line = Spacing_Line.value;
            Asset2d.Spacing_Paragraph = Spacing_Paragraph.value;

            Asset2d.overflowMode = DropdownOverFlow_2_Overflow();
            Asset2d.PorcentajeOverflow = PorcentajeOverFlow.value * 0.01f;
            Asset2d.HideOverflowControls = HideOverflowControls.isOn;

            // The notification steps run only after all values are assigned, so listeners see a
            // complete state.
            Asset2d.Asset2DTextData.ToControl();
            UpdateTapar();
            if (AssetCambiado != null) AssetCambiado(Asset2d);
            Asset2d.PropiedadCambiadaInt();
        }
    }

    //Tapo los diferentes controles si se han desactivados los diferentes efectos.
    public void UpdateTapar()
    {
        // Each cover panel is shown when its effect is off, which hides that group's controls. For
        // example, when Ligthing is off, TaparTodoBevel is active.
        TaparTodoBevel.SetActive(!Ligthing.isOn);
        TaparTodoGlow.SetActive(!GlowEnabled.isOn);
        TaparTodoUnderlay.SetActive(!UnderLayEnabled.isOn);
        // With AutoSize on, the font-size slider is hidden and the overflow controls are covered,
        // since the size is chosen automatically.
        FontSize.gameObject.SetActive(!AutoSize.isOn);
        TaparOverflow.SetActive(AutoSize.isOn);
        ReadOnlyPanel.SetActive(Asset2d.ReadOnly);
        //Actualizo el texto de la referencia a TextLinked;
        UpdateLinkedText();
        UpdatePorcentajeOverflow();

        // Effects can be added only while some text is selected. A selection length of 0 disables
        // both lists.
        ScrollViewTextEffectsTipoTypeWritter_Controller.CanAddEffect = (Asset2d.Text.SeleccionTextoRaw.length > 0);
        ScrollViewTextEffectsTipoBehavior_Controller.CanAddEffect = (Asset2d.Text.SeleccionTextoRaw.length > 0);

    }

    public void SelectAllText_Click()
    {
        Asset2d.Text.SelectAllText();
    }


    void UpdatePorcentajeOverflow()
    {
        // The percentage panel appears only for Page (index 3) and ScrollRect (index 5).
        if ((OverFlow_Dropdown.value == OverflowToDropDown(TextOverflowModes.Page)) || (OverFlow_Dropdown.value == OverflowToDropDown(TextOverflowModes.ScrollRect)))
        {
            PanelPorcentajeOverFlow.SetActive(true);
        }
        else
        {
            PanelPorcentajeOverFlow.SetActive(false);
        }
    }

    public void UpdateLinkedText()
    {
        // The link button is visible only when the dropdown shows Linked (index 4). Its label is
        // refreshed even while the button is hidden.
        SelectLinked.gameObject.SetActive(OverFlow_Dropdown.value == OverflowToDropDown(TextOverflowModes.Linked));
        // With a link set, the button shows that asset's name in black on white; without one, it
        // shows a prompt in white on red.
        if (Asset2d.LinkedAsset2DText != null)
        {
            SelectLinked.GetComponentInChildren<Text>(true).text = Asset2d.LinkedAsset2DText.Rect2DAssetData.Nombre;
            SelectLinked.GetComponentInChildren<Text>(true).color = Color.black;
            SelectLinked.image.color = Color.white;
        }
        else
        {
            SelectLinked.GetComponentInChildren<Text>(true).text = "Click for select Linked Object";
            SelectLinked.GetComponentInChildren<Text>(true).color = Color.white;
            SelectLinked.image.color = Color.red;
        }
    }

    /// <summary>
    /// This local Cancel hides the property and only carries the Before_SeleccionarCampoLinkado
    /// veto; it does not affect the form's Cancel state.
    /// </summary>
    public void SelectLinked_Click()
    {


        bool Cancel = false;
        if (Before_SeleccionarCampoLinkado != null) Before_SeleccionarCampoLinkado(ref Cancel);
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset2d);
            // Puts the canvas into pick mode and records this panel's gameObject as the one to
            // notify, so the next chosen text reaches SeleccionadoTextoLinkado_MSG.
            Canvas2DController.SeleccionandoTextoLinkado = true;
            Canvas2DController.AvisarAAlSeleccionarTextoLinkado = this.gameObject;
        }
    }

    /// <summary>
    /// Receives the picked object; the explicit cast throws if it is not an Asset2DText.
    /// </summary>
    public void SeleccionadoTextoLinkado_MSG(UnityEngine.Object asset)
    {
        Asset2DText Asset = (Asset2DText)asset;

        // Picking the edited text itself is ignored, so a text is never linked to itself.
        if (Asset != Asset2d)
        {
            Asset2d.LinkedAsset2DText = Asset;
            //Refresco el texto;
            UpdateLinkedText();
            if (After_SeleccionarCampoLinkado != null) After_SeleccionarCampoLinkado(Asset);
            Asset2d.OnMouseDownPTW(null);
            if (AssetCambiado != null) AssetCambiado(Asset2d);
        }
    }

    //Visualizo o oculto los controles de los parámetros.
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hiding the panel also closes the color picker and the rectangle properties. OnDisable
    /// repeats the rectangle part for the case where the object is turned off some other way.
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
        ColorPickerPanel.SetActive(false);
        rect2DPropiedades.Hide();
    }

    private void OnDisable()
    {
        rect2DPropiedades.Hide();
    }


    /// <summary>
    /// Records undo and notifies, then ToPath writes the new AutoSize state and records its own
    /// undo step.
    /// </summary>
    public void AutoSize_Change()
    {
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset2d);
            if (AssetCambiado != null) AssetCambiado(Asset2d);
            ToPath();
        }
    }


    /// <summary>
    /// Each option is named after the material at the same index, so dropdown index i means
    /// Materiales.Items[i]. If reading the list throws, the exception is ignored; if Count throws,
    /// the old options stay.
    /// </summary>
    public void CargarMateriales(MaterialsFont Materiales)
    {
        try
        {
            int cantidad = Materiales.Count;

            Material.ClearOptions();
            List<Dropdown.OptionData> Items = new List<Dropdown.OptionData>();
            for (int i = 0; i < cantidad; i++)
            {
                Dropdown.OptionData data2 = new Dropdown.OptionData(Materiales.Items[i].name);

                Items.Add(data2);

            }
            Material.AddOptions(Items);

        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Always loads the same two options, so bevel index 0 is Outer and 1 is Inner. Exceptions are
    /// ignored.
    /// </summary>
    public void CargarBevelTypes()
    {
        try
        {
            int cantidad = Fonts.Count;

            BevelType.ClearOptions();
            List<Dropdown.OptionData> Items = new List<Dropdown.OptionData>();
            Dropdown.OptionData data2 = new Dropdown.OptionData("Outer Bevel");
            Items.Add(data2);
            data2 = new Dropdown.OptionData("Inner Bevel");
            Items.Add(data2);

            BevelType.AddOptions(Items);

        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// Builds the font dropdown in list order, which Font_Change relies on when it indexes
    /// Fonts.Items by TipoLetra.value.
    /// </summary>
    public void CargarFonts(FontsPTW Fonts)
    {
        try
        {
            int cantidad = Fonts.Count;

            TipoLetra.ClearOptions();
            List<Dropdown.OptionData> Items = new List<Dropdown.OptionData>();
            for (int i = 0; i < cantidad; i++)
            {
                Dropdown.OptionData data2 = new Dropdown.OptionData(Fonts.Items[i].name);

                Items.Add(data2);

            }
            TipoLetra.AddOptions(Items);

        }
        catch (Exception e)
        {

        }
    }

    /// <summary>
    /// There is no Cancel check here. The font is applied directly to the asset, then ToForm
    /// refills every control from the asset under Cancel.
    /// </summary>
    public void Font_Change()
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        Asset2d.AplicarFontPrincipal(Fonts.Items[TipoLetra.value], null);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
        ToForm();

    }   //Font_Change()

    /// <summary>
    /// Overflow and font-size changes go through ToPath, which writes all controls and does nothing
    /// while Cancel is set.
    /// </summary>
    public void Overflow_Change()
    {
        ToPath();
    }   //Overflow_Change()

    /// <summary>
    /// Refills the form from the asset while not loading; the material chosen in the dropdown is
    /// not written to the asset here.
    /// </summary>
    public void Material_Change()
    {
        if (!Cancel)
        {
            ToForm();
        }
    }

    public void FontSize_Change()
    {
        ToPath();

    }   //FontSize_Change()

    /// <summary>
    /// The int comes from the button's event setup and is cast straight to TipoTextAling, so each
    /// button's number must match that enum.
    /// </summary>
    public void Aling_Click(int Tipo)
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        Asset2d.AplicarJustificacion((TipoTextAling)Tipo);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }   //Aling_Click()

    public void ApplyTextEffect_click()
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        // The dropdown index is cast to the enum, so the option order must follow
        // EffectTexteBehaviorTypeMIMENIX.
        Asset2d.AddTextEffect((EffectTexteBehaviorTypePTW)TextEffect_Dropdown.value);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
        ToForm();
    }   //ApplyTextEffect_click()

    /// <summary>
    /// Re-applies the existing effects through the asset, with no undo and no AssetCambiado.
    /// </summary>
    public void UpdateTextEffect_click()
    {
        Asset2d.UpdateTextEffect();
    }   //UpdateTextEffect_click()

    public void ApplyTextEWrtieffect_click()
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        // The dropdown index is cast to EffectTextAppearanceTypeMIMENIX, so the option order must
        // follow that enum.
        Asset2d.AddTextEffect((EffectTextAppearanceTypePTW)TextEWrtieffect_Dropdown.value);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }   //ApplyTextEWrtieffect_click()

    /// <summary>
    /// Records one undo step before the picker opens. The live color changes that follow in
    /// ColorPicker_CambiandoColor add none.
    /// </summary>
    public void SelectColor_Click()
    {
        SIX2D.Canvas2D.AddUndo(Asset2d);
        ColorPickerPanel.SetActive(true);
        if (AssetCambiado != null) AssetCambiado(Asset2d);
    }   //SelectColor_Click()

    /// <summary>
    /// The Cancel check matters because Asset2d_EtiquetasEfectosCambiadas sets this toggle in code.
    /// Without it, reading tags would re-apply bold to the text.
    /// </summary>
    public void Negrita_click()
    {
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset2d);
            Asset2d.AplicarNegrita(Negrita.isOn);
            if (AssetCambiado != null) AssetCambiado(Asset2d);
        }
    }   //Negrita_click()

    /// <summary>
    /// Same guard as Negrita_click, for italics.
    /// </summary>
    public void Cursiva_click()
    {
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset2d);
            Asset2d.AplicarCursiva(Cursiva.isOn);
            if (AssetCambiado != null) AssetCambiado(Asset2d);
        }
    }   //Cursiva_click()

    /// <summary>
    /// Same guard as Negrita_click, for underline.
    /// </summary>
    public void Subrayado_click()
    {
        if (!Cancel)
        {
            SIX2D.Canvas2D.AddUndo(Asset2d);
            Asset2d.AplicarSubrayado(Subrayado.isOn);
            if (AssetCambiado != null) AssetCambiado(Asset2d);
        }
    }   //Subrayado_click()

    /// <summary>
    /// Public flag set in the inspector, true by default.
    /// </summary>
    public bool AplicarSoloFontPrincipal = true;

}   //class;
