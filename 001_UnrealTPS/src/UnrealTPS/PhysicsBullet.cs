// Stand-in for the TPC Engine kit (author-modified; not in the tree): PhysicsBullet, a fired bullet object. Plain. Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public class PhysicsBullet : MonoBehaviour
    {
    }
}
