/*
 * Searchable dropdown filled from an enumeration. FromEnum copies the enumeration's items, minus
 * deleted ones, into ItemsOriginales, and CargarCombo rebuilds the visible list from whatever list
 * it is given. Typing in SelectedText filters ItemsOriginales into the visible list. When an item
 * is picked while a filter is active, the search text is cleared, and a coroutine restores the
 * full list at end of frame and reselects the item by its index there. The Cancel flag stops the
 * text-change and selection handlers from re-entering each other while they run.
 */
using Michsky.UI.ModernUIPack;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Asset2dDropDown : Rect2DAsset
{
    public CustomDropdown DropDown;
    /// <summary>
    /// The full unfiltered item list. Filtering only builds new lists from it, and only FromEnum
    /// replaces its contents.
    /// </summary>
    private List<CustomDropdown.ItemDropDownIcon> ItemsOriginales = new List<CustomDropdown.ItemDropDownIcon>();

    public Scrollbar ScrollBar;

    public TMP_InputField SelectedText;
    private CustomInputField SelectedText1;
    public TextMeshProUGUI SelectedTextPlaceHolder;

    public CustomDropdown.ItemDropDownIcon ItemSeleccionado;

    public Asset2dDropDownData Asset2dDropDownData;

    public delegate void OnClickBotonDelegado(Asset2dDropDown item);
    public event OnClickBotonDelegado OnClickBoton;

    public delegate void ItemSeleccionadoDelegate(Asset2dDropDown Asset, CustomDropdown.ItemDropDownIcon item, long IDItem);
    public event ItemSeleccionadoDelegate ItemChange;

    /// <summary>
    /// The getter returns -1 when no data object exists. The setter needs one, and it reloads the
    /// items from the enumeration and rebuilds the visible list.
    /// </summary>
    public long idEnumSix
    {
        get
        {
            if (Asset2dDropDownData != null)
            {
                return Asset2dDropDownData.idEnumSix;
            }
            else
            {
                return -1;
            }
        }
        set
        {
            Asset2dDropDownData.idEnumSix = value;
            FromEnum(EnumeradosSIX.DameEnum(Asset2dDropDownData.idEnumSix));

            CargarCombo(ItemsOriginales);
            DropDown.SetupDropdown();
        }
    }


    public long IdEnumItemSeleccionado
    {
        get
        {
            if (Asset2dDropDownData != null)
            {
                return Asset2dDropDownData.IdEnumItemSeleccionado;
            }
            else
            {
                return -1;
            }
        }

        set
        {
            Asset2dDropDownData.IdEnumItemSeleccionado = value;
            // The stored ID is passed to DropDown.SelectItem as it stands.
            DropDown.SelectItem(Asset2dDropDownData.IdEnumItemSeleccionado);
        }
    }

    public override void Init(TipoRect2DAsset Tipo, string nombre, Canvas2DController Canvas2D)
    {
        // Data is created here only if Awake has not already done so.
        if (Asset2dDropDownData == null)
            Asset2dDropDownData = new Asset2dDropDownData(this);

        base.Init(Tipo, nombre, Canvas2D);
    }

    public override void Awake()
    {
        base.Awake();
        // Passing true includes inactive objects in the search.
        SelectedText1 = SelectedText.GetComponentInChildren<CustomInputField>(true);
        // Awake always replaces any data object created earlier.
        Asset2dDropDownData = new Asset2dDropDownData(this);
        DropDown.SelectedItemChange += DropDown_SelectedItem;
        Rect2DAssetData = Asset2dDropDownData;
    }

    /// <summary>
    /// Waiting for the end of the frame lets the cleared search text take effect first. The full
    /// list is then restored and the item's index is looked up in it, because indexes in the
    /// filtered list differ. For example, with filter "c" showing only [C], C is at 0, but in
    /// [A,B,C] it is at 2, so SelectItem(2) is called.
    /// </summary>
    public IEnumerator DropDown_SelectedItem(List<CustomDropdown.ItemDropDownIcon> items, CustomDropdown.ItemDropDownIcon Item)
    {
        yield return new WaitForEndOfFrame();
        CargarCombo(ItemsOriginales);


        int a = ItemsOriginales.FindIndex(e => e.ID == Item.ID);
        if (a != -1)
        {
            DropDown.SelectItem(a);
        }
        else
        {
            // The message text means: the element does not exist in the list.
            Debug.LogError("El elemento no existe en la lista!!! " + Item.itemName);
        }
        SelectedText1.UpdateState();
        SelectedTextPlaceHolder.text = Item.itemName;
        ItemSeleccionado = Item;
        Asset2dDropDownData.IdEnumItemSeleccionado = Item.ID;
        if (ItemChange != null) ItemChange(this, ItemSeleccionado, Item.ID);
    }


    private void DropDown_SelectedItem(float porcentajeScroll, CustomDropdown.ItemDropDownIcon Item)
    {
        // While Cancel is set, selection changes raised by this handler's own work are ignored.
        if (!Cancel)
        {
            try
            {
                // With Cancel raised, any InputField_Change call made while the search text is
                // being cleared returns without filtering.
                Cancel = true;
                if (SelectedText.text != "")
                {
                    SelectedText.text = "";
                    // The coroutine yields before doing anything else, so its work runs after
                    // Cancel has been lowered again below.
                    StartCoroutine(DropDown_SelectedItem(ItemsOriginales, Item));
                }
                else
                {
                    SelectedText1.UpdateState();
                    SelectedTextPlaceHolder.text = Item.itemName;
                    ItemSeleccionado = Item;
                    Asset2dDropDownData.IdEnumItemSeleccionado = Item.ID;
                    if (ItemChange != null) ItemChange(this, ItemSeleccionado, Item.ID);
                }
            }
            catch (System.Exception)
            {

            }

            // This runs after the catch as well, so a failing handler still leaves the flag
            // lowered.
            Cancel = false;
        }


    }

    #region XMLS

    public override void ToControl()
    {
        base.ToControl();
        Asset2dDropDownData.ToControl(this);
    }

    public override void FromControl()
    {
        base.FromControl();
        Asset2dDropDownData.FromControl(this);
    }
    #endregion



    public void OnClick()
    {
        OnMouseDownPTW(null);
        if (OnClickBoton != null) OnClickBoton(this);
    }


    public void InputField_Change(string valor)
    {
        // Changes caused while Cancel is raised are ignored.
        if (!Cancel)
        {
            // Empty or whitespace-only input restores the full list. Other input keeps the items
            // whose name contains it, ignoring case with the invariant culture; for example, "ar"
            // keeps "Carro" and "ARENA".
            if (valor.Trim() != "")
            {
                List<CustomDropdown.ItemDropDownIcon> Filtro = new List<CustomDropdown.ItemDropDownIcon>();

                for (int a = ItemsOriginales.Count, i = 0; i < a; i++)
                {
                    if (ItemsOriginales[i].itemName.IndexOf(valor, 0, System.StringComparison.InvariantCultureIgnoreCase) != -1)
                    {
                        Filtro.Add(ItemsOriginales[i]);
                    }
                }
                CargarCombo(Filtro);
                // The dropdown is opened only if it is closed, so typing does not toggle it shut.
                if (!DropDown.isOn)
                {
                    DropDown.Animate();
                }
            }
            else
            {
                CargarCombo(ItemsOriginales);
            }

        }
    }

    /// <summary>
    /// Deleted items are skipped, so list indexes can differ from enumeration indexes. For example,
    /// with four items where item 1 is deleted, enumeration item 2 ends up at list index 1.
    /// </summary>
    public void FromEnum(EnumSix Enum)
    {
        int a = Enum.ItemsCount;
        ItemsOriginales.Clear();
        for (int i = 0; i < a; i++)
        {
            CustomDropdown.ItemDropDownIcon Item = new CustomDropdown.ItemDropDownIcon();
            if (!Enum.DameItem(i).Eliminado)
            {
                Item.FromEnum(Enum.DameItem(i));
                ItemsOriginales.Add(Item);
            }
        }

    }


    /// <summary>
    /// Converts an item ID into its index in the full list and logs an error when no item has that
    /// ID.
    /// </summary>
    private void SelectItem(long ID)
    {
        int a = ItemsOriginales.FindIndex(e => e.ID == ID);
        if (a != -1)
        {
            DropDown.SelectItem(a);
        }
        else
        {
            DebugPTW.logError("Item no encontrado: " + ID);
        }

    }



    /// <summary>
    /// Clears the visible items, creates one for each entry, then runs SetupDropdown once at the
    /// end.
    /// </summary>
    public void CargarCombo(List<CustomDropdown.ItemDropDownIcon> items)
    {
        DropDown.dropdownItemsClear();
        for (int a = items.Count, i = 0; i < a; i++)
        {
            DropDown.CreateNewItemFast(items[i]);
        }

        DropDown.SetupDropdown();

    }
}
