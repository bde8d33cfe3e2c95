/*
 * Shows a list of toggles, one for each folder type except type 0, and marks the one that matches
 * the given data's type. When an item reports that it was chosen, the panel raises OK with that
 * type's index. Item rows are cloned from a template only when there are fewer rows than types.
 */
using Michsky.UI.ModernUIPack;
using System;
using System.Collections.Generic;
using TMPro;
using UIWidgets;
using UnityEngine;

public class SeleccionarTipoCarpeta : MonoBehaviour
{
    public TipoCarpetaItem item;    
    public List<TipoCarpetaItem> Tipos = new List<TipoCarpetaItem>();
    
    public delegate void OKColorDelegate(int NuevoIndex);
    public delegate void CancelColorDelegate(int antiguoIndex);
    public event OKColorDelegate OK;
    public event CancelColorDelegate Cancel;

    internal void SeleccionadoItem(TipoCarpetaItem tipoCarpetaItem)
    {
        // The item's Index is the type index, not the row's position in the list.
        OK?.Invoke(tipoCarpetaItem.Index);
    }

    internal void Init(TreeViewAssetMeshDataNew data)
    {
        // Items are created for any types that have no item yet, so Init never indexes past the
        // list.
        if (Tipos.Count < helperPTW.TipoCarpetas.Tipos.Count - 1)
        {
            CrearListadeTipos();
        }
        for (int i = 1,c= helperPTW.TipoCarpetas.Tipos.Count; i < c; i++)
        {
            // Rows are shifted by one: row 0 shows type 1. With 4 types, rows 0 to 2 show types 1
            // to 3.
            Tipos[i-1].init(i,i==data.TipoCarpeta);
        }
        gameObject.SetActive(true);
    }

    private void CrearListadeTipos()
    {
        // The template is switched on so that its clones start active, and it is hidden again
        // afterwards. The loop starts at Tipos.Count + 1, so only the missing rows are created.
        item.gameObject.SetActive(true);
        for (int i = Tipos.Count + 1,c= helperPTW.TipoCarpetas.Tipos.Count; i < c; i++)
        {
            TipoCarpetaItem FXItem = ObjectPTW.Instantiate<GameObject>(item.gameObject, item.gameObject.gameObject.transform.parent).GetComponent<TipoCarpetaItem>();
            Tipos.Add(FXItem);
        }
        item.gameObject.SetActive(false);
    }
    
    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
