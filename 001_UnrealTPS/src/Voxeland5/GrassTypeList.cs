// Stand-in for Voxeland 5 (author-modified; not in the tree): GrassTypeList, the grass types (a list the
// author adds to and searches) with the selected one; ApplyToMaterial gives the grass material the
// settings (nothing to set here). Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace Voxeland5
{
    [System.Serializable]
    public class GrassTypeList : List<GrassType>
    {
        public int selected = -1;

        public void ApplyToMaterial(Material material)
        {
        }
    }
}
