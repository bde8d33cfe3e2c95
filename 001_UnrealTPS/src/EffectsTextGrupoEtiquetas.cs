/*
 * Groups effect labels that collide with one another and merges each group into one label covering
 * all its members. A group starts with one label, and Insertar adds a new label only if it
 * collides with at least one current member. EtiquetaConsolidada widens the last-added member in
 * place and returns it.
 */
using System.Collections.Generic;

public class EffectsTextGrupoEtiquetas
{
	public EffectsTextGrupoEtiquetas(EffectTextPTW et)
	{
		this.EtiquetasGrupo.Add(et);
	}

	internal EffectTextPTW EtiquetaConsolidada()
	{
		int count = this.EtiquetasGrupo.Count;
		if (count == 1)
		{
			return this.EtiquetasGrupo[0];
		}
		int inicioMinimo = int.MaxValue;
		int finalMaximo = int.MinValue;
		for (int i = 0; i < count; i++)
		{
			if (inicioMinimo > this.EtiquetasGrupo[i].inicio)
			{
				inicioMinimo = this.EtiquetasGrupo[i].inicio;
			}
			if (finalMaximo < this.EtiquetasGrupo[i].final)
			{
				finalMaximo = this.EtiquetasGrupo[i].final;
			}
		}
		// Example: members spanning 2–5 and 4–9 leave the last member set to 2–9.
		this.EtiquetasGrupo[count - 1].inicio = inicioMinimo;
		this.EtiquetasGrupo[count - 1].final = finalMaximo;
		return this.EtiquetasGrupo[count - 1];
	}

	internal bool Insertar(EffectTextPTW etiqueta)
	{
		int count = this.EtiquetasGrupo.Count;
		for (int i = 0; i < count; i++)
		{
			if (this.EtiquetasGrupo[i].Colisiona(etiqueta))
			{
				this.EtiquetasGrupo.Add(etiqueta);
				return true;
			}
		}
		return false;
	}

	public List<EffectTextPTW> EtiquetasGrupo = new List<EffectTextPTW>();
}
