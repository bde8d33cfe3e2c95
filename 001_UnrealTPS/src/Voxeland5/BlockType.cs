/*
 * Holds the serializable settings for one block type: a physics material, appearance values such
 * as color, height, textures, specular and glossiness, and flags for grass and for ambient or
 * prefab fill.
 */
using UnityEngine;
using System;



namespace Voxeland5
{
	[Serializable]
	public class BlockType
	{
		public PhysicMaterial ColliderMaterial;
		public string name = "Block";
		public Color color = new Color(0f, 0f, 0f, 1f);
		public float height = 1f;

		public Texture2D mainTex;
		public Texture2D bumpMap;

		public float specularV = 0.05f;
		public float specularM = 0.25f;
		public float glossinessV = 0.1f;
		public float glossinessM = 0.7f;

		public bool grass = true;

		public bool filledAmbient = true;
		public bool filledPrefab = false;
		public Transform[] prefabs = new Transform[0];
    }
}
