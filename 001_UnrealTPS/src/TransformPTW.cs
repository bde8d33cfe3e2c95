/*
 * Captures a Unity Transform's local and world position, Euler rotation and scale into a value
 * struct, passing most vectors through TruncarVector(4). A snapshot can be compared with another
 * snapshot or with a live Transform, written to XML through PTW_XML and read back, and applied to
 * a Transform in local or world mode. Esnulo marks the placeholder built by the bool constructor,
 * and ToTransform logs an error when such a placeholder is written out.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// Estructura para representar un transform unitario de una forma compacta
/// </summary>
public struct TransformPTW
{
    /// <summary>
    /// PUrante hay algún uso externo en el editor lo dejo en public
    /// </summary>
    public Vector3 LocalPosition;
    public Vector3 LocalEulerRotation;
    public Vector3 LocalScale;
    public Vector3 Position;
    public Vector3 EulerRotation;
    public Quaternion Rotation;
    public Vector3 lossyScale;
    public bool Esnulo;
    /// <summary>
    /// The bool argument is ignored, so any call gives identity values with Esnulo set to true.
    /// </summary>
    public TransformPTW(bool a)
    {
        LocalPosition = Vector3.zero;
        LocalEulerRotation = Vector3.zero;
        LocalScale = Vector3.one;

        EulerRotation = Vector3.zero;
        Position = Vector3.zero;

        lossyScale = Vector3.one;
        Rotation = Quaternion.identity;

        Esnulo = true;
    }
    public TransformPTW(Transform T)
    {
        LocalPosition = T.localPosition.TruncarVector(4);
        LocalEulerRotation = T.localEulerAngles.TruncarVector(4);

        EulerRotation = T.eulerAngles.TruncarVector(4);
        // Rotation is stored as is, unlike every other field here, which goes through
        // TruncarVector.
        Rotation = T.rotation;
        Position = T.position.TruncarVector(4);

        LocalScale = T.localScale.TruncarVector(4);
        Esnulo = false;

        lossyScale = T.lossyScale.TruncarVector(4);
    }
    public TransformPTW(string T)
    {
        LocalPosition = Vector3.zero;
        LocalEulerRotation = Vector3.zero;
        // A struct constructor must assign every field before calling an instance method such as
        // FromXML. FromXML then overwrites everything except Rotation, which therefore stays
        // identity.
        LocalScale = Vector3.zero;
        EulerRotation = Vector3.zero;
        Rotation = Quaternion.identity;
        Position = Vector3.zero;
        Esnulo = false;
        lossyScale = Vector3.one;
        FromXML(T);
    }
    /// <summary>
    /// Esnulo is cleared even when the source is a placeholder.
    /// </summary>
    public TransformPTW(TransformPTW T)
    {
        LocalPosition = T.LocalPosition;
        LocalEulerRotation = T.LocalEulerRotation;

        EulerRotation = T.EulerRotation;
        Rotation = T.Rotation;
        Position = T.Position;

        LocalScale = T.LocalScale;
        Esnulo = false;
        lossyScale = T.lossyScale;
    }
    public TransformPTW(Vector3 LocalPosition, Vector3 LocalEulerRotation, Vector3 LocalScale)
    {
        this.LocalPosition = LocalPosition.TruncarVector(4);
        this.LocalEulerRotation = LocalEulerRotation.TruncarVector(4);

        this.LocalScale = LocalScale.TruncarVector(4);

        // Only local values are given, so the world fields keep neutral defaults.
        EulerRotation = Vector3.zero;
        Position = Vector3.zero;
        Esnulo = false;
        lossyScale = Vector3.one;
        Rotation = Quaternion.identity;
    }
    public bool EsIgual(TransformPTW T)
    {
        // Only world values take part in this comparison; local fields are ignored.
        if (!Position.EsExatamenteIgual(T.Position, true, .001f))
            return false;
        // Rotation fails only when the Euler angles differ (zero tolerance) and the quaternions
        // also differ, so a match on either one is enough.
        if (!EulerRotation.EsExatamenteIgual(T.EulerRotation, true, 0f) && Rotation != T.Rotation)
            return false;
        if (!lossyScale.EsExatamenteIgual(T.lossyScale, true, .001f))
            return false;
        return true;
    }
    public bool EsIgual(Transform T, bool ComprobarLocalPosition = true)
    {
        // True compares the local values and false compares the world values, each with a 0.001
        // tolerance.
        if (ComprobarLocalPosition)
        {
            if (!LocalPosition.EsExatamenteIgual(T.localPosition, true, .001f))
                return false;
            if (!LocalEulerRotation.EsExatamenteIgual(T.localEulerAngles, true, .001f))
                return false;
            if (!LocalScale.EsExatamenteIgual(T.localScale, true, .001f))
                return false;
        }
        else
        {
            if (!Position.EsExatamenteIgual(T.position, true, .001f))
                return false;
            if (!EulerRotation.EsExatamenteIgual(T.eulerAngles, true, .001f))
                return false;
            if (!lossyScale.EsExatamenteIgual(T.lossyScale, true, .001f))
                return false;
        }
        return true;
    }
    public void FromTransform(Transform T)
    {
        // Unlike the Transform constructor, this neither truncates nor updates Rotation, which
        // keeps its previous value.
        LocalPosition = T.localPosition;
        LocalEulerRotation = T.localEulerAngles;
        LocalScale = T.localScale;
        Position = T.position;
        EulerRotation = T.eulerAngles;
        lossyScale = T.lossyScale;
        Esnulo = false;
    }

    public StringBuilder ToXML()
    {
        // Writes six vector nodes and wraps them in a "Tr" node. Rotation is not serialized, so it
        // cannot survive a round trip through FromXML.
        PTW_XML PXML = new PTW_XML();
        PXML.CrearNodo("LP", LocalPosition.TruncarVector(4), true);
        PXML.CrearNodo("LR", LocalEulerRotation.TruncarVector(4), true);
        PXML.CrearNodo("LS", LocalScale.TruncarVector(4), true);
        PXML.CrearNodo("P", Position.TruncarVector(4), true);
        PXML.CrearNodo("R", EulerRotation.TruncarVector(4), true);
        PXML.CrearNodo("S", lossyScale.TruncarVector(4), true);

        return PXML.CrearNodoFinal("Tr", PXML.XML);
    }

    public void FromXML(string xml)
    {
        PTW_XML X = new PTW_XML(xml);
        // Reads the same six tags that ToXML writes.
        LocalPosition = X.XMLtoVector(X.Nodo("LP", "", "0", true, false, false));
        LocalEulerRotation = X.XMLtoVector(X.Nodo("LR", "", "0", true, false, false));
        LocalScale = X.XMLtoVector(X.Nodo("LS", "", "0", true, false, false));
        Position = X.XMLtoVector(X.Nodo("P", "", "0", true, false, false));
        EulerRotation = X.XMLtoVector(X.Nodo("R", "", "0", true, false, false));
        lossyScale = X.XMLtoVector(X.Nodo("S", "", "0", true, false, false));
        Esnulo = false;
    }

    public void ToTransform(Transform T)
    {
        ToTransform(T, true);
    }
    public void ToTransform(Transform T, bool Local)
    {
        if (Esnulo)
            DebugPTW.LogError("TransformadaPTW nula asignándose a un objeto!!!");
        if (Local)
        {
            T.localPosition = LocalPosition;
            T.localEulerAngles = LocalEulerRotation;
            T.localScale = LocalScale;
        }
        else
        {
            // The world branch writes the world position and world Euler angles,
            // and lossy scale as local scale.
            T.position = Position;
            T.eulerAngles = EulerRotation;
            // In Unity, lossyScale equals world scale, so writing it as localScale reproduces that
            // scale only when the parents are unscaled.
            T.localScale = lossyScale;
        }
    }
}
