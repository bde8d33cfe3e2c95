/*
 * Dropdown option that carries an Index and defaults its text to "option".
 */
using System;
using TMPro;
using UnityEngine;


public class DropDownDataPTW : TMP_Dropdown.OptionData
{
    public Int64 Index;
    public DropDownDataPTW()
    {
        base.text = "option";
        base.image = null;
    }
}
