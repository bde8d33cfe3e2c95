// Stand-in for Voxeland 5 (author-modified; not in the tree): BlockTypeList, the land block types with the
// selected one, ambient occlusion and the texture arrays (kept as Texture2D[] here); ApplyToMaterial gives
// the material the settings. Written from the scripts' calls.
using UnityEngine;

namespace Voxeland5
{
    [System.Serializable]
    public class BlockTypeList
    {
        public BlockType[] array = new BlockType[0];
        public int selected;
        public float ambientOcclusion = 1f;
        public Texture2D[] mainTexArray = new Texture2D[0];
        public Texture2D[] bumpMapArray = new Texture2D[0];

        public void ApplyToMaterial(Material material, bool horizonOnly)
        {
            if (material == null) return;
            material.SetFloat("_AmbientOcclusion", ambientOcclusion);
        }
    }
}
