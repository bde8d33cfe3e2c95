/*
 * Holds a batch of pre-instantiated copies of Item that List1_GameObjects_PollingPTW adopts
 * wholesale into its pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class List1_GameObjects_PollingPTWArray : MonoBehaviour
{
    public int ElementosPrecargar = 100;
    public List<GameObject> Array = new List<GameObject>();
    public GameObject Item;

    public void InitPrecarga()
    {
        // Each call appends ElementosPrecargar more copies, parented here, so destroying this
        // object in Dispose also removes those still attached.
        for (int i = 0; i < ElementosPrecargar; i++)
        {
            var ObjetoCreado = MonoBehaviour.Instantiate(Item, Vector3.zero, Quaternion.identity);
            ObjetoCreado.transform.SetParent(this.transform);
            Array.Add(ObjetoCreado);
        }
    }

    internal void Dispose()
    {
        MonoBehaviour.DestroyImmediate(this.gameObject);
    }
}
