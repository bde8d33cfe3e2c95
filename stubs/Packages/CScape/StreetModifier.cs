// Stand-in for CScape (namespace CScape): StreetModifier, a city block generator component. Plain: holds what the scripts set. Written from the scripts' calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CScape
{
    public class StreetModifier : MonoBehaviour
    {
        public int materialId1;
        public int materialId2;
        public int materialId3;
        public int sidewalkID;
        public int streetID;
        public int sidewalkSize;
        public Vector2 Plantas;
        public bool useGraffiti;
        public bool useAdvertising;
        public bool ShopLigths;
        public Vector2 OffsetDetails;
        public bool HideStreet;
        public int blockWidth;
        public int sectionWidth;
        public int blockDepth;
        public int sectionDepth;
        public int slitRB;
        public int slitLF;
        public void ModifyStreet() { }
        /// <summary>Puts the block back to its defaults (plain: nothing was generated).</summary>
        public void Reset() { }
        public bool Seleccionado;
        public event Action<GameObject, CScape.CScapeTipoElemento, CScape.CSCapeLadoCalle> GeneradoElemento;
        public event Action<GameObject, CScape.CScapeTipoElemento> Destruir;
        /// <summary>Lets the listener change the index of the prefab chosen for an element (ref).</summary>
        public delegate void PrefabChoiceDelegate(CScape.CScapeTipoElemento tipoElemento, ref int index);
        public event PrefabChoiceDelegate PrefabChoice;
        public event Action<GameObject, CScape.StreetModifier, Vector2> SeleccionadoEvento;
        public event Action AfterGeneradosEdificios;
        public long CityID;
        public void GenerateDetails() { }
        public void GenerateBuildings() { }
        public GameObject DamePrefab(int arg0) { return default; }
    }
}
