/*
 * Moves a player's UI panel between its scene parent and another parent, and switches a camera
 * between drawing to the screen and drawing to a scaled texture shown in a RawImage. Awake records
 * the original parent, rotation and scale, which SetPadreOriginal puts back. SetPadre calls Awake
 * itself when that record is missing. Show and Hide turn the panel on and off, and Hide also turns
 * back on the crosshair that DesactivarMirilla switches off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelPlayer : MonoBehaviour 
{
    public RawImage ScreenImagen;
    public List<GameObject> panelesInidividualesOriginales;
    [HideInInspector]
    public Transform PadreOriginal;
    [HideInInspector]
    public RectTransform Rect;
    public GameObject Mirilla;
    public Vector3 LocalEulerAngle_original;
    public Vector3 LocalSize_original;
    public virtual void Awake()
    {
        PadreOriginal = gameObject.transform.parent;
        LocalEulerAngle_original = gameObject.transform.localEulerAngles;
        LocalSize_original = gameObject.transform.localScale;
        // GetComponentInChildren checks this object first, then its children, including inactive
        // ones.
        Rect = gameObject.GetComponentInChildren<RectTransform>(true);
    }

    public void SetPadre(Transform Padre)
    {
        if (PadreOriginal == null)
        {
            Awake();
        }
        gameObject.transform.SetParent(Padre);
        // With zero anchored position and zero size delta, the rect sits at its anchors and its
        // size comes from the anchors alone.
        Rect.anchoredPosition3D = Vector3.zero;
        Rect.sizeDelta = Vector3.zero;
        Rect.transform.localScale = Vector3.one;
    }
    public void SetPadreOriginal()
    {
        gameObject.transform.SetParent(PadreOriginal);
        Rect.anchoredPosition3D = Vector3.zero;
        Rect.sizeDelta = Vector3.zero;
        Rect.transform.localScale = Vector3.one;

        gameObject.transform.localEulerAngles = LocalEulerAngle_original;
        gameObject.transform.localScale = LocalSize_original;
    }
    internal void DesactivarMirilla()
    {
        if (Mirilla)
            Mirilla.gameObject.SetActive(false);
    }

    internal void Show(Camera Camara, float PorcentajeResolucion)
    {
        if (ScreenImagen != null && !HelperCache.BasixEditorActivo)
        {
            RenderTexture anterior = Camara.targetTexture;
            // Only a texture that this panel displays is released and destroyed, so a target
            // texture set by other code is left alone.
            if (anterior != null && anterior == ScreenImagen.texture)
            {
                Camara.targetTexture = null;
                anterior.Release();
                Destroy(anterior);
            }
            // Example: 0.5 on a 1920x1080 screen gives a 960x540 texture with a 24-bit depth
            // buffer. At exactly 1 the camera draws straight to the screen and the image is
            // hidden.
            if (PorcentajeResolucion != 1)
            {
                Camara.targetTexture = new RenderTexture((int)(Screen.width * PorcentajeResolucion), (int)(Screen.height * PorcentajeResolucion), 24);
                ScreenImagen.texture = Camara.targetTexture;
                ScreenImagen.gameObject.SetActive(true);
            }
            else
            {
                Camara.targetTexture = null;
                ScreenImagen.gameObject.SetActive(false);
            }
        }

        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
        if (Mirilla)
            Mirilla.gameObject.SetActive(true);
    }

    internal virtual void InitPanalesInidividuales(List<GameObject> panelesInidividuales)
    {
    }

    internal virtual void OnExitPlayMode()
    {
        if (panelesInidividualesOriginales != null)
        {
            InitPanalesInidividuales(panelesInidividualesOriginales);
        }
    }
}
