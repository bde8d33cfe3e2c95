// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Constant, the default face material.
// Written from the callers.
using UnityEngine;

namespace ProBuilder2.Common
{
    public static class pb_Constant
    {
        private static Material defaultMaterial;

        /// <summary>A blank material named "default_prototype" (ProBuilder's grey material), made once. The name is the one
        /// the scripts look it up by: the editor's system material "default_prototype" (MaterialItemData's default name,
        /// MaterialesyShadersController.DameMaterial), in which AssetMesh.MaterialItemDataFromMeshRenderer finds a new
        /// primitive's face material by its name (pb_FaceExtensions.toBytes compares it too).</summary>
        public static Material DefaultMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material(Shader.Find("Standard"));
                    defaultMaterial.name = "default_prototype";
                }
                return defaultMaterial;
            }
        }
    }
}
