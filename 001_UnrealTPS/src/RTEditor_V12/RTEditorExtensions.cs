// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): the extension methods the scripts use
// to size a selectable object (model-space and world boxes from meshes, colliders, sprites, lights...), and two
// GameObject helpers and MathHelper.SafeAcos.
using UnityEngine;

namespace RTEditor_V12
{
    public static class MathHelper
    {
        /// <summary>Acos of the value clamped to [-1, 1] (rounding can push a dot product past 1).</summary>
        public static float SafeAcos(float cosine)
        {
            return Mathf.Acos(Mathf.Clamp(cosine, -1f, 1f));
        }
    }

    public static class RTEditorGameObjectExtensions
    {
        public static Bounds GetModelSpaceBounds(this SpriteRenderer spriteRenderer)
        {
            Sprite sprite = spriteRenderer.sprite;
            if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
            return sprite.bounds;
        }

        public static T GetAddComponent<T>(this GameObject gameObject) where T : Component
        {
            T component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        /// <summary>Puts the object and all its descendants in this layer.</summary>
        public static void SetLayerForEntireHierarchy(this GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform) child.gameObject.SetLayerForEntireHierarchy(layer);
        }

        public static bool HasTerrain(this GameObject gameObject) { return gameObject.GetComponent<Terrain>() != null; }
        public static bool HasLight(this GameObject gameObject) { return gameObject.GetComponent<Light>() != null; }
        public static bool HasParticleSystem(this GameObject gameObject) { return gameObject.GetComponent<ParticleSystem>() != null; }

        /// <summary>Model-space box of the object's enabled collider (box, sphere, capsule, mesh), invalid when it has none.</summary>
        public static Box GetColliderModelSpaceBox(this GameObject gameObject)
        {
            BoxCollider box = gameObject.GetComponent<BoxCollider>();
            if (box != null && box.enabled) return new Box(box.center, box.size);
            SphereCollider sphere = gameObject.GetComponent<SphereCollider>();
            if (sphere != null && sphere.enabled) return new Box(sphere.center, Vector3.one * sphere.radius * 2f);
            CapsuleCollider capsule = gameObject.GetComponent<CapsuleCollider>();
            if (capsule != null && capsule.enabled)
            {
                Vector3 size = Vector3.one * capsule.radius * 2f;
                size[capsule.direction] = Mathf.Max(capsule.height, capsule.radius * 2f);
                return new Box(capsule.center, size);
            }
            MeshCollider meshCollider = gameObject.GetComponent<MeshCollider>();
            if (meshCollider != null && meshCollider.enabled && meshCollider.sharedMesh != null) return Box.FromBounds(meshCollider.sharedMesh.bounds);
            return Box.GetInvalid();
        }

        /// <summary>World box of the object's mesh (MeshFilter or skinned mesh), invalid when it has none.</summary>
        public static OrientedBox GetMeshWorldOrientedBox(this GameObject gameObject)
        {
            MeshFilter filter = gameObject.GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null) return new OrientedBox(Box.FromBounds(filter.sharedMesh.bounds), gameObject.transform);
            SkinnedMeshRenderer skinned = gameObject.GetComponent<SkinnedMeshRenderer>();
            if (skinned != null && skinned.sharedMesh != null) return new OrientedBox(Box.FromBounds(skinned.sharedMesh.bounds), gameObject.transform);
            return OrientedBox.GetInvalid();
        }

        /// <summary>World box of an object without a mesh: its collider box, else the editor's volume for lights,
        /// particle systems or empty objects.</summary>
        public static OrientedBox GetNonMeshWorldOrientedBoxINT(this GameObject gameObject)
        {
            RuntimeEditorApplicationV12 app = MonoSingletonBase<RuntimeEditorApplicationV12>.Instance;
            Box box = gameObject.GetColliderModelSpaceBox();
            if (!box.IsValid())
            {
                Vector3 size = app == null ? Vector3.one
                    : gameObject.HasLight() ? app.VolumeSizeForLightObjects
                    : gameObject.HasParticleSystem() ? app.VolumeSizeForParticleSystemObjects
                    : app.VolumeSizeForEmptyObjects;
                box = new Box(Vector3.zero, size);
            }
            return new OrientedBox(box, gameObject.transform);
        }
    }
}
