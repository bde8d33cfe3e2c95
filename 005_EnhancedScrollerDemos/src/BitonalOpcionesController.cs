/*
 * Options panel for a two-tone filter, with a dark and a light color swatch and a threshold
 * slider. Clicking a swatch records which one is being edited, moves the shared color picker under
 * this panel, and opens it with that swatch's current color. The picker then calls back
 * PickColor_Seleccionado, which writes the chosen color to the recorded swatch and closes the
 * picker. Apply only sends "AplicarFiltro_Bitonal" to AvisarA.
 */
using UnityEngine;
using UnityEngine.UI;

public class BitonalOpcionesController : MonoBehaviour
{
    public GameObject AvisarA;
    public Image darkColor;
    public Image lightColor;
    public Slider threshold;
    public PickColorController Pickcolor;
    /// <summary>
    /// Holds "ColorClaro" or "ColorOscuro" until the picker calls back; any other value makes the
    /// callback ignore the color.
    /// </summary>
    public string SeleccionadoColor = "";
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Aplicar_Click()
    {
        if (AvisarA != null)
        {
            AvisarA.SendMessage("AplicarFiltro_Bitonal");
        }
    }
    public void ColorClaro_Click()
    {
        SeleccionadoColor = "ColorClaro";
        Pickcolor.gameObject.transform.SetParent(gameObject.transform);
        Pickcolor.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        Pickcolor.AvisarA = gameObject;
        Pickcolor.Show(lightColor.color);
    }
    public void ColorOscuro_Click()
    {
        SeleccionadoColor = "ColorOscuro";
        Pickcolor.gameObject.transform.SetParent(gameObject.transform);
        Pickcolor.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        Pickcolor.AvisarA = gameObject;
        Pickcolor.Show(darkColor.color);
    }

    public void PickColor_Seleccionado(Color32 Color)
    {
        switch (SeleccionadoColor)
        {
            case "ColorClaro":
                lightColor.color = Color;
                Pickcolor.Hide();
                break;
            case "ColorOscuro":
                darkColor.color = Color;
                Pickcolor.Hide();
                break;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
