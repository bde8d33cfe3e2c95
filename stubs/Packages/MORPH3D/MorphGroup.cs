// Stand-in for MORPH3D (namespace MORPH3D.FOUNDATIONS): MorphGroup, a named group of morphs (morph
// name -> display text) with named sub-groups. Written from the scripts' calls.
using System.Collections.Generic;

namespace MORPH3D.FOUNDATIONS
{
    public class MorphGroup
    {
        public string Key;
        public Dictionary<string, string> Morphs = new Dictionary<string, string>();
        public Dictionary<string, MorphGroup> SubGroups = new Dictionary<string, MorphGroup>();

        public MorphGroup(string key)
        {
            Key = key;
        }
    }
}
