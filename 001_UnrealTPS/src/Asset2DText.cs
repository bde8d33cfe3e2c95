/*
 * Drives a text asset on the 2D canvas. It wraps a TMP input field and mirrors each style change
 * into an Asset2DTextData so the data stays ready to save. Overflow is handled in one of three
 * ways: a scroll view, a page panel, or linking to another Asset2DText that receives the text that
 * does not fit. A link is two-way state: setting LinkedAsset2DText on the source sets
 * PadreLinkedAsset2DText on the target, and that marks the target Linkado (not interactive,
 * emptied, grey panel shown). Work that depends on layout (scroll content size, page buttons,
 * component refresh) is put off to the end of a frame with coroutines. Awake creates the data
 * object and font, Init sets defaults, and PostCarga restores a saved link by its stored id.
 * TMP_TextExtensions adds a height sum over lines and a hit test on characters.
 */
using MovementEffects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Febucci.UI;
using TMPro;
using System.Linq;

public class Asset2DText : Rect2DAsset
{


 	public TextAnimator TextAnimator = null;
	public TMPInputFieldPTW Text;
	public Asset2dTextScroll Asset2dTextScroll=null;
	public Transform TextArea;	
	public TMP_SelectionCaret CarretComponent=null;	
	public RectTransform PlaceHolder;
	public RectTransform TextText;
	public Image PanelLinkado;
	public Text LabelLinkado;
	public GameObject LabelLinkadoPanel;	
	public PanelPaginasController PanelPaginas;
	public ScrollViewAssetTextController Scrollview;


	//Variables
	//Edicion
	bool _EditandoTexto = false;
	public bool EditandoTexto { get { return _EditandoTexto; } set { _EditandoTexto = value; } }


	//LINKADO
	public Asset2DText _LinkedAsset2DText = null;
	/// <summary>
	/// Linking with A→B and then A→C first clears B's parent, which makes B editable again, and
	/// then marks C as linked, which empties C. Unlinking detaches the TMP link, greys out the old
	/// target's panel, clears its parent and stores LA_ID -1. Both paths copy LA_ID into
	/// LinkedAsset2DTextIDAsset at the end.
	/// </summary>
	public Asset2DText LinkedAsset2DText
	{
		get { return _LinkedAsset2DText; }
		set
		{
			if (value != null) //si linkamos
			{
				if (LinkedAsset2DText != null) LinkedAsset2DText.PadreLinkedAsset2DText = null;
				Text.textComponent.linkedTextComponent = value.Text.textComponent;				
				value.PadreLinkedAsset2DText= this;
				Asset2DTextData.LA_ID = value.Rect2DAssetData.IDAsset;
			}
			else //si unlinkamos
			{
				Text.textComponent.linkedTextComponent = null;
				int cont = 0;
				if (_LinkedAsset2DText)
				{
					// cont starts at 0 and is incremented inside, so the old target's label reads
					// "Linked 1".
					if (_LinkedAsset2DText.BoundingBox) _LinkedAsset2DText.PanelLinkadoSeleccionadoPadre(false, ref cont);
					_LinkedAsset2DText.PadreLinkedAsset2DText = null;
				}
				            
                Asset2DTextData.LA_ID = -1;
            }
			_LinkedAsset2DText = value;			
			Asset2DTextData.LinkedAsset2DTextIDAsset = Asset2DTextData.LA_ID;
		}
	}

	Asset2DText _PadreLinkedAsset2DText = null;
	public Asset2DText PadreLinkedAsset2DText
	{
		get { return _PadreLinkedAsset2DText; }
		// Linkado is derived from whether any source points at this asset, so it is never set
		// apart from the parent link.
		set {_PadreLinkedAsset2DText = value; Linkado = value != null; }
	}



	bool _Linkado = false;
	public bool Linkado
	{
		get { return _Linkado; }
		set
		{
			_Linkado = value;
			// A linked target takes its content from the source's overflow, so typing is blocked
			// and its own text is cleared.
			Text.interactable = !_Linkado;
			UpdatePanelLinkado(value);
			if (value)
			{
				Text.text = "";
			}
		}
	}




	RectTransform Carret = null;






	//FONT

	FontPTW _Font = null;


	public Asset2DTextData Asset2DTextData;

	/// <summary>
	/// Guard that lets only one RefreshTextComponent_Async run at a time.
	/// </summary>
	bool RefrescandoTextComponent = false;



