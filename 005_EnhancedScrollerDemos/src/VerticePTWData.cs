/*
 * Describes one vertex by position plus index list and array; the constructor starts both empty
 * with Nulo false.
 */
using System.Collections.Generic;
using UnityEngine;

public struct VerticePTWData
{
    public bool     Nulo;
    public Vector3  Posicion;
    public List<int> Indexs;
    public int[] IndexsArray;

    public VerticePTWData(Vector3 Posicion)
    {
        Indexs = new List<int>();
        this.Posicion = Posicion;
        Nulo = false;
        IndexsArray = new int[0];
    }
}
