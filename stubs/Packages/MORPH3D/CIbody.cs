// Stand-in for MORPH3D (namespace MORPH3D.FOUNDATIONS): CIbody, the body mesh component of a character.
// Plain. Written from the scripts' calls.
using UnityEngine;

namespace MORPH3D.FOUNDATIONS
{
    public class CIbody : MonoBehaviour
    {
    }
}
