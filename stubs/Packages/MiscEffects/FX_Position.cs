// Stand-in for the Magical FX asset (namespace MagicalFX): FX_Position, an effect placement component.
// Plain. Written from the scripts' calls.
using UnityEngine;

namespace MagicalFX
{
    public class FX_Position : MonoBehaviour
    {
    }
}
