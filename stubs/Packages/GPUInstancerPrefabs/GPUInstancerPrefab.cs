// Stand-in for GPU Instancer (namespace GPUInstancer): GPUInstancerPrefab (the marker on an instanced
// prefab) and GPUInstancerPrefabPrototype (the prototype it belongs to). Plain: nothing is instanced
// on the GPU. Written from the scripts' calls.
using UnityEngine;

namespace GPUInstancer
{
    public class GPUInstancerPrefab : MonoBehaviour
    {
    }

    public class GPUInstancerPrefabPrototype : ScriptableObject
    {
    }
}
