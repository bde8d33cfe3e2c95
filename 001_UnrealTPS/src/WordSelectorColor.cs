/*
 * A color picker panel: Show stores a target object and a message name, then activates the panel.
 * Picking swatch i sends that message with the swatch's hex color, or NoColor for index 13 or
 * above, then hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class WordSelectorColor : MonoBehaviour
{
    public List<Image> Colores = new List<Image>();
    public GameObject AvisarA;
    public string Mensaje;
    void Start()
    {
    }

    public void Seleccionado(int i)
    {
        if (i < 13)
        {
            var color = WordPTW.ColorToHexString(Colores[i].color);
            AvisarA.SendMessage(Mensaje, color);
        }
        else
        {
            AvisarA.SendMessage(Mensaje, "NoColor");
        }
        Hide();
    }



    public void Show(GameObject AvisarA,string Mensaje)
    {
        this.AvisarA = AvisarA;
        this.Mensaje = Mensaje;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
