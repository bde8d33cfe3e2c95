/*
 * Badge showing the cart item count; it starts hidden when elementos is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementosCarritoController : MonoBehaviour
{

    public Text numeroelementos;
    public int elementos;

    void Start()
    {

        if (elementos == 0)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    void Update()
    {

    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Updates only the label and field; visibility is changed separately through Show and Hide.
    /// </summary>
    internal void ponerElementos(int numelementos)
    {
        numeroelementos.text = numelementos.ToString();
        this.elementos = numelementos;
    }

	internal void Hide()
	{
		gameObject.SetActive(false);
	}
}
