/*
 * Holds one keyframe of an object's local rotation along a path, with flags for look-at, follow,
 * tangential rotation, roll intensity and parent rotation, and moves these settings in and out of
 * XML under short tag names. Interpolar builds a new interpolated key between this key and the
 * next one, either slerping the two rotations or holding one of them. Clone copies the settings
 * into a fresh key for the same path.
 */
using System.Text;
using UnityEngine;
using TMPro;
using I2.Loc;
using UnityEngine.UI;

public class CLocalRotation : Propiedad_BasePTW
{
    public Quaternion LocalRotation
    {
        get { return _LocalRotation; }
        set { _LocalRotation = value; }
    } 

    public Vector3 offset = Vector3.zero;
    Quaternion _value = Quaternion.identity;
    public bool LadoLittle = true;
    public bool LookAt;
    public bool Follow = true;
    public bool RotacionTangencial;
    internal float rollIntensity = 2.5f;
    public bool RotateWithParent = true;
    Quaternion _LocalRotation = Quaternion.identity;
    public CLocalRotation(PathGameObject Path)
    {
        TipoPropiedadObjeto = TipoPropiedadObjeto.LocalRotation;
        this.Path = Path;
    }

    /// <summary>
    /// The base property's XML is written first and each setting is appended under a short tag;
    /// FromXML reads the same tags, so a tag renamed here must be renamed there too.
    /// </summary>
    public override StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        P.XML = base.ToXML();
        P.CrearNodo("LL", LadoLittle);
        P.CrearNodo("LA", LookAt);
        P.CrearNodo("F", Follow);
        P.CrearNodo("RT", RotacionTangencial);
        P.CrearNodo("RI", rollIntensity);
        P.CrearNodo("RWP", RotateWithParent);
        P.CrearNodo("LR", LocalRotation);
        return P.CrearNodo_sinGuardar("LocalRotation", P.XML);
    }
    public override void FromXML(StringBuilder Nodo)
    {
        PTW_XML P = new PTW_XML();
        P.XML = Nodo;
        base.FromXML(Nodo);
        // The third argument of each read is the setting's default text, e.g. "true" for LL and
        // the current rollIntensity for RI.
        LadoLittle = (P.Nodo("LL", "", "true", true)).toBool();
        LookAt = (P.Nodo("LA", "", "0", true)).toBool();
        Follow = (P.Nodo("F", "", "true", true)).toBool();
        RotacionTangencial = (P.Nodo("RT", "", "0", true)).toBool();
        rollIntensity = (P.Nodo("RI", "", rollIntensity.ToString(), true)).ToFloat();
        RotateWithParent = (P.Nodo("RWP", "", "1", true)).toBool();
        LocalRotation = P.Nodo("LR", "", "", true).toQuaternion();
    }

    public CLocalRotation Clone()
    {
        // Only the listed settings are copied; offset, the segment percentage and the other base
        // fields are not carried over to the new key.
        CLocalRotation NewScale = new CLocalRotation(Path)
        {
            LadoLittle = LadoLittle,
            LookAt = LookAt,
            Follow = Follow,
            RotacionTangencial = RotacionTangencial,
            rollIntensity = rollIntensity,
            RotateWithParent = RotateWithParent,
            LocalRotation =
LocalRotation,
        };
        return NewScale;
    }
    public override Propiedad_BasePTW Interpolar(Propiedad_BasePTW From, Propiedad_BasePTW To, float PorcentajeSegmento, PathGameObject Path)
    {
        base.Interpolar(From, To, PorcentajeSegmento, Path);
        CLocalRotation KeySiguiente = (CLocalRotation)To;
        CLocalRotation KeyOrigen = (CLocalRotation)From;
        CLocalRotation k = new CLocalRotation(Path);
        float Porcentaje = 0;
        k.EsSubkeyInterpolado = true;
        // From != To compares references, so passing the same key as both ends skips the division
        // and treats the segment as finished.
        if (From != To)
        {
            // Porcentaje is the query's position between this key and To: with this key at 0.2, To
            // at 0.6 and PorcentajeSegmento 0.4, Y = 0.2, H = 0.4 and Porcentaje = 0.5.
            float Y = (PorcentajeSegmento - this.PorcentajeSegmento);
            float H = (To.PorcentajeSegmento - this.PorcentajeSegmento);
            Porcentaje = Y / H;
        }
        else
        {
            Porcentaje = 1;
        }
        // When the origin key interpolates, the rotations are slerped with t eased by TweenType;
        // otherwise the origin rotation is held until Porcentaje reaches exactly 1 and then jumps
        // to the next key's rotation.
        if (KeyOrigen.InterPolarSubkey)
        {
            if (Porcentaje != 1)
            {
                k.PorcentajeSegmento = Porcentaje;
                k.InterPolarSubkey = true;
                float t = FloatPTW.Lerp(0, 1, Porcentaje, TweenType);
               k.LocalRotation = Quaternion.Slerp(KeyOrigen.LocalRotation, KeySiguiente.LocalRotation, t);
            }
            else
            {
                // At the end of the segment the result takes the next key's rotation and its
                // interpolation flag.
                k.PorcentajeSegmento = 1;
                k.InterPolarSubkey = KeySiguiente.InterPolarSubkey;
                k.LocalRotation = KeySiguiente.LocalRotation;
            }
        }
        else
        {
            if (Porcentaje != 1)
            {
                
               k.PorcentajeSegmento = Porcentaje;
                k.InterPolarSubkey = (KeyOrigen.InterPolarSubkey);
               k.LocalRotation = KeyOrigen.LocalRotation;
            }
            else
            {
               k.PorcentajeSegmento = Porcentaje;
                k.InterPolarSubkey = (KeySiguiente.InterPolarSubkey);
               k.LocalRotation = KeySiguiente.LocalRotation;
            }
        }
        return k;
    }


}
