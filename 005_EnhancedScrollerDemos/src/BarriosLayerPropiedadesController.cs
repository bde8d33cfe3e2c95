/*
 * Binds the form's sliders and toggles to the district held in cScape.BarrioActivo and runs the
 * build and delete actions for it. Init stores the references and calls ToForm, which copies the
 * district's street settings into the widgets through BarrioActivoData. ToPath and ToPath_Offset
 * go the other way: they read the widgets into BarrioActivoData, write it back to the district and
 * regenerate it. The Cargando flag is shared by all three methods. While it is set, ToPath and
 * ToPath_Offset return without writing, so filling the form cannot write half-loaded values back.
 * Every action that changes the district first pushes an undo snapshot of it.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;
using CScape;

public class BarriosLayerPropiedadesController : MonoBehaviour
{
    public CScapePTW cScape;

    public SliderPTW blockWidth;
    public SliderPTW sectionWidth;
    public SliderPTW blockDepth;
    public SliderPTW sectionDepth;
    public SliderPTW slitRB;
    public SliderPTW slitLF;
    public SliderPTW MaterialID1; 
    public SliderPTW MaterialID2; 
    public SliderPTW MaterialID3; 
    public SliderPTW MaterialSideWalk; 
    public SliderPTW MaterialRoadID;  
    public SliderPTW SideWalkSize;  
    public SliderPTW MinFloors; 
    public SliderPTW MaxFloors; 
    public Toggle BarrioGraffiti;
    public Toggle BarrioAdvertising;
    public Toggle ShopsLights;
    public SliderPTW OffsetX; 
    public SliderPTW OffsetZ;



    public GameObject Tapartodo;

    /// <summary>
    /// Scratch copy of the active district's settings. It is refilled from the street modifier
    /// before every read and every write.
    /// </summary>
    public BarrioDataPTW _BarrioActivo = new BarrioDataPTW();
    public BarrioDataPTW BarrioActivoData = new BarrioDataPTW();
    /// <summary>
    /// True while ToForm, ToPath or ToPath_Offset is running. Both ToPath methods do nothing while
    /// it is set.
    /// </summary>
    public bool Cargando; 

    PanelOpcionesCScape PanelOpcionesCScape;

    void Awake()
    {
        // Starts at 0, so BuildKey_Press creates buildings until another accordion item is opened.
        ItemActivoIndex = 0; 
    }
    public void Init(CScapePTW cScape, PanelOpcionesCScape PanelOpcionesCScape)
    {
        this.cScape = cScape;
        this.PanelOpcionesCScape = PanelOpcionesCScape;
        ToForm();
        
    }

    public void CrearEdificios_Click()
    {
        // The snapshot is taken before the panel rebuilds, so undo returns to the state before the
        // buildings existed.
        cScape.AddUndo(cScape.BarrioActivo);    
        PanelOpcionesCScape.CrearEdificios_Click();
        // The button is hidden once buildings exist. ToForm shows it again only while the district
        // has no BUILDING elements.
        MakeBuildings.SetActive(false);
        
    }
    public void CrearDetalles_Click()
    {
        cScape.AddUndo(cScape.BarrioActivo);
        PanelOpcionesCScape.CrearDetallesStreet_Click();
        MakeDetalles.SetActive(false);

    }
    public void CrearBusStops_Click()
    {
        cScape.AddUndo(cScape.BarrioActivo);
        PanelOpcionesCScape.CrearParadadeBus_click();
        MakeBusStops.SetActive(false);
    }

    public int ItemActivoIndex;
    /// <summary>
    /// Only an opening item updates the index. Closing an item leaves the last opened index in
    /// place.
    /// </summary>
    public void OnToggleItem(AccordionItem item)
    {
        if (item.Open)
        {
            ItemActivoIndex = item.index; 
        }
    }


    public Toggle DeleteFast;
    public GameObject MakeBuildings;
    public GameObject MakeDetalles;
    public GameObject MakeBusStops; 
    public Toggle HideStreet; 

    public void ToForm()
    {
        // Set before any widget value is written, so any ToPath call made meanwhile is ignored.
        Cargando = true; 
        if (cScape.BarrioActivo != null)
        {
            BarrioActivoData.FromStreetModifier(cScape.BarrioActivo);
            blockWidth.value = BarrioActivoData.blockWidth; 
            sectionWidth.value = BarrioActivoData.sectionWidth;
            blockDepth.value = BarrioActivoData.blockDepth;
            sectionDepth.value = BarrioActivoData.sectionDepth;
            slitRB.value = BarrioActivoData.slitRB;
            slitLF.value = BarrioActivoData.slitLF;
            MaterialID1.value = BarrioActivoData.MaterialID1;
            MaterialID2.value = BarrioActivoData.MaterialID2;
            MaterialID3.value = BarrioActivoData.MaterialID3;
            MaterialSideWalk.value = BarrioActivoData.MaterialSideWalk;
            MaterialRoadID.value = BarrioActivoData.MaterialRoadID;
            SideWalkSize.value = BarrioActivoData.SideWalkSize;
            MinFloors.value = BarrioActivoData.MinFloors;
            MaxFloors.value = BarrioActivoData.MaxFloors;
            BarrioGraffiti.isOn = BarrioActivoData.BarrioGraffiti;
            BarrioAdvertising.isOn = BarrioActivoData.BarrioAdvertising;
            ShopsLights.isOn = BarrioActivoData.ShopsLights;
            OffsetX.value = BarrioActivoData.OffsetX;
            OffsetZ.value = BarrioActivoData.OffsetZ;
            HideStreet.isOn = BarrioActivoData.HideStreet; 


            // Each create button is shown only while the district has no elements of its type.
            MakeBuildings.SetActive(!cScape.BarrioActivo.TieneElementosdelTipo(CScapeTipoElemento.BUILDING));
            MakeDetalles.SetActive(!cScape.BarrioActivo.TieneElementosdelTipo(CScapeTipoElemento.DETAILS));
            MakeBusStops.SetActive(!cScape.BarrioActivo.TieneElementosdelTipo(CScapeTipoElemento.BusStop));

            Tapartodo.SetActive(false);

        }
        else
        {
            // With no active district, Tapartodo is shown and the widgets keep their old values.
            Tapartodo.SetActive(true);
        }
        Cargando = false; 

    }

    public void DeleteBarrio_click()
    {
        if (cScape.BarrioActivo != null)
        {
            cScape.AddUndo(cScape.BarrioActivo);
            cScape.DemolirBarrio(cScape.BarrioActivo, DeleteFast.isOn);
            // The district is gone, so the create-buildings button is shown again and the other
            // property forms are refreshed.
            MakeBuildings.SetActive(true);
            PanelOpcionesCScape.UpdateFormulariosPropiedades();
        }
    }
    public void DeleteDetalles_click()
    {
        if (cScape.BarrioActivo != null)
        {
            cScape.AddUndo(cScape.BarrioActivo);
            cScape.BarrioActivo.EliminarTodo(CScapeTipoElemento.DETAILS);
            MakeDetalles.SetActive(true);
        }

    }
    public void DeleteBusStop_click()
    {
        if (cScape.BarrioActivo != null)
        {
            cScape.AddUndo(cScape.BarrioActivo);
            cScape.BarrioActivo.EliminarTodo(CScapeTipoElemento.BusStop);
            MakeBusStops.SetActive(true);
        }
    }

    /// <summary>
    /// Writes back only the two offsets. The data is first reloaded from the modifier, so every
    /// other field is written back unchanged. Unlike ToPath, it regenerates only the details.
    /// </summary>
    public void ToPath_Offset()
    {
        if (!Cargando)
        {
            Cargando = true;
            cScape.AddUndo(cScape.BarrioActivo);
            BarrioActivoData.FromStreetModifier(cScape.BarrioActivo);
            // The cast truncates the slider value, for example 3.7 becomes 3.
            BarrioActivoData.OffsetX = (int)OffsetX.value;
            BarrioActivoData.OffsetZ = (int)OffsetZ.value;
            BarrioActivoData.ToStreetModifier(cScape.BarrioActivo);
            cScape.BarrioActivo.GenerateDetails();
            Cargando = false;
        }
    }
    public void ToPath()
    {
        if (!Cargando)
        {
            // The undo snapshot is taken before anything is written. The reload also means fields
            // this method does not set, such as the offsets, keep the modifier's current values.
            cScape.AddUndo(cScape.BarrioActivo);
            BarrioActivoData.FromStreetModifier(cScape.BarrioActivo);
            Cargando = true;
            BarrioActivoData.blockWidth = (int)blockWidth.value;
            BarrioActivoData.sectionWidth = (int)sectionWidth.value;
            BarrioActivoData.blockDepth = (int)blockDepth.value;
            BarrioActivoData.sectionDepth = (int)sectionDepth.value;
            BarrioActivoData.slitRB = (int)slitRB.value;
            BarrioActivoData.slitLF = (int)slitLF.value;
            BarrioActivoData.MaterialID1 = (int)MaterialID1.value;
            BarrioActivoData.MaterialID2 = (int)MaterialID2.value;
            BarrioActivoData.MaterialID3 = (int)MaterialID3.value;
            BarrioActivoData.MaterialSideWalk = (int)MaterialSideWalk.value;
            BarrioActivoData.MaterialRoadID = (int)MaterialRoadID.value;
            BarrioActivoData.SideWalkSize = (int)SideWalkSize.value;
            BarrioActivoData.MinFloors = (int)MinFloors.value;
            BarrioActivoData.MaxFloors = (int)MaxFloors.value;
            // The randomizer's floor range follows the form too, so later generation uses the same
            // min and max floors.
            cScape.CScapeRandomizer.minFloors = BarrioActivoData.MinFloors;
            cScape.CScapeRandomizer.maxFloors = BarrioActivoData.MaxFloors;
            BarrioActivoData.BarrioGraffiti = BarrioGraffiti.isOn;
            BarrioActivoData.BarrioAdvertising = BarrioAdvertising.isOn;
            BarrioActivoData.ShopsLights = ShopsLights.isOn;
            BarrioActivoData.HideStreet = HideStreet.isOn; 
            
           
            BarrioActivoData.ToStreetModifier(cScape.BarrioActivo);
            

            // Rebuilds the street from the values just written.
            cScape.BarrioActivo.StreetModifier.ModifyStreet();
            Cargando = false;
        }


    }

   

    internal void BuildKey_Press()
    {
        // Only index 0 (buildings) and index 1 (details) start an action. Any other open item
        // makes the key do nothing.
        switch (ItemActivoIndex)
        {
            case 0:
                {
                    CrearEdificios_Click();
                    break;
                }
            case 1:
                {
                    CrearDetalles_Click();
                    break;
                }           
        }
    }
    internal void Delete_click()
    {
        DeleteBarrio_click();
    }
}
