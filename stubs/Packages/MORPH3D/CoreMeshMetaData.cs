// Stand-in for MORPH3D (namespace MORPH3D.COSTUMING): CoreMeshMetaData, the marker on a content pack's
// mesh that says what kind of mesh it is. Written from the scripts' calls.
using UnityEngine;

namespace MORPH3D.COSTUMING
{
    public class CoreMeshMetaData : MonoBehaviour
    {
        public MORPH3D.CONSTANTS.MESH_TYPE meshType;
    }
}
