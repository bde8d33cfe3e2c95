/*
 * One console message row: Init fills in the text, line number and message type and shows the row,
 * and the close button removes the row through the shared console.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsolaITEM_Controller : MonoBehaviour
{

    public Text Texto;
    public int Linea;
    public TipoMensajeConsola TipoMensaje;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
   

    internal void Init(TipoMensajeConsola TipoMensaje, string texto, int linea)
    {
        gameObject.SetActive(true);
        Texto.text = texto;
        Linea = linea;
        this.TipoMensaje = TipoMensaje;
    }

    public void Cerrar_Click()
    {
        LUAPTW_Interprete.Consola.DelElemento(this);
    }
}
