// Stand-in for the VRTeleporter script (IJEMIN), author's addition: VRTeleporterExclude marks an
// object the teleporter may not land on. Plain. Written from the scripts' calls.
using UnityEngine;

public class VRTeleporterExclude : MonoBehaviour
{
    public bool ExcluirObjeto;
}
