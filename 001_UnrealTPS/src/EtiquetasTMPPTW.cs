/*
 * Turns effect labels into tagged text in two passes. AddEtiqueta files each label's opening tag
 * under its inicio position and its closing tag under its final position, with one EtiquetaTMPPTW
 * shared per position. TextoConEtiquetasTMP sorts the positions and puts each position's
 * placeholder into the text. AplicarEtiquetasTMP then replaces each placeholder with the tag text
 * gathered for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class EtiquetasTMPPTW
{
	public void AddEtiqueta(EffectTextPTW etiqueta)
	{
		EtiquetaTMPPTW etiquetaTMPPTW = this.etiquetas.Find((EtiquetaTMPPTW e) => e.etiquetapos == etiqueta.inicio);
		if (etiquetaTMPPTW == null)
		{
			etiquetaTMPPTW = new EtiquetaTMPPTW();
			etiquetaTMPPTW.etiquetapos = etiqueta.inicio;
			this.etiquetas.Add(etiquetaTMPPTW);
		}
		etiquetaTMPPTW.AddValor(etiqueta.TagConAtributos, etiqueta, false);
		etiquetaTMPPTW = this.etiquetas.Find((EtiquetaTMPPTW e) => e.etiquetapos == etiqueta.final);
		if (etiquetaTMPPTW == null)
		{
			etiquetaTMPPTW = new EtiquetaTMPPTW();
			etiquetaTMPPTW.etiquetapos = etiqueta.final;
			this.etiquetas.Add(etiquetaTMPPTW);
		}
		etiquetaTMPPTW.AddValor(etiqueta.TagCierre, etiqueta, true);
	}

	internal string TextoConEtiquetasTMP(string textopadre)
	{
		this.etiquetas = (from o in this.etiquetas
		orderby o.etiquetapos
		select o).ToList<EtiquetaTMPPTW>();
		int count = this.etiquetas.Count;
		if (this.etiquetas.Count != 0)
		{
			string text = "";
			int length = textopadre.Length;
			StringBuilder stringBuilder = new StringBuilder("");
			if (this.etiquetas[0].etiquetapos != 0)
			{
				text = textopadre.Substring(0, this.etiquetas[0].etiquetapos);
			}
			stringBuilder.Append(text);
			// Each placeholder is followed by the text up to the next position, or up to the end
			// of the text. Example: positions 2 and 5 in "abcdefg" give "ab", P2, "cde", P5, "fg".
			for (int i = 0; i < count; i++)
			{
				int fin = length;
				if (i + 1 < count)
				{
					fin = this.etiquetas[i + 1].etiquetapos;
				}
				// A position past the end of the text makes Substring throw, and that placeholder
				// and its segment are then left out.
				try
				{
					string value = textopadre.Substring(this.etiquetas[i].etiquetapos, fin - this.etiquetas[i].etiquetapos);
					stringBuilder.Append(this.etiquetas[i].etiqueta).Append(value);
				}
				catch (Exception)
				{
				}
			}
			return stringBuilder.ToString();
		}
		return textopadre;
	}

	internal string AplicarEtiquetasTMP(string textopadre, TMPInputFieldPTW padre)
	{
		string text = this.TextoConEtiquetasTMP(textopadre);
		int count = this.etiquetas.Count;
		for (int i = 0; i < count; i++)
		{
			text = text.Replace(this.etiquetas[i].etiqueta, this.etiquetas[i].valor);
		}
		return text;
	}

	public EtiquetasTMPPTW()
	{
	}

	public List<EtiquetaTMPPTW> etiquetas = new List<EtiquetaTMPPTW>();
}
