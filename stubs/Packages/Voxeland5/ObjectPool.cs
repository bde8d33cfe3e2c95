// Stand-in for Voxeland 5 (namespace Voxeland5): ObjectPool, the scattered objects (trees...) the
// terrain placed, per object type. Written from the scripts' calls.
using System;
using UnityEngine;

namespace Voxeland5
{
    [Serializable]
    public class ObjectPool
    {
        [Serializable]
        public class Instance
        {
            public Transform transform;
        }

        [Serializable]
        public class InstanceList
        {
            public Instance[] list = new Instance[0];
        }

        public InstanceList[] serializedInstances = new InstanceList[0];
    }
}
