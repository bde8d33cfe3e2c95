// Stand-in for Knife Portals (namespace Knife.Portal) with the author's additions: IPortalTransient,
// something a portal can teleport (and whether it may close or cross portals).
// Written from the scripts' calls.
using UnityEngine;

namespace Knife.Portal
{
    public interface IPortalTransient
    {
        bool PuedoCerrarPortales { get; }
        bool PuedoAtravesarPortales { get; }
        void Teleport(Vector3 position, Quaternion rotation, Transform entry, Transform exit);
    }
}
