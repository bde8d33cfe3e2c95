/*
 * Serializable holder pairing a Nombre string with an XML string.
 */
using UnityEngine;

[System.Serializable]
public class BeizerCurvasTemplate
{
    public string Nombre;
    public string XML;
}
