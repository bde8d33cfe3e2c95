// Stand-in for the TPC Engine kit (author-modified; not in the tree): TPFootstepsSoundSystem, the footstep sounds. Plain.
// Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public class TPFootstepsSoundSystem : MonoBehaviour
    {
    }
}
