/*
 * Lets the user pick how a mini-game ends and shows the matching editor panel. Init fills the
 * dropdown once from the mini-game's FinishGameTypes and makes sure FinishGameData exists. ToForm
 * then destroys any previous panel, instantiates the prefab for the data's Tipo and initialises it
 * with that data. When the dropdown changes to a different type, a new finish object replaces the
 * old data, the change event fires and the panel is rebuilt.
 */
using System.Collections.Generic;
using PorralCore;
using TMPro;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;
using Dropdown = UnityEngine.UI.Dropdown;
using Toggle = UnityEngine.UI.Toggle;

public class FinishGameController : MonoBehaviour {
    public Dropdown FinishGameType;
    public List<GameObject> FinishGamePrefabs = new List<GameObject>();
    public MinijuegoBase Minijuego;
    public FinishGameBaseController PanelFinishActivo;
    public Transform PanelFinishGame;
    public RectTransform MyRect;
    public bool ComboFinishGameCargado = false;

    public void Init (MinijuegoBase Minijuego)
    {
        this.Minijuego = Minijuego;
        CargarComboFinishGame();
        ToForm();

    }

    public virtual void ToForm()
    {
        if(PanelFinishActivo!= null)
        {
            GameObject.Destroy(PanelFinishActivo.gameObject);
        }

        PanelFinishActivo = null;

        // FinishGamePrefabs must be ordered as time, points, then time-or-points. Nodefinido
        // leaves no panel, while Meta and any other type only log an error.
        switch (Minijuego.FinishGameData.Tipo)
        {
            case FinishGameTipo.Time:
                var pa = GameObject.Instantiate(FinishGamePrefabs[0], PanelFinishGame);
                PanelFinishActivo = pa.GetComponentInChildren<FinishGameTimeController>();
                break;

            case FinishGameTipo.Points:

                var pa1 = GameObject.Instantiate(FinishGamePrefabs[1], PanelFinishGame);
                PanelFinishActivo = pa1.GetComponentInChildren<FinishGamePuntosController>();
                break;

            case FinishGameTipo.Time_or_Points:
                var pa2 = GameObject.Instantiate(FinishGamePrefabs[2], PanelFinishGame);
                PanelFinishActivo = pa2.GetComponentInChildren<FinishGameTimeOrPuntosController>();
                break;
            case FinishGameTipo.Nodefinido:
                break;
            case FinishGameTipo.Meta:
            default:

                Debug.LogError("FinishGameController no definido!!!!");
                break;
        }

        // The panel stays null when no prefab was instantiated or the prefab lacks the expected
        // component.
        if(PanelFinishActivo != null)
        PanelFinishActivo.Init(Minijuego.FinishGameData, this);

    }

    public void FinishGameType_change()
    {
        // Each option carries the enum value as the integer ID given when the combo was built, and
        // DameID reads it back.
        var Tipo = (FinishGameTipo)(int)FinishGameType.options[FinishGameType.value].DameID();
        // Selecting the type that is already set keeps the existing data, so its settings are not
        // replaced by a fresh object.
        if (Minijuego.FinishGameData == null || Minijuego.FinishGameData.Tipo != Tipo)
        {
            Minijuego.FinishGameData = MinijuegoBase.CrearFinishObject(Tipo);
            MinijuegoBase.MinijuegoChangeRaiseEvent();
            ToForm();
        }    
    }

    void CargarComboFinishGame() {

        // The first call builds the options; later calls only sync the dropdown to whatever data
        // already exists.
        if (!ComboFinishGameCargado)
        {
            ComboFinishGameCargado = true;
            this.FinishGameType.options.Clear();

            var Items = new List<Dropdown.OptionData>();
            for (int i = 0, n = Minijuego.FinishGameTypes.Count; i < n; i++)
            {

                var B = new OptionDataPTW(Minijuego.FinishGameTypes[i].DameDescripcion()
                   , (int)Minijuego.FinishGameTypes[i]);
                Items.Add(B);
            }
            this.FinishGameType.options = Items;


            // On the first load, data of any type other than the first listed option is replaced.
            // For example, with the list [Time, Points], existing Points data becomes a fresh Time
            // object.
            var Tipo = (FinishGameTipo)(int)FinishGameType.options[0].DameID();
            if (Minijuego.FinishGameData == null || Minijuego.FinishGameData.Tipo != Tipo)
            {
                Minijuego.FinishGameData = MinijuegoBase.CrearFinishObject(Tipo);

            }
        }
        else {

            if (Minijuego.FinishGameData != null)
            {
                // ValuebyID selects the option whose stored ID equals the data's Tipo.
                FinishGameType.ValuebyID((int)Minijuego.FinishGameData.Tipo);
            }
            else
            {
                // With no data, the first option's type is used to create it.
                var Tipo = (FinishGameTipo)(int)FinishGameType.options[0].DameID();

                Minijuego.FinishGameData = MinijuegoBase.CrearFinishObject(Tipo);
            }
        }




    }

    

	
}
