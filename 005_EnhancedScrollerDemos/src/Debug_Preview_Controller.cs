/*
 * Tools for the editor's debug preview: renders the main camera into the editor's screen view and
 * copies the interpreter's functions as XML.
 */
using UnityEngine;
using UnityEngine.UI;

public class Debug_Preview_Controller : MonoBehaviour
{
    public void Resize()
    {
        // The size is the view's rect cut to whole pixels, with no depth buffer.
        UnityEngine.Camera.main.targetTexture = new RenderTexture((int)LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.rectTransform.rect.width, (int)LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.rectTransform.rect.height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.ScreenView.texture = Camera.main.targetTexture;
    }
    public void FuncionesToXML_Click()
    {
        GUIUtility.systemCopyBuffer = (LUAPTW_Interprete.FuncionesToXML());
    }
}
