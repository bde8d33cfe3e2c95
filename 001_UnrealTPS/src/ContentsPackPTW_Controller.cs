/*
 * Scene component that holds one serialized ContentsPackPTW, forwards lookups and attach-point
 * setup to it, and exposes the pack's sex.
 */
using UnityEngine;
using MORPH3D;

public class ContentsPackPTW_Controller : MonoBehaviour
{
    public string Nombre = "";
    public ContentsPackPTW ContentsPackPTW;

    internal bool TieneelTempPack(GameObject tempPack, out string IDtempPack)
    {
       return ContentsPackPTW.TieneelTempPack(tempPack, out IDtempPack);
    }

    public void Init_AttachPoints(MORPH3D.M3DCharacterManager charMan)
    {
        ContentsPackPTW.Init_AttachPoints( charMan);
    }
    public ContentPackSex ContentPackSex {  get { return ContentsPackPTW.ContentPackSex; } }
    void Start()
    {
        // An empty name falls back to the GameObject's name.
        if (Nombre == "")
            Nombre = this.gameObject.name;
    }
}
