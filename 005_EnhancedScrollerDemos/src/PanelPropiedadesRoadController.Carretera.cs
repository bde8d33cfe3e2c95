// The author's own code, missing from the tree: the road part of PanelPropiedadesRoadController
// (ToFormRoad, ToDataRoad), written from its callers (ToForm, ToData) and from the road properties the
// road itself saves (RoadSplinePTW.RoadPropertiesToXML: material, tiling, offset, animated offset,
// metallic and glossiness of the road material).
using UnityEngine;

public partial class PanelPropiedadesRoadController : MonoBehaviour
{
    /// <summary>Muestra el panel de carretera con los valores del material de la carretera.</summary>
    private void ToFormRoad()
    {
        PanelRoad.SetActive(true);
        Cargando = true;
        try
        {
            if (Road.MaterialSeleccionado != null)
            {
                NombreMaterial.text = Road.MaterialSeleccionado.Name;
                MaterialIcon.texture = Road.MaterialSeleccionado.Foto;
            }
            Material Material = Road.Road.Material;
            if (Material != null)
            {
                Vector2 Tiling = Material.GetTextureScale("_MainTex");
                Vector2 Offset = Material.GetTextureOffset("_MainTex");
                Tiling_X.Value = Tiling.x;
                Tiling_Y.Value = Tiling.y;
                Offset_X.Value = Offset.x;
                Offset_Y.Value = Offset.y;
                _Metallic.value = Material.GetFloat("_Metallic");
                _GlossMapScale.value = Material.GetFloat("_Glossiness");
            }
            AnimateOffset.isOn = Road.AnimateOffset != null && Road.AnimateOffset.enabled;
        }
        finally
        {
            Cargando = false;
        }
    }

    /// <summary>Pasa los valores del panel al material de la carretera (no mientras se está rellenando).</summary>
    private void ToDataRoad()
    {
        if (Cargando)
        {
            return;
        }
        Material Material = Road.Road.Material;
        if (Material != null)
        {
            Material.SetTextureScale("_MainTex", new Vector2(Tiling_X.Value, Tiling_Y.Value));
            Material.SetTextureOffset("_MainTex", new Vector2(Offset_X.Value, Offset_Y.Value));
            Material.SetFloat("_Metallic", _Metallic.value);
            Material.SetFloat("_Glossiness", _GlossMapScale.value);
        }
        if (Road.AnimateOffset != null)
        {
            Road.AnimateOffset.enabled = AnimateOffset.isOn;
        }
    }
}
