/*
 * Renders preview thumbnails for the object and grass types of the Voxeland's VoxelGrassPTW.
 * CrearThumbNailsPTW moves this transform to the scene root, turns the thumbnail camera on and
 * starts CrearThumbNails. That coroutine fills ObjectBlocks, then starts CrearThumbNailsGrass to
 * fill GrassBlocks. Each type with a principal prefab is looked up in the MiniaturasENV cache
 * first and rendered only on a miss. The grass pass ends by turning the camera off and raising
 * ThumbnailsCreados.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VoxelLandThumbnailsController : MonoBehaviour
{
    public VoxelandController Voxeland;

    public Camera CamaraThumbnails;

    public List<Texture2D> ObjectBlocks = new List<Texture2D>();
    public List<Texture2D> GrassBlocks = new List<Texture2D>();
    private Vector3 v3ViewPort;
    private Vector3 v3BottomLeft;
    private Vector3 v3TopRight;

    public delegate void ThumbNailsCreadosDelegado();

    public event ThumbNailsCreadosDelegado ThumbnailsCreados;
    /// <summary>
    /// True while at least one handler is subscribed to ThumbnailsCreados.
    /// </summary>
    public bool ThumbnailsCreadosAsignado
    {
        get
        {
            return ThumbnailsCreados != null;
        }
    }
    public float distance = 10.0f;
    public float goDepth = 4.0f;

    private void ColocarObjeto(GameObject GO)
    {
        Bounds b = GO.Bounds(false);
        // Centres the object vertically on the camera axis and pushes it forward by its height:
        // bounds with center y 1 and height 2 give local position (0, -1, 2).
        GO.transform.localPosition = new Vector3(0, -b.center.y, b.size.y);
    }
    public void CrearThumbNailsPTW()
    {
        CamaraThumbnails.gameObject.SetActive(true);
        transform.SetParent(null);
        transform.localScale = Vector3.one;
        // With no parent, this zero local position is the world origin.
        transform.localPosition = Vector3.zero;
        StartCoroutine(CrearThumbNails());
    }
    public IEnumerator CrearThumbNails()
    {
        TipoObjetoVoxelPTW[] Objetos = Voxeland.VoxelGrassPTW.Objetos.ToArray();
        var len = Objetos.Length;
        for (int i = 0; i < len; i++)
        {
            // Types without a principal prefab add no entry, so a thumbnail's list position can
            // differ from its type index.
            if (Objetos[i].ItemPrincipal != null)
            {
                // Types not chosen by the user get their index in the name, so a prefab named X at
                // index 2 is cached as X_2.jpg.
                var nombrefichero = Objetos[i].ItemPrincipal.gameObject.name + ((!Objetos[i].SelectByUser) ? "_" + i : "") + ".jpg";
                Texture2D Text = HelperCache.SacarTexturadeCache(nombrefichero, "MiniaturasENV");
                if (Text == null)
                {
                    GameObject Objeto = GameObject.Instantiate(Objetos[i].ItemPrincipal.gameObject, CamaraThumbnails.transform);
                    Objeto.transform.position = Vector3.zero;
                    ColocarObjeto(Objeto);
                    Objeto.SetLayerRecursivo(CamaraThumbnails.gameObject.layer);
                    // Waiting for the end of the frame lets the camera render the newly placed
                    // object before ToTexture2D captures it.
                    yield return new WaitForEndOfFrame();
                    Text = CamaraThumbnails.ToTexture2D();
                    GameObject.DestroyImmediate(Objeto);
                    HelperCache.GuardarTextureenCache(Text, nombrefichero, "MiniaturasENV");
                    // The texture is read back from the cache after saving, so the list holds the
                    // cached texture rather than the raw capture.
                    Text = HelperCache.SacarTexturadeCache(nombrefichero, "MiniaturasENV");
                    ObjectBlocks.Add(Text);
                }
                else
                {
                    ObjectBlocks.Add(Text);
                }
            }
        }

        StartCoroutine(CrearThumbNailsGrass());
    }
    public IEnumerator CrearThumbNailsGrass()
    {
        TipoObjetoVoxelPTW[] Objetos = Voxeland.VoxelGrassPTW.grassTypes.ToArray();
        var len = Objetos.Length;
        for (int i = 0; i < len; i++)
        {
            if (Objetos[i].ItemPrincipal != null)
            {
                var nombrefichero = Objetos[i].ItemPrincipal.gameObject.name + ((!Objetos[i].SelectByUser) ? "_" + i : "") + ".jpg";
                Texture2D Text = HelperCache.SacarTexturadeCache(nombrefichero, "MiniaturasENV");
                if (Text == null)
                {
                    GameObject Objeto = GameObject.Instantiate(Objetos[i].ItemPrincipal, CamaraThumbnails.transform);
                    ColocarObjeto(Objeto);
                    Objeto.SetLayerRecursivo(CamaraThumbnails.gameObject.layer);
                    yield return new WaitForEndOfFrame();
                    Text = CamaraThumbnails.ToTexture2D();
                    GameObject.DestroyImmediate(Objeto);
                    HelperCache.GuardarTextureenCache(Text, nombrefichero, "MiniaturasENV");
                    Text = HelperCache.SacarTexturadeCache(nombrefichero, "MiniaturasENV");
                    GrassBlocks.Add(Text);
                }
                else
                {
                    GrassBlocks.Add(Text);
                }
            }
        }

        CamaraThumbnails.gameObject.SetActive(false);
        if (ThumbnailsCreados != null)
            ThumbnailsCreados();
    }

    private void Update()
    {
    }
}
