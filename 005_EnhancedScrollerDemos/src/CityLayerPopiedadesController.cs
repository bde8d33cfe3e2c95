/*
 * Binds the city-level input controls to a working CityDataPTW. Init copies the values from the
 * scene object into that working copy. ToForm fills the controls from it, and ToPath reads the
 * controls back into it and pushes the result to the scene object. The Cargando flag makes any
 * nested call to ToForm or ToPath return at once while another one is running.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class CityLayerPopiedadesController : MonoBehaviour
{
    public InputField RandomSeed;
    public SliderPTW BlocksX;
    public SliderPTW BlocksZ;
    public SliderPTW MinDistance;
    public SliderPTW MaxDistance;
    public Slider RiverPosition;

    public CityDataPTW cScape;

    PanelOpcionesCScape PanelOpcionesCScape;

    /// <summary>
    /// Set for the length of a ToForm or ToPath call. If a control's change handler calls back into
    /// this class while values are being assigned, the callback returns without doing anything.
    /// </summary>
    bool Cargando;

    public void CrearCiudad_Click()
    {
        ToPath();
        PanelOpcionesCScape.CrearCiudad();
    }

    public void Random_Click()
    {
        // Picks a new seed and builds the city. CrearCiudad_Click calls ToPath again, which does
        // no harm.
        RandomSeed.text = ((int)UnityEngine.Random.Range(0f, 666666f)).ToString();
        ToPath();
        CrearCiudad_Click();
    }

    public void Init(CScapePTW cScape, PanelOpcionesCScape PanelOpcionesCScape)
    {
        // FromCScapePTW reads cScape.CityData.ClimaData, so a CityData is created first if the
        // scene object has none.
        if (cScape.CityData == null)
        {
            cScape.CityData = new CityDataPTW(cScape.MaterialCalles, cScape.MaterialEdificios);
        }
        this.cScape = new CityDataPTW(cScape.MaterialCalles,cScape.MaterialEdificios);
        this.cScape.FromCScapePTW(cScape);
        this.PanelOpcionesCScape = PanelOpcionesCScape;
        ToForm();
    }

    public void ToForm()
    {
        if (Cargando)
        {
            return;
        }
        Cargando = true;

        RandomSeed.text = cScape.RandomSeed.ToString();
        BlocksX.value = cScape.BlocksX;
        BlocksZ.value = cScape.BlocksZ;
        MinDistance.value = cScape.MinDistance;
        MaxDistance.value = cScape.MaxDistance;
        // The river position can range only across the current BlocksX, so its maximum is set
        // before its value.
        RiverPosition.maxValue = cScape.BlocksX;
        RiverPosition.value = cScape.RiverPosition;
        Cargando = false;
    }

    public void ToPath()
    {
        if (Cargando)
        {
            return;
        }
        Cargando = true;
        cScape.RandomSeed = RandomSeed.text.ToINT();
        cScape.BlocksX = (int)BlocksX.value;
        cScape.BlocksZ = (int)BlocksZ.value;
        cScape.MinDistance = (int)MinDistance.value;
        cScape.MaxDistance = (int)MaxDistance.value;
        RiverPosition.maxValue = cScape.BlocksX;
        // The value is clamped when BlocksX shrinks. For example, with BlocksX 5 and a river value
        // of 8, the river is set to 5.
        if (RiverPosition.value > RiverPosition.maxValue)
        {
            RiverPosition.value = RiverPosition.maxValue;
        }
        cScape.RiverPosition  = (int)RiverPosition.value;
        cScape.ToCScapePTW();
        Cargando = false;
    }
    
}
