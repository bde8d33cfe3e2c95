// Stand-in for Toon People: MaleTPPrefabMaker, the character prefab maker. Plain. Written from the scripts' calls.
using UnityEngine;

public class MaleTPPrefabMaker : ToonAdultPrefabMaker
{
    public bool beardactive;
    public Vector4 beard;
    public void Randombeard() { }
}
