/*
 * One tab button for a property type: Init sets its tooltip text and icon color from helperPTW for
 * that type, and a click raises Seleccionada with the type.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropiedadItemController : MonoBehaviour
{
    public delegate void PropiedadSeleccionada(TipoPropiedadObjeto tipoPropiedadObjeto);
    public event PropiedadSeleccionada Seleccionada;
    public Toggle Toggle;
    public Image Coco;
    public ToolTipBlack ToolTip;

    

    public TipoPropiedadObjeto tipoPropiedadObjeto;

    internal void Init(TipoPropiedadObjeto tipoPropiedadObjeto)
    {
        ToolTip.TextoToolTip = helperPTW.PropiedadSubkey_Nombre(tipoPropiedadObjeto);
        Coco.color = helperPTW.PropiedadSubkey_Color(tipoPropiedadObjeto);
        this.tipoPropiedadObjeto = tipoPropiedadObjeto;       
    }

    public void OnClick()
    {
        // Fires only when the toggle ends up on, so turning a tab off raises nothing.
        if (Toggle.isOn)
            Seleccionada?.Invoke(tipoPropiedadObjeto);
    }

    
}
