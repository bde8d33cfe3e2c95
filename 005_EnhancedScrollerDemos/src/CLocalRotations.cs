/*
 * Keeps the list of local-rotation keys for a path and connects it to the shared keyframe handling
 * of its base class. Update evaluates the list without Catmull-Rom smoothing, and the XML methods
 * write or rebuild the whole list under a LocalRotations node. ADDandModify and its shortcuts
 * either reuse the key already at a rounded percentage or create a new one, then hand it to the
 * base for storage. The typed wrappers cast base lookups to CLocalRotation, and ToArray caches a
 * per-key position array until the list is marked dirty.
 */
using System.Text;
using UnityEngine;
using TMPro;
using I2.Loc;
using UnityEngine.UI;

public class CLocalRotations : Propiedades_BasePTW
{

    public CLocalRotations(PathGameObject Path)
    {
        this.Path = Path;
        // Nodo names each key element and NodoLista the wrapping element; both must match what
        // CLocalRotation.ToXML and this class's ToXML write.
        Nodo = new StringBuilder("LocalRotation");
        NodoLista = new StringBuilder("LocalRotations");
        ValorPorDefecto = new CLocalRotation(Path);
    }

    public override void Update(float PorcentajeSegmento, bool Asincrona, PathGameObject PathObjeto = null)
    {
        AplicarCatmullRom = false;
        base.Update(PorcentajeSegmento, TipoPropiedadObjeto.LocalRotation, Asincrona, PathObjeto);

    }
    public StringBuilder ToXML()
    {
        PTW_XML P = new PTW_XML();
        StringBuilder Local = new StringBuilder();
        for (int i = 0; i < items.Count; i++)
        {
            Local.Append(((CLocalRotation)items[i]).ToXML());
        }
        return P.CrearNodo(NodoLista, Local);
    }
    public void FromXML(StringBuilder XML, PathGameObject Path, int KeyIndex)
    {
        // Rebuilding starts from an empty list, and each parsed key gets its list position as
        // index before ADDorModify stores it.
        items.Clear();
        PTW_XML P = new PTW_XML();
        P.XML = XML;
        StringBuilder Metito = P.NodoForXML(Nodo);
        while (!P.EOF)
        {
            CLocalRotation scale = new CLocalRotation(Path);
            scale.index = items.Count;
            scale.FromXML(Metito);
            ADDorModify(scale);
            Metito = P.NodoForXML(this.Nodo);
        }
    }

    public new CLocalRotation InterpoladoValor
    {
        get
        {
            // A base value of another property type throws on the cast and is replaced by a fresh
            // identity key; a null base value casts without error and is returned as null.
            try
            {
                return ((CLocalRotation)(base.InterpoladoValor));
            }
            catch (System.Exception)
            {
                Propiedad_BasePTW Scale = new CLocalRotation(Path);
                base.InterpoladoValor = Scale;
                return (CLocalRotation)Scale;
            }


        }
        set
        {
            base.InterpoladoValor = value;
        }
    }

    Vector3[] LookAt3d;
    internal Propiedad_BasePTW ADDorModify(float PorcentajeSegmento, Quaternion LocalRotation)
    {
        bool LookAt = false;
        bool LadoLittle = false;
        float Scale = 0;
        bool KeyCreada;
        bool Follow = false;

        // The local named Follow fills the RotacionTangencial parameter, so the key gets no
        // look-at, no tangential rotation and a roll intensity of 0.
        return ADDandModify(PorcentajeSegmento,  LocalRotation, LookAt, LadoLittle, out KeyCreada,  Follow,Scale);
    }
    internal CLocalRotation AddorReturn(float Porcentaje)
    {
        // Returns the key that the base lookup finds before Porcentaje, or adds an identity
        // rotation at Porcentaje when there is none.
        CLocalRotation Rotation = (CLocalRotation)DameSubKeyAnterior(Porcentaje);
        if (Rotation == null)
        {
            return (CLocalRotation)ADDorModify(Porcentaje, Quaternion.identity);
        }
        else
        {
            return Rotation;
        }
    }

    internal Propiedad_BasePTW ADDandModify(float PorcentajeSegmento, Quaternion LocalRotation, bool LookAt, bool LadoLitle, out bool KeyCreada, bool RotacionTangencial, float RollIntensity)
    {
         // Rounding to 8 decimals lets percentages that differ only by float noise match the same
         // key, because the search below uses exact equality.
         PorcentajeSegmento = (float)System.Math.Round(PorcentajeSegmento, 8);
        Propiedad_BasePTW PropiedadPatonCojo = items.Find(e => e.PorcentajeSegmento == PorcentajeSegmento && e.TipoPropiedadObjeto == TipoPropiedadObjeto.LocalRotation);
        CLocalRotation Propiedad;
        if (PropiedadPatonCojo == null)
        {
            Propiedad = new CLocalRotation(Path)
            {
                PorcentajeSegmento = PorcentajeSegmento,
            };
            // Only new keys are set to interpolate; a reused key keeps its own InterPolarSubkey,
            // Follow and RotateWithParent values.
            Propiedad.InterPolarSubkey = true;
        }
        else
        {
            Propiedad = (CLocalRotation)PropiedadPatonCojo;
        }
        Propiedad.LocalRotation = LocalRotation;
        Propiedad.LadoLittle = LadoLitle;
        Propiedad.LookAt = LookAt;
        Propiedad.RotacionTangencial = RotacionTangencial;
        Propiedad.rollIntensity = RollIntensity;
        return ADDorModify(Propiedad, out KeyCreada);
    }

    public new CLocalRotation DameSubKeyAnterior(float porcentaje, bool Asincrona, bool SincronasYAsincronas)
    {
        return (CLocalRotation)base.DameSubKeyAnterior(porcentaje, Asincrona, SincronasYAsincronas);
    }
    public new CLocalRotation DameSubkeySiguiente(float PorcentajeSegmento, bool Asincrona, bool SincronasYAsincronas)
    {

        return (CLocalRotation)DameSubkeySiguiente_o_Igual(PorcentajeSegmento, Asincrona, SincronasYAsincronas);
    }

    public int DameSubkeyIndex(float porcentaje)
    {
        // Returns -1 when every key lies after porcentaje; with keys at 0, 0.5 and 1 in that
        // order, a porcentaje of 0.7 gives index 1.
        int i = items.FindLastIndex(e => e.PorcentajeSegmento <= porcentaje);
        return i;
    }
    public new Vector3[] ToArray(Vector3 OrigenPath)
    {
        // While the list is not dirty, the cached array is returned, which stays null until a
        // dirty call has built it.
        if (!Dirty)
        {
            return this.LookAt3d;
        }

        Propiedad_BasePTW[] arr = base.ToArray();
        Vector3[] LookAt3d = new Vector3[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            // Every entry is OrigenPath, one per key, so the array length follows the key count.
            LookAt3d[i] = OrigenPath;
        }
        this.LookAt3d = LookAt3d;
        return LookAt3d;
    }
}
