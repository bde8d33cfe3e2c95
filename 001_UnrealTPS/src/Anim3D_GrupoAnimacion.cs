using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class Anim3D_GrupoAnimacion
{
    public string NombreGrupo;
    public List<Anim3d_Item> Anims3DItems;
    public List<AnimationClipPTW> TodoslosClips = new List<AnimationClipPTW>();

    public StringBuilder ToXML()
    {
        PTW_XML Helper = new PTW_XML();
        Helper.CrearNodo("NG", NombreGrupo, true);
        StringBuilder NodosItems = new StringBuilder("");
        for (int i = 0; i < Anims3DItems.Count; i++)
        {
            NodosItems.Append(Anims3DItems[i].ToXML());
        }
        Helper.XML.Append("<Anims3DItems>").Append(NodosItems).Append("</Anims3DItems>");
        return Helper.CrearNodoFinal("AnimGroup", Helper.XML);
    }

    internal void FromXML(string animgroup, GameObject GO)
    {
        PTW_XML Helper = new PTW_XML(animgroup);
        // A missing group name becomes "0", not empty.
        NombreGrupo = Helper.Nodo("NG", "", "0", true);
        string NodoItem = Helper.Nodo("Anim3DItem", "", "0", true);
        Anims3DItems = new List<Anim3d_Item>();
        while (!Helper.EOF)
        {
            Anim3d_Item Item = new Anim3d_Item();
            Item.FromXML(NodoItem, GO);
            Anims3DItems.Add(Item);
            NodoItem = Helper.Nodo("Anim3DItem", "", "0", true);
        }
        // Gathers every item's clips into one flat list after all items are parsed.
        for (int i = 0; i < Anims3DItems.Count; i++)
        {
            TodoslosClips.AddRange(Anims3DItems[i].AnimationsClip);
        }
    }
}
