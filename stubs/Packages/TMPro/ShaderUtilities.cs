// Stand-in for TextMesh Pro (TMPro): ShaderUtilities, the cached shader property IDs of the TMP SDF shaders and
// UpdateShaderRatios (the scale ratios only matter to the renderer: plain, they are set to 1).
using UnityEngine;

namespace TMPro
{
    public static class ShaderUtilities
    {
        public static int ID_FaceTex = Shader.PropertyToID("_FaceTex");
        public static int ID_FaceColor = Shader.PropertyToID("_FaceColor");
        public static int ID_FaceDilate = Shader.PropertyToID("_FaceDilate");
        public static int ID_ShaderFlags = Shader.PropertyToID("_ShaderFlags");
        public static int ID_ScaleRatio_A = Shader.PropertyToID("_ScaleRatioA");
        public static int ID_ScaleRatio_B = Shader.PropertyToID("_ScaleRatioB");
        public static int ID_ScaleRatio_C = Shader.PropertyToID("_ScaleRatioC");
        public static string Keyword_Ratios = "RATIOS_OFF";

        /// <summary>The IDs are set when the class loads; kept for the callers that ask for them first.</summary>
        public static void GetShaderPropertyIDs() { }

        public static void UpdateShaderRatios(Material mat)
        {
            if (mat == null) return;
            mat.SetFloat(ID_ScaleRatio_A, 1f);
            mat.SetFloat(ID_ScaleRatio_B, 1f);
            mat.SetFloat(ID_ScaleRatio_C, 1f);
        }
    }
}
