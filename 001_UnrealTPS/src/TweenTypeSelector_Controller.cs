using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

/// <summary>
/// Drop-down list of easing names. Buttons are pooled in Botones and reused, and Items describes
/// the current entries in the same order, so Items[i] uses Botones[i].
/// </summary>
public class TweenTypeSelector_Controller : MonoBehaviour {

    public TextMeshProUGUI TweentypeoverLabel;
    public GameObject Panel;//panel principal
    public GameObject Grid;//grid donde estan los botones
    public GameObject Item;//item para la grid
    public GameObject Lista;//ventana principal del desplegable
    public delegate void ValorCambiadoDelegado(EaseType valor);
    public event ValorCambiadoDelegado ValorCambiado;
    public List<GameObject> Botones;//lista de botones
    public GameObject Desplegable;//ventana emergente oculta que aparece al pulsar sobre el menu
    public Scrollbar ScrollBar;//scrolbar
    public Text TextItemSeleccionado;//Texto del item seleccionado
    public float Altolista;//alto del panel del desplegable
    public float AltoBoton;//alto del boton
    public Mask Mask_Deshabiliar;
    public List<ItemTweenTypeSelector> Items = new List<ItemTweenTypeSelector>();
    public float tiempo;
    public Texture2D spritesheetTexture;
    private Sprite[] spritesArray;
    [SerializeField]
    int _SelectedIndex=0;

    //referencia a la pelota y sus posiciones para hacerla rebotar en el selector
    public GameObject PelotaMuestra;
    public float FromPelotaMuestra;
    public float ToPelotaMuestra;
    public string TweenTypeOver;

    void LoadSpritesFromSpritesheet()
    {
        // Without spritesheetTexture no sprites load and items keep their default graphic. The
        // sprites themselves come from Resources, not from this texture.
        if (spritesheetTexture == null) return;

        if(spritesArray != null)
        {
            spritesArray = null;
        }

        UnityEngine.Object[] obj = Resources.LoadAll("Gui/ObjetosPanel/easetype");

        if (obj == null) return;

        spritesArray = new Sprite[obj.Length];

        for(int i=0; i<obj.Length; i++)
        {
            // Loaded assets that are not sprites become null entries, and GetSpriteByName skips
            // them.
            spritesArray[i] = obj[i] as Sprite;
        }
    }
    /// <summary>
    /// Matching ignores case and the first match wins. Returns null when there is no array or no
    /// match.
    /// </summary>
    public static Sprite GetSpriteByName(string spriteName, Sprite[] spriteArray)
    {
        if(spriteArray != null)
        {
            for(int i=0; i < spriteArray.Length; i++)
            {
                if(spriteArray[i] != null && spriteArray[i].name.Equals(spriteName, StringComparison.OrdinalIgnoreCase))
                {
                    return spriteArray[i];
                }
            }
        }

        return null;
    }
    
    public int SelectedIndex {
        get {
            return _SelectedIndex;
        }
        set {
            _SelectedIndex = value;
        }
    }
    public void Close_Click() {
        this.gameObject.SetActive(false);
        InputPTW.ReleaseModuloActivo(this.name);
    }
    
