// The author's own code, missing from the tree, written from its callers (PanelMorph3d_Controller,
// MorphGroupPTW_View): SubGrupoMorphPTWItem_Controller, the block of one morph group in the morph
// panel: its title, one MorphPTWITEM_Controller row per morph and one block per subgroup (made from
// the two templates the panel passes). Refresh hides the rows of inactive morphs when asked and
// works out the block's height (Alto), which the panel adds up for its content.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubGrupoMorphPTWItem_Controller : MonoBehaviour
{
	public Text Titulo;
	/// <summary>El alto de la cabecera del bloque.</summary>
	public float AltoCabecera = 30f;
	/// <summary>Es un bloque de primer nivel del panel.</summary>
	public bool Root;
	public PanelMorph3d_Controller PanelMorph3d_Controller;
	public MorphGroupPTW MorphGroupPTW;
	public int Nivel;
	/// <summary>El alto del bloque con lo que tiene visible.</summary>
	public float Alto;
	public List<MorphPTWITEM_Controller> Items = new List<MorphPTWITEM_Controller>();
	public List<SubGrupoMorphPTWItem_Controller> SubGrupos = new List<SubGrupoMorphPTWItem_Controller>();

	/// <summary>
	/// Crea las filas de los morphs del grupo (de la plantilla Item) y los bloques de sus subgrupos (de
	/// la plantilla SubGrupo), colgados de este bloque, y registra cada fila en el panel.
	/// </summary>
	public void Init(MorphGroupPTW MorphGroupPTW, MorphPTWITEM_Controller Item, SubGrupoMorphPTWItem_Controller SubGrupo, int Nivel, PanelMorph3d_Controller PanelMorph3d_Controller)
	{
		this.MorphGroupPTW = MorphGroupPTW;
		this.Nivel = Nivel;
		this.PanelMorph3d_Controller = PanelMorph3d_Controller;
		if (Titulo == null)
			Titulo = GetComponentInChildren<Text>(true);
		if (Titulo != null)
			Titulo.text = MorphGroupPTW.Key;
		for (int i = 0; i < MorphGroupPTW.Morphs.Count; i++)
		{
			if (Item == null)
				break;
			MorphPTWITEM_Controller Fila = Object.Instantiate(Item.gameObject, transform).GetComponentInChildren<MorphPTWITEM_Controller>(true);
			Fila.gameObject.SetActive(true);
			Fila.morphPTW = MorphGroupPTW.Morphs[i];
			Fila.Morph3DPTW = PanelMorph3d_Controller != null ? PanelMorph3d_Controller.Morph3DPTW : MorphGroupPTW.Morph3DPTW;
			Items.Add(Fila);
			if (PanelMorph3d_Controller != null)
				PanelMorph3d_Controller.MorphPTWITEM_Controllers_Add(Fila, MorphGroupPTW.Morphs[i]);
		}
		for (int i = 0; i < MorphGroupPTW.SubGroups.Count; i++)
		{
			if (SubGrupo == null)
				break;
			SubGrupoMorphPTWItem_Controller Bloque = Object.Instantiate(SubGrupo.gameObject, transform).GetComponentInChildren<SubGrupoMorphPTWItem_Controller>(true);
			Bloque.gameObject.SetActive(true);
			Bloque.Items.Clear();
			Bloque.SubGrupos.Clear();
			Bloque.Init(MorphGroupPTW.SubGroups[i].MorphGroupPTW, Item, SubGrupo, Nivel + 1, PanelMorph3d_Controller);
			Bloque.Root = false;
			SubGrupos.Add(Bloque);
		}
	}

	/// <summary>
	/// Con SoloActivos solo se ven las filas de morphs activos en el modelo (y los subgrupos que tengan
	/// alguna). Alto queda con la cabecera más lo visible.
	/// </summary>
	public void Refresh(bool SoloActivos)
	{
		float alto = AltoCabecera;
		for (int i = 0; i < Items.Count; i++)
		{
			MorphPTWITEM_Controller Fila = Items[i];
			bool visible = !SoloActivos || Fila.Valor(Fila.Morph3DPTW) > 0f;
			Fila.gameObject.SetActive(visible);
			if (visible)
			{
				RectTransform rt = Fila.GetComponent<RectTransform>();
				alto += rt != null ? rt.rect.height : 0f;
			}
		}
		for (int i = 0; i < SubGrupos.Count; i++)
		{
			SubGrupos[i].Refresh(SoloActivos);
			bool visible = !SoloActivos || SubGrupos[i].Alto > SubGrupos[i].AltoCabecera;
			SubGrupos[i].gameObject.SetActive(visible);
			if (visible)
				alto += SubGrupos[i].Alto;
		}
		Alto = alto;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	/// <summary>Enseña u oculta el bloque, refrescado antes con el filtro de solo activos.</summary>
	public void Show(bool Visible, bool SoloActivos)
	{
		Refresh(SoloActivos);
		gameObject.SetActive(Visible);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
