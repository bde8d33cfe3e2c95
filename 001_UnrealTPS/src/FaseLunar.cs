/*
 * Serializable class holding a single Sprite, so Unity can store and edit it as a field.
 */
using System;
using UnityEngine;

[Serializable]
public class FaseLunar
{
    public Sprite Imagen;
}
