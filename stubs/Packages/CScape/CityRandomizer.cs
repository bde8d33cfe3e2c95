// Stand-in for CScape (namespace CScape): CityRandomizer, the city generator. Plain: holds what the scripts set. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CScape
{
    public class CityRandomizer : MonoBehaviour
    {
        public int minFloors;
        public int maxFloors;
        public static bool StaticObjects;
        public BuildingStyle[] buildingStyles = new BuildingStyle[] { new BuildingStyle() };
        public int randomSeed;
        public int numberOfBuildingsX;
        public int numberOfBuildingsZ;
        public int blockDistances;
        public int maxBlockDistances;
        public int riverPosition;
        public bool useRivers;
        public event Action<GameObject, CScapeTipoElemento, int, int> GeneradoElemento;
        public event Action<GameObject, CScapeTipoElemento> Destruir;
        public void GenerarBusStop(CScape.StreetModifier arg0) { }
        /// <summary>
        /// Empty here, so no streets are made; in CScape, this call generates the city's street
        /// objects.
        /// </summary>
        public void GenerateStreets() { }

        [Serializable]
        public class BuildingStyle
        {
            public GameObject[] prefabs = new GameObject[0];
        }
    }
}
