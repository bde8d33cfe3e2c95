// Stand-in for the TPC Engine kit (author-modified; not in the tree): Weapon, a weapon asset (id, inventory group, the object dropped).
// Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    [CreateAssetMenu]
    public class Weapon : ScriptableObject
    {
        public string Id;
        public string Group;
        public GameObject Drop;
    }
}
