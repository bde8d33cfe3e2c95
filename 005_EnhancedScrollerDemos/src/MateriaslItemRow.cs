/*
 * One row of the material grid that the EnhancedScroller recycles. On first use it clones its
 * template cell until it has Cols MaterialItemController cells under the same parent. SetData then
 * hides every cell, fills and shows one per supplied material, and asks the panel to render any
 * missing or stale thumbnail. The panel later calls PonerFoto to deliver a finished thumbnail to
 * whichever cell holds that material.
 */
using System.Collections.Generic;
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class MateriaslItemRow : EnhancedScrollerCellView
{
	public    int Cols = 6;

    public SelectedDelegate selected;

    public MaterialItemController Item;

    private int DataIndex;

	private bool Inicializado;
	public  List<MaterialItemController> MaterialesItemControllers = new List<MaterialItemController>();
	public  List<MaterialItemData> MaterialesData;
      
    /// <summary>
    /// Guarded by Inicializado because SetData also calls it, so the cells are cloned only once.
    /// </summary>
    private void Awake()
	{
			if (!Inicializado)
		{
			Inicializado = true;
			int Colss = Cols - 1;
			MaterialesItemControllers.Add(Item.GetComponentInChildren<MaterialItemController>(true));
			for (int i = 0; i < Colss; i++)
			{
				// Each clone shares the template's parent, so a layout group on that parent places
				// the Cols cells side by side.
				MaterialItemController go = Instantiate(Item, Item.transform.parent);
				MaterialesItemControllers.Add(go.GetComponentInChildren<MaterialItemController>(true));
			}
		}
	}
    private void  SelectedChanged(bool selected)
    {

    }
    public void OnSelected()
    {
        if (selected != null)
        {
            selected(this);
        }
    }

    /// <summary>
    /// datas must not hold more than Cols entries, or the cell lookup below goes out of range; the
    /// panel passes at most 6.
    /// </summary>
    public void SetData(int dataIndex, List<MaterialItemData> datas, PanelMaterialesController Padre)
    {
        Awake();


        DataIndex = dataIndex;
        MaterialesData = datas;
        int count;

        count = Cols;
        // Hiding every cell first clears leftovers when a recycled row receives fewer materials
        // than before.
        for (int i = 0; i < count; i++)
        {
            MaterialesItemControllers[i].Hide();

        }

        count = datas.Count;
        for (int i = 0; i < count; i++)
        {

            // A dirty or missing photo is cleared at once so the cell shows no stale image until
            // the panel's render arrives.
            if (datas[i].DirtyFoto || datas[i].Foto == null)
            {
                datas[i].Foto = null;
                MaterialesItemControllers[i].Foto.texture = null;
                Padre.DameFoto(datas[i], this);
            }
            MaterialesItemControllers[i].Init(datas[i], Padre);
            MaterialesItemControllers[i].Show();

        }
        gameObject.SetActive(true);

    }

    /// <summary>
    /// Matches cells by IDMaterial, clears the dirty flag and shows the new texture on every cell
    /// holding that material.
    /// </summary>
    internal void PonerFoto(MaterialItemData materialData)
    {
        int count = Cols;
        for (int i = 0; i < count; i++)
        {
            if (MaterialesItemControllers[i].MaterialItemData.IDMaterial == materialData.IDMaterial)
            {
                materialData.DirtyFoto = false;
                MaterialesItemControllers[i].Foto.texture = materialData.Foto;
            }

        }
    }
}
