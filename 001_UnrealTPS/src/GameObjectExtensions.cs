using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Contains some nice usefull Extension methods that you can use in your code
/// </summary>
public static partial class GameObjectExtensions
{
    /// <summary>
    /// Ancho del rect de un objeto con RectTransform
    /// </summary>
    public static float Ancho(this GameObject GO)
    {
        try
        {
            Rect R = GO.GetComponent<RectTransform>().rect;
            return R.width;
        }
        catch (Exception)
        {
            return 0;
        }
    }
    public static float Alto(this GameObject GO, bool CeroSiNoActivo)
    {
        if (!GO.activeInHierarchy && CeroSiNoActivo)
        {
            return 0;
        }
        else
        {
            return Alto(GO);
        }
    }
    public static float Alto(this GameObject GO)
    {
        try
        {
            Rect R = GO.GetComponent<RectTransform>().rect;
            return R.height;
        }
        catch (Exception)
        {
            return 0;
        }
    }
    public static void Alto(this GameObject GO, float Alto)
    {
        GO.GetComponent<RectTransform>().sizeDelta = new Vector2(GO.GetComponent<RectTransform>().sizeDelta.x, Alto);
    }
    public static void Ancho(this GameObject GO, float Ancho)
    {
        GO.GetComponent<RectTransform>().sizeDelta = new Vector2(Ancho, GO.GetComponent<RectTransform>().sizeDelta.y);
    }

    public static void SendMessagePTW(this GameObject go, string Mensaje, object Objeto, bool IncluirObjetoDesactivado = true, SendMessageOptions options= SendMessageOptions.RequireReceiver)
    {
        // Inactive objects do not receive SendMessage, so a hidden target is switched on just long
        // enough to deliver the message.
        bool Estaba = go.activeSelf;
        bool EstabaAccesible = go.activeInHierarchy;
        var parentold = go.transform.parent;
        if (IncluirObjetoDesactivado && !Estaba)
        {
            // If an inactive ancestor hides the object, activating it alone is not enough. It is
            // moved to the scene root first so that SetActive(true) makes it active in the
            // hierarchy.
            if (!EstabaAccesible)
            {
                go.transform.SetParent(null);
            }
            go.SetActive(true);
            go.SendMessage(Mensaje, Objeto, options);
            // Restore the original active state first, then the original parent, so the object
            // ends up where it started. SetParent keeps world position by default, so the object's
            // world placement does not change.
            go.SetActive(Estaba);
            go.transform.SetParent(parentold);
        }
        else
        {
            go.SendMessage(Mensaje, Objeto, options);
        }

    }

    /// <summary>
    /// Te calcula la posicion original del prefab master que creo esta instancia mediante AssetCreatMIMENIX...
    /// es decir la posicion en su situacion de pivote. Es UTIL para asegurarte de que te traes el hijo bien hechas sus correcciones
    /// de posición.
    /// </summary>
    public static void AssetLocalPositionOriginal(this GameObject go, ref TransformPTW T)
    {
        T.Position=Vector3.zero;
        // GetComponentsInParent returns the object's own Transform first and then its ancestors
        // upward. The loop adds local positions from the object toward the root and stops before
        // the first one named "Pivot", which is not included. With no "Pivot" ancestor, every
        // level up to the root is summed.
        Transform[] Hijos = go.GetComponentsInParent<Transform>();
        for (int i = 0, len = Hijos.Length; i < len; i++)
        {
            if (Hijos[i].name == "Pivot") break;
            T.Position += Hijos[i].localPosition;
        }
    }
    public static bool EsPadrede(this GameObject go, GameObject supuestohijo)
    {
        // The list starts with supuestohijo itself, so this also returns true when both arguments
        // are the same object.
        Transform[] Hijos = supuestohijo.GetComponentsInParent<Transform>();
        for (int i = 0, len = Hijos.Length; i < len; i++)
        {
            if (Hijos[i].gameObject == go)return true;
        }
        return false;
    }
    public static GameObject Instantiate<T>(GameObject go)
    {
        return GameObject.Instantiate(go);

    }
    /// <summary>
    /// Wrapper necesario
    /// </summary>
    public static GameObject Instantiate<T>(GameObject original, Transform parent, bool worldPositionStays)
    {
        return GameObject.Instantiate(original, parent, worldPositionStays);

    }

