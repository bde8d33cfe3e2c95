// Stand-in for Voxeland 5 (namespace Voxeland5): MeshWrapper, the mesh arrays a grass type builds from.
// Written from the scripts' calls.
using UnityEngine;

namespace Voxeland5
{
    [System.Serializable]
    public class MeshWrapper
    {
    }
}
