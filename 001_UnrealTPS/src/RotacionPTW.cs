/*
 * Computes rotations of points and orientations about a pivot by posing two scratch transforms in
 * the scene, Padre and its child Hijo, and reading back Unity's hierarchy results. The static
 * constructor runs Init, which creates these objects plus two pools of reusable transforms. The
 * position helpers first call Clear, then pose Padre at the pivot with the old rotation, place
 * Hijo at the point, turn Padre to the new rotation and read Hijo back. Afterwards Reset unparents
 * Padre and restores its scale. All callers share these static transforms, so calls must not
 * interleave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public static class RotacionPTW
{
    public static Transform Tmp;
    public static Transform Padre;
    public static Transform Hijo;
    public static Transform TransformadasPadre;
    public static List1_GameObjects_PollingPTW Hijos;
    private static List1_T_Disposbles Transformadas;
    private static bool Inicializado;
    private static bool ParentNull;

    public static Vector3 RotarPosicionUnicoVector(Vector3 Position, Vector3 PositionPivot,
        Quaternion RotacionAnterior, Quaternion RotacionNueva, Transform Parent)
    {
        Clear();
        var Posicion = RotarPosicionUnicoVectorSinClear(Position, PositionPivot, RotacionAnterior, RotacionNueva,
            Parent);
        Reset();

        return Posicion;
    }

    static RotacionPTW()
    {
        Init();
    }

    private static void Reset()
    {
        if (!ParentNull)
        {
            Padre.SetParent(null);
        }

        // SetParent(null) keeps world scale, so localScale can be left at the parent's scale; it
        // is set back to one.
        Padre.localScale = Vector3.one;
    }

    private static Vector3 RotarPosicionUnicoVectorSinClear(Vector3 Position, Vector3 PositionPivot,
        Quaternion RotacionAnterior, Quaternion RotacionNueva, Transform Parent)
    {
        // A parent with non-unit lossy scale adopts Padre, so the rotation happens in that
        // parent's scaled space; otherwise Padre stays where it is.
        if (!Parent.IsNull() && !Parent.lossyScale.EsExatamenteIgual(Vector3.one, true))
        {
            Padre.SetParent(Parent);
            ParentNull = false;
        }

        Padre.SetPositionAndRotation(PositionPivot, RotacionAnterior);

        // Setting Hijo's world position fixes its offset in Padre's frame. Example: with the pivot
        // at the origin, old rotation identity and new rotation 90 degrees about Y, the point
        // (1,0,0) comes back as (0,0,-1).
        Hijo.position = Position;

        Padre.rotation = RotacionNueva;

        return Hijo.position;
    }

    public static void RotacionPosition(List<Transform> ListaTransformadas, Vector3 PositionPivot,
        Quaternion RotacionAnterior, Quaternion RotacionNueva, Transform Parent)
    {
        Clear();
        var i = ListaTransformadas.Count;
        var rot = Padre.rotation;
        for (int j = 0; j < i; j++)
        {
            // Padre's pose is set again inside every call, so earlier items do not affect later
            // ones.
            ListaTransformadas[j].position = RotarPosicionUnicoVectorSinClear(ListaTransformadas[j].position,
                PositionPivot, RotacionAnterior, RotacionNueva, Parent);
        }

        Reset();
    }

    public static List<Vector3> RotacionPosition(List<Vector3> ListaVectoresdePosicion, Vector3 PositionPivot,
        Quaternion RotacionAnterior, Quaternion RotacionNueva, Transform Parent)
    {
        Clear();
        var i = ListaVectoresdePosicion.Count;
        for (int j = 0; j < i; j++)
        {
            // The list is changed in place and the same instance is returned.
            ListaVectoresdePosicion[j] = RotarPosicionUnicoVectorSinClear(ListaVectoresdePosicion[j],
                PositionPivot, RotacionAnterior, RotacionNueva, Parent);
        }

        Reset();
        return ListaVectoresdePosicion;
    }

    public static void Clear()
    {
        // This also zeroes any rotation left on Hijo by RotarOffset or RotacionDelta before
        // position math.
        if (Inicializado)
        {
            Padre.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
            Hijo.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        }
        else
        {
            Init();
        }
    }

    public static void Init()
    {
        TransformadasPadre = new GameObject("TransformadasPadre").transform;
        Padre = new GameObject("Padre").transform;
        Hijo = new GameObject("Hijo").transform;
        Tmp = new GameObject("Temp").transform;

        Tmp.hideFlags = HideFlags.HideInHierarchy;


        Transformadas = new List1_T_Disposbles(Tmp.gameObject, TransformadasPadre);

        Padre.SetParent(null);
        ParentNull = true;
        // Hijo is also the template for the Hijos pool, whose copies go under Padre.
        Hijo.SetParent(Padre);
        Hijos = new List1_GameObjects_PollingPTW(Hijo.gameObject, Padre);
        Inicializado = true;
    }

    public static Transform AddHijo()
    {
        return Hijos.DameObjetoLibre().transform;
    }

    public static void DisposeHijos()
    {
        Hijos.ReleaseObjects(true);
    }

    public static Quaternion RotarOffset(Quaternion RotacionNueva, Quaternion RotacionGuardada)
    {
        // Hijo is detached and posed at RotacionGuardada, so reparenting under an identity Padre
        // gives it that local rotation. Turning Padre to RotacionNueva then yields RotacionNueva *
        // RotacionGuardada.
        Hijo.SetParent(null);
        Hijo.SetPositionAndRotation(Vector3.zero, RotacionGuardada);
        Padre.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        Hijo.SetParent(Padre);
        Padre.SetPositionAndRotation(Vector3.zero, RotacionNueva);

        return Hijo.rotation;
    }

    public static Quaternion RotacionDelta(Quaternion RotacionNueva, Quaternion RotacionGuardada)
    {
        Hijo.SetParent(null);
        Hijo.SetPositionAndRotation(Vector3.zero, RotacionGuardada);
        Padre.SetPositionAndRotation(Vector3.zero, RotacionNueva);
        // Reparenting keeps the world pose, so localRotation is Inverse(RotacionNueva) *
        // RotacionGuardada, and its inverse is returned. Example: saved identity and new 90
        // degrees about Y give 90 degrees about Y.
        Hijo.SetParent(Padre);

        return Quaternion.Inverse(Hijo.localRotation);
    }

    public static Quaternion RotarOffset_OLD(Quaternion Rotacion0, Quaternion RotacionNueva,
        Quaternion RotacionGuardada)
    {
        // This relies on Hijo already being Padre's child: the result is RotacionNueva *
        // Inverse(Rotacion0) * RotacionGuardada.
        Padre.SetPositionAndRotation(Vector3.zero, Rotacion0);
        Hijo.SetPositionAndRotation(Vector3.zero, RotacionGuardada);
        Padre.SetPositionAndRotation(Vector3.zero, RotacionNueva);
        return Hijo.rotation;
    }

    public static Transform DameTransformada()
    {
        // Takes a transform from the Transformadas pool; give it back with ReleaseTransformada.
        return Transformadas.DameObjetoLibre().transform;
    }

    public static void ReleaseTransformada(Transform T)
    {
        Transformadas.Relase(T.gameObject);
    }
}
