/*
 * Owns a GDOC occlusion component and the camera it culls for. Awake finds the child GDOC and
 * binds the serialized camera, Start enables GDOC and caches its static occludee lists, the bound
 * camera relays each pre-cull to Gdoc, and FixedUpdate pushes report data to an optional panel.
 * Switching cameras goes through the Camara setter.
 */
using System.Collections.Generic;
using UnityEngine;
using Bearroll;

public class GDocManager_PTW : MonoBehaviour
{
    [SerializeField]private CamaraOclussionPTW _camara;
    public CamaraOclussionPTW Camara
    {
        get
        {
            return _camara;
        }
        set
        {
            // The GDOC is cleaned from the old camera before being initialized on the new one;
            // _camara must already be non-null here.
            _camara.Clean();
            _camara = value;
            _camara.Init(this);
        }
    }
    public GDOC_Occludee[] occludees;
    public List<GDOC_Occludee> dynamicOccludees;
    public List<GDOC_Occludee> occluders;
    public GDOC_ReportDataPanel GDOC_ReportDataPanel;
    [HideInInspector]
    public GDOC Gdoc;
    public bool Optimizando
    {
        get
        {
            return Gdoc.isScanning;
        }
    }
    public void SetDinamic()
    {
        
        // occluders must hold at least one entry; its first occludee is removed, switched to
        // Dynamic and re-added, then the cached dynamic list is refreshed.
        GDOC_Occludee gdoc_occludee = occluders[0];
        GDOC.RemoveOccludee(gdoc_occludee);
        
        gdoc_occludee.movementMode = Bearroll.GDOC_Internal.GDOC_UpdateMode.Dynamic;
        GDOC.AddOccludee(gdoc_occludee, null);
        
        dynamicOccludees = GDOC.dynamicOccludees;
    }
    
    
    public void Awake()
    {
        Gdoc = GetComponentInChildren<GDOC>(true);
        
        // Binds the serialized camera, which must be assigned, as the Camara setter binds a new one;
        // otherwise that camera never relays its pre-cull call.
        Camara.Init(this);
        
    }
    public void Start()
    {
        Gdoc.enabled = true;

        // These lists come from static GDOC members, read once here.
        occluders = GDOC.occluders;
        
        
        dynamicOccludees = GDOC.dynamicOccludees;
        occludees = GDOC.occludees;
    }
    public void OnPreCull()
    {
        
        Gdoc.OnPreCull();
    }
    
    void FixedUpdate()
    {
        if (GDOC_ReportDataPanel != null)
        {
            GDOC_ReportDataPanel.UpdateReport(Gdoc.reportData);
        }
    }
     
   
    
}