	//SETTERS

	public float Spacing_Character
	{
		get { return Text.textComponent.characterSpacing; }
		// Each spacing and size setter writes both to the TMP component and to the data object, so
		// the saved data follows every edit.
		set { Text.textComponent.characterSpacing = value; Asset2DTextData.Spacing_Character = value; }
	}

	public float Spacing_Word
	{
		get { return Text.textComponent.wordSpacing; }
		set { Text.textComponent.wordSpacing = value; Asset2DTextData.Spacing_Word = value; }
	}

	public float Spacing_Line
	{
		get { return Text.textComponent.lineSpacing; }
		set { Text.textComponent.lineSpacing = value; Asset2DTextData.Spacing_Line = value; }
	}

	public float Spacing_Paragraph
	{
		get { return Text.textComponent.paragraphSpacing; }
		set { Text.textComponent.paragraphSpacing = value; Asset2DTextData.Spacing_Paragraph = value; }
	}

	public float FontSize
	{
		get { return Text.textComponent.fontSize; }
		set { Text.textComponent.fontSize = value; Asset2DTextData.FontSize = value; }
	}

	public bool AutoSize
	{
		get { return Text.textComponent.enableAutoSizing; }
		// fontSizeMax is raised to 1000 whichever value AutoSize is given.
		set { Text.textComponent.enableAutoSizing = value; Text.textComponent.fontSizeMax = 1000; Asset2DTextData.AutoSize = value; }
	}




	public FontPTW Font
	{
		get { return _Font; }
		set
		{
			// The inequality check ends the recursion: AplicarFontPrincipal sets Font again with
			// the same value, which then does nothing.
			if (_Font != value)
			{
				_Font = value;
				AplicarFontPrincipal(value, null);
				// A null font is saved as FontID 0.
				Asset2DTextData.FontID = _Font !=null ? _Font.ID : 0;
				
			}
		}
	}


	public TextOverflowModes overflowMode
	{
		get { return Text.textComponent.overflowMode; }
		set
		{
			// Before switching, the old mode's helper is removed: the link is dropped, the page
			// panel destroyed or the scroll view disposed. Setting the same mode skips all of
			// this, but read-only is still recomputed.
			if (Text.textComponent.overflowMode != value)
			{
				if (Text.textComponent.overflowMode == TextOverflowModes.Linked) LinkedAsset2DText = null;
				if (Text.textComponent.overflowMode == TextOverflowModes.Page && PanelPaginas)
				{
					DestroyImmediate(PanelPaginas.gameObject);
					PanelPaginas = null;
				}

				if (Text.textComponent.overflowMode == TextOverflowModes.ScrollRect && Scrollview)
				{
					Scrollview.Dispose();
					Scrollview = null;
				}


				Text.textComponent.overflowMode = value; Asset2DTextData.overflowMode = value;

				switch (value)
				{
						
					case TextOverflowModes.ScrollRect:
						Scrollview = SIX2D.Canvas2D.DameScrollViewAsset(this);
						Scrollview.Init(Text, this);
                        Asset2dTextScroll.Init(Scrollview.ScrollView);
						// StartCoroutine needs an active object, and layout is only final at the
						// end of the frame, so the refresh is deferred and only runs when active.
						if (gameObject.activeInHierarchy)
							StartCoroutine(UpdateScrollViewAsync()); //forzamos que en el proximo encuadre se refresque el manager de scroll
						break;

					case TextOverflowModes.Page:
						PanelPaginas = SIX2D.Canvas2D.DamePanelPaginas(this);
						PanelPaginas.Init(Text.textComponent);
						// Paging always restarts at page 1 when the mode is entered.
						Text.textComponent.pageToDisplay = 1;
						if (gameObject.activeInHierarchy)
							StartCoroutine(UpdateBotonesPanelpaginasAsync()); //forzamos que en el proximo encuadre se refresque el manager de botones de y escala del panel de paginas
						break;
				}
			}
			UpdateReadOnly();
		}
	}

	public bool ReadOnly
	{
		get { return Text.readOnly; }
		set { Text.readOnly = value; }
	}






	public float PorcentajeOverflow
	{
		get { return Asset2DTextData.PorcentajeOverFlow; }
		set
		{
			Asset2DTextData.PorcentajeOverFlow = value;
			UpdatePorcentajeOverFlow();
		}
	}

