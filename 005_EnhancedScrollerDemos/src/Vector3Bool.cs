/*
 * Serializable triple of booleans that reads and writes its X, Y and Z values as x, y and z XML
 * child nodes, wrapping the output in a Vecb node. FromXML overwrites all three fields from the
 * given string.
 */
using UnityEngine ;

[System.Serializable]
public struct Vector3Bool
{
    public bool X;
    public bool Y;
    public bool Z;
    public Vector3Bool(bool x, bool y, bool z)
    {
        this.X = x;
        this.Y = y;
        this.Z = z;
    } 
    public void FromXML(string xml)
    {
        PTW_XML R  = new PTW_XML(xml);
        X = R.Tobool(R.Nodo("x","","0", true, false));
        Y = R.Tobool(R.Nodo("y", "", "0", true, false));
        Z = R.Tobool(R.Nodo("z", "", "0", true, false));

    }
    public System.Text.StringBuilder ToXML(string xml)
    {
        PTW_XML R = new PTW_XML(xml);
        R.CrearNodo("x", X, true);
        R.CrearNodo("y", Y, true);
        R.CrearNodo("z", Z, true);
        return R.CrearNodoFinal("Vecb");
    }
}
