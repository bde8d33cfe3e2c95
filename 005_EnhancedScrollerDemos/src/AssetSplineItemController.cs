/*
 * Shows one row of a spline asset list: the asset's icon and a visibility toggle, and it reports
 * row selection and visibility edits to listeners. Init binds the row to its AssetSplineData. It
 * either uses the texture it is given or starts CargarTexturaAsync, which takes the icon from the
 * local cache or downloads it. ToData copies the toggle back into the data and raises
 * AssetSplineData_Modificado. OnValueChange_Event raises SplineItemSeleccionadoEvent when the
 * row's toggle turns on.
 */
using System.Collections.Generic;
using GPUInstancer;
using MovementEffects;
using UnityEngine;
using UnityEngine.UI;

public class AssetSplineItemController : MonoBehaviour
{
    public Toggle Toggle;
    public Toggle Visible;
    public RawImage Icono;
    public AssetSplineData AssetSplineData;
    public GPUInstancePTW1 GPUInstancia;

    public delegate void SplineItemSeleccionado(AssetSplineItemController item);
    public event SplineItemSeleccionado SplineItemSeleccionadoEvent;
    public event SplineItemSeleccionado AssetSplineData_Modificado;

    public void Init(Texture Icono, AssetSplineData ASD)
    {
        AssetSplineData = ASD;

        gameObject.SetActive(true);
        Visible.isOn = ASD.Visible;

        // The parameter Icono shadows the RawImage field, so the field is reached as this.Icono.
        if (!Icono.IsNull())
        {
            this.Icono.texture = Icono;
        }
        else
        {
            var tile = ASD.AssetInventario;
            // The Timing scheduler runs the load, so the RawImage keeps its current texture until
            // the fetch finishes.
            Timing.RunCoroutine(CargarTexturaAsync(tile, -1));
        }
    }

    public void ToData()
    {
        AssetSplineData.Visible = Visible.isOn;
        if (AssetSplineData_Modificado != null)
        {
            AssetSplineData_Modificado(this);
        }
    }

    IEnumerator<float> CargarTexturaAsync(Inventario.AssetInventario tile, long filesize)
    {//baja o saca de cache la icono del asset
        // When the asset's NombreDB is "0", nothing is loaded and the icon is left unchanged.
        if (tile.AssetDB.NombreDB != "0")
        {
            // The cache key and the server file name are both built as the bundle ID plus
            // "_0.jpg", so a downloaded icon is found here next time.
            var textura = HelperCache.SacarTexturadeCache(tile.AssetDB.Bundle.IDBundle + "_0.jpg", "", true);
            if (textura == null)
            {
                string url = helperPTW.ServidorURL + "/SIX/bundles/" + tile.AssetDB.Bundle.PathDB + "/" + tile.AssetDB.Bundle.IDBundle + "_0.jpg";
                WWW www = new WWW(url);
                // The download is polled once per frame until it completes.
                while (!www.isDone)
                {

                    yield return 0;
                }


                // The tile takes the downloaded texture even when it is null, but only a non-null
                // texture is written to the cache.
                tile.Textura = www.texture;

                if (www.texture != null)
                {
                    HelperCache.GuardarTextureenCacheConMiniatura(www.texture, tile.AssetDB.Bundle.IDBundle + "_0.jpg", "", 75, true);
                }
            }
            else
            {
                tile.Textura = textura;
            }

            Icono.texture = tile.Textura;
        }
    }

    public void OnValueChange_Event()
    {
        // Turning the toggle off raises no event; listeners only hear about selections.
        if (Toggle.isOn)
        {
            if (SplineItemSeleccionadoEvent != null)
            {
                SplineItemSeleccionadoEvent(this);
            }
        }
    }
}
