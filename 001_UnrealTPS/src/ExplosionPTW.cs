/*
 * Serializable settings for one explosion type, looked up by index.
 */
using UnityEngine;

[System.Serializable]
public class ExplosionPTW
{
    public GameObject ExplosionPrefab;
    public float ExplosionDeformation = -100.0f;
    public float RadioAccion = 2;
}
