// Stand-in for Toon People: FemaleTPPrefabMaker (members in ToonAdultPrefabMaker). Plain. Written from the scripts' calls.

public class FemaleTPPrefabMaker : ToonAdultPrefabMaker
{
}
