/*
 * Shows a small icon and a translated tooltip for an object type. Init first switches the widget
 * on and the icon off; each case then picks a sprite from Iconos by a fixed index and shows the
 * icon. A type with no matching case leaves the widget active, the icon hidden and the tooltip
 * unchanged. AnimacionExportadaHasObject is the only shown case that sets a tooltip but hides the
 * whole widget.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipoGameObjectIcon : MonoBehaviour
{
    /// <summary>
    /// The cases use indexes 0 to 10, so this array needs at least 11 sprites in the order the
    /// cases expect.
    /// </summary>
    public Sprite[] Iconos;
    public Image Icono;
    public ToolTipBlack ToolTip;

    public void Init(TipoGameObject Tipo)
    {
        gameObject.SetActive(true);
        // The icon is hidden first, so a type with no case does not show a sprite left over from
        // an earlier Init.
        Icono.gameObject.SetActive(false);        
        
        switch (Tipo)
        {
            case TipoGameObject.AudioSource:
                Icono.sprite = Iconos[0];
                gameObject.SetActive(true);
                ToolTip.TextoToolTip = helperPTW.Traducir("AudioSource");
                Icono.gameObject.SetActive(true);
                break;        
            case TipoGameObject.DisolverUnico:
                Icono.sprite = Iconos[5];
                ToolTip.TextoToolTip = helperPTW.Traducir("Disolver");
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;
            case TipoGameObject.Luz:
                Icono.sprite = Iconos[1];
                ToolTip.TextoToolTip = helperPTW.Traducir("Light");
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;
            case TipoGameObject.CotaLaser:
                Icono.sprite = Iconos[2];
                ToolTip.TextoToolTip = helperPTW.Traducir("Laser Dimensions");
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;
            case TipoGameObject.PlanoDeCorte:
                Icono.sprite = Iconos[9];
                ToolTip.TextoToolTip = helperPTW.Traducir("Cut Plane");
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;                                
            case TipoGameObject.AnimacionExportadaHasObject:
                ToolTip.TextoToolTip = helperPTW.Traducir("Editable Object");
                // The whole widget is hidden rather than just the icon, and the sprite from any
                // earlier call is left in place.
                gameObject.SetActive(false);
                break;
            case TipoGameObject.RoadObject:                
                ToolTip.TextoToolTip = helperPTW.Traducir("Road Object");
                Icono.sprite = Iconos[6];
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;      
            case TipoGameObject.contornoHasObject:
                ToolTip.TextoToolTip = helperPTW.Traducir("Water Object");
                Icono.sprite = Iconos[7];
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;            
            case TipoGameObject.CityObject:
                ToolTip.TextoToolTip = helperPTW.Traducir("City Object");
                Icono.sprite = Iconos[8];
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;            
            case TipoGameObject.Youtube:
                ToolTip.TextoToolTip = helperPTW.Traducir("Youtube Player");
                Icono.sprite = Iconos[3];
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;    
            case TipoGameObject.AvatarR15:
                ToolTip.TextoToolTip = helperPTW.Traducir("Morgan's Avatar");
                Icono.sprite = Iconos[4];
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;   
            // Youtube360 uses the highest sprite index, 10.
            case TipoGameObject.Youtube360:
                ToolTip.TextoToolTip = helperPTW.Traducir("Youtube Player 360");
                Icono.sprite = Iconos[10];
                Icono.gameObject.SetActive(true);
                gameObject.SetActive(true);
                break;
        }
    }
}
