using UnityEngine;
using UnityEngine.UI;
public class AyudaFuncionesController : MonoBehaviour
{
    public Text Sintaxis;
    public Text Ayuda;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Opens the help panel, then fills in the function's description and its syntax.
    /// </summary>
    public void Show(FuncionLUAPTW Funcion)
    {
        gameObject.SetActive(true);
        Ayuda.text = Funcion.Ayuda;
        Sintaxis.text = Funcion.DameSintaxis(null);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
