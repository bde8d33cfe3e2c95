// Stand-in for Bearroll GDOC (namespace Bearroll): GDOC, the GPU occlusion-culling component, with the
// registry of occludees (all, dynamic, occluders) and its report. Plain: nothing is culled; the lists
// and counts are kept for real. Written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

namespace Bearroll
{
    public class GDOC : MonoBehaviour
    {
        public static GDOC_Occludee[] occludees = new GDOC_Occludee[0];
        public static List<GDOC_Occludee> dynamicOccludees = new List<GDOC_Occludee>();
        public static List<GDOC_Occludee> occluders = new List<GDOC_Occludee>();

        public Camera camera;
        public bool enableOcclusionCulling = true;
        public bool isScanning;
        public GDOC_Internal.GDOC_ReportData reportData;

        public void Init(Camera target)
        {
            camera = target;
        }

        public void Clean()
        {
            camera = null;
        }

        /// <summary>Called before the camera culls; refreshes the report's counts.</summary>
        public void OnPreCull()
        {
            reportData.occludeeCount = occludees.Length;
            reportData.dynamicOccludeeCount = dynamicOccludees.Count;
            reportData.staticOccludeeCount = occludees.Length - dynamicOccludees.Count;
            reportData.visibleCount = occludees.Length;
            reportData.fullCount = occludees.Length;
        }

        public static void AddOccludee(GDOC_Occludee occludee, object settings)
        {
            if (occludee == null) return;
            var all = new List<GDOC_Occludee>(occludees);
            if (!all.Contains(occludee)) all.Add(occludee);
            occludees = all.ToArray();
            if (occludee.movementMode == GDOC_Internal.GDOC_UpdateMode.Dynamic && !dynamicOccludees.Contains(occludee))
                dynamicOccludees.Add(occludee);
        }

        public static void RemoveOccludee(GDOC_Occludee occludee)
        {
            var all = new List<GDOC_Occludee>(occludees);
            all.Remove(occludee);
            occludees = all.ToArray();
            dynamicOccludees.Remove(occludee);
            occluders.Remove(occludee);
        }
    }
}
