// Stand-in for Toon Kids: BoyTKPrefabMaker (members in ToonPrefabMaker). Plain. Written from the scripts' calls.

public class BoyTKPrefabMaker : ToonPrefabMaker
{
}
