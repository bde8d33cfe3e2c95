/*
 * Shows which store tab is active, with a translated caption and an icon chosen by the tab's enum
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PestanaTiendaController : MonoBehaviour
{
    /// <summary>
    /// The declared order matters, because each value's integer is used as an index into Iconos.
    /// </summary>
    public enum PestanasTiendaType
    {
        Home,
        Descargas,
        Carrito,
        Favoritos,
        Opciones
    }

    public Text TextoPestana;
    public Image IconoPestana;
    /// <summary>
    /// Needs one entry per PestanasTiendaType value, in enum order, for example Carrito (2) uses
    /// Iconos[2].
    /// </summary>
    public List<Image> Iconos;

    private PestanasTiendaType _Pestana;

    /// <summary>
    /// Setting this both stores the value and refreshes the caption and icon, so assigning the same
    /// tab again still redraws them.
    /// </summary>
    public PestanasTiendaType Pestana
    {
        get => _Pestana;
        set
        {
            _Pestana = value;
            MostrarPestana(value);
        }
    }

    private void MostrarPestana(PestanasTiendaType Pestana)
    {
        switch (Pestana)
        {
            case PestanasTiendaType.Home:
                TextoPestana.text = helperPTW.Traducir("TextoPestanaTienda");
                break;
            case PestanasTiendaType.Descargas:
                TextoPestana.text = helperPTW.Traducir("TextoPestana_Descargas");
                break;
            case PestanasTiendaType.Carrito:
                TextoPestana.text = helperPTW.Traducir("TextoPestana_Carrito");
                break;
            case PestanasTiendaType.Favoritos:
                TextoPestana.text = helperPTW.Traducir("TextoPestana_Favoritos");
                break;
            case PestanasTiendaType.Opciones:
                TextoPestana.text = helperPTW.Traducir("TextoPestana_Opciones");
                break;
        }

        IconoPestana.sprite = Iconos[(int)Pestana].sprite;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
