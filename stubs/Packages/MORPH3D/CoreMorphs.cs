// Stand-in for MORPH3D (namespace MORPH3D.FOUNDATIONS): the morph set of a character
// (M3DCharacterManager.coreMorphs): the morph list and the attach/detach/sync calls, which only
// record the state here (no blend shapes are driven). Written from the scripts' calls.
using System.Collections.Generic;

namespace MORPH3D.FOUNDATIONS
{
    [System.Serializable]
    public class CoreMorphs
    {
        public List<Morph> morphs = new List<Morph>();

        public void AttachMorphs(Morph[] toAttach, bool syncValues, bool attachOnly, object onDone)
        {
            if (toAttach == null) return;
            foreach (var m in toAttach) { m.attached = true; if (!morphs.Contains(m)) morphs.Add(m); }
        }

        public void DettachMorphs(Morph[] toDettach)
        {
            if (toDettach == null) return;
            foreach (var m in toDettach) m.attached = false;
        }

        public void SyncMorphValues(Morph[] changed, object onDone)
        {
        }
    }
}
