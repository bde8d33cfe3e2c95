// The author's own code, missing from the tree, written from its callers: the ambient-light colour panel
// of the editor: the ColorRangePicker of the sky's colours by hour, as a panel that is shown and hidden
// (raising HideEvent) and whose hour cursor can be set from outside.
public class PanelColorAmbienteController : ColorRangePicker
{
	public delegate void HideDelegado();
	/// <summary>Al cerrar el panel.</summary>
	public event HideDelegado HideEvent;

	public void Show()
	{
		gameObject.SetActive(true);
	}

	/// <summary>Cierra el panel; HideEvent solo si estaba abierto (PathBarController.Hide lo cierra en cada Escape).</summary>
	public void Hide()
	{
		bool abierto = gameObject.activeSelf;
		gameObject.SetActive(false);
		if (abierto && HideEvent != null) HideEvent();
	}

	/// <summary>Pone el cursor de la hora (0 a 1).</summary>
	public void SetCursorValue(float Valor)
	{
		if (Cursor != null) Cursor.value = Valor;
	}
}