    public static GameObject Instantiate<T>(GameObject original, Transform parent)
    {
        return GameObject.Instantiate(original, parent, true);

    }

    public static MonoBehaviour AddComponentSiNoExiste<T>(this GameObject go, string Classname)
    {
        System.Type type = System.Type.GetType(Classname);
        // GetComponent with a null type, which happens when Type.GetType cannot resolve Classname,
        // does not find anything useful. Type.GetType only searches the calling assembly and
        // mscorlib unless the name is assembly-qualified. The cast throws if the found or added
        // component is not a MonoBehaviour.
        MonoBehaviour mb = (MonoBehaviour)go.GetComponent(type);
        if (mb != null) return mb;
        return (MonoBehaviour)go.AddComponent(type);

    }
    /// <summary>
    /// Unifica materiales y mallas haciendo muy eficiente el uso de un MESH.
    /// Solo si vamos a usar la malla una sola vez y no deseamos estar aplicando
    /// combinasstatic mucho tiempo. CUIDADO por los materiales que usa una malla
    /// no deja el objeto padre siempre.
    /// </summary>
    public static GameObject MeshBaker(this GameObject go, bool DestroyOriginal, bool CastShadows)
    {
        Transform tmpTransform = go.transform;

        // Only active children are gathered. Renderers and filters on go itself are skipped below,
        // so the root's own mesh never enters the result.
        MeshFilter[] filters = go.GetComponentsInChildren<MeshFilter>(false);

        // get all different used materials
        List<Material> materials = new List<Material>();
        foreach (MeshRenderer r in go.GetComponentsInChildren<MeshRenderer>(false))
        {
            if (r.transform == tmpTransform) continue;
            foreach (Material material in r.sharedMaterials)
            {
                if (!materials.Contains(material))
                {
                    materials.Add(material);
                }
            }
        }

        // combine all meshes for each material
        List<Mesh> tmpSubmeshes = new List<Mesh>();
        foreach (Material material in materials)
        {
            // First pass: every submesh that uses this material, from any child, is merged into
            // one single-submesh mesh in world space.
            var combines = new List<CombineInstance>();

            foreach (MeshFilter filter in filters)
            {
                if (filter.transform == tmpTransform) continue;
                MeshRenderer meshRenderer = filter.GetComponent<MeshRenderer>();

                if (meshRenderer == null)
                {
                    Debug.LogError(filter.name + " has no MeshRenderer");
                    continue;
                }

                Material[] sharedMaterials = meshRenderer.sharedMaterials;
                for (int i = 0; i < sharedMaterials.Length; i++)
                {
                    if (sharedMaterials[i] != material) continue;
                    CombineInstance combine = new CombineInstance();
                    combine.mesh = filter.sharedMesh;
                    combine.subMeshIndex = i;
                    // localToWorldMatrix puts vertices in world space. The new object is created
                    // at the origin with no parent, so the merged mesh appears where the originals
                    // were.
                    combine.transform = filter.transform.localToWorldMatrix;
                    combines.Add(combine);
                }
            }

            Mesh mesh = new Mesh();
            mesh.indexFormat = IndexFormat.UInt32;
            mesh.CombineMeshes(combines.ToArray(), true);
            tmpSubmeshes.Add(mesh);
        }

        // combine sub meshes
        var finalCombine = new List<CombineInstance>();
        foreach (Mesh submesh in tmpSubmeshes)
        {
            CombineInstance combine = new CombineInstance();
            combine.mesh = submesh;
            combine.subMeshIndex = 0;
            combine.transform = Matrix4x4.identity;
            finalCombine.Add(combine);
        }

        Mesh finalMesh = new Mesh();
        // 32-bit indices lift the 65535-vertex limit of the default 16-bit format, which a merge
        // of many meshes can easily exceed.
        finalMesh.indexFormat = IndexFormat.UInt32;
        // Second pass keeps submeshes separate (false), one per material. Submesh n therefore
        // matches materials[n], which is the order the renderer receives below. With no children,
        // the result is an empty mesh with no materials.
        finalMesh.CombineMeshes(finalCombine.ToArray(), false);

        // create a new mesh with combined sub meshes
        GameObject tmpGO = new GameObject(go.name);
        var mf = tmpGO.AddComponent<MeshFilter>();

        mf.sharedMesh = finalMesh;
        var mr = tmpGO.AddComponent<MeshRenderer>();
        mr.SetsharedMaterials1(materials.ToArray());
        mr.shadowCastingMode = CastShadows ? ShadowCastingMode.On : ShadowCastingMode.Off;
        if (DestroyOriginal)
        {
            GameObject.DestroyImmediate(go);
        }
        return tmpGO;
    }
    public static void AddCollider(this GameObject tmpGO, Collider CO)
    {

        // Only exact types are matched, so subclasses and other collider types add nothing.
        if (CO.GetType() == typeof(MeshCollider))
        {
            MeshCollider Col = (MeshCollider)CO;
            MeshCollider nCol = tmpGO.AddComponent<MeshCollider>();
            nCol.sharedMesh = Col.sharedMesh;
            nCol.convex = Col.convex;
            nCol.cookingOptions = Col.cookingOptions;

        }
        else if (CO.GetType() == typeof(BoxCollider))
        {
            BoxCollider Col = (BoxCollider)CO;
            BoxCollider nCol = tmpGO.AddComponent<BoxCollider>();
            nCol.size = Col.size;
            nCol.center = Col.center;
        }
        else if (CO.GetType() == typeof(SphereCollider))
        {
            SphereCollider Col = (SphereCollider)CO;
            SphereCollider nCol = tmpGO.AddComponent<SphereCollider>();
            nCol.radius = Col.radius;
            nCol.center = Col.center;
        }
        else if (CO.GetType() == typeof(CapsuleCollider))
        {
            CapsuleCollider Col = (CapsuleCollider)CO;
            CapsuleCollider nCol = tmpGO.AddComponent<CapsuleCollider>();
            nCol.radius = Col.radius;
            nCol.center = Col.center;
            nCol.height = Col.height;
            nCol.direction = Col.direction;

        }
    }

