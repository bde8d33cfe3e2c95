/*
 * Shows one animation key's volume on a slider and writes it back. init stores the clip row, then
 * Refresh reads the clip's volume and resizes this row to fit its children. ToPath copies the
 * slider value into both the clip and the key data.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationMIMENIX_Key_Controller : MonoBehaviour
{
    public TipoKeyAnimationClipPTW TipoKey = TipoKeyAnimationClipPTW.PropiedadAudio;
    public GameObject PanelVolumen;
    public Slider Volumen;
    public KeyAnim KeyAnim;
    public Text Caption;
    public AnimClip_Controller AnimClip_Controller;

    public virtual void init(KeyAnim KeyAnim , AnimClip_Controller AnimClip_Controller)
    {

        // Must be set before Refresh, which reads the clip's volume through it.
        this.AnimClip_Controller = AnimClip_Controller;
        Refresh(KeyAnim);
    }

    public virtual void Refresh(KeyAnim KeyAnim) {
        this.KeyAnim = KeyAnim;
        Volumen.value = AnimClip_Controller.AnimationClipPTW.Volumen;
        CalcularAlto();

    }

   /// <summary>
   /// Height is the sum of the active direct children. Index 0, this object's own RectTransform, is
   /// skipped, so children 30 and 50 tall give 80.
   /// </summary>
   internal void CalcularAlto() {
        RectTransform[] x = gameObject.GetComponentsInChildren<RectTransform>(true);
        float Alto = 0;
        for (int i = 1; i < x.Length; i++)
        {
            if (x[i].gameObject.activeInHierarchy && x[i].transform.parent.gameObject== gameObject)
            {
                Alto = Alto + x[i].rect.height;
            }
        }
        GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, Alto);
    }

    public virtual void ToPath() { 
        AnimClip_Controller.AnimationClipPTW.Volumen = Volumen.value;
        KeyAnim.AnimationPTW_Key_Data.Volumen = Volumen.value;
    }
    public float Alto { 
        get { return GetComponent<RectTransform>().rect.height; }
    
    }
}
