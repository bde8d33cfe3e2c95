// Stand-in for MORPH3D (namespace MORPH3D.FOUNDATIONS): Morph, one blend-shape morph of a character
// (name, display name, value 0..100, attached). Plain. Written from the scripts' calls.
namespace MORPH3D.FOUNDATIONS
{
    [System.Serializable]
    public class Morph
    {
        public string name;
        public string displayName;
        public float value;
        public bool attached;
    }
}
