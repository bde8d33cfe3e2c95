// Stand-in for Lux Water (namespace LuxWater): LuxWater_WaterVolume, a water volume the camera can
// enter (the author derives from it and overrides its trigger calls). Plain. Written from the scripts' calls.
using UnityEngine;

namespace LuxWater
{
    public class LuxWater_WaterVolume : MonoBehaviour
    {
        /// <summary>The volume's number for the under-water renderer.</summary>
        public int ID;
        /// <summary>The under-water renderer this volume reports to.</summary>
        public LuxWater_UnderWaterRendering waterrendermanager;

        public virtual void OnTriggerStay(Collider other)
        {
        }

        public virtual void OnTriggerExitPTW(Collider other, Camera camera)
        {
        }
    }
}
