/*
 * Editor panel for the horizon. ToForm copies EnviromentPTW.Horizon state and the camera far view
 * into the widgets with Cargando set, so ToHorizon returns early while values load. ToHorizon
 * writes the widgets back, refreshes the horizon material and raises ToPath. Opening a layer's
 * accordion item reinitialises its LeyerHorizonModifierController.
 */
using System.Collections.Generic;
using UIWidgets;
using UnityEngine;
using UnityEngine.UI;

public class HorizonModifierController : MonoBehaviour
{
    public Toggle Activo;
    public bool Cargando;

    public SliderPTW CameraFarView;
    public delegate void ToPathDelegado();
    public event ToPathDelegado ToPath;
    public SliderPTW Displacement;
    public SliderPTW OffsetX;
    public SliderPTW OffsetY;

    public GameObject AcordeonHorizon;
    public List<Material> hMats;

    #region Init

    public void Init()
    {
        gameObject.SetActive(true);
        hMats = EnviromentPTW.Horizon.Horizon1.hMats;
        ToForm();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
    #endregion
    public void ItemChange(AccordionItem item)
    {
        var GO = item.ContentObject.gameObject;
        if (GO.activeInHierarchy)
        {
            var LH = item.ContentObject.GetComponentInChildren<LeyerHorizonModifierController>();
            if (LH != null)
            {
                // Passing -1 as the texture index makes the layer editor show the texture now on
                // the horizon material instead of a list selection.
                LH.Init(LH.LayerIndex, -1);
            }
        }
    }
    #region Formulario
    public void ToForm()
    {
        Cargando = true;

        Activo.isOn = EnviromentPTW.Horizon.Activo;
        CameraFarView.value = EnviromentPTW.CamarasFarView;
        Displacement.value = EnviromentPTW.Horizon.GetDisplacement();
        Vector2 Offset = EnviromentPTW.Horizon.GetOffsetDisplacement();
        OffsetX.value = Offset.x;
        OffsetY.value = Offset.y;

        Cargando = false;
        // This runs after Cargando is cleared. The layer accordion is visible only while the
        // horizon is enabled.
        AcordeonHorizon.SetActive(Activo.isOn);
    }
    public void ToHorizon()
    {
        if (Cargando)
            return;
        EnviromentPTW.Horizon.Activo = Activo.isOn;
        EnviromentPTW.CamarasFarView = CameraFarView.value;
        EnviromentPTW.Horizon.SetDisplacement(Displacement.value);
        EnviromentPTW.Horizon.SetOffsetDisplacement(new Vector2(OffsetX.value, OffsetY.value));
        EnviromentPTW.Horizon.UpdateMaterial();
        AcordeonHorizon.SetActive(Activo.isOn);
        if (ToPath != null)
            ToPath();
    }
    #endregion

}
