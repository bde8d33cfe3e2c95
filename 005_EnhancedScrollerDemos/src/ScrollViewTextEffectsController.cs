/*
 * Lists the tags of one effect type for a text asset. Init stores the asset, the type and the tag
 * collection, then rebuilds at once. ToForm first destroys the existing rows. It then clones the
 * Item template under the same parent for each tag in Etiquetas whose type equals Tipo, and
 * initialises each clone.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollViewTextEffectsController : MonoBehaviour
{
    public List<ItemTextEfectController> Items = new List<ItemTextEfectController>();
    public ItemTextEfectController Item;
    public Asset2DText Asset;
    public GameObject PanelAddEfecto;
    public TipoEffectTextPTW Tipo;
    public EffectsTextPTW EffectsTextPTW;

    /// <summary>
    /// Write-only: toggles the add-effect panel.
    /// </summary>
    public bool CanAddEffect
    {
        set
        {
            PanelAddEfecto.SetActive(value);
        }
    }
    public void Init(Asset2DText Asset, TipoEffectTextPTW Tipo, EffectsTextPTW EffectsTextPTW)
    {
        this.Asset = Asset;
        this.Tipo = Tipo;
        this.EffectsTextPTW = EffectsTextPTW;
        ToForm();
    }


    public void ToForm()
    {
        ClearItems();
        var Count = EffectsTextPTW.Etiquetas.Count;
        for (int i = 0; i < Count; i++)
        {
            var Etiqueta = EffectsTextPTW.Etiquetas[i];
            if (Etiqueta.TipoEffectTextPTW == Tipo)
            {
                // The template itself is never added to Items, so ClearItems leaves it in place.
                var ItemTextEfect = Instantiate(Item, Item.transform.parent);
                Items.Add(ItemTextEfect);
                ItemTextEfect.Init(Asset, Etiqueta);
            }
        }
    }

    public void ClearItems()
    {
        var Count = Items.Count;
        for (int i = 0; i < Count; i++)
        {
            // Rows already destroyed elsewhere, for example by Remove_click, throw on access. The
            // error is ignored, and the list is still cleared.
            try
            {
                DestroyImmediate(Items[i].gameObject);
            }
            catch (Exception)
            {
            }
        }

        Items.Clear();
    }
}
