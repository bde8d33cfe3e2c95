/*
 * Serializable record of a key plus lists of morph item and subgroup controllers;
 * PanelMorph3d_Controller.Init appends one per morph group.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MorphGroupPTW_View
{
    public string Key=null;
    public List<MorphPTWITEM_Controller> Morphs=new List<MorphPTWITEM_Controller>();
    public List<SubGrupoMorphPTWItem_Controller> SubGroups=new List<SubGrupoMorphPTWItem_Controller>();


}
