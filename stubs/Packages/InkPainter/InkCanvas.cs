// Stand-in for InkPainter (namespace Es.InkPainter): InkCanvas (a paintable surface component) and
// UseMethodType (how a paint is applied). Plain: nothing is painted here. Written from the scripts' calls.
using UnityEngine;

namespace Es.InkPainter
{
    public enum UseMethodType
    {
        directSetPixels,
    }

    public class InkCanvas : MonoBehaviour
    {
    }
}
