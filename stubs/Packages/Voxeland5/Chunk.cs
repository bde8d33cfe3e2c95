// Stand-in for Voxeland 5 (namespace Voxeland5): Chunk, one terrain mesh piece (with the block each
// collider triangle pair belongs to). Plain: no mesh is built here. Written from the scripts' calls.
using UnityEngine;

namespace Voxeland5
{
    public class Chunk : MonoBehaviour
    {
        public CoordDir[] colliderIndexToCoord = new CoordDir[0];

        public void Rebuild(bool mesh = true, bool ambient = true, bool grass = true)
        {
        }

        public void RebuildAll()
        {
            Rebuild(true, true, true);
        }
    }
}
