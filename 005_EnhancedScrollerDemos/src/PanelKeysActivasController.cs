/*
 * Keeps one cloned toggle row per subkey property type, rebuilt from scratch on each Init, and
 * tells PathBar to update its subkeys whenever the selection changes. Seleccionadas reports the
 * background colors of the rows that are on, in row order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PanelKeysActivasController : MonoBehaviour
{
    public List<KeyActivaItemController> Items = new List<KeyActivaItemController>();
    public PathBarController PathBar;
    public KeyActivaItemController KeyItem;

    public void Init(AssetBase Asset)
    {
        // A null asset leaves the current rows in place.
        if (Asset != null)
        {
            List<TipoPropiedadObjeto> Propiedades = new List<TipoPropiedadObjeto>();
            for (int i = Asset.Propiedades.Count, j = 0; j < i; j++)
            {
                Propiedades.Add(Asset.Propiedades[j]);
            }
            Init(Propiedades);
        }
    }

    public void Init(List<TipoPropiedadObjeto> Propiedades)
    {
        ElimiarItems();
        for (int i = Propiedades.Count, j = 0; j < i; j++)
        {
            // Clones share the template's parent; the template itself is not in Items, so it is
            // never destroyed.
            KeyActivaItemController Item = Instantiate(KeyItem, KeyItem.transform.parent);

            Item.init(Propiedades[j], this);
            Items.Add(Item);
        }
    }

    public void AllSukeys_Click()
    {
        for (int i = Items.Count, j = 0; j < i; j++)
        {
            Items[j].Seleccionada = true;
        }

        PathBar.UpdateSubkeysPathBar();
    }

    private void ElimiarItems()
    {
        for (int i = Items.Count, j = 0; j < i; j++)
        {
            DestroyImmediate(Items[j].gameObject);
        }
        Items.Clear();
    }

    private void Update()
    {

    }

    internal void Item_Click(KeyActivaItemController KeyActivaClick)
    {
        // A plain click clears every other row, leaving the clicked row's own state as it is. With
        // Ctrl or Shift held, the other rows keep their state.
        if (!InputPTW.Control && !InputPTW.Shift)
        {
            for (int i = Items.Count, j = 0; j < i; j++)
            {
                if (Items[j] != KeyActivaClick)
                {
                    Items[j].Seleccionada = false;
                }
            }
        }
        PathBar.UpdateSubkeysPathBar();
    }

    internal List<Color> Seleccionadas()
    {
        List<Color> Colores = new List<Color>();
        for (int i = Items.Count, j = 0; j < i; j++)
        {
            if (Items[j].Seleccionada)
            {
                Colores.Add(Items[j].Color);
            }
        }
        return Colores;
    }
}
