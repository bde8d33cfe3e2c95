// Stand-in for Unity: UnityEngine.WebCamTexture (plain: there is no camera device; the scripts only pass it in events).
namespace UnityEngine
{
    public class WebCamTexture : Texture
    {
        public WebCamTexture() { }
    }
}
