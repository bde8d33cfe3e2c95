/*
 * Presents one tree-view row. It adds double-click renaming through an input field under Rename,
 * and draws one vertical indent line for each full 20 units of indent. Renames are raised through
 * NombreModificado, which SetTreeView connects to the owning VTreeViewPTWCore. The new name is
 * kept only if the handler leaves Cancel false.
 */
using Battlehub.UIControls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class VirtualizingTreeViewItemPTW : VirtualizingTreeViewItem
{

    public delegate void DelegadoText(string NuevoNombre , DataItemBase Item, ref bool Cancel);
    public event DelegadoText NombreModificado;

    private VirtualizingTreeView TreeView;
    public GameObject Rename;
    private TMP_InputField RenameInput;
    public TextMeshProUGUI Nombre;
    /// <summary>
    /// Set in AwakeOverride. UpdateIndent does nothing until then.
    /// </summary>
    private bool Inicializado = false;

    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);

        // A double click, or any later click in the same series, opens the rename field.
        if (eventData.clickCount >= 2)
        {
            RenameShow();
        }
    }


    public override void AwakeOverride()
    {
        // Set before base.AwakeOverride runs, so an UpdateIndent reached from the base setup is
        // not skipped.
        Inicializado = true;
        base.AwakeOverride();
        RenameInput = Rename.GetComponentInChildren<TMP_InputField>(true);
    }

    //Este método se llama cuando se produce el databinding ya bastaría con modificar este método para hacer que se creen los nuevos divisores y se enlacen donde corresponda
    public override void UpdateIndent()
    {
        try
        {
            if (!Inicializado) return;
            base.UpdateIndent();
            // Desactivar todas las líneas visibles
            int c = IndentsLinesImage.Count;
            // All lines are hidden first, so a reused row bound to a shallower item loses its
            // extra lines.
            for (int i = 0; i < c; i++)
            {
                IndentsLinesImage[i].gameObject.SetActive(false);
            }

            int g = 1;
            // One line per full 20 of indent. For example, Indent 45 runs for i = 45 and 25 and
            // draws lines at x = -20 and -40, while Indent 15 draws none.
            for (int i = TreeViewItemData.Indent; i >= 20; i -= 20)
            {

                if (g - 1 >= IndentsLinesImage.Count)
                {
                    // New lines are clones of the first, under the same parent. With an empty list
                    // the index throws, and the catch below ends the method with no lines shown.
                    RectTransform rectTransform = Instantiate(IndentsLinesImage[0].gameObject, IndentsLinesImage[0].gameObject.transform.parent).GetComponent<RectTransform>();
                    IndentsLinesImage.Add(rectTransform);
                }
                RectTransform rectTransform2 = IndentsLinesImage[g - 1];
                rectTransform2.anchoredPosition = new Vector2((float)(g * -20), 0f);
                // Each line is 2 units wide and 34 high.
                rectTransform2.sizeDelta = new Vector2(2f, (g == 0) ? 0f : 34f);
                rectTransform2.gameObject.SetActive(true);

                g++;
            }
        }
        catch (Exception)
        {
        }
    }

    public List<RectTransform> IndentsLinesImage = new List<RectTransform>();
    public virtual void Init(DataItemBase dataItem, VirtualizingTreeViewItemDataBindingArgs e, GameObject TreeView2D)
    {
    }

    public virtual void Init(DataItemBase dataItem, VirtualizingTreeViewItemDataBindingArgs e)
    {
    }

    public virtual void Reinit()
    {
    }

    public void Rename_EndEdit()
    {
        DataItemBase dataItemBase = (DataItemBase)Item;
        if (dataItemBase != null)
        {
            // Nothing is raised when the text is unchanged or nobody subscribes; the field is
            // still hidden at the end.
            if (dataItemBase.Nombre != RenameInput.text)
            {
                if (NombreModificado != null)
                {
                    bool Cancel = false;
                    NombreModificado(RenameInput.text, dataItemBase, ref Cancel);
                    if (!Cancel)
                    {
                        // Applied only when the handler left Cancel false. The label and the
                        // item's name both take the new text.
                        Nombre.text = RenameInput.text;
                        dataItemBase.Nombre = Nombre.text;
                        Item = dataItemBase;
                    }

                }
            }
        }
        RenameHide();
    }
    public void RenameShow()
    {
        RenameInput.text = Nombre.text;
        Rename.SetActive(true);
        RenameInput.Select();
        // Shifts the field right by the indent beyond 40, never below 0. For example, Indent 60
        // gives 20 and Indent 30 gives 0.
        RenameInput.GetComponentInChildren<RectTransform>().anchoredPosition = new Vector2((TreeViewItemData.Indent > 40 ? TreeViewItemData.Indent - 40 : 0), 0);
    }
    public void RenameHide()
    {
        Rename.SetActive(false);
        // Moves focus back to the row and the tree view. TreeView comes from SetTreeView, so the
        // row must have been bound before this runs.
        m_toggle.Select();
        TreeView.Select();
        TreeView.IsFocused = true;
    }

    /// <summary>
    /// Called on every data binding. The wrapper's handler is added only when no handler is
    /// attached yet, so a reused row does not collect duplicate subscriptions.
    /// </summary>
    internal void SetTreeView(VirtualizingTreeView treeView, VTreeViewPTWCore Padre)
    {
        TreeView = treeView;
        if (NombreModificado == null)
        {
            NombreModificado += Padre.VirtualizingTreeViewItemPTW_NombreModificado;
        }
    }

    public virtual void AddCarpeta_click()
    {

    }


}
