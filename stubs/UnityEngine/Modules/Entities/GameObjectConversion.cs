// Stand-in for Unity: Unity.Entities GameObject conversion (BlobAssetStore, GameObjectConversionSettings,
// GameObjectConversionUtility: a GameObject becomes one entity holding its Translation and Rotation).
using System;

namespace Unity.Entities
{
    /// <summary>
    /// BlobAssetStore does nothing. Conversion makes one entity holding the root's position and
    /// rotation, and ignores children and other components, unlike Unity.
    /// </summary>
    public sealed class BlobAssetStore : IDisposable
    {
        public BlobAssetStore() { }
        public void Dispose() { }
    }

    public class GameObjectConversionSettings
    {
        internal World DestinationWorld { get; set; }
        internal BlobAssetStore BlobAssetStore { get; set; }

        public static GameObjectConversionSettings FromWorld(World destinationWorld, BlobAssetStore blobAssetStore)
        {
            return new GameObjectConversionSettings { DestinationWorld = destinationWorld, BlobAssetStore = blobAssetStore };
        }
    }

    public static class GameObjectConversionUtility
    {
        /// <summary>One entity holding the root's Translation and Rotation.</summary>
        public static Entity ConvertGameObjectHierarchy(UnityEngine.GameObject root, GameObjectConversionSettings settings)
        {
            World w = settings?.DestinationWorld ?? World.DefaultGameObjectInjectionWorld;
            EntityManager em = w.EntityManager;
            Entity e = em.CreateEntity();
            if (root != null)
            {
                em.AddComponentData(e, new Unity.Transforms.Translation { Value = root.transform.position });
                em.AddComponentData(e, new Unity.Transforms.Rotation { Value = root.transform.rotation });
            }
            return e;
        }
    }
}
