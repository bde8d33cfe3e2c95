/*
 * Wraps a TMP dropdown whose options are the DropDownDataPTW entries in Items, and lets the user
 * rename, add, delete and select them. Rename and delete first raise an event with a ref Cancel
 * flag, and any handler can set it to veto the change. Add only raises AddElemento, so the handler
 * must supply the new item. The Cargando flag marks changes made by code, so that Value_Changed
 * stays silent during Init and Select. Items and DropDown.options are kept in the same order, so a
 * dropdown index also indexes Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Dropdown = UnityEngine.UI.Dropdown;
using static TMPro.TMP_Dropdown;
public class DropDownEditablePTW: MonoBehaviour
{
    public  List<DropDownDataPTW> Items = new List<DropDownDataPTW>();
    public TMP_InputField EditarNombre;
    public TMP_Dropdown DropDown;

    private bool Cargando = false;
    private bool AñadiendoElemento = false;

    public delegate void ElementoSeleccionadoDelegado(DropDownDataPTW Item);
    public delegate void ElementoDelegado();
    public delegate void RenameElementoDelegado(string NombreAntiguo, string NombreNuevo,ref bool Cancel);
    public delegate void DelElementoDelegado(DropDownDataPTW Item,ref bool Cancel);
 
    public event RenameElementoDelegado Renombrado;
    public event ElementoSeleccionadoDelegado ElementoSeleccionado;
    public event DelElementoDelegado DelElemento;
    public event ElementoDelegado AddElemento;

    /// <summary>
    /// Stores the caller's list reference rather than a copy, then rebuilds the options. The first
    /// entry is selected without raising ElementoSeleccionado.
    /// </summary>
    public void Init(List<DropDownDataPTW> Items)
    {
        Cargando = true;
        EditarNombre.gameObject.SetActive(false);
        this.Items = Items;
        DropDown.ClearOptions();
        DropDown.AddOptions(Items.OfType<OptionData>().ToList());
        DropDown.value = 0;
        Cargando = false;
    }
    public void EditName_Click()
    {
        EditarNombre.text = DropDown.options[DropDown.value].text;
        EditarNombre.gameObject.SetActive(true);
    }

    public void Editname_EndEdit()
    {
        EditarNombre.gameObject.SetActive(false);
        bool Cancelar = false;
        // Handlers receive the old and new names and may set Cancelar to keep the old name.
        Renombrado?.Invoke(DropDown.options[DropDown.value].text,EditarNombre.text, ref Cancelar);
        if (!Cancelar)
        {
            DropDown.options[DropDown.value].text = EditarNombre.text;
            DropDown.captionText.text = EditarNombre.text;
            // Items is updated by position, which relies on it matching the dropdown order.
            Items[DropDown.value].text = EditarNombre.text;
        }
    }

    public void Value_Changed()
    {
        if (!Cargando)
        {
            ElementoSeleccionado?.Invoke((DropDownDataPTW)DropDown.options[DropDown.value]);
        }
    }

    public void NewElemento_Click()
    {
        // Prevents a second add from starting while an AddElemento handler is still running.
        if (AñadiendoElemento)
            return;
        AñadiendoElemento = true;
        AddElemento?.Invoke();
        AñadiendoElemento = false;

    }

    public void DelElemento_Click()
    {
        var item = (DropDownDataPTW)DropDown.options[DropDown.value];
        bool Cancelar = false;
        DelElemento?.Invoke(item, ref Cancelar);
        if (!Cancelar)
        {
            Items.Remove(item);
            int idxActual = DropDown.value;
            DropDown.ClearOptions();
            DropDown.AddOptions(Items.OfType<OptionData>().ToList());
            // After a delete, the previous entry is selected: deleting index 3 selects 2, and
            // deleting index 0 stays at 0.
            DropDown.value = idxActual > 0 ? idxActual - 1 : 0;
        }
    }

    public void Select(int index)
    {
        Cargando = true;
        // An index past the last option falls back to the first one.
        DropDown.value = (index < DropDown.options.Count) ? index : 0;
        Cargando = false;
    }
    public void Select(string pathName)
    {
        Cargando = true;
        // Matches on option text; when nothing matches, index 0 is selected.
        var index = Items.FindIndex(e => e.text == pathName);
        DropDown.value = (index != -1) ? index : 0;
        Cargando = false;
    }
}
