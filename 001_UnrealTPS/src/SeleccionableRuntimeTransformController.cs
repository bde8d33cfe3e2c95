/*
 * Computes and caches bounding volumes of its object for a runtime editor. Bounds is computed when
 * first read and again after the transform changes. AwakeINT stores a model-space box taken from
 * non-mesh components and a world oriented box that prefers the mesh; it must be called explicitly
 * and takes effect once. A viewport rectangle can also be converted into world bounds on the
 * camera's near plane.
 */
using UnityEngine;
using RTEditor_V12;
public class SeleccionableRuntimeTransformController : MonoBehaviour
{
    public Box Box;
    public OrientedBox OrientedBox;
    public bool DebugDraw;
    public GameObject boundBox;
    public Color ColorFill= new Color(.5f,.5f,.5f,.5f);
    public RaycastHit[] hits;

    private bool BoundsNulo = true;

    public float multipicador = 0.01f;

    public Bounds _bounds; 
    public Bounds Bounds { 
        get {
            // Recomputes on first read or when the transform has moved. Resetting hasChanged here
            // also hides the change from any other code that checks that flag.
            if (BoundsNulo || transform.hasChanged)
            {
                transform.hasChanged = false;
                BoundsNulo = false;
                // The GameObject field is set only in AwakeINT, so that call must come before
                // Bounds is first read.
                _bounds = GameObjectExtensions.Bounds(GameObject, true, false);            
            }
            return _bounds;
        }    
    }
    public bool Seleccionado;
    private bool Inicializado;
    private GameObject GameObject;

    public void Init(GameObject boundBox)
    {
        this.boundBox = boundBox;
    }

    /// <summary>
    /// Candidates are tried in order: sprite, terrain, collider (only when the editor uses Unity
    /// colliders), light, particle system, and finally the empty-object size.
    /// </summary>
    Box GetNonMeshModelSpaceBox(GameObject gameObject)
    {
        var spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        if (spriteRenderer != null && spriteRenderer.sprite != null)
        {
            return Box.FromBounds(spriteRenderer.GetModelSpaceBounds());
        }

        if (gameObject.HasTerrain())
        {
            TerrainData terrainData = gameObject.GetComponent<Terrain>().terrainData;
            // Terrain height is fixed at 1. Example: a 100 by 100 terrain gives a box of size
            // (100,1,100) centred at (50,0.5,50).
            Vector3 size = new Vector3(terrainData.size.x, 1, terrainData.size.z);

            if (terrainData != null)
            {
                return new Box(size*0.5f, size);
            }
        }

        if (MonoSingletonBase<RuntimeEditorApplicationV12>.Instance.UseUnityColliders)
        {
            Box colliderBox = gameObject.GetColliderModelSpaceBox();

            // An invalid collider box falls through to the light, particle and empty cases.
            if (colliderBox.IsValid())
            {
                return colliderBox;
            }
        }

        if (gameObject.HasLight())
        {
            return new Box(Vector3.zero, MonoSingletonBase<RuntimeEditorApplicationV12>.Instance.VolumeSizeForLightObjects);
        }

        if (gameObject.HasParticleSystem())
        {
            return new Box(Vector3.zero, MonoSingletonBase<RuntimeEditorApplicationV12>.Instance.VolumeSizeForParticleSystemObjects);
        }

        return new Box(Vector3.zero, MonoSingletonBase<RuntimeEditorApplicationV12>.Instance.VolumeSizeForEmptyObjects);
    }
    void Awake()
    {

    }
    public void AwakeINT()
    {
        // Later calls do nothing, so the boxes are not refreshed after the object changes.
        if (!Inicializado)
        {
            Inicializado = true;
            GameObject = gameObject;
            Box = GetNonMeshModelSpaceBox(GameObject);
            OrientedBox = GetWorldOrientedBox(GameObject);
        }
    }

    public OrientedBox GetWorldOrientedBox(GameObject gameObject)
    {
        OrientedBox meshOrientedBox = gameObject.GetMeshWorldOrientedBox();

        // An invalid mesh box falls back to the non-mesh oriented box.
        if (meshOrientedBox.IsValid())
        {
            return meshOrientedBox;
        }

        return gameObject.GetNonMeshWorldOrientedBoxINT();
    }

    public Bounds FromScreenRecttoSpaceBounds(Rect ScreenRect, Camera camara)
    {
        // The rect is in viewport units, where 0 to 1 spans the screen. Both corners are projected
        // at the near clip distance, so the box covers that rect on the near plane. Example: rect
        // (0,0)-(1,1) yields the whole near plane.
        Vector3 min = camara.ViewportToWorldPoint(new Vector3(ScreenRect.min.x, ScreenRect.min.y, camara.nearClipPlane));
        Vector3 max =  camara.ViewportToWorldPoint(new Vector3(ScreenRect.max.x, ScreenRect.max.y, camara.nearClipPlane));
        Vector3 center = (min + max) * 0.5f;
        Vector3 size = max - min;
        return new Bounds(center, size); // Bounds en espacio del mundo
    }
}
