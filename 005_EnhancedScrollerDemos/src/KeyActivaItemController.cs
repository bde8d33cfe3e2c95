/*
 * One toggle row for a subkey property type: init colors its background and sets its tooltip from
 * that type. A click is handed to PanelKeysActivasController, which reads Seleccionada and Color
 * back to decide which subkeys are shown.
 */
using UnityEngine;
using UnityEngine.UI;
public class KeyActivaItemController : MonoBehaviour
{
    public Image Fondo;
    public PanelKeysActivasController Padre;
    public Toggle Toggle;
    private TipoPropiedadObjeto TipoPropiedadObjeto;
    public bool Seleccionada
    {
        get
        {
            return Toggle.isOn;
        }

        set
        {
            Toggle.isOn = value;
        }
    }
    public Color Color
    {
        get
        {
            return Fondo.color;
        }
    }

    public ToolTipBlack ToolTip;
    public void init(TipoPropiedadObjeto TipoPropiedadObjeto, PanelKeysActivasController Padre)
    {
        // The click hint is appended only if the toggle is interactable at the moment init runs.
        ToolTip.TextoToolTip = helperPTW.PropiedadSubkey_Nombre(TipoPropiedadObjeto) + (Toggle.interactable ? ". Click for show/hide the subkeys in PathBar" : "");
        Fondo.color = helperPTW.PropiedadSubkey_Color(TipoPropiedadObjeto);
        this.TipoPropiedadObjeto = TipoPropiedadObjeto;
        this.Padre = Padre;
        gameObject.SetActive(true);
    }

    public void ItemClick()
    {
        Padre.Item_Click(this);
    }
}
