using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Modal message box; Show selects the accept button so the keyboard can dismiss it at once.
/// </summary>
public class MSGVariables_Controller : MonoBehaviour
{
    public Text MSG;
    public Text Titulotext;
    public Button Aceptar;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    internal void Show(string mensaje, string Titulo)
    {
        MSG.text = mensaje;
        Titulotext.text = Titulo;
        gameObject.SetActive(true);
        // Selecting after SetActive matters, since an inactive button cannot take selection.
        Aceptar.Select();
    }

    public void Acept_Click()
    {
        Hide();
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }
}
