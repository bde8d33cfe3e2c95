/*
 * Collects all tag text that falls at one character position of the text, together with a
 * placeholder string for that position and an ordering by position.
 */
using System;

public class EtiquetaTMPPTW : IComparable<EtiquetaTMPPTW>
{
	public string etiqueta
	{
		get
		{
			return "</" + this.etiquetapos.ToString() + "/>";
		}
	}

	public void AddValor(string valor, EffectTextPTW etiqueta, bool EsCierre)
	{
		// Opening tags are appended and closing tags are prepended, so closing tags at one
		// position come out in reverse order of their addition.
		if (!EsCierre)
		{
			this.valor += valor;
		}
		else
		{
			this.valor = valor + this.valor;
		}
		if (etiqueta.TipoEffectTextPTW == TipoEffectTextPTW.TipoRTF)
		{
			this.longitudEtiquetasRTF += valor.Length;
		}
	}

	public int CompareTo(EtiquetaTMPPTW other)
	{
		if (other.etiquetapos < this.etiquetapos)
		{
			return 1;
		}
		if (other.etiquetapos > this.etiquetapos)
		{
			return -1;
		}
		return 0;
	}

	public EtiquetaTMPPTW()
	{
	}

	public int etiquetapos = -1;

	public string valor = "";

	public int longitudEtiquetasRTF;
}
