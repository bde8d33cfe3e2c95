// Stand-in for ProBuilder 2 (namespace ProBuilder2.Common): pb_Constant, the default face material.
// Written from the callers.
using UnityEngine;

namespace ProBuilder2.Common
{
    public static class pb_Constant
    {
        private static Material defaultMaterial;

        /// <summary>A blank material named "Default_Prototype" (ProBuilder's grey material), made once.</summary>
        public static Material DefaultMaterial
        {
            get
            {
                if (defaultMaterial == null)
                {
                    defaultMaterial = new Material(Shader.Find("Standard"));
                    defaultMaterial.name = "Default_Prototype";
                }
                return defaultMaterial;
            }
        }
    }
}
