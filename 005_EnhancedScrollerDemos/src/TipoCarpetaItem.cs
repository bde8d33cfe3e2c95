/*
 * One toggle row for a folder type. init fills in the type's name, colour and toggle state, and
 * when the user turns the toggle on, the row reports itself to its parent picker.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipoCarpetaItem : MonoBehaviour
{
    public Toggle Item;
    public TextMeshProUGUI Text;
    public Image Icon;
    public SeleccionarTipoCarpeta Padre;
    public int Index;
    /// <summary>
    /// Blocks Seleccionado_Click while init sets isOn, because that write raises the toggle's
    /// change event as if the user had clicked it.
    /// </summary>
    private bool Cargando;

    public void Seleccionado_Click()
    {
        if (Cargando) return;
        if (Item.isOn)
        {
           Padre.SeleccionadoItem(this);
        }
    }

    public void init(int Index, bool Seleccionado)
    {
        Cargando = true;
        this.Index = Index;
        Text.text = helperPTW.TipoCarpetas.Tipos[Index].Nombre;
        Icon.color = helperPTW.TipoCarpetas.Damecolor(Index);
        Item.isOn = Seleccionado;
        Cargando = false;
    }


}
