/*
 * Extension helpers on GDOC: Activar and Desactivar switch the component and its occlusion culling
 * together, and Escaneando reports isScanning.
 */
using Bearroll;
using UnityEngine;

public static class GDOCExtensions 
{
    public static void Activar(this GDOC tmp)
    {
        tmp.enabled = true;
        tmp.enableOcclusionCulling = true;
    }
    public static void Desactivar(this GDOC tmp)
    {
        tmp.enabled = false;
        tmp.enableOcclusionCulling = false;
    }
    public static bool Escaneando(this GDOC tmp)
    {
        return tmp.isScanning;
    }

}
