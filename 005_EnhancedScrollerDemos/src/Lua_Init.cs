using UnityEngine;
[System.Serializable]
public class Lua_Init
{
    public LuaMIMENIX_EditorController LuaMIMENIX_EditorController;
    public LUAVisualScript_Controller LUAVisualScript;
    public ConsolaLUA_Controller Consola;

    /// <summary>
    /// Searches inactive children too, so the editor, visual script and console are found even
    /// while hidden. Any of them may be left null.
    /// </summary>
    public void CargarInterpreteFromGameObjectBasix(GameObject Basix)
    {
        LuaMIMENIX_EditorController = Basix.GetComponentInChildren<LuaMIMENIX_EditorController>(true);
        LUAVisualScript = Basix.GetComponentInChildren<LUAVisualScript_Controller>(true);
        Consola = Basix.GetComponentInChildren<ConsolaLUA_Controller>(true);
    }
}
