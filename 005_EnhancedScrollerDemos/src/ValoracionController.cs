using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws a five-star style rating. The integer part of the value, taken as an absolute value and
/// capped at 5, gives the full stars. Any non-zero decimal part adds one half star, and the
/// remaining slots are drawn as empty. For example, 3.5 gives three full stars, one half star and
/// one empty star, while 4.0 gives four full stars and one empty star.
/// </summary>
public class ValoracionController : MonoBehaviour
{
    public Image Estrella;
    public Image Estrella_off;
    public Image Estrella_mitad;

    public Text NumeroValoraciones;
    public Text Publicador;

    public List<GameObject> Estrellas = new List<GameObject>();

    public void PonerValoracion(float valoracion, int NumValoraciones, string Publicador)
    {
        // The publisher and count labels are optional, and each is only written when assigned; the
        // count is shown in parentheses, for example "(12)".
        if (this.Publicador != null)
            this.Publicador.text = Publicador;
        if (NumeroValoraciones != null)
            NumeroValoraciones.text = "(" + NumValoraciones + ")";
        float parteDecimal = helperPTW.ParteDecimal(valoracion, 2);
        int Numero = (int)Mathf.Abs(valoracion);
        Numero = Numero > 5 ? 5 : Numero;
        for (int c = 0; c < Numero; c++)
            Estrellas[c].GetComponent<Image>().sprite = Estrella.sprite;

        if (parteDecimal != 0)
        {
            Estrellas[Numero].GetComponent<Image>().sprite = Estrella_mitad.sprite;
            for (int c = (Numero + 1); c < Estrellas.Count; c++)
                Estrellas[c].GetComponent<Image>().sprite = Estrella_off.sprite;
        }
        else
        {
            for (int c = (Numero); c < Estrellas.Count; c++)
                Estrellas[c].GetComponent<Image>().sprite = Estrella_off.sprite;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
