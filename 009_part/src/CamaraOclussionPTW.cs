/*
 * Wraps a child camera so a GDocManager_PTW can bind its GDOC to it: Init points the GDOC at that
 * camera and initializes it, and pre-cull calls are forwarded to the manager once bound.
 */
using UnityEngine;
using Bearroll;

public class CamaraOclussionPTW : MonoBehaviour
{
    [HideInInspector]
    public Camera Camara;
    GDocManager_PTW gDoc;
    
    private void Awake()
    {
        Camara = GetComponentInChildren<Camera>(true);
    }
    public void Init(GDocManager_PTW gDoc)
    {
        Camara = GetComponentInChildren<Camera>(true);   
        this.gDoc = gDoc;
        this.gDoc.Gdoc.camera = Camara;
        this.gDoc.Gdoc.Init(Camara);
    }
    void OnPreCull()
    {
        // gDoc stays null until Init runs, so a pre-cull before binding does nothing.
        if (gDoc != null) gDoc.OnPreCull();  
    }
    internal void Clean()
    {
        gDoc.Gdoc.Clean();
    }
}
