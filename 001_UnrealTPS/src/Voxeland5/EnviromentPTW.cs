/*
 * Keeps global terrain settings and shared state in static members. Init copies configuration into
 * fields, two counters hand out increasing ids, and a shared list pools instantiated prefab
 * transforms. Pool entries are matched on the name text after the first "#", compared with a
 * hash's decimal string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Voxeland5
{
    public static class EnviromentPTW
    {
        public static bool Arreglartypescount;
        public static long hascodecounter = 1;
        private static ulong HasCode = 0;

        public static Vector3 OffsetArboles;
        public static float AlturaTierraCero;
        public static float AlturaMaximaTerreno;
        public static int AreaSize = 128;

        public static byte VoxelandErrorAreaType;
        public static int BytesMaximosMatriz;
        internal static int NumVerticesMallaVacia = 4761;
        /// <summary>
        /// Increments before returning, so starting from 1 the first call returns 2, then 3. This
        /// counter is separate from DadeHash's.
        /// </summary>
        public static long GetHashCodeFast()
        {
            hascodecounter++;
            return hascodecounter;
        }

        internal static MeshWrapper meshWrapperHiVacio;
        internal static MeshWrapper meshWrapperLoVacio;
        internal static bool meshHiWrapperVacioCreado = false;
        internal static bool meshHiVacioCreado = false;
        internal static int blockType=-1;
        public static int MultiplicadorSize = 1;

        /// <summary>
        /// Overwrites the static fields; reads before this call see the initializers, such as
        /// MultiplicadorSize 1.
        /// </summary>
        public static void Init(bool Arreglartypescount, Vector3 OffsetArboles, float AlturaTierraCero, float AlturaMaximaTerreno, byte VoxelandErrorAreaType, int BytesMaximosMatriz, int MultiplicadorSize)
        {

            EnviromentPTW.Arreglartypescount = Arreglartypescount;
            EnviromentPTW.OffsetArboles = OffsetArboles;
            EnviromentPTW.AlturaTierraCero = AlturaTierraCero;
            EnviromentPTW.AlturaMaximaTerreno = AlturaMaximaTerreno;
            EnviromentPTW.VoxelandErrorAreaType = VoxelandErrorAreaType;
            EnviromentPTW.BytesMaximosMatriz= BytesMaximosMatriz;
            EnviromentPTW.MultiplicadorSize = MultiplicadorSize;
        }

        /// <summary>
        /// Pre-increments from 0, so the first id is 1.
        /// </summary>
        internal static ulong DadeHash()
        {
            HasCode++;
            return HasCode;
        }

        public static List<Transform> PrefabsInstanciados=new List<Transform>();

        /// <summary>
        /// Deactivates each entry that is still alive, since destroyed Unity objects compare equal
        /// to null, then empties the list so later lookups find nothing.
        /// </summary>
        internal static void PrefabsInstanciadosVoxelland_Clear()
        {
            for (int a=0;a<PrefabsInstanciados.Count;a++)
            {
                if (!PrefabsInstanciados[a].Equals(null))
                {
                PrefabsInstanciados[a].gameObject.SetActive(false);
                }
            }
            PrefabsInstanciados.Clear();
        }

        /// <summary>
        /// Reactivates and returns the first live entry whose name splits on "#" with element 1
        /// equal to the hash, e.g. "Tree#42" for hash 42.
        /// </summary>
        internal static Transform PrefabsInstanciadosVoxelland_Dame(ulong hash)
        {
            try
            {
                for (int a = 0; a < PrefabsInstanciados.Count; a++)
                {
                    if (!PrefabsInstanciados[a].Equals(null))
                    {

                        if (PrefabsInstanciados[a].name.Split("#".ToCharArray())[1]== hash.ToString())
                        {
                            PrefabsInstanciados[a].gameObject.SetActive(true);
                                return PrefabsInstanciados[a];
                            
                        }
                    }
                    else
                    {
                        // Removing shifts later entries down, so the index is decremented to avoid
                        // skipping the next one.
                        PrefabsInstanciados.RemoveAt(a);
                        a--;
                    }
                }
            }
            catch (Exception e)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Deactivates every matching live entry and keeps it in the list for reuse by
        /// PrefabsInstanciadosVoxelland_Dame; any exception silently stops the scan.
        /// </summary>
        internal static void EliminarPrefab(ulong hash)
        {
            try
            {
                for (int a = 0; a < PrefabsInstanciados.Count; a++)
                {
                    if (!PrefabsInstanciados[a].Equals(null))
                    {

                        if (PrefabsInstanciados[a].name.Split("#".ToCharArray())[1] == hash.ToString())
                        {
                            PrefabsInstanciados[a].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        PrefabsInstanciados.RemoveAt(a);
                        a--;
                    }
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
