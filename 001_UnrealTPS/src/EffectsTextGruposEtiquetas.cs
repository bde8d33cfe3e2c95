/*
 * Sorts labels into collision groups and then returns one merged label per group. Call
 * ProcesarEtiqueta for every label before calling EtiquetasConsolidadas.
 */
using System.Collections.Generic;

public class EffectsTextGruposEtiquetas
{
	public void ProcesarEtiqueta(EffectTextPTW etiqueta)
	{
		int count = this.Grupos.Count;
		bool insertada = false;
		if (count > 0)
		{
			for (int i = 0; i < count; i++)
			{
				// Groups are tried in creation order. A label that collides with several groups
				// joins only the first one, and groups are never merged with each other.
				insertada = this.Grupos[i].Insertar(etiqueta);
				if (insertada)
				{
					break;
				}
			}
		}
		if (!insertada)
		{
			EffectsTextGrupoEtiquetas item = new EffectsTextGrupoEtiquetas(etiqueta);
			this.Grupos.Add(item);
		}
	}

	internal void Dispose()
	{
		this.Grupos.Clear();
	}

	internal List<EffectTextPTW> EtiquetasConsolidadas()
	{
		List<EffectTextPTW> list = new List<EffectTextPTW>();
		int count = this.Grupos.Count;
		for (int i = 0; i < count; i++)
		{
			list.Add(this.Grupos[i].EtiquetaConsolidada());
		}
		return list;
	}

	public EffectsTextGruposEtiquetas()
	{
	}

	public List<EffectsTextGrupoEtiquetas> Grupos = new List<EffectsTextGrupoEtiquetas>();
}
