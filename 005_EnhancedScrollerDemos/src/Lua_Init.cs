/*
 * Holds the editor, visual script and console controllers, found among a Basix object's children,
 * including inactive ones.
 */
using UnityEngine;
[System.Serializable]
public class Lua_Init
{
    public LuaPTW_EditorController LuaPTW_EditorController;
    public LUAVisualScript_Controller LUAVisualScript;
    public ConsolaLUA_Controller Consola;

    public void CargarInterpreteFromGameObjectBasix(GameObject Basix)
    {
        LuaPTW_EditorController = Basix.GetComponentInChildren<LuaPTW_EditorController>(true);
        LUAVisualScript = Basix.GetComponentInChildren<LUAVisualScript_Controller>(true);
        Consola = Basix.GetComponentInChildren<ConsolaLUA_Controller>(true);
    }
}
