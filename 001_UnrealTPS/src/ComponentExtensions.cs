/*
 * Extension methods on Component that look up other components and return default(T) instead of
 * throwing, so callers must check for null. A separate test checks against four built-in collider
 * types, which are held in the static Type fields.
 */
using System;
using UnityEngine;

public static class ComponentExtensions 
{
    public static Type CapsulaColliderTipo = typeof(CapsuleCollider);

    public static Type MeshcolliderTipo = typeof(MeshCollider);

    public static Type BoxColliderTipo = typeof(BoxCollider);

    public static Type SphereColliderTipo = typeof(SphereCollider);

    public static T GetComponentInParent<T>(this Component componente, bool IncluirOcultos)
    {
        T[] tt=componente.GetComponentsInParent<T>(IncluirOcultos);

        // GetComponentsInParent searches this GameObject first and then its ancestors, so index 0
        // is the nearest match. An empty array yields default(T).
        if (tt.Length > 0)
        {
           return  tt[0];
        }
        return default(T);

    }
    public static T GetComponentInBrother<T>(this Component componente, bool IncluirOcultos)
    {

        try
        {
            T[] tt;
           // Searches the parent's whole subtree, which holds siblings and this object too, then
           // widens to the grandparent's. If either parent is missing, the exception becomes
           // default(T).
           tt = componente.transform.parent.GetComponentsInChildren<T>(IncluirOcultos);
            if(tt.Length > 0)
            {
                return tt[0];

            }
            tt = componente.transform.parent.parent.GetComponentsInChildren<T>(IncluirOcultos);
            if (tt.Length > 0)
            {
                return tt[0];

            }
            return default(T);
        }
        catch (Exception ex)
        {
            return default(T);
        }

    }

    public static T GetComponent<T>(this Component componente, bool IncluirOculto)
    {
        try
        {
            T tt;
            tt = componente.GetComponent<T>();
            return tt;
        }
        catch (Exception ex)
        { 
            return default(T);
        }

    }

    public static bool IsCollider(this Component comp)
    {
        Type tipo;
        tipo=comp.GetType();

        // Only an exact runtime-type match counts, so subclasses and other collider kinds return
        // false.
        if (tipo == CapsulaColliderTipo ||
            tipo == MeshcolliderTipo ||
            tipo == BoxColliderTipo ||
            tipo == SphereColliderTipo)
        { return true;
        }

        return false;
    }
}
