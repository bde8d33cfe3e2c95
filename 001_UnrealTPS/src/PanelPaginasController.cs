/*
 * Page navigation for paged TMP text. Init binds the text and starts on page 1. The next and
 * previous buttons move pageToDisplay within 1 to pageCount and then update whether each button
 * can be pressed. Porcentaje converts between the current page and a fraction of the page count.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelPaginasController : MonoBehaviour
{
    public TMP_Text textComponent;
    public Button PaginaSiguiente;
    public Button PaginaAnterior;
    public GameObject PanelPaginas;

    float _porcentaje = 0;
    public float Porcentaje
    {
        get
        {

            // For example, page 2 of 4 gives 0.5. Page 1 gives 1/pageCount, not 0.
            return (float)textComponent.pageToDisplay / (float)textComponent.textInfo.pageCount;
        }
        set
        {
            // Traced with 4 pages, 0.3 gives 0.3/0.25 = 1.2, truncated to 1, plus one, so page 2.
            // A value of 1 becomes 99.9, which works out to page 400 and is capped at 4.
            _porcentaje = value!=1?value:99.9f;
            int nuevapagina = (int)(_porcentaje / (1F / (float)textComponent.textInfo.pageCount))+1;
            nuevapagina = nuevapagina > textComponent.textInfo.pageCount ? textComponent.textInfo.pageCount : nuevapagina;
            textComponent.pageToDisplay = nuevapagina;
        }
    }

    public bool HideOverflowControls
    {
        get
        {
            // This also reports hidden when a parent object is inactive.
            return !gameObject.activeInHierarchy;
        }
        set
        {
            gameObject.SetActive(!value);
        }
    }
    public void Init(TMP_Text texto)
    {
        Show();
        textComponent = texto;
        textComponent.pageToDisplay = 1;
        // A new handler is added on each Init call.
        texto.OnPreRenderText += Texto_OnPreRenderText;
    }

    private void Texto_OnPreRenderText(TMP_TextInfo obj)
    {
        Debug.Log("");
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void UpdateBotones()
    {
        // Next is enabled only below the last page and Previous only above page 1.
        PaginaSiguiente.interactable = (textComponent.pageToDisplay < textComponent.textInfo.pageCount);
        PaginaAnterior.interactable = (textComponent.pageToDisplay > 1);
    }

    public void Pagina_Siguiente()
    {
        if (textComponent.pageToDisplay < textComponent.textInfo.pageCount) textComponent.pageToDisplay += 1;
        UpdateBotones();
    }
    public void Pagina_Anterior()
    {
        if (textComponent.pageToDisplay > 1) textComponent.pageToDisplay -= 1;
        UpdateBotones();
    }
}
