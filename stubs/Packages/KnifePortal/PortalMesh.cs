// Stand-in for Knife Portals (namespace Knife.Portal): PortalMesh, the portal's surface and the texture
// it shows (the other side's view, a still picture, or none). Plain: the texture is set on the
// renderer's material. Written from the scripts' calls.
using UnityEngine;

namespace Knife.Portal
{
    public class PortalMesh : MonoBehaviour
    {
        private Renderer surface;

        public void Start()
        {
            surface = GetComponent<Renderer>();
        }

        public void SetTexture(Texture texture)
        {
            if (surface == null) surface = GetComponent<Renderer>();
            if (surface != null && surface.material != null) surface.material.mainTexture = texture;
        }

        public void SetNullTexture()
        {
            SetTexture(null);
        }
    }
}
