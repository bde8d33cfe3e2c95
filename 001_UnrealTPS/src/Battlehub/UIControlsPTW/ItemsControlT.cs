// Stand-in for Battlehub UIControls (author-modified fork Battlehub.UIControlsPTW; not in the tree):
// ItemsControl<TDataBindingArgs>, the base of the item lists (TreeView), typed by its data-binding arguments.
using UnityEngine;

namespace Battlehub.UIControlsPTW
{
    public class ItemsControl<TDataBindingArgs> : MonoBehaviour where TDataBindingArgs : ItemDataBindingArgs, new()
    {
    }
}
