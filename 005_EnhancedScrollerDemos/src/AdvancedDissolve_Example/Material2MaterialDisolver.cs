// Stand-in for Amazing Assets Advanced Dissolve (author-modified; not in the tree): Material2MaterialDisolver,
// the material pair the author's dissolve controllers hold (the original material and its dissolve version). Written from the scripts' calls.
using System;
using UnityEngine;

[Serializable]
public class Material2MaterialDisolver
{
    public Material MaterialOriginal;
}
