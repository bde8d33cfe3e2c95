// The author's own code, missing from the tree, written from its callers: InputFieldModified, the
// author's InputField for the Lua code editor: the autocompletion (AutoCompletionBehaviour) reads its
// word separators, caret and selection, the word boundaries around the caret, the line of a character
// in the text layout, whether the mouse is over it or was just released, and turns the parameter under
// the caret into a button (TextotoBoton).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldModified : InputField
{
	/// <summary>Los caracteres que separan palabras (para el autocompletado).</summary>
	public static readonly char[] kSeparators = { ' ', '.', ',', '\t', '\r', '\n', '(', ')', '[', ']', '{', '}', '=', '+', '-', '*', '/', '<', '>', '"', '\'', ';', ':', '#', '~', '^', '%', '!', '&', '|' };

	/// <summary>Lo pone el autocompletado mientras Enter es suyo (elegir palabra) y no del campo.</summary>
	public bool AnularEnter;
	/// <summary>Lo pone el autocompletado mientras su lista está abierta.</summary>
	public bool ReleaseFocus;
	/// <summary>A quién avisar (SendMessage "CursorKey" con la tecla) de las flechas arriba y abajo.</summary>
	public GameObject AvisarCursorKeys;
	/// <summary>True después de soltar el ratón sobre el campo; quien lo lee lo vuelve a false.</summary>
	public bool MouseUp;
	/// <summary>True mientras el ratón está encima.</summary>
	public bool isMouseOver;
	/// <summary>La posición del cursor en el frame anterior.</summary>
	public int caretPosition0;
	/// <summary>El primer carácter visible (todo el texto se ve: 0).</summary>
	public int m_DrawStart;
	/// <summary>El texto al empezar la edición.</summary>
	public string m_OriginalText = "";
	/// <summary>Los datos de la sentencia que se escribe en el campo.</summary>
	public SentenciaData SentenciaData;

	private bool EditandoAntes;

	/// <summary>El texto del campo, sin avisos de cambio (el autocompletado lo reescribe directamente).</summary>
	public new string m_Text
	{
		get { return base.m_Text; }
		set { base.m_Text = value; }
	}

	/// <summary>El Text que muestra el campo (el autocompletado mide en él la posición de las palabras).</summary>
	public new Text m_TextComponent
	{
		get { return base.m_TextComponent; }
		set { base.m_TextComponent = value; }
	}

	/// <summary>Vuelve a pintar el texto del campo.</summary>
	public new void UpdateLabel()
	{
		base.UpdateLabel();
	}

	/// <summary>El otro extremo de la selección (el cursor es caretPosition).</summary>
	public int caretSelectPos
	{
		get { return selectionFocusPosition; }
		set { selectionFocusPosition = value; }
	}

	public bool hasSelection
	{
		get { return selectionAnchorPosition != selectionFocusPosition; }
	}

	/// <summary>Pone el foco en el campo con el cursor en esa posición.</summary>
	public void SetFocus(int Posicion)
	{
		ActivateInputField();
		int p = Mathf.Clamp(Posicion, 0, text != null ? text.Length : 0);
		caretPosition = p;
	}

	/// <summary>Un frame, después de los demás: guarda el cursor anterior, el texto al empezar a editar y avisa de las flechas.</summary>
	public void LateUpdatePTW()
	{
		if (isFocused && !EditandoAntes) m_OriginalText = text;
		EditandoAntes = isFocused;
		if (isFocused && AvisarCursorKeys != null)
		{
			if (Input.GetKeyDown(KeyCode.UpArrow)) AvisarCursorKeys.SendMessage("CursorKey", KeyCode.UpArrow, SendMessageOptions.DontRequireReceiver);
			if (Input.GetKeyDown(KeyCode.DownArrow)) AvisarCursorKeys.SendMessage("CursorKey", KeyCode.DownArrow, SendMessageOptions.DontRequireReceiver);
		}
		caretPosition0 = caretPosition;
	}

	#region Palabras
	private static bool EsSeparador(char c)
	{
		return System.Array.IndexOf(kSeparators, c) >= 0;
	}

	/// <summary>Dónde empieza la palabra en la que está el cursor.</summary>
	public int FindtPrevWordBegin()
	{
		string t = text ?? "";
		int p = Mathf.Clamp(caretPosition, 0, t.Length);
		while (p > 0 && !EsSeparador(t[p - 1])) p--;
		return p;
	}

	/// <summary>Dónde acaba la palabra en la que está el cursor (el primer separador después, o el final).</summary>
	public int FindtNextWordBegin()
	{
		string t = text ?? "";
		int p = Mathf.Clamp(caretPosition, 0, t.Length);
		while (p < t.Length && !EsSeparador(t[p])) p++;
		return p;
	}
	#endregion

	#region Lineas
	/// <summary>La línea del texto dibujado en la que cae el carácter.</summary>
	public int DetermineCharacterLine(int CharPos, TextGenerator Generator)
	{
		IList<UILineInfo> lineas = Generator.lines;
		for (int i = 0; i < lineas.Count - 1; i++)
		{
			if (lineas[i + 1].startCharIdx > CharPos) return i;
		}
		return Mathf.Max(0, lineas.Count - 1);
	}

	/// <summary>La altura de las líneas hasta EndLine incluida.</summary>
	public float SumLineHeights(int EndLine, TextGenerator Generator)
	{
		IList<UILineInfo> lineas = Generator.lines;
		float alto = 0f;
		for (int i = 0; i <= EndLine && i < lineas.Count; i++)
		{
			alto += lineas[i].height + lineas[i].leading;
		}
		return alto;
	}
	#endregion

	#region Parametros
	/// <summary>
	/// Busca el parámetro Parametro (0 el primero) de la llamada en la que está el cursor, lo devuelve
	/// con su inicio y fin en el texto (x, y) y enseña el botón para elegir su valor. Seleccionar: deja
	/// el parámetro seleccionado en el campo.
	/// </summary>
	public void TextotoBoton(int Parametro, Button Boton, bool Seleccionar, TipoParametro Tipo, out string TextoSeleccionado, out Vector2 InicioFinal)
	{
		TextoSeleccionado = "";
		InicioFinal = Vector2.zero;
		string t = text ?? "";
		int cursor = Mathf.Clamp(caretPosition, 0, t.Length);

		// El paréntesis que abre la llamada: el primero sin cerrar antes del cursor.
		int abre = -1;
		int nivel = 0;
		for (int i = cursor - 1; i >= 0; i--)
		{
			char c = t[i];
			if (c == ')') nivel++;
			else if (c == '(')
			{
				if (nivel == 0) { abre = i; break; }
				nivel--;
			}
		}
		if (abre < 0 || Parametro < 0)
		{
			if (Boton != null) Boton.gameObject.SetActive(false);
			return;
		}

		int inicio = abre + 1;
		int indice = 0;
		bool comillas = false;
		nivel = 0;
		int fin = t.Length;
		for (int i = abre + 1; i < t.Length; i++)
		{
			char c = t[i];
			if (c == '"') comillas = !comillas;
			if (comillas) continue;
			if (c == '(') nivel++;
			else if (c == ')')
			{
				if (nivel == 0) { fin = i; break; }
				nivel--;
			}
			else if (c == ',' && nivel == 0)
			{
				if (indice == Parametro) { fin = i; break; }
				indice++;
				inicio = i + 1;
			}
		}
		if (indice != Parametro)
		{
			if (Boton != null) Boton.gameObject.SetActive(false);
			return;
		}

		while (inicio < fin && t[inicio] == ' ') inicio++;
		int finSinEspacios = fin;
		while (finSinEspacios > inicio && t[finSinEspacios - 1] == ' ') finSinEspacios--;
		TextoSeleccionado = t.Substring(inicio, finSinEspacios - inicio);
		InicioFinal = new Vector2(inicio, finSinEspacios);
		if (Boton != null) Boton.gameObject.SetActive(true);
		if (Seleccionar)
		{
			caretPosition = inicio;
			caretSelectPos = finSinEspacios;
		}
	}
	#endregion

	#region Raton
	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		isMouseOver = true;
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		isMouseOver = false;
	}

	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		MouseUp = true;
	}
	#endregion
}
