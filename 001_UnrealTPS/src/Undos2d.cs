/*
 * Undo and redo for 2D assets, using XML snapshots kept on two stacks. Undo pops a snapshot,
 * pushes the asset's current state onto Redos, then restores the popped XML; Redo mirrors this.
 * AddUndo does not clear Redos.
 */
using System.Collections.Generic;
using UnityEngine;
public class Undos2d
{
    public Stack<Undo2D> Undos=new Stack<Undo2D>();
    public Stack<Undo2D> Redos=new Stack<Undo2D>();
    public void AddUndo(Rect2DAsset Elemento2D)
    {
        Undo2D NuevoUndo=new Undo2D(Elemento2D);
        Undos.Push(NuevoUndo);
    }

    public Rect2DAsset Undo()
    {
        if(Undos.Count>0)
        {
            Undo2D EsteUndo=Undos.Pop();
            AddRedo(EsteUndo.Elemento2D);
            return EsteUndo.AplicarXML();
        }
        return null;
    }
    public Rect2DAsset Redo()
    {
        if(Redos.Count>0)
        {
            Undo2D EsteRedo=Redos.Pop();
            AddUndo(EsteRedo.Elemento2D);
            return EsteRedo.AplicarXML();
        }
        return null; 
    }

    public void AddRedo(Rect2DAsset rect)
    {
        Undo2D NuevoRedo=new Undo2D(rect);
        Redos.Push(NuevoRedo);
    }

    internal void Dispose()
    {
        Undos.Clear();
        Redos.Clear();
    }
}
/// <summary>
/// Serializes the asset's data to XML when constructed; AplicarXML loads that XML back and returns
/// the data's Objeto.
/// </summary>
public class Undo2D
{
    public Rect2DAsset Elemento2D;
    public string XML;
    public Undo2D(Rect2DAsset Elemento2D)
    {
        this.Elemento2D=Elemento2D;
        XML=Elemento2D.Rect2DAssetData.ToXML().ToString();
    }
    internal Rect2DAsset AplicarXML()
    {
        Elemento2D.Rect2DAssetData.FromXML(XML);
        return Elemento2D.Rect2DAssetData.Objeto;
    }
}
