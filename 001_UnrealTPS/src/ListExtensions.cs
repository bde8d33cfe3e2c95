/*
 * Keeps only the list elements that are UnityEngine.UI.Dropdown option data, returned as a new
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using static UnityEngine.UI.Dropdown;

public static partial class ListExtensions
{
    public static List<OptionData> ToListOptions(this List<DropDownDataPTW> Lista)
    {
        return Lista.OfType<OptionData>().ToList();
    }
}
