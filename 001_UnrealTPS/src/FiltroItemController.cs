/*
 * One row in a list of applied texture filters. Init shows the filter's name and visibility, and
 * the row's handlers update the filter or pass the row or filter to FiltroSelector for change,
 * removal, reordering and property editing.
 */
using UnityEngine;
using UnityEngine.UI;

public class FiltroItemController : MonoBehaviour
{
    public Text Caption;
    public Toggle Enabled;
    public FiltroTexturaAplicado Filtro;
    public FiltroSelectorController FiltroSelector;
    public void Init(FiltroTexturaAplicado FiltroTexturaAplicado)
    {
        Caption.text = FiltroTexturaAplicado.Name;
        Enabled.isOn = FiltroTexturaAplicado.Visible;
        Filtro = FiltroTexturaAplicado;
    }

    /// <summary>
    /// The toggle state is written to the filter before the selector is told, so the selector sees
    /// the new visibility.
    /// </summary>
    public void Enabled_click()
    {
        Filtro.Visible = Enabled.isOn;
        FiltroSelector.ChageFiltro_Click(this);
    }
    /// <summary>
    /// The selector is notified first, then the row's GameObject is destroyed immediately.
    /// </summary>
    public void Delete_Click()
    {
        FiltroSelector.RemoveFiltro_Click(this);
        DestroyImmediate(gameObject);
    }
    public void Up_Click()
    {
        FiltroSelector.Up(Filtro);
    }
    public void Down_Click()
    {
        FiltroSelector.Down(Filtro);
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    public void Propiedades_Click()
    {
        FiltroSelector.Propiedades_Click(this);
    }
}
