/*
 * A PanelPlayer for cars whose three gauge RectTransforms, assigned in the Inspector, are moved by
 * InitPanalesInidividuales into panels 0, 1 and 2 in field order and reset to fill them. The list
 * must hold at least three entries, and all three fields must be set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelCar : PanelPlayer
{
    public RectTransform Velocimentro;
    public RectTransform Fuel;
    public RectTransform Revoluciones;

    /// <summary>
    /// VehicleController_PTW.Init later looks up its gauge components under these same three
    /// RectTransforms.
    /// </summary>
    internal override void InitPanalesInidividuales(List<GameObject> panelesInidividuales)
    {
        base.InitPanalesInidividuales(panelesInidividuales);
        Velocimentro.transform.SetParent(panelesInidividuales[0].transform);
        Velocimentro.anchoredPosition3D = Vector3.zero;
        Velocimentro.sizeDelta = Vector3.zero;
        Velocimentro.localEulerAngles = Vector3.zero;
        Velocimentro.localScale = Vector3.one;

        Fuel.transform.SetParent(panelesInidividuales[1].transform);
        Fuel.anchoredPosition3D = Vector3.zero;
        Fuel.sizeDelta = Vector3.zero;
        Fuel.localEulerAngles = Vector3.zero;
        Fuel.localScale = Vector3.one;

        Revoluciones.transform.SetParent(panelesInidividuales[2].transform);
        Revoluciones.anchoredPosition3D = Vector3.zero;
        Revoluciones.sizeDelta = Vector3.zero;
        Revoluciones.localEulerAngles = Vector3.zero;
        Revoluciones.localScale = Vector3.one;
    }
}
