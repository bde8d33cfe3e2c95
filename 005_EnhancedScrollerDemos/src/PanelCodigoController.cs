using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class PanelCodigoController : MonoBehaviour
{    
    public RectTransform Content;
    public InputField CodigoScreen;

    

    /// <summary>
    /// Setting the code resizes both the input field and the scroll content to the text's preferred
    /// height plus a 16-unit margin. For example, a preferred height of 200 gives 216.
    /// </summary>
    public string Codigo
    {
        set {
            CodigoScreen.text = value;
            //Cojemos la altura para que se adapte al numero de caracteres
            float valor = LayoutUtility.GetPreferredHeight(CodigoScreen.GetComponent<RectTransform>()) +16;
            CodigoScreen.GetComponent<RectTransform>().sizeDelta = new Vector2(CodigoScreen.GetComponent<RectTransform>().sizeDelta.x, valor);
            Content.sizeDelta = new Vector2(Content.sizeDelta.x,valor);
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