	public bool HideOverflowControls
	{
		get { return Asset2DTextData.HideOverflowControls; }
		set
		{
			Asset2DTextData.HideOverflowControls = value;
			UpdateHideOverflowControls();
		}
	}

	
	private void UpdateHideOverflowControls()
	{
		// Pushes the saved flag onto whichever overflow helper currently exists. Missing helpers
		// are skipped.
		if (PanelPaginas) PanelPaginas.HideOverflowControls = Asset2DTextData.HideOverflowControls;
		if (Scrollview) Scrollview.HideOverflowControls = Asset2DTextData.HideOverflowControls;
	}

	private void UpdatePorcentajeOverFlow()
	{
		// Only the helper for the current mode gets the percentage. Other modes ignore it.
		switch (overflowMode)
		{
			case TextOverflowModes.ScrollRect: if (Scrollview) Scrollview.Porcentaje = PorcentajeOverflow; break;
			case TextOverflowModes.Page: if (PanelPaginas) PanelPaginas.Porcentaje = PorcentajeOverflow; break;
		}
	}

	/// <summary>
	/// index is incremented before it is shown, so a caller passing 0 gets "Linked 1".
	/// Half-transparent green marks selected and grey marks unselected.
	/// </summary>
	public void PanelLinkadoSeleccionadoPadre(bool value, ref int index)
	{
		index = index + 1;
		if (value) PanelLinkado.GetComponentInChildren<Image>().color = new Color(0, 1, 0, 0.5f);
		else PanelLinkado.GetComponentInChildren<Image>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		LabelLinkado.text = "Linked " + index.ToString();
	}



	public void  AplicarJustificacion(TipoTextAling tipo)
	{
     // Undo is recorded before the alignment changes, so the undo step holds the old alignment.
     if (Cancel) return;
	 SIX2D.Canvas2D.AddUndo(this);

     Text.AplicarAling(tipo);
	}


	/// <summary>
	/// Leaving edit mode makes the text read-only and removes raycasts from the panel, text and
	/// caret. Entering edit mode takes read-only from the overflow mode and restores the panel. The
	/// caret is never a raycast target in either branch.
	/// </summary>
	public override void SetEdit2D(bool valor)
	{
		base.SetEdit2D(valor);
		 Text.interactable = valor && !Linkado;
        if(CarretComponent==null) CarretComponent = GetComponentInChildren<TMP_SelectionCaret>(true);

        if (valor==false)
		{
			//ocultamos
				PanelLinkado.gameObject.SetActive(false);
				Text.interactable = false;
				PanelLinkado.gameObject.SetActive(true);
				Text.readOnly = true;
				PanelLinkado.raycastTarget = false;
				Text.textComponent.raycastTarget = false;
				CarretComponent.raycastTarget = false;
		}
		else
		{
			//visible
			
                Text.interactable = true;
            
			
			UpdateReadOnly();
			UpdatePanelLinkado(Linkado);			
			PanelLinkado.gameObject.SetActive(true);
			PanelLinkado.raycastTarget = true;
			Text.textComponent.raycastTarget = true;
			CarretComponent.raycastTarget = false;
			//final Visible
		}
	}



	private void OnRectTransformDimensionsChange()
	{
	   // Page buttons update at once. The scroll view waits two frame ends and only runs while
	   // active.
	   UpdateBotonesPanelpaginas();
		if (isActiveAndEnabled) StartCoroutine(UpdateScrollViewAsync());
	}

	public IEnumerator UpdateBotonesPanelpaginasAsync()
	{
	    yield return new WaitForEndOfFrame();
		UpdateBotonesPanelpaginas();
	}


	public void UpdateBotonesPanelpaginas()
	{
		// PanelPaginas is created when the mode switches to Page, so this branch relies on that
		// having happened.
		if (Text.textComponent.overflowMode == TextOverflowModes.Page)
			{
			PanelPaginas.UpdateBotones();			
			}
	}

	
	private void UpdateReadOnly()
	{
		// Page and Linked modes are read-only. The five modes listed after them are editable. Any
		// other mode leaves readOnly as it was.
		switch (Text.textComponent.overflowMode)
		{
			case  TextOverflowModes.Page:
			case  TextOverflowModes.Linked:
				Text.readOnly=true;
				return;			
		}

		switch (Text.textComponent.overflowMode)
		{
			case TextOverflowModes.Overflow:
			case TextOverflowModes.Ellipsis:			
			case TextOverflowModes.Truncate:				
			case TextOverflowModes.Masking:
			case TextOverflowModes.ScrollRect:
				Text.readOnly = false;
				return;

		}
	}


