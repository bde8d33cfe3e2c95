// Stand-in for Bearroll GDOC (namespace Bearroll): GDOC_Occludee, an object the culling system knows
// (static or dynamic). Plain. Written from the scripts' calls.
using UnityEngine;

namespace Bearroll
{
    public class GDOC_Occludee : MonoBehaviour
    {
        public GDOC_Internal.GDOC_UpdateMode movementMode;
    }
}
