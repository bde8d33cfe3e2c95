/*
 * Folder tree item whose label shows the folder name followed by its NumHijos(false) count in
 * parentheses, e.g. "Textures(4)". UpdateNombre swallows every exception, so a failure leaves the
 * label as it was.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class TreeView_DirectoriosItem : ItemTreeViewBase
{
    public override void Init(ItemDataTreeviewBase dataItem, GameObject PadreDeshabilitado, List<ItemDataTreeviewBase> ItemsDataRoot, PanelTreeViewBase PanelTreeViewBase)
    {
        base.Init(dataItem, PadreDeshabilitado, ItemsDataRoot, PanelTreeViewBase);
        Nombre.text = new StringBuilder( dataItem.Nombre).Append("(").Append(((CarpetaDescargasItemData)dataItem).NumHijos(false).ToString()).Append(")").ToString();
    }

    public override void UpdateNombre()
    {
        try
        {
            base.UpdateNombre();
			Nombre.text = new StringBuilder( Dataitem.Nombre).Append("(").Append(((CarpetaDescargasItemData)Dataitem).NumHijos(false).ToString()).Append(")").ToString();

        }
        catch (System.Exception)
        {
        }
    }

}
