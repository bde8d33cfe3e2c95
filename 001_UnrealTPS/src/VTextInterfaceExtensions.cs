/*
 * Collects the direct children of a component's transform into an array in sibling order.
 * Grandchildren are not included.
 */
using UnityEngine;
[SerializeField]
public static class VTextInterfaceExtensions
{
    public static GameObject[] Letras(this MonoBehaviour obj)
    {
        GameObject[] Letras = new GameObject[obj.transform.childCount];
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            Letras[i] = obj.transform.GetChild(i).gameObject;
        }


        return Letras;
    }
}