    /// <summary>
    /// Establece el/los layers recursivamente hacia los hijos,esdecir todos los hijos tomarán la misma layer
    /// eso es util para desactivar posibilidades de collider o interaccion con segun qué porciones de objetos será necesario
    /// por ejemplo una camara al realizar un recorrido
    /// </summary>
    public static void SetLayerRecursivo(this GameObject GameObject, int layer)
    {
        // The `true` argument includes inactive children, and the result also contains go itself.
        foreach (var T in GameObject.GetComponentsInChildren<Transform>(true))
        {
            T.gameObject.layer = layer;
        }
     }

    /// <param name="IncluirMallasInvisibles"> Incluir las mallas desactivadas</param>
    /// <param name="TenerEnCuentalaTransformada">si deseas que el cuadro se corresponda a el cubo con el tamaño y posicion que son; Si deseas el cubo con la posicion del pivote pero al mismo tamaño desactivalo</param>
    public static Bounds Bounds(this GameObject GameObject, bool IncluirMallasInvisibles = false, bool TenerEnCuentalaTransformada = false)
    {
        if (MethodExtenders.IsNull(GameObject)) return new Bounds();
        // Here the flag only decides whether inactive renderers are included.
        Renderer[] childRenderers = GameObject.GetComponentsInChildren<Renderer>(IncluirMallasInvisibles);


        if (childRenderers != null && childRenderers.Length > 0)
        {
            // The first renderer seeds the box even if it is a ParticleSystemRenderer. Particle
            // renderers are only excluded from index 1 onward.
            var bounds = new Bounds(childRenderers[0].bounds.center, childRenderers[0].bounds.size);

            for (int i = 1, ni = childRenderers.Length; i < ni; i++)
                if (childRenderers[i].GetType() != typeof(ParticleSystemRenderer))
                    bounds.Encapsulate(childRenderers[i].bounds);

            if (TenerEnCuentalaTransformada)
            {
                // Renderer bounds are already in world space, scale included, so the size is kept
                // as it is and only the center moves to the pivot.
                bounds.center = GameObject.transform.position;
            }
            return bounds;
        }
        return new Bounds();
    }

}
