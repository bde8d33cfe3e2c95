using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Boton que actua dentro del controller de seleccionar ease
/// </summary>
public class ItemTweenType_Controller : MonoBehaviour,IScrollHandler {
    /// <summary>
    /// Scroll events over this button go to the list's ScrollRect, so the list keeps scrolling
    /// while the pointer is over an item.
    /// </summary>
    public ScrollRect Scroll;
    public int Index; //indice del boton
    /// <summary>
    /// Texto del boton
    /// </summary>
    public Text TextoBoton;
    /// <summary>
    /// boton a deshabilitar y habilitar
    /// </summary>
    public GameObject Boton;//boton a deshabilitar y habilitar
    /// <summary>
    /// alto del boton
    /// </summary>
    public float AltoBoton;//alto del boton
    public Color ColorResalte;
    public Color ColorNormal;
    public Color ColorPelota;
    public float From, To, tiempo;
    public Transform Pelota;
    public bool _animar = true;
    public Image Grafica;
    public bool Animar {
        get {
            return _animar;
        }
        set {
            _animar = value;
        }
    }

    /// <summary>
    /// se llama al iniciar el boton de manera dinamica
    /// </summary>
    /// <param name="index">index interno del boton</param>
    /// <param name="texto">texto de boton</param>
    public void Init(int index, string texto) {
        Index=index;//indice del boton
        TextoBoton.text=texto;//texto del boton
    }
    public GameObject AvisarA;
    public string Mensaje;
    /// <summary>
    /// se invoca cuando se selecciona el boton
    /// </summary>
    public void SeleccionarItem() {
        Resaltar(true);//poner color al boton
        if (AvisarA!=null)
        {
            AvisarA.SendMessage(Mensaje, TextoBoton.text);
        }
    }
    /// <summary>
    /// poner o quitar color al boton dependiendo si esta o no seleccionado
    /// </summary>
    /// <param name="valor">valor</param>
    public void Resaltar(bool valor) {
        if (valor) {
            Boton.GetComponent<Image>().color=ColorResalte;
        }else {
            Boton.GetComponent<Image>().color=ColorNormal;
        }
    }
 
	void Start () {
        // The height is read from the RectTransform in Start, so AltoBoton keeps its serialized
        // value until this button's Start has run.
        AltoBoton=Boton.GetComponent<RectTransform>().sizeDelta.y;
	}
	void Update () {
		
	}
    public void Animate() {
    }
    
    /// <summary>
    /// Moves the preview ball along x only, using the easing named by the button text; y keeps its
    /// current value. Porcentaje runs from 0 to 1 and comes from the selector's tween.
    /// </summary>
    internal void UpdatePosition(float Porcentaje) {
        if (!Animar)
        {
            return;
        }
        Vector3 posicion = Vector3PTW.Lerp(new Vector3(From, From, From), new Vector3(To, To, To), Porcentaje, this.TextoBoton.text);
        Pelota.GetComponent<Image>().color = ColorPelota;
        Pelota.GetComponent<RectTransform>().anchoredPosition = new Vector2(posicion.x, Pelota.GetComponent<RectTransform>().anchoredPosition.y);


    }
    /// <summary>
    /// Fades the ball's alpha from 1 to 0 with the button's own easing. The rgb values stay as
    /// UpdatePosition set them.
    /// </summary>
    internal void updateAlpha(float Porcentaje) {
        if (!Animar) {
            return;
        }
        Vector3 posicion = Vector3PTW.Lerp(new Vector3(1, 1, 1), new Vector3(0, 0, 0), Porcentaje, this.TextoBoton.text);
        Pelota.GetComponent<Image>().color = new Color(Pelota.GetComponent<Image>().color.r, Pelota.GetComponent<Image>().color.g, Pelota.GetComponent<Image>().color.b, posicion.x);
    }

    public void OnScroll(PointerEventData eventData) {
        Scroll.OnScroll(eventData);
    }
}
