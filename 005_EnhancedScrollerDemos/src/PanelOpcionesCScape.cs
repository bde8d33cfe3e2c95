/*
 * Coordinates the CScape editing panels. Init links to one CScapePTW, subscribes to its selection
 * and undo/redo events, sets up the child property panels and turns edit mode on. OnDisable undoes
 * these steps. Selection events open the matching accordion item and record the active
 * neighbourhood or building. Keyboard shortcuts are read through InputPTW under this object's
 * name, so they fire only while this module is the active one.
 */
using UnityEngine;
using UnityEngine.UI;
using CScape;
using UIWidgets;

public class PanelOpcionesCScape : MonoBehaviour
{
    public CityLayerPopiedadesController CityLayerPropiedades;
    public BarriosLayerPropiedadesController BarriosLayerPropiedades;
    public CScapeClimaPropiedadesController ClimaOpciones;
    public BuildingPropiedadesController BuildingPropiedades;
    public Accordion Accordeon;
    public AccordionItem ItemActivo;
    public Button Undo;
    public Button Redo;
    
    CScapePTW cScape;
    public void Init(CScapePTW cScape)
    {

        InputPTW.SetModuloActivo(this.name);

        // The handlers are removed from the previous city first, so that switching cities does not
        // leave them attached twice or attached to an old object.
        if (this.cScape != null)
        {
            AsociarEventos(false, this.cScape);
        }
        this.cScape = cScape;
        AsociarEventos(true, this.cScape);
        CityLayerPropiedades.Init(cScape, this);
        BarriosLayerPropiedades.Init(cScape, this);
        ClimaOpciones.Init(cScape);
        this.gameObject.SetActive(true);
        CScape.BuildingModifier.ModoEdicion = true;
    }

    /// <summary>
    /// Turns off the edit-mode flag and gives up the active input module, whichever city was
    /// linked.
    /// </summary>
    private void OnDisable()
    {
        if (cScape != null)
        {
            AsociarEventos(false, cScape);
            cScape.ExitEditMode();
        }
        CScape.BuildingModifier.ModoEdicion = false; 
        InputPTW.SetModuloActivo();
    }

    public void Undo_Click()
    {
        cScape.MakeUndo();
    }
    public void Redo_Click()
    {
        cScape.MakeRedo();
    }

    internal void CrearEdificios_Click()
    {
        cScape.CrearEdificios();
    }
    internal void CrearDetallesStreet_Click()
    {
        cScape.CrearDetallesStreet();
    }
    internal void CrearParadadeBus_click()
    {
        cScape.CrearBusStop();
    }

    public void OnToggleItem(AccordionItem item)
    {
        ItemActivo = item;
    }

    public void AsociarEventos(bool Asociar, CScapePTW cScape)
    {
        if (cScape != null )
        {
            if (Asociar)
            {
                cScape.BarrioSeleccionado += CScape_BarrioSeleccionado;
                cScape.SeleccionadoEdificio += CScape_SeleccionadoEdificio;
                cScape.AddRedoEvent += CScape_AddRedoEvent;
                cScape.AddUndoEvent += CScape_AddUndoEvent;
                cScape.MakeRedoEvent += CScape_MakeRedoEvent;
                cScape.MakeUndoEvent += CScape_MakeUndoEvent;
            }
            else
            {
                cScape.BarrioSeleccionado -= CScape_BarrioSeleccionado;
                cScape.SeleccionadoEdificio -= CScape_SeleccionadoEdificio;
                cScape.AddRedoEvent -= CScape_AddRedoEvent;
                cScape.AddUndoEvent -= CScape_AddUndoEvent;
                cScape.MakeRedoEvent -= CScape_MakeRedoEvent;
                cScape.MakeUndoEvent -= CScape_MakeUndoEvent;
            }
        }
    }

    private void CScape_MakeUndoEvent()
    {
        UpdateUndoBotones();
    }
    private void CScape_MakeRedoEvent()
    {
        UpdateUndoBotones();
    }

    private void CScape_AddUndoEvent()
    {
        UpdateUndoBotones();
    }

    private void CScape_AddRedoEvent()
    {
        UpdateUndoBotones();
    }

    /// <summary>
    /// All four undo/redo events end here, so the buttons are enabled only while the matching stack
    /// has entries.
    /// </summary>
    private void UpdateUndoBotones()
    {
        Undo.interactable = cScape.Undo.Count > 0;
        Redo.interactable = cScape.Redo.Count > 0;
    }

    /// <summary>
    /// Accordion item 2 is the building panel. A null element skips the selection change, but the
    /// property forms are still refreshed.
    /// </summary>
    private void CScape_SeleccionadoEdificio(GameObject elemento, BuildingModifier modifier)
    {
        if (elemento != null)
        {
            Accordeon.Open( Accordeon.DataSource[2]);
            cScape.EdificioActivo = cScape.DameEdificio(modifier);
        }
        UpdateFormulariosPropiedades();
    }

    /// <summary>
    /// Item 1 is the neighbourhood panel. Selecting a neighbourhood clears the active building.
    /// </summary>
    private void CScape_BarrioSeleccionado(GameObject elemento, StreetModifier modifier, Vector2 coords)
    {
        if (elemento != null)
        {
            Accordeon.Open(Accordeon.DataSource[1]);
            cScape.BarrioActivo = cScape.DameBarrio(coords);
            cScape.EdificioActivo = null;
        }
        UpdateFormulariosPropiedades();
    }

    public void Update()
    {
        if ((InputPTW.GetKeyDown(KeyCode.Z,this.name) && InputPTW.Control))
        {
            Undo_Click();
        }

        if ((InputPTW.GetKeyDown(KeyCode.Y, this.name) && InputPTW.Control))
        {
            Redo_Click();
        }
        
        // ItemActivo is read with no null check. It has to be assigned, in the inspector or
        // through OnToggleItem, before B or Delete is pressed.
        if (InputPTW.GetKeyDown(KeyCode.B, this.name) && ItemActivo.index == 1)
        {
            BarriosLayerPropiedades.BuildKey_Press();
        }
        if (InputPTW.GetKeyDown(KeyCode.Delete, this.name))
        {
            // Delete acts on whichever accordion item is open: 1 deletes the neighbourhood and 2
            // deletes the building. Any other index does nothing.
            switch (ItemActivo.index)
            {
                case 1:
                    BarriosLayerPropiedades.Delete_click();
                    break;
                case 2:
                    BuildingPropiedades.Delete_Click();
                    break;
            }
        }
    }

    /// <summary>
    /// An empty city is built at once. Otherwise a Yes/No box asks for confirmation and names
    /// "CrearCiudadInt" as its callback. That method has to keep its name and stay public.
    /// </summary>
    internal void CrearCiudad()
    {
        if (cScape.Barrios.Count == 0)
        {
            CrearCiudadInt();
            return;
        }
        HelperCache.MsgBox_Iniciar(this.gameObject, "Make City".Traducir(), "Do you want DELETE this city and build a new city?".Traducir(), MsgboxIcon.Question,
         MsgboxButtons.Yes_No, "CrearCiudadInt", "");
    }

    public void CrearCiudadInt()
    {
        // The city is rebuilt from its own XML serialization, so the settings that ToPath wrote
        // earlier are used.
        cScape.CrearCiudad(cScape.ToXML().ToString());
        UpdateFormulariosPropiedades();
    }

    public void UpdateFormulariosPropiedades()
    {
        BarriosLayerPropiedades.Init(cScape, this);
        BuildingPropiedades.Init(cScape, this);
    }
}