	public void UpdatePanelLinkado(bool valor)
	{
		if (valor)
		{
			// Only the alpha changes (0.5 to show, 0 to hide), and the panel's RGB is kept.
			PanelLinkado.color = new Color(PanelLinkado.color.r, PanelLinkado.color.g, PanelLinkado.color.b, 0.5f);
			LabelLinkadoPanel.SetActive(true);
		}
		else
		{
			PanelLinkado.color = new Color(PanelLinkado.color.r, PanelLinkado.color.g, PanelLinkado.color.b, 0f);
			LabelLinkadoPanel.SetActive(false);
		}
	}


	public override void Init( TipoRect2DAsset Tipo , string Nombre, Canvas2DController Canvas2D)
	{
		base.Init(Tipo, Nombre, Canvas2D);
        // Typing is allowed only in edit mode and when not linked. The data is then captured from
        // the control after the defaults are set and handed to the input field.
        Text.interactable = Canvas2DController.EditMode && !Linkado;
        AutoSize = true;
        Text.text = "NewText";
       
		Asset2DTextData.FromControl(this);
		Text.SetAsset2dTextData(Asset2DTextData);		
	}

	public event EtiquetasEfectosCambiadasDelegado EtiquetasEfectosCambiadas;
	public delegate void EtiquetasEfectosCambiadasDelegado(EffectsTextPTW NuevasEtiquetas);
	/// <summary>
	/// The data object is created here, before any setter writes to Asset2DTextData. The font comes
	/// from DameCloneFontPTW for the component's current font, and its material goes into both
	/// material slots. Text edits then feed undo, and effect-tag changes are re-raised.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		Rect2DAssetData = new Asset2DTextData(this);
		Asset2DTextData = (Asset2DTextData)Rect2DAssetData;
		Rect2DAssetData.TipoRect2DAsset = TipoRect2DAsset.Text;
		_Font = SIX2D.Fonts.DameCloneFontPTW(Text.textComponent.font);
		Text.textComponent.font = _Font.Font;
		Text.textComponent.material = _Font.Font.material;
		Text.textComponent.fontSharedMaterial = _Font.Font.material;
		Text.TextoBeforeChange +=Text_TextoBeforeChange;
		Text.EtiquetasEfectosCambiadas+=Text_EtiquetasEfectosCambiadas;
		Text.TextAnimator = TextAnimator;
		Asset2DTextData.MaterialFont = new MaterialFont(_Font.Font.material);

	}

	private void Text_EtiquetasEfectosCambiadas(EffectsTextPTW NuevasEtiquetas)
	{
		// Copying the delegate to a local means an unsubscribe between the null check and the call
		// cannot cause a null call.
		var tmp = EtiquetasEfectosCambiadas;
		if (tmp != null) tmp(NuevasEtiquetas);
	}

	void Text_TextoBeforeChange(string textoAnterior)
	{
		SIX2D.Canvas2D.AddUndo(this);
	}

	public void Text_Change()
	{
		Asset2DTextData.Text = Text.text;
	}


	public override bool OnMouseDownPTW(PointerEventData eventData)
	{
		// While editing text, every press is treated as handled.
		if (EditandoTexto) return true;
		//comprobamos en un click simple si estamos tocando alguna letra
		if (eventData != null && eventData.clickCount == 1 && Text.textComponent.PuntoEnCharacter(eventData.pointerPressRaycast.worldPosition) == -1)
		{
			// A single click that hits no character returns false before base handling runs.
			// Double clicks and null event data skip this hit test.
			return false;
		}
		base.OnMouseDownPTW(eventData);
        SIX2D.Canvas2D.GraphicsRayCaster2DController.ResetPTW();

        // A linked target shows its panel instead of selecting the input field, since it cannot be
        // typed into.
        if (Linkado) UpdatePanelLinkado(true);
        else
        {

            UpdatePanelLinkado(false);
            Text.Select();
        }
        return true;
	}


	public void EditarTexto_Click()
	{
		EditandoTexto = true;
	}


	public override void Dispose()
	{
		base.Dispose();
		// The font held in _Font is disposed together with the asset.
		_Font.Dispose();
	}

	public override void Seleccionado()
	{
		// Selection turns the caret on and lets the text receive raycasts. Deselection below
		// reverses this, and text raycasts then follow edit mode.
		base.Seleccionado();
		this.PanelLinkado.gameObject.SetActive(false);
        if (this.CarretComponent == null) this.CarretComponent = this.GetComponentInChildren<TMP_SelectionCaret>(true);
		this.CarretComponent.enabled = true;
		this.CarretComponent.raycastTarget = false;
		Text.textComponent.raycastTarget = true;
		Text.Select();
	}

	internal override void Desseleccionado()
	{
		base.Desseleccionado();
		PanelLinkado.gameObject.SetActive(true);
		if (CarretComponent == null) CarretComponent = GetComponentInChildren<TMP_SelectionCaret>(true);
		CarretComponent.enabled = false;
		Text.textComponent.raycastTarget = Canvas2DController.EditMode;
	}



	public void UpdateLinkedComponent()
	{
		if (LinkedAsset2DText != null)
		{
			// The full source text is copied to the target only while this text is truncated.
			if (Text.textComponent.isTextTruncated)
			{
				LinkedAsset2DText.Text.text = Text.text;
			}
		}
	}


	public void UpdateRectDentroMarco()
	{
		try
		{
			// ScrollRect mode is skipped. In other modes the caret's y, the text rect and the
			// placeholder are reset to zero. Any exception is swallowed so the update call never
			// throws.
			if (Text.textComponent.overflowMode !=TextOverflowModes.ScrollRect)
			{
				if (Carret == null) Carret = GetComponentInChildren<TMP_SelectionCaret>().rectTransform;
				Carret.anchoredPosition = new Vector2(Carret.anchoredPosition.x, 0);
				TextText.anchoredPosition = new Vector2(0,0);
				TextText.sizeDelta = new Vector2(0,0);
				PlaceHolder.anchoredPosition = new Vector2(0, 0);			
			}
		}
		catch (Exception)
		{
		}
	}


	public void AplicarColor(Color color)
	{	
		// Fully transparent black means no color and sends an empty string. For example, opaque
		// red becomes a hex string from ToHexColor.
		if (color != new Color(0, 0, 0, 0))
		{
			string tmp = color.ToHexColor();
			Text.AplicarColor(tmp);
			return;
		}
		Text.AplicarColor("");
	}

	public void AplicarFont(string NombreFuente)
	{
		AplicarFont(NombreFuente, "");
	}

	public void AplicarFont(string NombreFuente, string Material)
	{
		Text.AplicarFont(NombreFuente, Material);
	}
	

	public void AplicarFontPrincipal(FontPTW Font, MaterialFont Material)
	{
		Text.AplicarFontPrincipal(this , Font, Material);
		// When called from the Font setter this assignment is a no-op. When called directly with a
		// new font, the setter runs once and applies the font a second time with a null material.
		this.Font = Font;
		RefreshTextComponent();

	}


	public void AplicarSubrayado(bool isOn)
	{
		Text.AplicarSubrayado(isOn);
	}

	public void AplicarCursiva(bool isOn)
	{
		Text.AplicarCursiva(isOn);
	}

	public void AplicarNegrita(bool isOn)
	{
		Text.AplicarNegrita(isOn);
	}


	internal override void PostCarga()
	{
		base.PostCarga();
		// The target is looked up by its saved LA_ID after loading, because it must exist before
		// it can be linked. Clearing UpdateScrollViewOnce forces the next LateUpdatePTW to size
		// the scroll content.
		if (overflowMode == TextOverflowModes.Linked)
		{
			LinkedAsset2DText = (Asset2DText)SIX2D.Canvas2D.DameAsset(Asset2DTextData.LA_ID);
			UpdatePTW();
			UpdateScrollViewOnce = false;
		}
	}

	internal void RefreshTextComponent()
	{
		if (!RefrescandoTextComponent && overflowMode == TextOverflowModes.ScrollRect)
		{
			StartCoroutine(RefreshTextComponent_Async());
		}
	}

	/// <summary>
	/// Switching the text object off and then on across two frame ends forces the component to
	/// rebuild. The flag blocks overlapping runs.
	/// </summary>
	public IEnumerator RefreshTextComponent_Async()
	{
		RefrescandoTextComponent = true;
		yield return new WaitForEndOfFrame();
		Text.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		Text.gameObject.SetActive(true);
		RefrescandoTextComponent = false;
	}

	/// <summary>
	/// False forces one scroll update outside edit mode. It is reset to true once that update has
	/// run with a scroll view present.
	/// </summary>
	bool UpdateScrollViewOnce = true;
    public override void UpdatePTW()
	{
		base.UpdatePTW();
		UpdateRectDentroMarco();
		UpdateLinkedComponent();
		Text.RefreshAnimator();				
		// The update travels down the link chain, so A→B→C updates all three.
		if (LinkedAsset2DText != null) LinkedAsset2DText.UpdatePTW();
	}

	public override void LateUpdatePTW()
	{
		base.LateUpdatePTW();
		UpdateScrollView(!UpdateScrollViewOnce);

    }

	private void UpdateScrollView(bool obligar)
	{
		// In edit mode with ScrollRect, the content size is updated every late update. In play it
		// is updated only when forced.
		if (obligar || (Canvas2DController.EditMode && overflowMode == TextOverflowModes.ScrollRect)) //solo en edicion no en play
		{
			if (Scrollview)
			{
				UpdateScrollViewOnce = true;
				Scrollview.UpdateContentSize();
			}						
		}
	}

	private IEnumerator UpdateScrollViewAsync()
	{		
		// Waits two frame ends so layout has settled before the content size is measured.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (Scrollview) Scrollview.UpdateContentSize();
	}


	public void AddTextEffect(EffectTexteBehaviorTypePTW value)
	{
		Text.AddTextEffect(value);
	}

	public void AddTextEffect(EffectTextAppearanceTypePTW value)
	{
		Text.AddTextEffect(value);
	}

	public void UpdateTextEffect()
	{
		Text.UpdateTextEffect(true);
	}
}


