using UnityEngine;
using UnityEngine.UI;

public static class RawImageExtensions {
    public static void DisposeTexture(this RawImage tmp) {
        if (tmp != null && tmp.texture != null)
        {
          // Destroys the texture immediately and clears the reference; does nothing if the image
          // or texture is null.
          GameObject.DestroyImmediate(tmp.texture);
          tmp.texture = null;
        }
    }
}
