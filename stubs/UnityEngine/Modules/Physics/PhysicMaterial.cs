// Stand-in for Unity: UnityEngine.PhysicMaterial (a named asset; nothing is simulated).
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }
}
