/*
 * Keeps one of up to eight foam particle LOD child objects active, chosen by distance to a given
 * camera position. Awake registers this controller with WaterSystemKriptoManager and fills LODS by
 * searching all children, inactive ones included, for names containing FoamParticles_Lod0 to
 * FoamParticles_Lod7. UpdateLOD maps the distance to a band index and only toggles objects when
 * that index differs from the one applied last time.
 */
using PorralCore;
using UnityEngine;

public class FoamParticlesControllerPTW : MonoBehaviour
{
   /// <summary>
   /// Indexed by LOD level; UpdateLOD calls SetActive on every slot, so each must hold an object,
   /// and a slot with no matching child keeps its inspector value.
   /// </summary>
   public GameObject[] LODS = new GameObject[8];
   /// <summary>
   /// Distance below which LOD 0 is used, and also the step between the starts of the later bands.
   /// </summary>
   public int DistanciaBase = 50; 
   /// <summary>
   /// Width of each band from LOD 1 to LOD 6.
   /// </summary>
   public int RangoDistancia = 50;
   /// <summary>
   /// Starts at -1 so the first UpdateLOD call always applies a level.
   /// </summary>
   private int LodActivo0 = -1;

   void Awake()
   {
      WaterSystemKriptoManager.AddFoamParticlesControllerPTW(this);
      var todosHijos = GetComponentsInChildren<Transform>(true);
      var i1 = todosHijos.Length;
      for (var i = 0; i < i1; i++)
      {
         // When several children match the same pattern, the last one in hierarchy order ends up
         // in that slot.
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod0")!=-1)
         {
            LODS[0] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod1")!=-1)
         {
            LODS[1] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod2")!=-1)
         {
            LODS[2] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod3")!=-1)
         {
            LODS[3] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod4")!=-1)
         {
            LODS[4] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod5")!=-1)
         {
            LODS[5] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod6")!=-1)
         {
            LODS[6] = todosHijos[i].gameObject;
         }
         if (todosHijos[i].name.IndexOf("FoamParticles_Lod7")!=-1)
         {
            LODS[7] = todosHijos[i].gameObject;
         }
      }
   }

   public void UpdateLOD(Vector3 PosicionCamara)
   {
      var lodActivoAsignar = -1;

      var distancia = Vector3.Distance(PosicionCamara, transform.position);

      if (distancia < DistanciaBase)
      {
         lodActivoAsignar = 0;
      }
      else
      {
         // With the defaults 50 and 50, bands start at 50, 100, ... 300 and are 50 wide, so 120
         // gives LOD 2 and anything past 350 gives LOD 7; if RangoDistancia is smaller than
         // DistanciaBase, distances in the gaps between bands also fall through to LOD 7.
         var valorBase = DistanciaBase;
         if (floatExtensions.Between(distancia, valorBase, valorBase + RangoDistancia,true,true))
         {
            lodActivoAsignar = 1;
         }
         else
         {
            valorBase = DistanciaBase*2;
            if (floatExtensions.Between(distancia, valorBase, valorBase + RangoDistancia,true,true))
            {
               lodActivoAsignar = 2;
            }
            else
            {
               valorBase = DistanciaBase*3;
               if (floatExtensions.Between(distancia, valorBase, valorBase + RangoDistancia,true,true))
               {
                  lodActivoAsignar = 3;
               }
               else
               {
                  valorBase = DistanciaBase*4;
                  if (floatExtensions.Between(distancia, valorBase, valorBase + RangoDistancia,true,true))
                  {
                     lodActivoAsignar = 4;
                  }
                  else
                  {
                     valorBase = DistanciaBase*5;
                     if (floatExtensions.Between(distancia, valorBase, valorBase + RangoDistancia,true,true))
                     {
                        lodActivoAsignar = 5;
                     }
                     else
                     {
                        valorBase = DistanciaBase*6;
                        if (floatExtensions.Between(distancia, valorBase, valorBase + RangoDistancia,true,true))
                        {
                           lodActivoAsignar = 6;
                        }
                        else
                        {
                           lodActivoAsignar = 7;
                        }
                     }
                  }
               }
            }
         }
      }

      // Skipping an unchanged level avoids toggling every object on each call.
      if (lodActivoAsignar != LodActivo0)
      {
         LodActivo0 = lodActivoAsignar;
         var i1 = LODS.Length;
         for (var i = 0; i < i1; i++)
         {
            // Exactly the chosen slot is activated and all others deactivated.
            LODS[i].SetActive(i==lodActivoAsignar);
         }
      }
   }
}
