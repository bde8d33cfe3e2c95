// Stand-in for TextMesh Pro (TMPro): TMP_FontAsset (a font asset with its material and atlas; nothing is rendered).
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public Material material;
        public Texture2D atlasTexture;

        public TMP_FontAsset() { }
    }
}
