// Stand-in for CScape (namespace CScape): BuildingModifier, a procedural building component. Plain: holds what the scripts set. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CScape
{
    public class BuildingModifier : MonoBehaviour
    {
        public Vector4 colorVariation4;
        public int materialId2;
        public int materialId3;
        public int materialId5;
        public Vector4 colorVariation2;
        public Vector4 colorVariation3;
        public Vector4 colorVariation5;
        public int rooftopID;
        public Vector4 colorVariation;
        public int borderCol;
        public int lightsOnOff2;
        public bool useGraffiti;
        public bool useAdvertising;
        public int floorNumber;
        public int buildingDepth;
        public int buildingWidth;
        public bool hasNoFloorLevel;
        public int PrefabIndex;
        public bool supportSkewing;
        public float skew;
        public float scale;
        public float extendFoundations;
        public float extFoundationsTreshhold;
        public float lightsOnOff;
        public int uniqueMapping;
        /// <summary>
        /// An empty body here, so nothing is rebuilt; in CScape, UpdateCity regenerates the
        /// building's mesh from these fields.
        /// </summary>
        public void UpdateCity() { }
        public static bool ModoEdicion;
        public static long CityActivaID;
        public event Action<CScape.BuildingModifier> ModificadoEdificio;
        public event Action<GameObject, CScape.CScapeTipoElemento> Destruir;
        public Vector3 Coord;
        public bool Seleccionado;
        public bool DirtyFromLoad;
        public bool hasRooftops;
        public void AwakeCity(bool arg0) { }
        public long CityID;
        public event Action<GameObject, CScape.BuildingModifier> SeleccionadoEvento;
        public event Action<GameObject, CScape.CScapeTipoElemento> GeneradoElemento;
        public bool Demoliendo;
    }
}
