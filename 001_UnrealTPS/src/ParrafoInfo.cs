/*
 * Describes one line of an input field's text by its start and end offsets. Tag removal and
 * addition are forwarded to the owning field for the range starting at inicio with length final −
 * inicio, and the field's text is returned afterwards.
 */
using UnityEngine;

public class ParrafoInfo
{
	public ParrafoInfo(string texto, int inicio, int final, TMPInputFieldPTW Padre)
	{
		this.texto = texto;
		this.inicio = inicio;
		this.final = final;
		this.longitud = final - inicio;
		this.Padre = Padre;
	}

	public string QuitarEtiqueta(string etiqueta)
	{
		this.Padre.QuitarEtiqueta(etiqueta, new RangeInt(this.inicio, this.final - this.inicio));
		return this.Padre.text;
	}

	public string AddEtiqueta(string apertura, string cierre)
	{
		this.Padre.AddEtiqueta(apertura, cierre, new RangeInt(this.inicio, this.final - this.inicio));
		return this.Padre.text;
	}

	public string texto = "";

	public int inicio;

	public int final;

	public int longitud;

	public TMPInputFieldPTW Padre;
}
