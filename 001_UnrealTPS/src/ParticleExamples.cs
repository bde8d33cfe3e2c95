/*
 * Serializable description of a particle example: text, prefab and its placement.
 */
using UnityEngine;

[System.Serializable]
public class ParticleExamples
{
	public string title;
	[TextArea]
	public string description;
	public bool isWeaponEffect = false;
	public GameObject particleSystemGO;
	public Vector3 particlePosition;
	public Vector3 particleRotation;
}
