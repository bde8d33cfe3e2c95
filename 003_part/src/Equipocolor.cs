/*
 * Holds one team color; an IDEquipo of -1 marks the entry free, which is what DameColorLibre looks
 * for.
 */
using PorralCore;
using System;
using UnityEngine;

[Serializable]
public class Equipocolor
{
    public int id;

    public Color Color;
    public int IDEquipo = -1;
    internal float HDR = 3f;

    public void Reset()
    {
        IDEquipo = -1;
    }
}
