// Stand-in for the TPC Engine kit (author-modified; not in the tree): WeaponReloadSystem, a weapon's bullets. Written from the scripts' calls.
using UnityEngine;

namespace UnrealTPS
{
    public class WeaponReloadSystem : MonoBehaviour
    {
        public int MaxBulletCount = 30;
        public int BulletCount = 30;
        public bool IsReloading;
    }
}
