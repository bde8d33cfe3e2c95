using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One page button for the file picker; Pagina is the page number it stands for.
/// </summary>
public class FilePickerPaginador : MonoBehaviour
{
    public Text Nombre;
    public FilePicker_UI FilePicker_UI;

    public int Pagina;
    public Color ColorNormal;
    public Color ColorSeleccionado;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void MarcarSeleccionado(bool Valor)
    {
        if (Valor == true)
        {
            gameObject.GetComponent<Image>().color = ColorSeleccionado;
            return;
        }
        gameObject.GetComponent<Image>().color = ColorNormal;
    }
    public void Click()
    {
        // Only highlights this button; clearing the other page buttons is left to other code.
        MarcarSeleccionado(true);
    }
    // Update is called once per frame
    void Update()
    {
    }
}
