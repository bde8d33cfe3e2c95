// Stand-in for Unity: UnityEngine.Projector (projects a material onto the scene; plain, nothing is drawn).
namespace UnityEngine
{
    public class Projector : Behaviour
    {
        public Material material { get; set; }
    }
}
