/*
 * Holds static pointer-over-UI state that the raycaster writes on each raycast and other code
 * reads. NewUIPointerOver_IncludeGizmo also counts the pointer over the active gizmo's component,
 * and SobreObjeto looks for a given object among the last raycast hits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class OverGUI
{
    public static List<RaycastResult> resultAppendList;
    public static readonly bool CancelRayCastPTW;
    static bool _NewUIPointerOver;
    public static bool NewUIPointerOver_and_BottonDown;
    public static bool NewUIPointerOver_and_BottonDown2;
    public static bool NewUIPointerOver_and_Botton2;
    public static bool NewUIPointerOver_and_Botton;
    public static RTEditor_V12.EditorGizmoSystem_V12 EditorGizmoSystem;

    public static bool NewUIPointerOver
    {
        get { return _NewUIPointerOver; }
        set { _NewUIPointerOver = value; }
    }

    public static bool NewUIPointerOver_IncludeGizmo
    {
        get
        {
            return _NewUIPointerOver || (EditorGizmoSystem.ActiveGizmo != null && EditorGizmoSystem.ActiveGizmo.OverComponent);
        }
        set { _NewUIPointerOver = value; }
    }

    public static bool OverInputField
    {
        get { return InputPTW.EsInputFieldCurrentSelectedObject; }
    }

    public static bool SobreObjeto(GameObject objeto)
    {
        if (!NewUIPointerOver)
            return false;

        // Matches by name, so any hit object that shares the object's name counts.
        return resultAppendList.FindIndex(e => e.gameObject.name == objeto.name) != -1;
    }
}