	void Start () {
        Altolista = Lista.GetComponent<RectTransform>().sizeDelta.y;
        // Item is the template. It is switched on only while its AltoBoton is read, then hidden
        // again so it never shows in the grid itself.
        Item.SetActive(true);
        AltoBoton = Item.GetComponent<ItemTweenType_Controller>().AltoBoton;
        Item.SetActive(false);
        crerLista();
    }
    public void crerLista() {
        LoadSpritesFromSpritesheet();
        // Each name is used as the button text, the sprite name, and the easing name passed to
        // Vector3PTW.Lerp and ToEaseType, so all of these must agree.
        this.AddItems("none", "linear", "easeInBounce", "easeOutBounce", "easeInOutBounce", "easeInBack", "easeOutBack", "easeInOutBack", "easeInElastic", "easeOutElastic", "easeInOutElastic", "easeInQuad", "easeOutQuad", "easeInOutQuad", "easeInCubic", "easeOutCubic", "easeInOutCubic", "easeInQuart", "easeOutQuart", "easeInOutQuart", "easeInQuint", "easeOutQuint", "easeInOutQuint", "easeInSine", "easeOutSine", "easeInOutSine", "easeInExpo", "easeOutExpo", "easeInOutExpo", "easeInCirc", "easeOutCirc", "easeInOutCirc", "spring", "punch");
        IniciarAnimacion();
    }
    /// <summary>
    /// Loop: a 0 to 1 tween over tiempo moves every ball through onUpdate. Then Fin starts a fade
    /// lasting tiempo * 0.25 through onUpdate1, and Fin1 restarts this tween. iTween calls these
    /// methods by name, so renaming them breaks the loop.
    /// </summary>
    public void IniciarAnimacion() {
        iTween.ValueTo(this.gameObject, iTween.Hash(	"from", 0, "to", 1, "time", tiempo, "easetype", EaseType.easeInOutSine,
																		"onupdate", "onUpdate",
																		"oncomplete", "Fin"));
    }

