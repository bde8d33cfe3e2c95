/*
 * Snaps a position down onto the ground. It casts a ray straight down, keeps only hits that count
 * as ground, and returns the nearest hit point. If nothing is found, it casts again from higher
 * up, and if that also fails it returns the position unchanged. HitObjectPTW decides whether a hit
 * counts as ground and rejects colliders in the exclude list.
 */
using System.Collections.Generic;
using System.Linq;
using EPOOutline;
using UnityEngine;

public static class PegadoAlSuelo
{
    private static float maximaDistancia = 255;

    public static Vector3 Calcular(Vector3 Pos)
    {
        return Calcular(Pos, maximaDistancia, null);
    }

    public static Vector3 Calcular(Vector3 Pos, List<ColliderControllerPTW> Exclude)
    {
        return Calcular(Pos, maximaDistancia, Exclude);
    }

    static private Vector3 Calcular(Vector3 Pos, float maxdistance, List<ColliderControllerPTW> Exclude)
    {
        // RaycastNonAlloc fills at most five hits, so with more colliders on the ray only five are
        // considered. Slots without a collider are skipped.
        RaycastHit[] r = new RaycastHit[5];

        if (Physics.RaycastNonAlloc(Pos, Vector3.down, r, maxdistance) != 0)
        {
            var objetos = new List<HitObjectPTW>();
            for (int i = 0,
                     len = r.Length;
                 i < len;
                 ++i)
            {
                if (r[i].collider != null)
                {
                    HitObjectPTW hit = new HitObjectPTW(r[i], Exclude);
                    if (hit.OK)
                    {
                        objetos.Add(hit);
                    }
                }
            }

            if (objetos.Count > 0)
            {
                // Distances are measured from the ray origin, so the first entry after sorting is
                // the highest ground below the start point.
                objetos = objetos.OrderBy(w => w.Distancia).ToList();
                HitObjectPTW Nearest = objetos[0];
                return Nearest.Hit.point;
            }
        }

        // The second origin is maximaDistancia * 0.5 (127.5) above Pos; for example, Pos.y 0
        // starts the ray at 127.5, which finds ground lying above a position that has sunk below
        // it.
        if (Physics.RaycastNonAlloc(Pos + Vector3.up * (maximaDistancia * .5f), Vector3.down, r, maxdistance) != 0)
        {
            var objetos = new List<HitObjectPTW>();
            for (int i = 0,
                     len = r.Length;
                 i < len;
                 ++i)
            {
                if (r[i].collider != null)
                {
                    HitObjectPTW hit = new HitObjectPTW(r[i], Exclude);
                    if (hit.OK)
                    {
                        objetos.Add(hit);
                    }
                }
            }

            if (objetos.Count > 0)
            {
                objetos = objetos.OrderBy(w => w.Distancia).ToList();
                HitObjectPTW Nearest = objetos[0];
                return Nearest.Hit.point;
            }
        }

        return Pos;
    }
}

public struct HitObjectPTW
{
    public ColliderControllerPTW ColliderController;
    public RaycastHit Hit;
    public float Distancia;
    public bool OK;

    public HitObjectPTW(RaycastHit raycastHit, List<ColliderControllerPTW> Exclude)
    {
        Hit = raycastHit;
        ColliderController = raycastHit.collider.GetComponent<ColliderControllerPTW>();
        // A collider whose controller is in the exclude list is rejected, whatever surface it is.
        if (ColliderController != null && Exclude != null && Exclude.Contains(ColliderController))
        {
            Distancia = raycastHit.distance;
            OK = false;
            return;
        }

        Distancia = raycastHit.distance;
        // A hit counts as ground if its controller's mesh properties mark it EsSuelo, if it is on
        // helperPTW.LayerSuelo, or if it has an Outlinable component.
        OK = (ColliderController != null && ColliderController.PropiedadesAssetMesh != null &&
              ColliderController.PropiedadesAssetMesh.EsSuelo) ||
             Hit.collider.gameObject.layer == helperPTW.LayerSuelo || raycastHit.collider.GetComponent<Outlinable>();
    }
}
