/*
 * A picker entry for one texture. Init fills its image, name and ID. Its UI callbacks then raise
 * events that carry the shown name, the ID and the probability slider value truncated to an int.
 * Click and Click_Opciones show the slider only while the toggle is on. The main toggle is refused
 * while the environment controller is regenerating.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotonImagen : MonoBehaviour
{
    public delegate void ClickDelegado(string nombre,int ID,int probabilidad);
    public event ClickDelegado ClickEvent;
    public event ClickDelegado ClickOpcionesEvent;
    public event ClickDelegado ClickPricipal;
    public event ClickDelegado SeleccionadaTierraSwap;

    public Toggle Toggle;
    public Toggle Principal;
    public RawImage Imagen;
    public Text Nombre;
    public Slider Probabilidad;
    public int ID;
    public void Click()
    {

        Probabilidad.gameObject.SetActive(Toggle.isOn);
        if (ClickEvent != null)
        {
            ClickEvent((Nombre.text), ID, (int)Probabilidad.value);
        }
    }
    public void Pricipal_Click()
    {
        // While regenerating, the main toggle is switched back off and no event is raised.
        if (EnviromentPTW.EnviromentPTW_Controller.Regenerando)
        {
            Principal.isOn = false;
        }
        else
        {
            if (ClickPricipal != null)
            {
                ClickPricipal((Nombre.text), ID, (int)Probabilidad.value);
            }
        }
    }

    public void Click_Opciones()
    {
        Probabilidad.gameObject.SetActive(Toggle.isOn);
        if (ClickOpcionesEvent != null)
        {
            ClickOpcionesEvent((Nombre.text), ID, (int)Probabilidad.value);
        }
    }

    public void SeleccionadaTierraSwap_Click()
    {
        // Only a right mouse button release in this frame raises the swap event; other clicks are
        // ignored.
        if(Input.GetMouseButtonUp(1)){//right
            if(SeleccionadaTierraSwap != null){
                SeleccionadaTierraSwap((Nombre.text), ID, (int)Probabilidad.value);
            }
        }
    }
    public void Init(Texture2D textura, string nombre, int ID)
    {
        if (Principal != null)
        {
            // The entry with ID 0 starts as the main one; Principal may be unassigned, hence the
            // null check.
            Principal.isOn = ID == 0;
        }
        // The toggle and slider are looked up among the children, inactive ones included, so a
        // hidden slider is still found; the slider's visibility then follows the toggle.
        Toggle = GetComponentInChildren<Toggle>( true );
        Imagen.texture = textura;
        Nombre.text = nombre;
        Probabilidad = GetComponentInChildren<Slider>(true);
        this.ID = ID;
        Probabilidad.gameObject.SetActive(Toggle.isOn);

    }

    private void Awake()
    {
    }
}
