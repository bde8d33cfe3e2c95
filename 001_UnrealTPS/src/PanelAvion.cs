/*
 * A PanelPlayer that finds a PanelAvionController among its children in Awake and exposes that
 * controller's six instrument RectTransforms through read-only properties.
 * InitPanalesInidividuales then moves each instrument under one of the supplied panel objects and
 * resets its layout so it sits over that panel. The properties read through the controller field,
 * so Awake must run before any of them, or InitPanalesInidividuales, is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelAvion : PanelPlayer
{
    /// <summary>
    /// Filled once in Awake; every instrument property reads through it.
    /// </summary>
    PanelAvionController PanelAvionController;

    public RectTransform hsi { get { return PanelAvionController.hsi; } }
    public RectTransform asi { get { return PanelAvionController.asi; } }
    public RectTransform adi { get { return PanelAvionController.adi; } }
    public RectTransform alt { get { return PanelAvionController.alt; } }
    public RectTransform tc { get { return PanelAvionController.tc; } }
    public RectTransform vsi { get { return PanelAvionController.vsi; } }


    public override void Awake()
    {
        base.Awake();

        // Passing true also searches inactive children, so the controller is found even while its
        // object is hidden.
        PanelAvionController = GetComponentInChildren<PanelAvionController>(true);
    }


    /// <summary>
    /// Adds nothing to the base behaviour.
    /// </summary>
    internal override void OnExitPlayMode()
    {
        base.OnExitPlayMode();
    }

    /// <summary>
    /// Each instrument goes into its own slot, 0 to 5. The list needs at least 6 entries.
    /// </summary>
    internal override void InitPanalesInidividuales(List<GameObject> panelesInidividuales)
    {
        // The base setup runs before any instrument is moved.
        base.InitPanalesInidividuales(panelesInidividuales);
        // SetParent with its default arguments keeps the world placement, so the local values
        // below have to be reset afterwards.
        hsi.transform.SetParent(panelesInidividuales[0].transform);
        // Zero anchored position and sizeDelta, identity rotation and unit scale place the
        // instrument exactly over its new parent; a zero sizeDelta makes the rect match its anchor
        // area.
        hsi.anchoredPosition3D = Vector3.zero;
        hsi.sizeDelta = Vector3.zero;
        hsi.localEulerAngles = Vector3.zero;
        hsi.localScale = Vector3.one;

        asi.transform.SetParent(panelesInidividuales[1].transform);
        asi.anchoredPosition3D = Vector3.zero;
        asi.sizeDelta = Vector3.zero;
        asi.localEulerAngles = Vector3.zero;
        asi.localScale = Vector3.one;

        adi.transform.SetParent(panelesInidividuales[2].transform);
        adi.anchoredPosition3D = Vector3.zero;
        adi.sizeDelta = Vector3.zero;
        adi.localEulerAngles = Vector3.zero;
        adi.localScale = Vector3.one;

        alt.transform.SetParent(panelesInidividuales[3].transform);
        alt.anchoredPosition3D = Vector3.zero;
        alt.sizeDelta = Vector3.zero;
        alt.localEulerAngles = Vector3.zero;
        alt.localScale = Vector3.one;

        tc.transform.SetParent(panelesInidividuales[4].transform);
        tc.anchoredPosition3D = Vector3.zero;
        tc.sizeDelta = Vector3.zero;
        tc.localEulerAngles = Vector3.zero;
        tc.localScale = Vector3.one;

        vsi.transform.SetParent(panelesInidividuales[5].transform);
        vsi.anchoredPosition3D = Vector3.zero;
        vsi.sizeDelta = Vector3.zero;
        vsi.localEulerAngles = Vector3.zero;
        vsi.localScale = Vector3.one;
    }
}
