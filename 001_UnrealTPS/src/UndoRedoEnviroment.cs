using Voxeland5;

/// <summary>
/// Class to save the Matrix
/// </summary>
public class UndoRedoEnviroment 
{
    public Matrix3<byte> Matrix;
    public int types;
    public CoordRect brushRect;
    internal CoordDir min;
    internal CoordDir max;
}