public static class TMP_TextExtensions
{
	public static float preferredHeightPTW(this TMP_Text text)
	{
		float height = 0f;
		TMP_LineInfo[] lines = text.textInfo.lineInfo;
		TMP_CharacterInfo[] charInfo = text.textInfo.characterInfo;
		float spacing = text.lineSpacing;
		int lineCt = lines.Length;
		int lastFirstCharIndex = -1;
		List<int> ignored = new List<int>();
		for (int i = 0; i < lineCt; i++)
		{
			int firstCharIndex = lines[i].firstCharacterIndex;
			// The loop runs over the whole lineInfo array, so these checks skip entries with no
			// characters, whose first index does not move forward, whose first character is 0, or
			// that were already counted.
			if (lines[i].characterCount == 0 || lastFirstCharIndex >= firstCharIndex || charInfo[firstCharIndex].character == 0 || ignored.Contains(firstCharIndex))
			{
				continue;
			}
			lastFirstCharIndex= firstCharIndex;
			ignored.Add(firstCharIndex);
			height += lines[i].lineHeight + lines[i].lineHeight*0.01f + spacing;
		}
		return height;
	}
	//metodo que retorna si se ha pulsado sobre un character TMP_Text
	public static int PuntoEnCharacter(this TMP_Text text, Vector3 RaycasttWordlPosition)
	{
		//convertimos el campo  RaycasttWordlPosition en espacio local
		Vector3 p = text.transform.worldToLocalMatrix.MultiplyPoint3x4(RaycasttWordlPosition);
		// Converts the world hit point into the text's local space and returns the first character
		// whose box strictly contains it, or -1. The loop covers the full characterInfo array, but
		// an entry with all corners at 0 can never match, because p.x > 0 and p.x < 0 cannot both
		// hold.
		int                        Count = text.textInfo.characterInfo.Length;
		for (int i = 0; i < Count; i++)
		{
			TMP_CharacterInfo Individualchar = text.textInfo.characterInfo[i];
			Vector3                   A = Individualchar.bottomLeft;
			bool                      A1 = p.x > A.x && p.y > A.y;
			Vector3 B = Individualchar.bottomRight;
			bool    B1 = p.x < B.x && p.y > B.y;
			Vector3 C = Individualchar.topLeft;
			bool    C1 = p.x > C.x && p.y < C.y;
			Vector3 D = Individualchar.topRight;
			bool    D1 = p.x < D.x && p.y < D.y;
			// With bottomLeft (0,0) and topRight (10,12), the point (5,6) matches and returns i.
			// The point (10,6) lies on the edge and fails p.x < 10.
			if (A1 && B1 && C1 && D1) return i;
		}            
		return -1;
	}
}
