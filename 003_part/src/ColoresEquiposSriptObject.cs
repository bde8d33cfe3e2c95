/*
 * Asset type, created from the editor's Create menu, that holds a serialized list of team colors.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PorralCore;
using Random = UnityEngine.Random;
using TMPro;

[CreateAssetMenu(fileName = "Data", menuName = "PTW/SpawnManagerScriptableObject", order = 1)]
public class ColoresEquiposSriptObject : ScriptableObject
{
    [SerializeField] public List<Equipocolor> ColoresEquipos = new List<Equipocolor>();
}
