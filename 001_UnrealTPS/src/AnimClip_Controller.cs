/*
 * UI row for one AnimationClipPTW, with a selection toggle, On and Off toggles, and a keys panel
 * of editors cloned from ItemsKeys templates by key kind. Init destroys the previous editors and
 * shows the clip's state. It then adds one audio editor when the clip has any audio key and one
 * smoke editor per HumoLibre key, sizes ContentKeys to their summed height, sizes the row and
 * refreshes the grid. User toggles go through Seleccionado_Click to ToPath, which writes the
 * toggle states back into the clip, recolours the parent row and asks the grid to apply and
 * refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimClip_Controller : MonoBehaviour
{

    public Text Nombre;
    public Toggle Seleccionado;
    public Toggle On;
    public Toggle Off;
    /// <summary>
    /// Templates looked up by TipoKey. KeysController holds the live clones owned by this row.
    /// </summary>
    public List<AnimationMIMENIX_Key_Controller> ItemsKeys = new List<AnimationMIMENIX_Key_Controller>();
    public List<AnimationMIMENIX_Key_Controller> KeysController = new List<AnimationMIMENIX_Key_Controller>();
    public AnimationClipPTW AnimationClipPTW;
    Anim3d_Item_Controller Padre;
    AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller;


    public GameObject PanelOnOFF;
    public RectTransform ContentKeys;
    public RectTransform PanelSeleccion;
    public GameObject PanelItemKeys;

    /// <summary>
    /// Summed height of the key editors added by Init, used to size ContentKeys.
    /// </summary>
    private float ContentKeysAlto;
    // Use this for initialization
    void Start()
    {
        PanelItemKeys.SetActive(false);
    }
    public float Alto
    {
        get
        {

            return GetComponent<RectTransform>().rect.height;

        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    internal void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Refresh(AnimationClipPTW AnimationClipPTW)
    {
        this.AnimationClipPTW = AnimationClipPTW;
        Refresh();
    }
    public void Refresh()
    {
        ToForm();
        // Each editor gets the clip's key with its own key's path, property and kind.
        for (int i = 0; i < KeysController.Count; i++)
        {
            // Each editor is matched to the clip's key by path, property name and kind. KeyAnim is
            // a struct, so when nothing matches, List.Find returns a default KeyAnim with null
            // strings.
            KeysController[i].Refresh(AnimationClipPTW.KeysAnim.Find(e => e.Path == KeysController[i].KeyAnim.Path && e.PropertyName == KeysController[i].KeyAnim.PropertyName && e.TipoKey == KeysController[i].KeyAnim.TipoKey));
        }

        this.MostrarKeys();
    }

    private void ToForm()
    {
        Seleccionado.isOn = AnimationClipPTW.Seleccionado;

        On.isOn = AnimationClipPTW.On;
        Off.isOn = AnimationClipPTW.Off;

        PanelOnOFF.SetActive(Seleccionado.isOn);
    }

    internal void Init(Anim3d_Item_Controller Padre,
        AnimationClipPTW AnimationClipPTW,
        AnimationMIMENIXGrid_Controller AnimationPTWGrid_Controller)
    {
        // Key editors are destroyed and rebuilt on every Init, unlike the pooled rows in the
        // parent, because each clip has its own set of keys.
        for (int i = 0; i < this.KeysController.Count; i++)
        {
            Destroy(this.KeysController[i].gameObject);
        }
        this.KeysController.Clear();


        this.Show();

        this.Padre = Padre;
        this.AnimationClipPTW = AnimationClipPTW;
        this.AnimationPTWGrid_Controller = AnimationPTWGrid_Controller;
        Nombre.text = AnimationClipPTW.Nombre;
        this.ToForm();

        ContentKeysAlto = 0;
        var b = false;
        // Only one audio editor is added per clip, however many audio keys the clip has, and it is
        // bound to the first audio key.
        for (int i = 0; i < AnimationClipPTW.KeysAnim.Count; i++)
        {
            if (AnimationClipPTW.KeysAnim[i].TipoKey == TipoKeyAnimationClipPTW.PropiedadAudio)
            {
                b = true;
                break;
            }
        }
        if (b)
        {
            // Only one audio editor is created, bound to the first audio key found.
            var aux = GameObject.Instantiate((PropiedadAudio_KeyController)DameItemsKeys(TipoKeyAnimationClipPTW.PropiedadAudio));
            aux.gameObject.transform.SetParent(ContentKeys.transform);
            // Only the audio editor is explicitly activated. Smoke editors keep the active state
            // of their template.
            aux.gameObject.SetActive(true);
            aux.init(AnimationClipPTW.KeysAnim.Find(e => e.TipoKey == TipoKeyAnimationClipPTW.PropiedadAudio), this);
            ContentKeysAlto += aux.Alto;
            this.KeysController.Add(aux);
        }
        for (int i = 0; i < AnimationClipPTW.KeysAnim.Count; i++)
        {
            switch (AnimationClipPTW.KeysAnim[i].TipoKey)
            {
                // Enabled keys get no editor. Audio keys were handled above, so they are skipped
                // here.
                case TipoKeyAnimationClipPTW.Enabled:
                    break;
                case TipoKeyAnimationClipPTW.PropiedadAudio:
                    break;
                case TipoKeyAnimationClipPTW.HumoLibre:
                    var aux = GameObject.Instantiate((Humo_KeyController)DameItemsKeys(TipoKeyAnimationClipPTW.HumoLibre));
                    aux.gameObject.transform.SetParent(ContentKeys.transform);
                    aux.init(AnimationClipPTW.KeysAnim[i], this);
                    ContentKeysAlto += aux.Alto;
                    this.KeysController.Add(aux);
                    break;
                default:
                    break;
            }
        }
        // Example: an audio editor of 40 and two smoke editors of 60 each give a keys panel 160
        // high.
        ContentKeys.sizeDelta = new Vector2(ContentKeys.rect.width, ContentKeysAlto);
        this.MostrarKeys();
        AnimationPTWGrid_Controller.Refresh();
    }



    public void MostrarKeys()
    {
        var Panel_Controller = GetComponent<RectTransform>();
        // The keys panel counts only when the clip is both selected and On. With keys at 160 and a
        // selection panel at 30, the row is 190; otherwise it is 30.
        if (On.isOn && Seleccionado.isOn)
        {
            Panel_Controller.sizeDelta = new Vector2(Panel_Controller.rect.width,
                ContentKeys.rect.height + PanelSeleccion.rect.height);
        }
        else
        {
            Panel_Controller.sizeDelta = new Vector2(Panel_Controller.rect.width, PanelSeleccion.rect.height);
        }
    }

    private AnimationMIMENIX_Key_Controller DameItemsKeys(TipoKeyAnimationClipPTW Tipo)
    {
        return ItemsKeys.Find(e => e.TipoKey == Tipo);
    }

    public void Seleccionado_Click()
    {
        // Selecting forces On to true and Off to false. Deselecting leaves On and Off as they are
        // but hides their panel.
        if (Seleccionado.isOn)
        {
            On.isOn = true;
            Off.isOn = false;
        }
        PanelOnOFF.SetActive(Seleccionado.isOn);
        ToPath();
    }

    public void ToPath()
    {
        // The clip values are written first, so the parent colour and the grid's ToPath read the
        // new state. The row is resized before the final grid refresh.
        AnimationClipPTW.Seleccionado = Seleccionado.isOn;
        AnimationClipPTW.On = On.isOn;
        AnimationClipPTW.Off = Off.isOn;
        Padre.UpdateColor();
        this.AnimationPTWGrid_Controller.ToPath();
        MostrarKeys();
        this.AnimationPTWGrid_Controller.Refresh();
    }

    private void Show()
    {
        this.gameObject.SetActive(true);
    }
}
