// The author's own code, missing from the tree, written from its callers (helperPTW): 
// ToolTipPointAnchorPTW, the anchor a bundle prefab may carry to show a tooltip at a point of the
// model. helperPTW removes them from the objects taken out of a bundle; nothing else of it is used.
using UnityEngine;

public class ToolTipPointAnchorPTW : MonoBehaviour
{
}
