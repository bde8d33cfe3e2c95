/*
 * Edits one player's row: it shows the player's name and a dropdown of the active minigame's
 * player types. ToForm fills the dropdown from MinijuegoBase.Activo and preselects the player's
 * current type. ToData maps the selected option's label back to a type through the same minigame,
 * so the labels from NombreFromTipoJugador must convert back to their types.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PanelJugadorItemController : MonoBehaviour
{
    public Text NombreJugador;
    public JugadorBase Jugador;
    public TMP_Dropdown TipoJugador;
    public List<TipoJugador> TipoJugadores;
    public bool Inicializado;
    public void AwakeINT()
    {
        if (!Inicializado)
        {
            Inicializado = true;
        }
    }
    internal void Init(JugadorBase jugadorBase)
    {
        AwakeINT();
        Jugador = jugadorBase;
        ToForm();
    }

    public void ToData()
    {
        // Reads the label of the selected option, not its index, and converts it back to a type.
        Jugador.TipoJugador = TipoJugadorNombre2ID(TipoJugador.options[TipoJugador.value].text);
    }

    public void ToForm()
    {

        CargarComboTipoJugadores();

        NombreJugador.text = Jugador.Nombre;

    }



    public TipoJugador TipoJugadorNombre2ID(string nombre)
    {
        return MinijuegoBase.Activo.TipoJugadorFromNombre(nombre);
    }

    /// <summary>
    /// If the player's current type is not in the list, tipoJugadorDefault stays -1 when it is
    /// assigned. A null list hides the dropdown instead.
    /// </summary>
    void CargarComboTipoJugadores()
    {
        int tipoJugadorDefault = -1;
        TipoJugadores = MinijuegoBase.Activo.DameTiposJugadores();
        if (TipoJugadores != null)
        {


            var tipojugadores = new List<TMP_Dropdown.OptionData>();
            for (int i = 0, n = TipoJugadores.Count; i < n; i++)
            {

                TMP_Dropdown.OptionData newTipoJugador = new TMP_Dropdown.OptionData(MinijuegoBase.Activo.NombreFromTipoJugador(TipoJugadores[i]));
                if (TipoJugadores[i] == Jugador.TipoJugador)
                {
                    tipoJugadorDefault = i;
                }
                tipojugadores.Add(newTipoJugador);
            }
            TipoJugador.options = tipojugadores;
            TipoJugador.value = tipoJugadorDefault;

        }
        else
        {
            TipoJugador.gameObject.SetActive(false);
        }

    }


}
