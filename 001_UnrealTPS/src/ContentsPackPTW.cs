/*
 * Serializable data behind a content pack: a pack has a numeric ID, a sex and a list of items.
 * Each item wraps a GameObject with a string ID and the mesh type read from its metadata. Garment
 * items build one anchor entry per character attachment point, and anchor entries serialize their
 * name and enabled flag to XML.
 */
using System.Collections.Generic;
using UnityEngine;
using MORPH3D.COSTUMING;
using MORPH3D;
using System.Text;

[System.Serializable]
public class ContentsPackPTW
{

    public ContentPackSex ContentPackSex;

    /// <summary>
    /// Matches by GameObject name, not reference; on a miss the out ID is an empty string.
    /// </summary>
    internal bool TieneelTempPack(GameObject tempPack, out string IDtempPack)
    {
       var esta= ContentsPack.Find(e => e.Content.name == tempPack.name);
        if (esta != null)
        {
            IDtempPack = esta.IDContent;
            return true;
        }
        IDtempPack = "";
        return false;
    }

    internal void Init_AttachPoints(MORPH3D.M3DCharacterManager charMan)
    {
        for (int i = 0; i < ContentsPack.Count; i++)
        {
            ContentsPack[i].CrearPuntosdeAnclaje(charMan);
        }
    }

    public long IDContent= -1;
    public List<ContenPackPTW> ContentsPack = new List<ContenPackPTW>();

    internal GameObject DameContentPack(string iDContent, out ContenPackPTW ContenPackPTW)
    {
        //idContent
        var result = ContentsPack.Find(e => e.IDContent == iDContent);
        if (result != null)
        {
            ContenPackPTW = result;
            return result.DameContentPack();
        }
        ContenPackPTW = null;
        return null;
    }
}

[System.Serializable]
public class ContenPackPTW
{
    public GameObject Content;
    public MORPH3D.CONSTANTS.MESH_TYPE MeshType;
    public string IDContent ;
    /// <summary>
    /// Reads the mesh type from the first CoreMeshMetaData under Content, inactive children
    /// included.
    /// </summary>
    public void Init()
    {
        MeshType = Content.GetComponentInChildren<CoreMeshMetaData>(true).meshType;
     }

    /// <summary>
    /// Init runs on each request, so MeshType matches the current Content before it is returned.
    /// </summary>
    public GameObject DameContentPack()
    {
        Init();
        return Content;
    }
    public List<AnchorPointProps_PTW> AnchorsPointsProps_PTW = new List<AnchorPointProps_PTW>();

    /// <summary>
    /// Uses MeshType as last set by Init or by serialization. Garments append one disabled entry
    /// per attachment point of the manager, and other mesh types end with an empty list.
    /// </summary>
    public void CrearPuntosdeAnclaje(M3DCharacterManager manager)
    {
        if (MeshType == MORPH3D.CONSTANTS.MESH_TYPE.MT_GARMENT)
        {
            var Ap = manager.GetAllAttachmentPoints();
            for (int i = 0; i < Ap.Length; i++)
            {
                AnchorPointProps_PTW anchorPointProps_PTW = new AnchorPointProps_PTW();
                anchorPointProps_PTW.Name = Ap[i].attachmentPointName;
                anchorPointProps_PTW.enabled = false;
                AnchorsPointsProps_PTW.Add(anchorPointProps_PTW);
            }
        }
        else
        {
            AnchorsPointsProps_PTW.Clear();
        }
    }
}
[System.Serializable]
public class AnchorPointProps_PTW
{
    public string Name;
    public Vector3 LocalPosition = new Vector3(0, 0f, 0);
    public Vector3 LocalRotation = new Vector3(0f, -90, -90);
    public Vector3 LocalSize = new Vector3(1.8f, 1.8f, 1.8f);
    public bool enabled = false;

    internal StringBuilder toXML()
    {
        PTW_XML PTW_XML = new PTW_XML();
        PTW_XML.CrearNodo("N", Name);
        PTW_XML.CrearNodo("e", enabled);
        return PTW_XML.CrearNodoFinal("Ap");
    }

    internal void FromXML(StringBuilder nodo)
    {
        PTW_XML PTW_XML = new PTW_XML(nodo);

        Name = PTW_XML.Nodo("N");

        enabled = PTW_XML.Nodo("e").toBool();
    }


    /// <summary>
    /// The copy is built by a round trip through XML, so it gets only Name and enabled. Position,
    /// rotation and size stay at their defaults unless CopyTransformFrom is called.
    /// </summary>
    internal AnchorPointProps_PTW Clone()
    {
        AnchorPointProps_PTW anchorPointProps_PTW = new AnchorPointProps_PTW();

        anchorPointProps_PTW.FromXML(this.toXML());

        return anchorPointProps_PTW;
    }

    internal void CopyTransformFrom(AnchorPointProps_PTW Source)
    {
        LocalPosition = Source.LocalPosition;
        LocalRotation = Source.LocalRotation;
        LocalSize = Source.LocalSize;
    }
}
