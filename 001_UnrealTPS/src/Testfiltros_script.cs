/*
 * FiltroCamara is one catalog entry: a filter type, its script and its internal and public names.
 * CamaraFiltrosController forwards this camera's pre-render, post-render and image callbacks to a
 * FiltrosCameraHelperPTW.
 */
using static SIX2D;
using System;
using UnityEngine;
using UnityEngine.UI;





[Serializable]
public class FiltroCamara
{
    public FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type Tipo;
    public MonoBehaviour Script;
    internal string InternalName;
    internal string PublicName;
}


public class CamaraFiltrosController : MonoBehaviour
{
    FiltrosCameraHelperPTW FiltrosCameraHelperPTW;

    void Awake()
    {
        // Looked up once, on this object or a child; if none is found, each callback throws.
        FiltrosCameraHelperPTW = GetComponentInChildren<FiltrosCameraHelperPTW>();
    }

    private void OnPreRender()
    {
        FiltrosCameraHelperPTW.OnPreRenderPTW();
    }

    private void OnPostRender()
    {
        FiltrosCameraHelperPTW.OnPostRenderPTW();
    }


    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        FiltrosCameraHelperPTW.OnRenderImagePTW(source, destination);
    }
}
