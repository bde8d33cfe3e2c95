/*
 * Extends the TextMesh Pro input field so that a separate set of text effects, held by
 * Asset2DTextData, stays aligned with the text as it is edited, and the text is re-rendered with
 * effect and rich-text tags. Key presses are handled in OnUpdateSelected: KeyPressedPTW first
 * reports any range being deleted to the effects, and then the base handles the key. Typed input
 * passes through Append, which shifts the effects before the base inserts the text.
 * UpdateTextEffect builds the tagged strings and feeds them to the TextAnimator and the base text.
 * LateUpdate reports the effects under the caret, and the Cancel_ flags block re-entry.
 */
using System;
using System.Collections.Generic;
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TMPInputFieldPTW : TMP_InputField
{
	/// <summary>
	/// Raises onValueChanged while Cancel_onValueChangedPTW is set, so listeners run but
	/// onValueChangedPTW skips its effect update. TextoCambiado marks the change for the next
	/// RefreshAnimator, and equal text does nothing.
	/// </summary>
	public void SetTextWithoutNotify_onValueChangedPTW(string value)
	{
		this.Cancel_onValueChangedPTW = true;
		if (value != this.m_Text)
		{
			base.SetTextWithoutNotify(value);
			UnityEvent<string> onValueChanged = this.onValueChanged;
			if (onValueChanged != null)
			{
				onValueChanged.Invoke(value);
			}
			this.TextoCambiado = true;
		}
		this.Cancel_onValueChangedPTW = false;
	}

	/// <summary>
	/// Raised with the current text before a deletion, cut, paste or typed insertion changes it.
	/// </summary>
	public event TMPInputFieldPTW.textoinput TextoBeforeChange;

	/// <summary>
	/// Raised from LateUpdate when the effects found at the caret compare unequal to the ones
	/// reported last.
	/// </summary>
	public event TMPInputFieldPTW.EtiquetasEfectosCambiadasDelegado EtiquetasEfectosCambiadas;

	/// <summary>
	/// Rebuilds the paragraph offsets from the raw m_Text, so it must run again after the text
	/// changes.
	/// </summary>
	public void UpdateParrafosInfo()
	{
		this.ParrafosInfo.Init(this.m_Text, this);
	}

	/// <summary>
	/// Both properties read through Asset2DTextData, which must be assigned (see
	/// SetAsset2dTextData) before they are used.
	/// </summary>
	public EffectsTextPTW EffectsTextPTW
	{
		get
		{
			return this.Asset2DTextData.EffectsTextPTW;
		}
	}

	public bool HasTextEffects
	{
		get
		{
			return this.Asset2DTextData.EffectsTextPTW.HasEffects;
		}
	}

	/// <summary>
	/// Hides the base property. Setting a value raises onValueChanged when the value differs or
	/// when an earlier change is still pending in TextoCambiado, which only RefreshAnimator clears.
	/// </summary>
	public new string text
	{
		get
		{
			return this.m_Text;
		}
		set
		{
			if (this.m_Text != value)
			{
				this.TextoCambiado = true;
			}
			if (this.TextoCambiado)
			{
				base.SetTextWithoutNotify(value);
				UnityEvent<string> onValueChanged = this.onValueChanged;
				if (onValueChanged != null)
				{
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	/// <summary>
	/// Selection in raw-text indices. A negative length means none is stored, and KeyPressedPTW
	/// then falls back to RangoSeleccionado.
	/// </summary>
	public RangeInt SeleccionTextoRaw
	{
		get
		{
			return this._SeleccionTextoRaw;
		}
		set
		{
			this._SeleccionTextoRaw = value;
			DebugPTW.Log("SeleccionTextoRaw= " + value.start.ToString() + "," + value.end.ToString());
		}
	}

	/// <summary>
	/// Registers the submit, value-change and selection handlers once at startup.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.onSubmit.AddListener(new UnityAction<string>(this.onSubmitPTW));
		this.onValueChanged.AddListener(new UnityAction<string>(this.onValueChangedPTW));
		this.onTextSelection.AddListener(new UnityAction<string, int, int>(this.onTextSelectionPTW));
		this.onEndTextSelection.AddListener(new UnityAction<string, int, int>(this.onEndTextSelectionPTW));
	}

	protected override bool IsValidChar(char c)
	{
		return base.IsValidChar(c);
	}

	/// <summary>
	/// Replaces the base event loop. Each KeyDown goes first to KeyPressedPTW, so the effects are
	/// adjusted while the old selection is still known, and then to the base KeyPressed, which
	/// edits the text. Of the other events, only the SelectAll command is handled.
	/// </summary>
	public override void OnUpdateSelected(BaseEventData eventData)
	{
		Event @event = new Event();
		if (!base.isFocused)
		{
			return;
		}
		bool eventoConsumido = false;
		while (Event.PopEvent(@event))
		{
			EventType rawType = @event.rawType;
			if (rawType != EventType.KeyDown)
			{
				if (rawType != EventType.KeyUp)
				{
					if (rawType == EventType.ValidateCommand || rawType == EventType.ExecuteCommand)
					{
						string commandName = @event.commandName;
						if (commandName != null && commandName == "SelectAll")
						{
							base.SelectAll();
							eventoConsumido = true;
						}
					}
				}
			}
			else
			{
				eventoConsumido = true;
				bool eliminadoTexto;
				this.KeyPressedPTW(@event, out eliminadoTexto);
				TMP_InputField.EditState editState = base.KeyPressed(@event);
				if (editState == TMP_InputField.EditState.Finish)
				{
					base.SendOnSubmit();
					base.DeactivateInputField(false);
				}
				else if (eliminadoTexto)
				{
					// After a deletion, the caret index is saved and the effects are re-rendered,
					// which can change the tagged string. The string positions are then re-derived
					// from that caret so the cursor stays on the same visible character.
					int caretPosition = base.caretPosition;
					this.UpdateTextEffect();
					base.stringPositionInternal = this.GetStringIndexFromCaretPosition(caretPosition);
					base.stringSelectPositionInternal = this.GetStringIndexFromCaretPosition(caretPosition);
				}
			}
		}
		// Rebuilds the text mesh and label once after any consumed event, not once per event.
		if (eventoConsumido)
		{
			this.m_TextComponent.SetAllDirty();
			base.UpdateLabel();
		}
		eventData.Use();
	}

	/// <summary>
	/// This method and UpdateTextoComponent, UpdateMe and UpdateCarret each pin a RectTransform to
	/// zero anchored position and size delta. Each writes only when a value is nonzero.
	/// </summary>
	public void UpdateTextArea()
	{
		if (base.textViewport.anchoredPosition.x != 0f || base.textViewport.anchoredPosition.y != 0f)
		{
			base.textViewport.anchoredPosition = Vector2.zero;
		}
		if (base.textViewport.sizeDelta.x != 0f || base.textViewport.sizeDelta.y != 0f)
		{
			base.textViewport.sizeDelta = Vector2.zero;
		}
	}

	public void UpdateTextoComponent()
	{
		if (this.m_TextComponentRectTransform == null)
		{
			this.m_TextComponentRectTransform = base.textComponent.GetComponent<RectTransform>();
		}
		if (this.m_TextComponentRectTransform.anchoredPosition.x != 0f || this.m_TextComponentRectTransform.anchoredPosition.y != 0f)
		{
			this.m_TextComponentRectTransform.anchoredPosition = Vector2.zero;
		}
		if (this.m_TextComponentRectTransform.sizeDelta.x != 0f || this.m_TextComponentRectTransform.sizeDelta.y != 0f)
		{
			this.m_TextComponentRectTransform.sizeDelta = Vector2.zero;
		}
	}

	public void UpdateMe()
	{
		if (this.m_RectTransform == null)
		{
			this.m_RectTransform = base.GetComponent<RectTransform>();
		}
		if (this.m_RectTransform.anchoredPosition.x != 0f || this.m_RectTransform.anchoredPosition.y != 0f)
		{
			this.m_RectTransform.anchoredPosition = Vector2.zero;
		}
		if (this.m_RectTransform.sizeDelta.x != 0f || this.m_RectTransform.sizeDelta.y != 0f)
		{
			this.m_RectTransform.sizeDelta = Vector2.zero;
		}
	}

	/// <summary>
	/// The caret object is looked up the first time it is needed. If there is none, the resulting
	/// exception is caught and nothing happens.
	/// </summary>
	public void UpdateCarret()
	{
		try
		{
			if (this.Carret == null)
			{
				this.Carret = base.GetComponentInChildren<TMP_SelectionCaret>();
				this.CarretRect = this.Carret.rectTransform;
			}
			if (this.CarretRect.anchoredPosition.x != 0f || this.CarretRect.anchoredPosition.y != 0f)
			{
				this.CarretRect.anchoredPosition = Vector2.zero;
			}
			if (this.CarretRect.sizeDelta.x != 0f || this.CarretRect.sizeDelta.y != 0f)
			{
				this.CarretRect.sizeDelta = Vector2.zero;
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// The layout pinning and the effect lookup run only in a frame where the caret or the raw
	/// selection changed since the last run. Example: a caret moving from 3 to 4 queries the
	/// effects at 4, and the event fires only if the result compares unequal to the previous one.
	/// </summary>
	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (this.caretPosition0 != base.caretPosition || this._SeleccionTextoRaw.start != this._SeleccionTextoRaw0.start || this._SeleccionTextoRaw.end != this._SeleccionTextoRaw0.end)
		{
			this.UpdateCarret();
			this.UpdateTextArea();
			this.UpdateTextoComponent();
			this.UpdateMe();
			this._SeleccionTextoRaw0 = this._SeleccionTextoRaw;
			this.caretPosition0 = base.caretPosition;
			this.EtiquetasCarretPosition = this.EffectsTextPTW.DameEtiquetasEnCarretPosition(base.caretPosition, this._SeleccionTextoRaw);
			if (this.EtiquetasCarretPosition != this.EtiquetasCarretPosition0)
			{
				TMPInputFieldPTW.EtiquetasEfectosCambiadasDelegado etiquetasEfectosCambiadas = this.EtiquetasEfectosCambiadas;
				if (etiquetasEfectosCambiadas != null)
				{
					etiquetasEfectosCambiadas(this.EtiquetasCarretPosition);
				}
				this.EtiquetasCarretPosition0 = this.EtiquetasCarretPosition;
			}
		}
	}

	/// <summary>
	/// Runs before the base edits the text. For keys that remove text, it works out the raw range
	/// and calls DeleteTextAt so the effects shift, and it sets EliminadoTexto. OnUpdateSelected
	/// ignores its return value.
	/// </summary>
	protected TMP_InputField.EditState KeyPressedPTW(Event evt, out bool EliminadoTexto)
	{
		EventModifiers modifiers = evt.modifiers;
		// The shortcut key is Command on macOS and Control elsewhere; soloControl means that key alone,
		// without Shift or Alt.
		bool teclaControl = SystemInfo.operatingSystemFamily == OperatingSystemFamily.MacOSX ? ((modifiers & EventModifiers.Command) > EventModifiers.None) : ((modifiers & EventModifiers.Control) > EventModifiers.None);
		bool teclaShift = (modifiers & EventModifiers.Shift) > EventModifiers.None;
		bool teclaAlt = (modifiers & EventModifiers.Alt) > EventModifiers.None;
		bool soloControl = teclaControl && !teclaAlt && !teclaShift;
		EliminadoTexto = false;
		switch (evt.keyCode)
		{
		// A KeyDown with no key code carries a typed character, so a non-empty selection it
		// replaces is removed from the effects first.
		case KeyCode.None:
			if (evt.type == EventType.KeyDown)
			{
				RangeInt seleccionTextoRaw = this.SeleccionTextoRaw;
				// A negative length means no stored selection, so the range is taken from the
				// field's current selection.
				if (seleccionTextoRaw.length < 0)
				{
					seleccionTextoRaw = this.RangoSeleccionado(false);
				}
				if (seleccionTextoRaw.length != 0)
				{
					this.EffectsTextPTW.DeleteTextAt(seleccionTextoRaw.start, seleccionTextoRaw.length);
					EliminadoTexto = true;
				}
			}
			return TMP_InputField.EditState.Continue;
		case KeyCode.Backspace:
			if (this.caretPositionInternal >= 0)
			{
				TMPInputFieldPTW.textoinput textoBeforeChange = this.TextoBeforeChange;
				if (textoBeforeChange != null)
				{
					textoBeforeChange(this.m_Text);
				}
				RangeInt seleccionTextoRaw = this.SeleccionTextoRaw;
				if (seleccionTextoRaw.length < 0)
				{
					seleccionTextoRaw = this.RangoSeleccionado(false);
				}
				// An empty range with the caret past 0 is treated as deleting the character
				// before the caret.
				if (seleccionTextoRaw.length == 0 && this.caretPositionInternal != 0)
				{
					// Example: caret 5 gives start 4 and length 1. At caret 0 with nothing
					// selected, the length stays 0.
					seleccionTextoRaw.start = this.caretPositionInternal - 1;
					seleccionTextoRaw.length = 1;
				}
				this.EffectsTextPTW.DeleteTextAt(seleccionTextoRaw.start, seleccionTextoRaw.length);
				EliminadoTexto = true;
			}
			return TMP_InputField.EditState.Continue;
		case KeyCode.Delete:
			// Acts only while the caret is before the last character counted by the text
			// component.
			if (this.caretPositionInternal < this.m_TextComponent.textInfo.characterCount - 1)
			{
				TMPInputFieldPTW.textoinput textoBeforeChange3 = this.TextoBeforeChange;
				if (textoBeforeChange3 != null)
				{
					textoBeforeChange3(this.m_Text);
				}
				RangeInt seleccionTextoRaw = this.SeleccionTextoRaw;
				if (seleccionTextoRaw.length < 0)
				{
					seleccionTextoRaw = this.RangoSeleccionado(false);
				}
				// Only an empty range at start 0, with the caret not at 0, becomes the character
				// at the caret. Example: caret 3 gives start 3 and length 1.
				if (seleccionTextoRaw.start == 0 && seleccionTextoRaw.length == 0 && this.caretPositionInternal != 0)
				{
					seleccionTextoRaw.start = this.caretPositionInternal;
					seleccionTextoRaw.length = 1;
				}
				this.EffectsTextPTW.DeleteTextAt(seleccionTextoRaw.start, seleccionTextoRaw.length);
				EliminadoTexto = true;
			}
			return TMP_InputField.EditState.Continue;
		// Ctrl or Command plus V alone. EliminadoTexto is set even with nothing selected, so the
		// effects are re-rendered after the paste, and a non-empty selection is removed from them
		// first.
		case KeyCode.V:
			if (!soloControl)
			{
				return TMP_InputField.EditState.Continue;
			}
			EliminadoTexto = true;
			if (this.caretPositionInternal >= 0)
			{
				TMPInputFieldPTW.textoinput textoBeforeChange2 = this.TextoBeforeChange;
				if (textoBeforeChange2 != null)
				{
					textoBeforeChange2(this.m_Text);
				}
				RangeInt seleccionTextoRaw = this.SeleccionTextoRaw;
				if (seleccionTextoRaw.length < 0)
				{
					seleccionTextoRaw = this.RangoSeleccionado(false);
				}
				if (seleccionTextoRaw.start == 0 && seleccionTextoRaw.length == 0 && this.caretPositionInternal != 0)
				{
					seleccionTextoRaw.start = this.caretPositionInternal;
					seleccionTextoRaw.length = 0;
				}
				if (seleccionTextoRaw.length != 0)
				{
					this.EffectsTextPTW.DeleteTextAt(seleccionTextoRaw.start, seleccionTextoRaw.length);
					EliminadoTexto = true;
				}
			}
			return TMP_InputField.EditState.Continue;
		case KeyCode.X:
			if (!soloControl)
			{
				return TMP_InputField.EditState.Continue;
			}
			if (this.caretPositionInternal >= 0)
			{
				TMPInputFieldPTW.textoinput textoBeforeChange4 = this.TextoBeforeChange;
				if (textoBeforeChange4 != null)
				{
					textoBeforeChange4(this.m_Text);
				}
				RangeInt seleccionTextoRaw = this.SeleccionTextoRaw;
				if (seleccionTextoRaw.length < 0)
				{
					seleccionTextoRaw = this.RangoSeleccionado(false);
				}
				// Cut removes the selected range from the effects whatever its length, and then
				// clears the stored selection.
				this.EffectsTextPTW.DeleteTextAt(seleccionTextoRaw.start, seleccionTextoRaw.length);
				this.ResetSeleccionTexto();
				EliminadoTexto = true;
			}
			return TMP_InputField.EditState.Continue;
		// Return finishes editing unless the field is multi-line with newlines, and Escape always
		// finishes. Finish makes OnUpdateSelected submit and deactivate the field.
		case KeyCode.Return:
		case KeyCode.KeypadEnter:
			if (this.lineType == TMP_InputField.LineType.MultiLineNewline)
			{
				return TMP_InputField.EditState.Continue;
			}
			return TMP_InputField.EditState.Finish;
		case KeyCode.Escape:
			return TMP_InputField.EditState.Finish;
		default:
			return TMP_InputField.EditState.Continue;
		}
	}

	/// <summary>
	/// Orders the ends so that inicio ≤ fin, keeps the selected substring of the text and stores
	/// the raw range. Example: a drag from 7 back to 3 stores 3–7 and four characters.
	/// </summary>
	private void onTextSelectionPTW(string arg0, int inicio, int fin)
	{
		if (fin < inicio)
		{
			int inicioAnterior = inicio;
			inicio = fin;
			fin = inicioAnterior;
		}
		this.inicio = inicio;
		this.fin = fin;
		this.TextoSeleccionado = this.text.Substring(inicio, fin - inicio);
		this.SeleccionTextoRaw = this.RangoSeleccionado(false);
	}

	/// <summary>
	/// Clears the stored raw range, so later key presses recompute it.
	/// </summary>
	private void onEndTextSelectionPTW(string arg0, int inicio, int fin)
	{
		DebugPTW.Log("onEndTextSelectionPTW:");
		this.ResetSeleccionTexto();
	}

	public void ResetSeleccionTexto()
	{
		this.SeleccionTextoRaw = new RangeInt(-1, -1);
	}

	protected override void Append(string input)
	{
		if (!this.insertandoCadena)
		{
			this.ResetSeleccionTexto();
			TMPInputFieldPTW.textoinput textoBeforeChange = this.TextoBeforeChange;
			if (textoBeforeChange != null)
			{
				textoBeforeChange(this.m_Text);
			}
			this.TextoCambiado = true;
			this.EffectsTextPTW.InsertTextAt(base.caretPosition, input.Length);
		}
		// The flag stays set while the base runs, so any Append(char) calls the base makes skip
		// the effect shift, because the whole length was already inserted at the caret.
		this.insertandoCadena = true;
		base.Append(input);
		this.insertandoCadena = false;
	}

	/// <summary>
	/// For one typed character, shifts the effects by one at the caret and lets the base insert. It
	/// then places the caret one past its old position and re-derives the string indices.
	/// escribiendo makes the onValueChangedPTW that follows re-render the effects.
	/// </summary>
	protected override void Append(char input)
	{
		// The start of the string selection, where the character goes if the base leaves the text
		// unchanged.
		int posicionInsercion = Math.Min(this.stringPositionInternal, this.stringSelectPositionInternal);
		int caretPosition = base.caretPosition;
		if (!this.insertandoCadena)
		{
			this.ResetSeleccionTexto();
			TMPInputFieldPTW.textoinput textoBeforeChange = this.TextoBeforeChange;
			if (textoBeforeChange != null)
			{
				textoBeforeChange(this.m_Text);
			}
			this.TextoCambiado = true;
			this.escribiendo = true;
			this.EffectsTextPTW.InsertTextAt(base.caretPosition, 1);
		}
		string text = this.m_Text;
		base.Append(input);
		if (!this.insertandoCadena)
		{
			base.caretPosition = caretPosition + 1;
			if (text == this.m_Text)
			{
				// When the base rejected the character, it is inserted directly at posicionInsercion.
				this.m_Text = this.m_Text.Insert(posicionInsercion, input.ToString());
				DebugPTW.logError("texto no cambiado");
				return;
			}
			base.stringPositionInternal = this.GetStringIndexFromCaretPosition(base.caretPosition);
			base.stringSelectPositionInternal = this.GetStringIndexFromCaretPosition(base.caretPosition);
		}
	}

	/// <summary>
	/// Maps a caret index, counted in visible characters, to an index in the string, which can
	/// differ when the text holds tags. Clamping keeps the lookup inside characterInfo.
	/// </summary>
	private int GetStringIndexFromCaretPosition(int caretPosition)
	{
		base.ClampCaretPos(ref caretPosition);
		return this.m_TextComponent.textInfo.characterInfo[caretPosition].index;
	}

	/// <summary>
	/// Re-renders the effects only for changes caused by typing (escribiendo). Changes raised while
	/// Cancel_onValueChangedPTW is set are skipped, which also keeps the update from re-entering.
	/// escribiendo is cleared on every call.
	/// </summary>
	public void onValueChangedPTW(string texto)
	{
		if (!this.Cancel_onValueChangedPTW)
		{
			this.Cancel_onValueChangedPTW = true;
			this.TextoCambiado = true;
			if (this.escribiendo)
			{
				this.UpdateTextEffect();
			}
			this.Cancel_onValueChangedPTW = false;
		}
		this.escribiendo = false;
	}

	/// <summary>
	/// Feeds the TextAnimator, with TextoCambiado or obligar telling UpdatePTW whether the text
	/// changed. In RTF mode, the first call after UpdateTextEffect skips the update, unless the
	/// text has no effect tags, in which case it forces one. A pending selection is then reapplied.
	/// </summary>
	public void RefreshAnimator(bool obligar = false, string texto = null)
	{
		if (this.TextAnimator != null)
		{
			this.TextoCambiado |= obligar;
			if (this.EtiquetasRTFPTW)
			{
				if (!this.AplicandoTextEffectEnFotogramaAnterior)
				{
					this.TextAnimator.UpdatePTW(this.TextoCambiado, texto);
				}
				else
				{
					if (!this.TieneEtiquetasdeEfectos)
					{
						this.TextAnimator.UpdatePTW(true, texto);
					}
					this.AplicandoTextEffectEnFotogramaAnterior = false;
				}
			}
			else
			{
				this.TextAnimator.UpdatePTW(this.TextoCambiado, texto);
			}
			this.TextoCambiado = false;
		}
		// SelectTextoNextFrame is set by UpdateTextEffect when the tagged text changed, so the
		// selection is restored after the re-render.
		if (this.SelectTextoNextFrame && this.SeleccionTextoRaw.start != -1)
		{
			this.SelectTexto(this.SeleccionTextoRaw);
			this.Rebuild(CanvasUpdate.LatePreRender);
			this.SelectTextoNextFrame = false;
		}
	}

	/// <summary>
	/// Clears only the plain-selection fields and leaves SeleccionTextoRaw unchanged.
	/// </summary>
	public void DesseleccionarTexto()
	{
		this.TextoSeleccionado = "";
		this.inicio = -1;
		this.fin = -1;
	}

	public void onSubmitPTW(string texto)
	{
		Debug.Log("");
	}

	/// <summary>
	/// Uses the base setter rather than the hiding text property of this class.
	/// </summary>
	internal void SetTextFromTextAnimator(string text)
	{
		base.text = text;
	}

	/// <summary>
	/// Resetting caretPosition0 makes the next LateUpdate query the effects at the caret again, and
	/// the re-render is forced.
	/// </summary>
	internal void AddTextEffect(EffectTexteBehaviorTypePTW value)
	{
		this.EffectsTextPTW.AddTextEffect(value, this);
		this.caretPosition0 = -1;
		this.UpdateTextEffect(true);
	}

	internal void AddTextEffect(EffectTextAppearanceTypePTW value)
	{
		this.EffectsTextPTW.AddTextEffect(value, this);
		this.UpdateTextEffect(true);
	}

	/// <summary>
	/// The RTF overloads wrap one attribute in a list, or pass null for none, and re-render only if
	/// the tagged text changed.
	/// </summary>
	internal void AddTextEffect(EffectTextRTF_TypePTW value, AttibutosEfectosText Atributo)
	{
		List<AttibutosEfectosText> list = new List<AttibutosEfectosText>();
		list.Add(Atributo);
		this.EffectsTextPTW.AddTextEffect(value, this, list);
		this.UpdateTextEffect();
	}

	internal void AddTextEffect(EffectTextRTF_TypePTW value, List<AttibutosEfectosText> Atributos)
	{
		this.EffectsTextPTW.AddTextEffect(value, this, Atributos);
		this.UpdateTextEffect();
	}

	internal void AddTextEffect(EffectTextRTF_TypePTW value)
	{
		List<AttibutosEfectosText> attibutosEfectos = null;
		this.AddTextEffect(value, attibutosEfectos);
	}

	/// <summary>
	/// Removes the effect at the caret and re-renders. It then restores the earlier caret and
	/// collapses the raw selection to an empty range at that caret.
	/// </summary>
	internal void DelTextEffect(EffectTextRTF_TypePTW value)
	{
		int caretPosition = base.caretPosition;
		this.EffectsTextPTW.DelTextEffect(value, base.caretPosition);
		this.UpdateTextEffect();
		base.caretPosition = caretPosition;
		this._SeleccionTextoRaw.start = caretPosition;
		this._SeleccionTextoRaw.length = 0;
	}

	/// <summary>
	/// Coroutine that runs UpdateTextEffect at the end of the current frame.
	/// </summary>
	public System.Collections.IEnumerator UpdateTextEffectAfter()
	{
		yield return new WaitForEndOfFrame();
		this.UpdateTextEffect();
		yield break;
	}

	public void UpdateTextEffect()
	{
		this.UpdateTextEffect(false);
	}

	/// <summary>
	/// Builds two tagged versions of the text and acts only if obligar is set or either version
	/// differs from the last one applied. In RTF mode, the effect version goes to the animator and
	/// the RTF version becomes the base text. The text object is then hidden for one frame.
	/// Cancel_UpdateTextEffect blocks re-entry and is reset even when an exception is caught.
	/// </summary>
	public void UpdateTextEffect(bool obligar)
	{
		try
		{
			if (!this.Cancel_UpdateTextEffect)
			{
				this.Cancel_UpdateTextEffect = true;
				string text;
				if (this.EtiquetasRTFPTW)
				{
					text = this.text.TextRaw();
				}
				else
				{
					text = this.text;
				}
				string textoEfectos = this.EffectsTextPTW.TextoconEtiquetasdeEffectos(text, this, false, false);
				// True when the effects added tags. RefreshAnimator uses this to decide whether to
				// force an update.
				this.TieneEtiquetasdeEfectos = (textoEfectos != text);
				string textoRTF = this.EffectsTextPTW.TextoconEtiquetasdeEffectos(text, this, false, true);
				if (obligar || textoEfectos != this.TextoconEtiquetasdeEffectos0 || this.TextoconEtiquetasdeRTF0 != textoRTF)
				{
					if (this.EtiquetasRTFPTW)
					{
						if (obligar || textoEfectos != this.TextoconEtiquetasdeEffectos0)
						{
							this.RefreshAnimator(true, textoEfectos);
						}
						this.AplicandoTextEffectEnFotogramaAnterior = true;
						if (obligar || this.TextoconEtiquetasdeRTF0 != textoRTF)
						{
							base.text = textoRTF;
							this.TextoconEtiquetasdeRTF0 = textoRTF;
						}
						if (base.gameObject.activeInHierarchy)
						{
							base.StartCoroutine(this.DesactivarActivar());
						}
					}
					this.TextoconEtiquetasdeEffectos0 = textoEfectos;
					this.SelectTextoNextFrame = true;
				}
				this.Cancel_UpdateTextEffect = false;
			}
		}
		catch (Exception)
		{
			this.Cancel_UpdateTextEffect = false;
		}
	}

	/// <summary>
	/// Hides the text object and shows it again at the end of the frame.
	/// </summary>
	private System.Collections.IEnumerator DesactivarActivar()
	{
		this.textComponent.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		this.textComponent.gameObject.SetActive(true);
		yield break;
	}

	public string QuitarEtiquetasIncompletas()
	{
		return this.m_Text.QuitarEtiquetasIncompletas(this);
	}

	/// <summary>
	/// Replaces the source of the effects and re-renders unless ActualizarTextEffect is false.
	/// </summary>
	internal void SetAsset2dTextData(Asset2DTextData asset2DTextData, bool ActualizarTextEffect = true)
	{
		this.Asset2DTextData = asset2DTextData;
		if (ActualizarTextEffect)
		{
			this.UpdateTextEffect();
		}
	}

	public TMPInputFieldPTW()
	{
	}

	public string TextoSeleccionado;

	/// <summary>
	/// When true, effect tags go to the animator and RTF tags are written into the field's text.
	/// When false, the text is used as it is and the base text is not replaced.
	/// </summary>
	public bool EtiquetasRTFPTW = true;

	private bool insertandoCadena;

	private string textoAnterior;

	private int inicio = -1;

	private int fin = -1;

	private bool escribiendo;

	public TextAnimator TextAnimator;

	public ParrafosInfo ParrafosInfo = new ParrafosInfo();

	/// <summary>
	/// A change still to be passed to the animator. Edits set it, and only RefreshAnimator clears
	/// it.
	/// </summary>
	private bool TextoCambiado;

	public EffectsTextPTW EtiquetasCarretPosition;

	/// <summary>
	/// The caret position that LateUpdate last handled. Setting it to -1 forces LateUpdate to run
	/// its update again.
	/// </summary>
	public int caretPosition0 = -1;

	public EffectsTextPTW EtiquetasCarretPosition0;

	public TMP_SelectionCaret Carret;

	public RectTransform CarretRect;

	/// <summary>
	/// Starts with no selection: start -1 and a negative length.
	/// </summary>
	private RangeInt _SeleccionTextoRaw = new RangeInt(-1, -2);

	public Asset2DTextData Asset2DTextData;

	public bool Cancel_UpdateTextEffect;

	public bool Cancel_onValueChangedPTW;

	/// <summary>
	/// Set after UpdateTextEffect has fed the animator, so the next RefreshAnimator does not feed
	/// it again.
	/// </summary>
	private bool AplicandoTextEffectEnFotogramaAnterior;

	/// <summary>
	/// The raw selection that LateUpdate last handled.
	/// </summary>
	private RangeInt _SeleccionTextoRaw0;

	/// <summary>
	/// The last effect-tagged string applied, which UpdateTextEffect compares against to skip
	/// unchanged work.
	/// </summary>
	private string TextoconEtiquetasdeEffectos0;

	/// <summary>
	/// The last RTF-tagged string written to the base text.
	/// </summary>
	private string TextoconEtiquetasdeRTF0;

	private bool TieneEtiquetasdeEfectos;

	private bool SelectTextoNextFrame;

	private string TextoconEtiquetasdeEffectos1;

	public delegate void EtiquetasEfectosCambiadasDelegado(EffectsTextPTW NuevasEtiquetas);

	public delegate void textoinput(string textoAnterior);
}
