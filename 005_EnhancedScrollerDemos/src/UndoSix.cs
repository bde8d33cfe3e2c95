/*
 * Holds a path's XML snapshot and owning asset for the undo and redo stacks.
 */
using System.Text;
public class UndoSix
{
    public StringBuilder PathXML;
    public AssetBase Asset;

    public UndoSix(PathGameObject Path)
    {
        this.Asset = Path.Asset;
        PathXML = Path.ToXML();
    }
}
