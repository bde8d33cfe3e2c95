/*
 * Builds a tree of MorphPTW wrappers from a character's morph group: each morph the group names is
 * matched by name among the character's core morphs, wrapped, and appended to the caller's
 * ListaMorphs. Each subgroup recurses through SubGrupoMorphPTW with the same list, and
 * DameMorphPTW searches the tree by morph name.
 */
using MORPH3D;
using MORPH3D.FOUNDATIONS;
using System.Collections.Generic;

[System.Serializable]
public class MorphGroupPTW
{
    public string Key;
    public Morph3DPTW Morph3DPTW;
    public List<MorphPTW> Morphs = new List<MorphPTW>();
    public List<SubGrupoMorphPTW> SubGroups = new List<SubGrupoMorphPTW>();

    public MorphGroupPTW(MorphGroup MorphGroup, List<Morph> ListaMorphs, M3DCharacterManager charMan, Morph3DPTW Morph3DPTW)
    {
        // Core morphs are filtered once, so the per-key lookups below scan only this group's
        // matches.
        var ListaMorphsDelGrupoEncontrados = charMan.coreMorphs.morphs.FindAll(morph => MorphGroup.Morphs.ContainsKey(morph.name));
        this.Morph3DPTW = Morph3DPTW;
        Key = MorphGroup.Key;
        foreach (var key in MorphGroup.Morphs)
        {
            var morph = ListaMorphsDelGrupoEncontrados.Find(e => e.name == key.Key);
            var morphPTW = new MorphPTW(key.Key, morph, Morph3DPTW);
            Morphs.Add(morphPTW);
            // ListaMorphs is shared across all nested groups, so it ends up holding every morph of
            // the tree in construction order.
            ListaMorphs.Add(morph);
        }
        foreach (var SubGroup in MorphGroup.SubGroups)
        {

            var MorphGroupPTW = new SubGrupoMorphPTW(SubGroup, ListaMorphs, charMan, Morph3DPTW);
            SubGroups.Add(MorphGroupPTW);
        }

    }

    public MorphPTW DameMorphPTW(Morph Morph)
    {
       // Search is depth-first: own morphs first, then each subgroup in order; the first name
       // match wins, and null means no match anywhere.
       MorphPTW MorphPTW = Morphs.Find(e => e.MorphName == Morph.name);
        if (MorphPTW != null)
        {
            return MorphPTW;
        }
        for (var i=0; i<SubGroups.Count; i++)
        {
            MorphPTW SubGrupoMorphPTW = SubGroups[i].MorphGroupPTW.DameMorphPTW(Morph);
            if (SubGrupoMorphPTW!=null)
            {
                return SubGrupoMorphPTW;
            }
        }
        return null;
    }
}
