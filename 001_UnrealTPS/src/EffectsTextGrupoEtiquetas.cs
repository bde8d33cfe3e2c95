using System.Collections.Generic;

public class EffectsTextGrupoEtiquetas
{
	public EffectsTextGrupoEtiquetas(EffectTextPTW et)
	{
		this.EtiquetasGrupo.Add(et);
	}

	/// <summary>
	/// Widens the last tag of the group in place to the minimum start and maximum end of all
	/// members and returns it; the other members are discarded.
	/// </summary>
	internal EffectTextPTW EtiquetaConsolidada()
	{
		int count = this.EtiquetasGrupo.Count;
		if (count == 1)
		{
			return this.EtiquetasGrupo[0];
		}
		int num = int.MaxValue;
		int num2 = int.MinValue;
		for (int i = 0; i < count; i++)
		{
			if (num > this.EtiquetasGrupo[i].inicio)
			{
				num = this.EtiquetasGrupo[i].inicio;
			}
			if (num2 < this.EtiquetasGrupo[i].final)
			{
				num2 = this.EtiquetasGrupo[i].final;
			}
		}
		// Mutates a stored tag, so its original range is lost.
		this.EtiquetasGrupo[count - 1].inicio = num;
		this.EtiquetasGrupo[count - 1].final = num2;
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
