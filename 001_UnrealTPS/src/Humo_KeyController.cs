using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Adds a whole-number slider for the smoke key's instance count. Dragging it writes the count and
/// has the clip row push its data.
/// </summary>
public class Humo_KeyController : AnimationMIMENIX_Key_Controller
{
    public Slider Instancias;
    public Humo_KeyData HumoLibre;
    public override void init(KeyAnim KeyAnim, AnimClip_Controller AnimClip_Controller)
    {
        base.init(KeyAnim, AnimClip_Controller);
        HumoLibre = (Humo_KeyData)KeyAnim.AnimationPTW_Key_Data;

        // Max is set before value so the current count is not clamped by an older maximum. The
        // slider can then only lower the count.
        Instancias.maxValue = HumoLibre.Instancias;
        Instancias.value = HumoLibre.Instancias;
        Instancias.wholeNumbers = true;
    }

    public void Instancias_Drag() {
        HumoLibre.Instancias = (int)Instancias.value;
   
        AnimClip_Controller.ToPath();
    }

}
