/*
 * Edits the look of a RoadSplinePTW and is opened by PanelOpcionesRoadController through Init,
 * which passes the road and that parent. ToForm and ToData both switch on Road.TipoRoad: ToForm
 * hides the river, road and lava sub-panels, sets the translated caption and fills the matching
 * one, while ToData writes the form back for that kind. Closing, by button or by the object being
 * disabled, saves through ToData and then calls the parent, which shows the road's direction
 * marker again.
 */
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public partial class PanelPropiedadesRoadController : MonoBehaviour
{
    public Slider _Metallic;
    public Slider _GlossMapScale;
    public Text NombreMaterial;
    public PanelMaterialesController PanelMateriales;
    private PanelOpcionesRoadController Padre;
    public Text CaptionText;
    public RoadSplinePTW Road;
    public GameObject PanelRio;
    public GameObject PanelRoad;
    public GameObject PanelLava;
    public RawImage MaterialIcon;
    public SpinnerFloat Tiling_X;
    public SpinnerFloat Tiling_Y;
    public SpinnerFloat Offset_X;
    public SpinnerFloat Offset_Y;
    public Toggle AnimateOffset;
    private bool Cargando;

    public void Init(RoadSplinePTW Road, PanelOpcionesRoadController Padre)
    {
        this.Road = Road;
        // Padre must be set before the panel is ever disabled, because Close_Click calls back into
        // it.
        this.Padre = Padre;
        ToForm();
        gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        Close_Click();
    }

    public void ToForm()
    {
        PanelRio.SetActive(false);
        PanelRoad.SetActive(false);
        PanelLava.SetActive(false);
        switch (Road.TipoRoad)
        {
            case TipoRoad.Carretera:
                CaptionText.text = helperPTW.Traducir("Road Properties");
                ToFormRoad();
                break;
            case TipoRoad.Rio:
                CaptionText.text = helperPTW.Traducir("River Properties");
                ToFormRiver();
                break;
            case TipoRoad.Lava:
                CaptionText.text = helperPTW.Traducir("Lava Properties");
                ToFormLava();
                break;
        }
    }

    private void ToFormLava()
    {
        PanelLava.SetActive(true);
    }

    private void ToFormRiver()
    {
        PanelRio.SetActive(true);
    }

    public void SelectMaterial_Click()
    {
        PanelMateriales.Show();
        // Both handlers are added on every click; the selection handler later removes only itself,
        // while Descargado removes both.
        PanelMateriales.MaterialSeleccionadoEvent+= PanelMateriales_MaterialSeleccionadoEvent;
        PanelMateriales.Descargado+= PanelMateriales_Descargado;
    }

    private void PanelMateriales_Descargado()
    {
        PanelMateriales.MaterialSeleccionadoEvent -= PanelMateriales_MaterialSeleccionadoEvent;
        PanelMateriales.Descargado -= PanelMateriales_Descargado;
    }

    private void PanelMateriales_MaterialSeleccionadoEvent(MaterialItemData Material)
    {
        // The material is stored on the road before the form is refreshed and written back.
        Road.MaterialSeleccionado = Material;
        ToForm();
        ToData();
        PanelMateriales.Hide();
        PanelMateriales.MaterialSeleccionadoEvent -= PanelMateriales_MaterialSeleccionadoEvent;
    }

    public void ToData()
    {
        switch (Road.TipoRoad)
        {
            case TipoRoad.Carretera:
                CaptionText.text = helperPTW.Traducir("Road Properties");
                ToDataRoad();
                break;
            case TipoRoad.Rio:
                CaptionText.text = helperPTW.Traducir("River Properties");
                ToDataRiver();
                break;
            case TipoRoad.Lava:
                CaptionText.text = helperPTW.Traducir("Lava Properties");
                ToDataLava();
                break;
        }
    }

    public void Close_Click()
    {
        ToData();
        gameObject.SetActive(false);
        Padre.PropiedadesRoad_Hide();
    }

    private void ToDataLava()
    {
        
    }

    private void ToDataRiver()
    {
        
    }
}
