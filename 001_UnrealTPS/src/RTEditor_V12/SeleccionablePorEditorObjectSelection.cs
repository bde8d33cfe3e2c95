// Stand-in for Runtime Transform Gizmos (RTEditor_V12) (author-modified fork; not in the tree): SeleccionablePorEditorObjectSelection, the marker component that
// makes an object one the editor's selection may pick.
using UnityEngine;

public class SeleccionablePorEditorObjectSelection : MonoBehaviour
{
}
