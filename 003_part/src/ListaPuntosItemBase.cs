/*
 * Fills one score row with a name, a one-based position and the points formatted with zero
 * decimals, then resets the row's local position and scale.
 */
using PorralCore;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ListaPuntosItemBase : MonoBehaviour
{
    public TextMeshProUGUI Nombre;
    public TextMeshProUGUI Posicion;
    public TextMeshProUGUI Puntos;
    public void Init(string Nombre, int Position, float puntos)
    {
        this.Nombre.text = Nombre;
        Posicion.text = (Position + 1).ToStringPTW();
        Puntos.text = puntos.ToStringSeparacion(0);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
    }

}
