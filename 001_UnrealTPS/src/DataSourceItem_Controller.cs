/*
 * List entry for one data source: shows its name and raises Seleccionado with itself when its
 * toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataSourceItem_Controller : MonoBehaviour
{
    public DataSourcePTW DataSource;
    public Text Nombre;
    public Toggle Item;
    public event SeleccionadoDelegado Seleccionado;
    /// <summary>
    /// True once any handler is attached. DataSources_EditorController.AddEvents checks it so a
    /// second handler is not added.
    /// </summary>
    public bool InicializadoEvento { get { return Seleccionado != null; } }
    public void ValueChange()
    {
        // Turning the toggle off raises nothing.
        if (Item.isOn)
        {
            if (Seleccionado != null)
            {
                Seleccionado(this);
               
            }
            
        }
    }

    public void Init(DataSourcePTW DataSource)
    {
        this.DataSource = DataSource;
        ToForm();
        gameObject.SetActive(true);
    }

    public void ToForm()
    {
        Nombre.text = DataSource.Name;
    }

    public delegate void SeleccionadoDelegado(DataSourceItem_Controller item);
}
