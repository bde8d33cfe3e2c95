/*
 * Names one subgroup and builds its nested MorphGroupPTW, passing the shared ListaMorphs down so a
 * whole group tree fills one list.
 */
using MORPH3D;
using MORPH3D.FOUNDATIONS;
using System.Collections.Generic;

[System.Serializable]
public class SubGrupoMorphPTW
{
    public MorphGroupPTW MorphGroupPTW;
    public Morph3DPTW Morph3DPTW;
    public string Key="";
    public SubGrupoMorphPTW(KeyValuePair<string, MorphGroup> result, List<Morph> ListaMorphs, M3DCharacterManager charMan, Morph3DPTW Morph3DPTW)
    {
        Key = result.Key;
        this.Morph3DPTW = Morph3DPTW;
        MorphGroupPTW = new MorphGroupPTW(result.Value, ListaMorphs, charMan, Morph3DPTW);
    }
}
