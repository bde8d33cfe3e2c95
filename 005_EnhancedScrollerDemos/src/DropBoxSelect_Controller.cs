/*
 * Highlights one drop target while a block is dragged in the editor. Awake finds the owning
 * BloqueLUA_Controller above it; SelectDropBox registers this target and that owner in
 * LUAPTW_Interprete, shows the highlight and enables the component, so Update recolours the
 * highlight and Image from the editor's colour cycle every frame. UnselectDropBox makes the
 * highlight transparent, hides it and disables the component, which stops those updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropBoxSelect_Controller : MonoBehaviour
{

    public Image DropBox_Resalte;
    public BloqueLUA_Controller Padre;
    public Image Image;
    void Awake()
    {
        Padre = GetComponentInParent<BloqueLUA_Controller>();
    }

    // Update is called once per frame
    void Update()
    {
        DropBox_Resalte.color = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CiclodeColores.UpdateColor();

        Image.color = DropBox_Resalte.color;
    }

    internal void SetActive(bool value)
    {
        gameObject.SetActive(value);
        // Every show or hide also clears the highlight.
        UnselectDropBox();
    }

    internal void UnselectDropBox()
    {
        DropBox_Resalte.color = new Color(0, 0, 0, 0);
        DropBox_Resalte.gameObject.SetActive(false);

        this.enabled = false;
    }

    internal void HideItemGhost()
    {
        ItemDragGhostController itemDragGhostController = GetComponentInParent<ItemDragGhostController>();

        if (itemDragGhostController != null)
        {
            itemDragGhostController.Hide();
        }
    }

    internal void SelectDropBox()
    {
        LUAPTW_Interprete.DropBoxSeleccionado = this;
        DropBox_Resalte.color = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController.CiclodeColores.UpdateColor();
        DropBox_Resalte.gameObject.SetActive(true);
        LUAPTW_Interprete.DropBoxDropOver_BloqueLuaController = Padre;

        ItemDragGhostController itemDragGhostController = GetComponentInParent<ItemDragGhostController>();

        if (itemDragGhostController != null)
        {
            // The ghost gets the dragged block's height and the sibling slot right after the owner
            // block, inside the owner's parent.
            itemDragGhostController.Show(LUAPTW_Interprete.BloqueDragging.GetComponent<RectTransform>().sizeDelta.y, Padre.gameObject.transform.GetSiblingIndex() + 1, Padre.gameObject.transform.parent.gameObject); ;
        }
        this.enabled = true;
    }
}
