using UnityEngine;

namespace Voxeland5
{
	/**<summary>Grass block type.</summary>*/
	[System.Serializable]
	public class GrassType
	{
		/**<summary>Name of the grass type.</summary>*/
		public string name = "Grass";
		/**<summary>Height in units to which the prefab will be scaled. This disregards rotation angle.</summary>*/
		public float height = 1;
		/**<summary>Width in units to which the prefab will be proportionally scaled. This disregards rotation angle.</summary>*/
		public float width = 1;
		public float incline = 0.1f;
		/**<summary>Grass can have a random scale.</summary>*/
		public float random = 0.1f;



		/**<summary>Icon of the grass type.</summary>*/
		public Texture2D icon;
		/// <summary>
		/// Unlike prefabs in ObjectType, this array has no initializer, so a GrassType created in
		/// code keeps it null until it is assigned.
		/// </summary>
		public MeshWrapper[] meshes;

		public Texture2D mainTex;
		public Texture2D bumpMap;
		public Texture2D specSmoothMap;
		public Texture2D sssVanishMap;
		public Vector4 uvRect = new Vector4(0,0,1,1);

		public float specularM = 1;
		public float specularV = 0;
		public float glossinessM = 1;
		public float glossinessV = 0;

		public bool onlyTopLevel = true;
		public float elevation;
		public float heightRandom = 0.1f;
		public float uniformSizeRandom = 0.1f;
		public Color colorTint = Color.white;

		public bool normalsFromTerrain = false;
	}
}
