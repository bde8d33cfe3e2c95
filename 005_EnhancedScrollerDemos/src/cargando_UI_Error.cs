/*
 * Shows an error message and, on OK, calls a named method on a chosen object through SendMessage.
 */
using UnityEngine;
using TMPro;

public class cargando_UI_Error : MonoBehaviour
{
    public TextMeshProUGUI MensajeError;
    public GameObject AvisarA;
    public string Function= "";

    void Start()
    {

    }

    public void Show(string mensaje, GameObject AvisarA, string Function= "ErrorOK_Click")
    {
        // An empty message falls back to a default text.
        if (mensaje != "")
        {
            MensajeError.text = mensaje;
        }
        else
        {
            MensajeError.text = "Loading Error...";
        }
        this.AvisarA = AvisarA;
        this.Function = Function;
        this.gameObject.SetActive(true);

    }
    public void OK_click()
    {
        
        // Skipped when AvisarA is null or destroyed. The panel stays open either way, so Hide must
        // be called separately.
        if (AvisarA)
            AvisarA.SendMessage(Function);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
