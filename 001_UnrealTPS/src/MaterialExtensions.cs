/*
 * Small queries on a Material: whether it uses the shader named exactly "Standard", whether a
 * metallic gloss map is assigned, and what its first texture is.
 */
using UnityEngine;
public static partial class MaterialExtensions
{

    public static bool EsStandardShader(this Material mat)
    {
        return mat.shader.name == "Standard";
    }

    public static bool TieneMetalicBMP(this Material mat)
    {
        return mat.GetTexture("_MetallicGlossMap")!=null;
    }

    public static Texture FirstTexture(this Material Mat)
    {
        Shader shader = Mat.shader;
        int propCount = shader.GetPropertyCount();
        // Returns the value of the first texture-typed property in shader order, even if that slot
        // is empty. Returns null when the shader has no texture property.
        for (int i = 0; i < propCount; ++i)
        {
            var type = shader.GetPropertyType(i);

            if (type == UnityEngine.Rendering.ShaderPropertyType.Texture)
            {
                return Mat.GetTexture(shader.GetPropertyNameId(i));
            }
        }

        return null;
    }
}
