/*
 * Shows one clip row with the clip's name, damage, distance and enabled flag, and writes edits
 * back into the clip. After writing, it asks the owning BehaviorEnemyOptionsController to save its
 * whole form. Cancel blocks ToData while ToForm is filling the fields.
 */
using SolvotoCore;
using UnityEngine;
using UnityEngine.UI;

public class ClipItemPTWController : MonoBehaviour
{
    public Text Nombre;
    public InputField Damage;
    public InputField Distance;
    public Toggle Enabled;
    private TipoAnimacion _TipoAnimacion;
    public TipoAnimacion TipoAnimacion
    {
        get => _TipoAnimacion;
        // Hides the Distance field and its caption first, then shows them again by type. Only
        // MovimientoIdle shows the caption. Attack2–4, Trigons and Generales show only the field,
        // and any type not listed leaves both hidden.
        set
        {
            _TipoAnimacion = value;
            Distance.gameObject.SetActive(false);
            Captions.Distance.gameObject.SetActive(false);
            switch (_TipoAnimacion)
            {
                case TipoAnimacion.MovimientoIdle: Distance.gameObject.SetActive(true); Captions.Distance.gameObject.SetActive(true); break;
                case TipoAnimacion.MovimientoAndable: Distance.gameObject.SetActive(false); break;
                case TipoAnimacion.MovimientoCorriendo: Distance.gameObject.SetActive(false); break;
                case TipoAnimacion.SpecialIdle: Distance.gameObject.SetActive(false); break;
                case TipoAnimacion.IdleDead: Distance.gameObject.SetActive(false); break;
                case TipoAnimacion.Dead: Distance.gameObject.SetActive(false); break;
                case TipoAnimacion.Attack1: Distance.gameObject.SetActive(false); break;
                case TipoAnimacion.Attack2: Distance.gameObject.SetActive(true); break;
                case TipoAnimacion.Attack3: Distance.gameObject.SetActive(true); break;
                case TipoAnimacion.Attack4: Distance.gameObject.SetActive(true); break;
                case TipoAnimacion.Trigons: Distance.gameObject.SetActive(true); break;
                case TipoAnimacion.Generales: Distance.gameObject.SetActive(true); break;
            }
        }
    }
    internal void Init(AnimationClipPTWNew Clip, BehaviorEnemyOptionsController Padre, TipoAnimacion TipoAnimacion, ClipItemCaptionController Captions)
    {        
        // Captions must be set before TipoAnimacion, because the property setter toggles
        // Captions.Distance.
        this.Captions = Captions;
        this.Clip = Clip;
        this.Padre = Padre;
        this.TipoAnimacion = TipoAnimacion;
        ToForm();
    }
    public AnimationClipPTWNew Clip;
    public ClipItemCaptionController Captions;
    BehaviorEnemyOptionsController Padre;
    /// <summary>
    /// Padre.Play selects the stored animation group that matches this row's type.
    /// </summary>
    public void Play_Click()
    {
        Padre.Play(Clip, TipoAnimacion);
    }

    bool Cancel;
    public void ToForm()
    {
        if (!Cancel)
        {
            Cancel = true;
            Nombre.text = Clip.Clip.name;
            Damage.text = Clip.Puntos.ToString();
            Enabled.isOn = Clip.Enabled;
            Distance.text = Clip.Distance.ToString();
            Cancel = false;
        }
    }

    public void ToData()
    {
        if (!Cancel)
        {
            // The texts are parsed with ToFloat before they are stored.
            Clip.Puntos = Damage.text.ToFloat();
            Clip.Enabled= Enabled.isOn;
            Clip.Distance = Distance.text.ToFloat();
            // Saves the parent's whole form as well, which then raises AfterToData.
            Padre.To_Data();
        }
    }


}
