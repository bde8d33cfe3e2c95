// Stand-in for Unity: UnityEngine.WindZone (no wind is simulated; keeps its strength settings).
namespace UnityEngine
{
    public class WindZone : Component
    {
        public float windMain { get; set; } = 1f;
        public float windTurbulence { get; set; } = 1f;
    }
}