    public void IniciarAnimacionMuestra()
    {
        // Cancels any LeanTween running on this object before starting a new one, so hovering over
        // many items never stacks loops. The completion callback restarts this method, so the
        // sample keeps running until it is cancelled.
        LeanTween.cancel(this.gameObject);
        LTDescr descr = LeanTween.value(this.gameObject, onUpdateMuestra, 0, 1, tiempo).setEase(LeanTweenType.linear);

        descr.setOnComplete(IniciarAnimacionMuestra);
    }
    public void onUpdateMuestra(float valor)
    {
        // With no hovered item, the sample ball rests at FromPelotaMuestra.
        if(TweenTypeOver != "")
        {
            Vector3 posicion = Vector3PTW.Lerp(new Vector3(FromPelotaMuestra, FromPelotaMuestra, FromPelotaMuestra), new Vector3(ToPelotaMuestra, ToPelotaMuestra, ToPelotaMuestra), valor, this.TweenTypeOver);
            this.PelotaMuestra.GetComponent<RectTransform>().anchoredPosition = new Vector2(posicion.x, PelotaMuestra.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            this.PelotaMuestra.GetComponent<RectTransform>().anchoredPosition = new Vector2(FromPelotaMuestra, PelotaMuestra.GetComponent<RectTransform>().anchoredPosition.y);
        }
    }


    public void onUpdate(float valor) {
        foreach (GameObject button in this.Botones) {
            button.GetComponent<ItemTweenType_Controller>().UpdatePosition(valor);
        }
    }
    /// <summary>
    /// incializar el controller
    /// </summary>
	public void Init(EaseType Resaltar) {
        Init(HelperCache.EaseTypeToString(Resaltar));
    }

    public void Init(string Resaltar) {
        // Claims input for this module by name; Hide releases it. Buttons whose text differs from
        // Resaltar lose their highlight, and a matching button keeps its current color.
        InputPTW.SetModuloActivo(this.name);
        foreach (GameObject button in this.Botones) {
            if (button.GetComponent<ItemTweenType_Controller>().TextoBoton.text != Resaltar) {
                button.GetComponent<ItemTweenType_Controller>().Resaltar(false);
            }
        }
        this.gameObject.SetActive(true);
    }
    /// <summary>
    /// cuando se selecciona uno se invoca este evento
    /// </summary>
    /// <param name="Valor"></param>
    public void Seleccionado(string Valor) {
        Valor.ToEaseType();
        // Subscribers receive the parsed easing. With no subscribers, the picker still closes.
        ValorCambiado?.Invoke(Valor.ToEaseType());//lanzar evento del cambio
        Hide();
    }

    public void Fin() {
        IniciarAnimacion1();
    }
    public void IniciarAnimacion1() {
        iTween.ValueTo(this.gameObject, iTween.Hash(	"from", 0, "to", 1, "time", tiempo * 0.25f, "easetype", EaseType.easeInOutSine,
																		"onupdate", "onUpdate1",
																		"oncomplete", "Fin1"));
    }
    public void onUpdate1(float valor) {
        foreach (GameObject button in this.Botones) {
            button.GetComponent<ItemTweenType_Controller>().updateAlpha(valor);
        }
    }
    public void Fin1() {
        IniciarAnimacion();
    }
    void Update () {
        // Escape counts only while this module holds input.
        if (InputPTW.GetKey(KeyCode.Escape,this.name))
        {
            Hide();
        }
    }
    /// <summary>
    /// ocultar el controller
    /// </summary>
    public void Hide() {
        this.gameObject.SetActive(false);
        InputPTW.ReleaseModuloActivo(this.name);
    }
    /// <summary>
    /// con este metodo obtenemos un boton de la lista de botones
    /// no hay que instanciarlo cada vez
    /// </summary>
    /// <param name="index">posicion del boton dentro de la lista</param>
    /// <returns>boton inicializado el que sea</returns>
    public GameObject DameBotonLibre(int index) {
        // An index below Botones.Count reuses a pooled button. Otherwise a copy of Item is
        // created, parented to Grid and appended, so the new index must equal Botones.Count, as
        // AddItem ensures.
        if (index < Botones.Count)
        {
            Botones[index].SetActive(true);
            return Botones[index];
        }
        else {
            GameObject Nuevo = Instantiate(Item);
            Nuevo.name="Ease "+index.ToString();
            Nuevo.gameObject.SetActive(true);
            Nuevo.transform.SetParent(Grid.transform);
            Botones.Add(Nuevo);
            return Nuevo;
        }
    }
    /// <summary>
    /// el raton esta por encima de un item
    /// </summary>
    /// <param name="item"></param>
    public void OverItem(ItemTweenType_Controller item)
    {
        TweenTypeOver = item.TextoBoton.text;
        TweentypeoverLabel.text = TweenTypeOver;
        IniciarAnimacionMuestra();
    }

    /// <summary>
    /// añadir un iten al desplegable
    /// </summary>
    /// <param name="Data"></param>
    public void AddItem(object Data) {

        // Items.Count is the next free slot, so buttons are filled in order from 0 to n-1.
        GameObject item = DameBotonLibre(Items.Count);
        ItemTweenTypeSelector itemT = new ItemTweenTypeSelector(item, Data.ToString(),Items.Count);
        ItemTweenType_Controller Controller = item.GetComponent<ItemTweenType_Controller>();
        Sprite spr = GetSpriteByName(Data.ToString(), spritesArray);
        if (spr != null)
        {
            Controller.Grafica.sprite = spr;
        }
        Items.Add(itemT);
    }

    /// <summary>
    /// cargar la lista de elementos
    /// </summary>
    /// <param name="list"></param>
    public void AddItems(params object[] list) {
        // Clearing first lets a reload reuse the buttons. Pooled buttons beyond the new count stay
        // hidden.
        ClearItems();
        //añadir lista
        for (int x = 0; x < list.Length; x++)
        {
            AddItem(list[x]);
        }
        //poner alto post defecto
        if (AltoBoton==0)
        {
            // Assumes at least one button exists in Botones.
            AltoBoton=Botones[0].GetComponent<ItemTweenType_Controller>().AltoBoton;
        }
        SelectedIndex = 0;
    }


    /// <summary>
    /// forzar el poner un item seleccionado
    /// </summary>
    /// <param name="Index"></param>
    /// <param name="Texto"></param>
    public void Ponerseleccionado(int Index, string Texto) {
        ClearResalte();
        SelectedIndex = Index;
        TextItemSeleccionado.text = Texto;
    }
    /// <summary>
    /// ocultar o mostrar el panel del desplegable
    /// </summary>
    public void OcularDesplegable() {
        // Toggles the drop-down. While it is open, the mask is off and the list jumps to the
        // selected item.
        Desplegable.SetActive(!Desplegable.activeInHierarchy);
        if (Desplegable.activeInHierarchy)
        {
            if (Mask_Deshabiliar != null)
                Mask_Deshabiliar.enabled = false;
            MostrarElemento(SelectedIndex, true);
        }
        else {
            if (Mask_Deshabiliar != null)
                Mask_Deshabiliar.enabled = true;
        }
    }
    /// <summary>
    /// ocultar o mostrar el panel del desplegable
    /// </summary>
    public void OcularDesplegable(bool valor) {
        // A valor of true hides the drop-down and false shows it.
        Desplegable.SetActive(!valor);
        if (Desplegable.activeInHierarchy)
        {
            if (Mask_Deshabiliar != null)
                Mask_Deshabiliar.enabled = false;
            MostrarElemento(SelectedIndex, true);
        }
        else
        {
            if (Mask_Deshabiliar != null)
                Mask_Deshabiliar.enabled = true;
        }
    }
    public void ClearResalte() {
    }
    /// <summary>
    /// mostrar el elemento pasandole el Texto
    /// </summary>
    /// <param name="valor"></param>
    public void MostrarElemento(string valor) {
        ItemTweenTypeSelector eEncontrado = Items.Find(e => e.Texto==valor);
        if (eEncontrado!=null)
        {
            MostrarElemento(eEncontrado.Index, true);
        }
    }
    /// <summary>
    /// mostrar el elemento pasandole el index
    /// </summary>
    /// <param name="index"></param>
    /// <param name="Resaltar"></param>
    public void MostrarElemento(int index, bool Resaltar) {
        if (Resaltar) {
            Ponerseleccionado(index,Items[index].Texto);
        }

        Vector2 posicion = Panel.GetComponent<RectTransform>().anchoredPosition;

        // For the last three buttons, the panel scrolls so the item sits two rows below the top.
        // For example, index 30 with AltoBoton 40 gives y = 28 * 40 = 1120. Botones.Count also
        // counts hidden pooled buttons.
        if (index >= Botones.Count - 3) {
            //lo que es recular
            posicion = new Vector2(Panel.GetComponent<RectTransform>().anchoredPosition.x, (index-2) * AltoBoton); //esto indica donde esta el scroll view
            Panel.GetComponent<RectTransform>().anchoredPosition = posicion;
            return;
        }
        // An item whose top lies within Altolista is already visible, so the scrollbar goes to the
        // top (value 1). Otherwise the panel scrolls the item to the top, for example index 10 *
        // 40 = 400.
        if (index*AltoBoton < Altolista)
        {
            //no lo mueves
            ScrollBar.value = 1;
        }
        else {
            //se esta pasando fuera de la vista del panel
            posicion = new Vector2(Panel.GetComponent<RectTransform>().anchoredPosition.x, index * AltoBoton); //esto indica donde esta el scroll view
            Panel.GetComponent<RectTransform>().anchoredPosition = posicion;
        }

        
    }
    /// <summary>
    /// limpiar items
    /// </summary>
    public void ClearItems() {
        Items.Clear();
        // Buttons are only deactivated, never destroyed, so DameBotonLibre can reuse them.
        foreach (var item in this.Botones) {
            item.SetActive(false);
        }
    }
}//class

public class ItemTweenTypeSelector {
    public GameObject Gameobject;
    public float AltoItem;
    public ItemTweenType_Controller ItemController;
    public string Texto;
    public int Index;
    /// <summary>
    /// Copies the text and index onto the button's controller, and reads the item height from the
    /// size of Boton.
    /// </summary>
    public ItemTweenTypeSelector(GameObject item, string texto,int index) {
        Gameobject=item;
        Texto=texto;
        Index=index;
        ItemController=Gameobject.GetComponent<ItemTweenType_Controller>();
        ItemController.TextoBoton.text=Texto;
        ItemController.Index=Index;
        AltoItem=ItemController.Boton.GetComponent<RectTransform>().sizeDelta.y;
    }

}//class
