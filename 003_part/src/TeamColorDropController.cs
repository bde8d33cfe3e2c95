/*
 * Lets a team pick its color from a dropdown of all team colors, each labelled by its color id.
 * AwakeINT builds the options once. ToForm shows the team's current color with Cancel raised, and
 * ToData applies a choice and reports it to the parent TeamItemController. While the list is open,
 * Update paints each option in its color and disables colors held by another team.
 */
using PorralCore;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class TeamColorDropController : MonoBehaviour
{
    public Image IconColor;
    public EquipoBase EquipoBase;
    public TMP_Dropdown DropDown;
    public TeamItemController Padre;
    bool Inicializado;
    bool Cancel = false;
    public void AwakeINT()
    {
        if (!Inicializado)
        {


            var equipocolors = new List<TMP_Dropdown.OptionData>();
            for (int i = 0, n = MinijuegoBase.ColorEquipos.Colores.Count; i < n; i++)
            {

                // Color ids serve as list indexes in ToForm and CambiarColorEquipo, so each
                // color's id must equal its position in Colores.
                TMP_Dropdown.OptionData equipoColor = new TMP_Dropdown.OptionData(MinijuegoBase.ColorEquipos.Colores[i].id.ToString());
                equipocolors.Add(equipoColor);
            }
            DropDown.options = equipocolors;




            Inicializado = true;
        }
    }

    void Update()
    {

        if (DropDown.IsExpanded)
        {
            // Option toggles are matched to colors by position, with the first toggle taking the
            // first color.
            var botones = DropDown.GetComponentsInChildren<Toggle>();

            for (int i = 0, n = botones.Length; i < n; i++)
            {
                Equipocolor equipocolor = MinijuegoBase.ColorEquipos.Colores[i];

                var colorBlock = botones[i].colors;

                colorBlock.normalColor = equipocolor.Color;
                // The highlighted and selected states use the same color at half alpha.
                colorBlock.highlightedColor = new Color(equipocolor.Color.r, equipocolor.Color.g, equipocolor.Color.b, 0.5f);
                colorBlock.selectedColor = colorBlock.highlightedColor;
                botones[i].colors = colorBlock;
                // A color can be chosen only if it belongs to this team or is unassigned, which
                // IDEquipo -1 marks.
                botones[i].interactable = (equipocolor.IDEquipo == EquipoBase.IDEquipo || equipocolor.IDEquipo == -1) ;


            }


        }
    }

    public void Init(EquipoBase Equipobase, TeamItemController Padre)
    {
        AwakeINT();
        this.Padre = Padre;
        this.EquipoBase = Equipobase;
        ToForm();
    }

    public void ToForm()
    {
        // ToData does nothing while Cancel is set, so a ToData call made while the form is being
        // filled is not treated as a user choice. Exceptions are swallowed so that Cancel is
        // always cleared again.
        Cancel = true;
        try
        {



            DropDown.value = EquipoBase.ColorEquipo.id;

            IconColor.color = EquipoBase.ColorEquipo.Color;
            // Only the player running the minigame may change colors.
            DropDown.interactable = MinijuegoBase.Activo.HagoYoElMinijuego;

        }
        catch (System.Exception)
        {


        }
        Cancel = false;
    }
    public void ToData()
    {


        if (!Cancel)
        {
            CambiarColorEquipo(DropDown.options[DropDown.value].text.ToINT());
            Padre.ColorCambiado(EquipoBase.ColorEquipo);
        }
    }
    /// <summary>
    /// TeamsPanelController also calls this for color changes that come from messages. It updates
    /// the data and the icon without telling the parent.
    /// </summary>
    public void CambiarColorEquipo(int idColor)
    {
        EquipoBase.ColorEquipo = MinijuegoBase.ColorEquipos.Colores[idColor];
        IconColor.color = EquipoBase.ColorEquipo.Color;
    }
}
