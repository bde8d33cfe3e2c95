/*
 * Wraps Unity physics queries. BoxCastNonAlloc shares results between matching box casts within a
 * window of frames, caps distinct casts per window, and can skip casts far from a start point
 * given by InitBoxCastNonAlloc_PerThisFrame. RaycastAllMasCercano picks the nearest raycast hit
 * after filtering colliders. SphereCastNonAlloc passes straight through.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PhysicsPTW
{
    /// <summary>
    /// Extra frames a window lasts beyond the frame it opens in.
    /// </summary>
    private static int numeroFramesSinActualizar;

    public static List<BoxCastNonAllocPTW> Peticiones = new List<BoxCastNonAllocPTW>();
    public static int NumerodePeticiones = 0;
    public static int CurrentFrameFinal = 0;
    public static int PeticionesMaximasBoxCastNonAllocPorFotograma = 500;
    public static int PeticionesDuplicadas = 0;

    public static Vector3 Puntoinicial = Vector3Extensions.nulo;
    public static float DistanciaMaxima = float.MaxValue;

    public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, ref RaycastHit[] results, bool TenerenCuentaDistanciaMaxima = false)
    {
        // Opens a new window once the frame passes CurrentFrameFinal. Example: at frame 100 with
        // numeroFramesSinActualizar 2, CurrentFrameFinal becomes 102, so cached requests serve
        // frames 100 to 102 and the reset runs at frame 103. The reset also clears the start point
        // and radius, so the distance filter only covers calls made after
        // InitBoxCastNonAlloc_PerThisFrame within the window.
        if (Time.frameCount > CurrentFrameFinal)
        {
            NumerodePeticiones = 0;
            CurrentFrameFinal = Time.frameCount + numeroFramesSinActualizar;
            Peticiones.Clear();
            PeticionesDuplicadas = 0;
            Puntoinicial = Vector3Extensions.nulo;
            DistanciaMaxima= float.MaxValue;
        }

        // With the flag set and a start point present, a cast centered farther than
        // DistanciaMaxima from it returns 0 without casting.
        if (TenerenCuentaDistanciaMaxima && !Vector3Extensions.Esnulo(Puntoinicial))
        {
            Vector3 PuntoActual = center;

            var Diferencia = Puntoinicial - PuntoActual;
            float Distancia = Diferencia.magnitude;

            if (Distancia > DistanciaMaxima)
            {
                return 0;
            }
        }




        // Returns a request recorded in this window that matches by Equals, or records a new one;
        // a result of -1 is treated as not yet cast.
        BoxCastNonAllocPTW PeticionExistente = ExistePeticion(center, halfExtents, direction);

        if (PeticionExistente.result == -1)
        {
            NumerodePeticiones++;
            // Only distinct casts count toward the cap; past it, such as the 501st with the
            // default of 500, 0 is returned without casting.
            if (NumerodePeticiones > PeticionesMaximasBoxCastNonAllocPorFotograma)
            {
                return 0;
            }

            int resultadoPeticion = Physics.BoxCastNonAlloc(center, halfExtents, direction, results);
            PeticionExistente.result = resultadoPeticion;
            PeticionExistente.results = results;
            return resultadoPeticion;
        }
        else
        {
            PeticionesDuplicadas++;
            PeticionExistente.Peticiones = PeticionExistente.Peticiones + 1;
            // The caller's array reference is replaced by the one stored with the first matching
            // request.
            results = PeticionExistente.results;
            return PeticionExistente.result;
        }
    }


    public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results)
    {

        return Physics.SphereCastNonAlloc(origin, radius, direction, results);

    }



    private static BoxCastNonAllocPTW ExistePeticion(Vector3 center, Vector3 halfExtents, Vector3 direction)

    {
        BoxCastNonAllocPTW peticion = new BoxCastNonAllocPTW(center, halfExtents, direction);

        int encontrado = Peticiones.FindIndex(e => e.Equals(peticion)); ;


        if (encontrado != -1)
        {
            return Peticiones[encontrado];
        }
        else
        {
            Peticiones.Add(peticion);
            return peticion;
        }
    }

    public static RaycastHit RaycastAllMasCercano(Ray Ray, Vector3 PuntoaComprobar, int LayerMask)
    {
        return RaycastAllMasCercano(Ray, PuntoaComprobar, LayerMask, null, false, default(Bounds));
    }

    public static RaycastHit RaycastAllMasCercano(Ray Ray, Vector3 PuntoaComprobar, int LayerMask, GameObject ExcluirObjeto, bool RozandoBounds, Bounds Bounds)
    {
        // Draws the ray for debugging, then gathers hits up to 512 units, filtered by LayerMask
        // unless it is -1.
        IMDraw.Ray3D( Ray,100, Color.yellow,0);
        float Distancia = 512;
        RaycastHit[] Resultados;

        if (LayerMask!=-1)
        {
            Resultados = Physics.RaycastAll(Ray, Distancia, LayerMask);
        }
        else
        {
            Resultados = Physics.RaycastAll(Ray, Distancia);
        }

        


        List<Collider> IngcludeColliders = null;
        if (RozandoBounds)
        {
            IngcludeColliders = new List<Collider>(Physics.OverlapBox(Bounds.center, Bounds.extents*1.01f));
        }


        // With no accepted hit, the result keeps distance -1.
        RaycastHit HitEncontrado = new RaycastHit { distance = -1 };
        float DistanciaMasCercana = float.MaxValue;

        for (int i = 0, l = Resultados.Length; i < l; i++)
        {
            var Controller = Resultados[i].collider.GetComponent<ColliderControllerPTW>();
            // Because && binds tighter, a hit is kept when it has no ColliderControllerPTW, or
            // when its Objeto is not ExcluirObjeto and SeleccionadoEntero is false.
            if (Controller == null || Controller.Objeto != ExcluirObjeto &&   !Controller.SeleccionadoEntero)
            {
                float DistanciaActual = Resultados[i].distance;

                if (RozandoBounds)
                {
                    // A hit must lie above PuntoaComprobar.y and be in the overlap set, or lie
                    // below it; a hit at exactly that height is never taken. Example: with y 1, a
                    // hit at y 2 outside the set is skipped, while one at y 0.5 can win.
                    if (DistanciaActual < DistanciaMasCercana &&
                        (Resultados[i].point.y > PuntoaComprobar.y && IngcludeColliders.Contains(Resultados[i].collider) ||
                        DistanciaActual < DistanciaMasCercana && Resultados[i].point.y < PuntoaComprobar.y))
                    {
                        HitEncontrado = Resultados[i];
                        DistanciaMasCercana = DistanciaActual;
                    }
                }
                else if (DistanciaActual < DistanciaMasCercana)
                {
                    HitEncontrado = Resultados[i];
                    DistanciaMasCercana = DistanciaActual;
                }

            }
        }


        return HitEncontrado;
    }

    internal static void InitBoxCastNonAlloc_PerThisFrame(Vector3 worldPoint, float radioAccion, int numeroFramesSinActualizar1)
    {
        Puntoinicial = worldPoint;
        DistanciaMaxima = radioAccion;
        PhysicsPTW.numeroFramesSinActualizar = numeroFramesSinActualizar1;
    }

}
