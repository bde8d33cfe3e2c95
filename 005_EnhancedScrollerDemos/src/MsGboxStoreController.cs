/*
 * Shows a one-line message box that fills its text, becomes visible, and hides again when its
 * accept button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsGboxStoreController : MonoBehaviour
{
    public Text Text;

    public void Show(string Mensaje)
    {
        Text.text = Mensaje;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Aceptar_Click()
    {
        Hide();
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
